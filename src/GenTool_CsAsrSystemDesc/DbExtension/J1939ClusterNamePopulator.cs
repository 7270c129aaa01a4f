/*
 * Fills one J1939 cluster name record, supplied by the system manager. J1939-CLUSTER-REF resolves
 * the referenced cluster through the system manager and SHORT-NAME stores the name; any other
 * child is left to the base class.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class J1939ClusterNamePopulator : DataPopulator
    {
        private const string J1939_CLUSTER_REF = "J1939-CLUSTER-REF";
        private const string SHORT_NAME = "SHORT-NAME";
        /// <summary>
        /// One record per populator instance, shared by both child populators.
        /// </summary>
        private readonly IJ1939ClusterName currentJ1939ClusterName;
        private readonly ISystemManager systemManager;

        public J1939ClusterNamePopulator(ISystemManager systemManager)
        {
            this.currentJ1939ClusterName = systemManager.CreateJ1939ClusterName();
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == J1939_CLUSTER_REF)
            {
                return new J1939ClusterRefPopulator(this.currentJ1939ClusterName, this.systemManager);
            }

            if (element == SHORT_NAME)
            {
                return new NamingShortNamePopulator(this.currentJ1939ClusterName);
            }

            return base.GetDataPopulator(element);
        }
    }
}
