/*
 * Fills one FlexRay cluster name record, obtained from the system manager at construction.
 * FLEXRAY-CLUSTER-REF resolves the cluster through the system manager and SHORT-NAME sets the
 * record's name, and both write into the same record.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class FlexrayClusterNamePopulator : DataPopulator
    {
        // Element IFlexrayClusterName
        private const string SHORT_NAME = "SHORT-NAME";
        // SingleElement IFlexrayClusterName
        private const string FLEXRAY_CLUSTER_REF = "FLEXRAY-CLUSTER-REF";
        private readonly IFlexrayClusterName currentFlexrayClusterName;
        private readonly ISystemManager systemManager;

        public FlexrayClusterNamePopulator(ISystemManager systemManager)
        {
            this.currentFlexrayClusterName = systemManager.CreateFlexrayClusterName();
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            // The checks are exact string matches that do not depend on element order, and other
            // names fall through to the base class.
            if (element == FLEXRAY_CLUSTER_REF)
            {
                return new FlexrayClusterRefPopulator(this.currentFlexrayClusterName, this.systemManager);
            }

            if (element == SHORT_NAME)
            {
                return new NamingShortNamePopulator(this.currentFlexrayClusterName);
            }

            return base.GetDataPopulator(element);
        }
    }
}
