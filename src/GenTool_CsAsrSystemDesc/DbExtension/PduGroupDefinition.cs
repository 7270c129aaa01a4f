/*
 * Holds the data of one PDU group definition: the FlexRay cluster and ECU instance it refers to,
 * and whether it is channel specific.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class PduGroupDefinition:IPduGroupDefinition
    {
        private IFlexrayCluster flexrayCluster = null;
        private IEcuInstance ecuInstance = null;
        /// <summary>
        /// Nullable, so a value that was never set stays null and can be told apart from an
        /// explicit false.
        /// </summary>
        private bool? channelSpecific = null;

        // --- Constructors ---

        public PduGroupDefinition()
        {
        }

        // --- Properties ---

        public IFlexrayCluster FlexrayCluster
        {
            get { return this.flexrayCluster; }
            set { this.flexrayCluster = value; }
        }

        public IEcuInstance EcuInstance
        {
            get { return this.ecuInstance; }
            set { this.ecuInstance = value; }
        }

        public bool? ChannelSpecific
        {
            get { return this.channelSpecific; }
            set { this.channelSpecific = value; }
        }
    }
}
