/*
 * FlexRay variant of NmCluster. The parent, the managed cluster and the node dictionaries all come
 * from the base, and this class adds three FlexRay NM settings. Each setting is nullable, starts
 * null and stays null until a caller sets it, so consumers must handle the unset case.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class FlexrayNmCluster : NmCluster, IFlexrayNmCluster
    {
        private bool? nmControlBitVectorActive = null;
        private long? nmDataCycle = null;
        private long? nmVotingCycle = null;

        public FlexrayNmCluster(NmConfig parent, string package, string shortName, string desc, ICommunicationCluster communicationCluster)
            : base(parent, package, shortName, desc, communicationCluster)
        {
        }

        public bool? NmControlBitVectorActive
        {
            get
            {
                return this.nmControlBitVectorActive;
            }
            set
            {
                this.nmControlBitVectorActive = value;
            }
        }

        public long? NmDataCycle
        {
            get
            {
                return this.nmDataCycle;
            }
            set
            {
                this.nmDataCycle = value;
            }
        }

        public long? NmVotingCycle
        {
            get
            {
                return this.nmVotingCycle;
            }
            set
            {
                this.nmVotingCycle = value;
            }
        }
    }
}
