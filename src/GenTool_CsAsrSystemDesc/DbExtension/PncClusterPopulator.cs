/*
 * Creates a PNC cluster in the given PNC configuration and routes child elements to handlers that
 * fill it with CAN or FlexRay cluster references and PNC ECUs.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class PncClusterPopulator : DataPopulator
    {
        private const string CAN_CLUSTER_REF = "CAN-CLUSTER-REF";
        private const string FLEXRAY_CLUSTER_REF = "FLEXRAY-CLUSTER-REF";
        private const string PNC_ECU = "PNC-ECU";
        private const string PNC_ECUS = "PNC-ECUS";
        private readonly IPncCluster currentPncCluster;
        private readonly ISystemManager systemManager;

        public PncClusterPopulator(IPncConfiguration currentPncConfiguration, ISystemManager systemManager)
        {
            // The cluster is created immediately, before any child element is seen.
            currentPncCluster = currentPncConfiguration.CreatePncCluster();
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == CAN_CLUSTER_REF)
            {
                return new CanClusterRefPopulator(currentPncCluster, systemManager);
            }

            if (element == FLEXRAY_CLUSTER_REF)
            {
                return new FlexrayClusterRefPopulator(currentPncCluster, systemManager);
            }

            // The PNC-ECUS container returns this same populator, so each nested PNC-ECU reaches
            // the next branch and gets its own PncEcuPopulator for this cluster.
            if (element == PNC_ECUS)
            {
                return this;
            }

            if (element == PNC_ECU)
            {
                return new PncEcuPopulator(currentPncCluster, systemManager);
            }

            return base.GetDataPopulator(element);
        }
    }
}
