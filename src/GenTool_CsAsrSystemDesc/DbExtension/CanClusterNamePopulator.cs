/*
 * Builds one CAN cluster name record while its element is read. The constructor gets a new name
 * object from the system manager, and every child populator writes into that same object, either
 * resolving the cluster reference or storing the short name.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class CanClusterNamePopulator:DataPopulator
    {
        private const string CAN_CLUSTER_REF = "CAN-CLUSTER-REF";
        private const string SHORT_NAME = "SHORT-NAME";

        private readonly ICanClusterName currentCanClusterName;
        private readonly ISystemManager systemManager;

        public CanClusterNamePopulator(ISystemManager systemManager)
        {
            currentCanClusterName = systemManager.CreateCanClusterName();

            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == CAN_CLUSTER_REF)
            {
                return new CanClusterRefPopulator(currentCanClusterName, systemManager);
            }

            if (element == SHORT_NAME)
            {
                return new NamingShortNamePopulator(currentCanClusterName);
            }
                    
            return base.GetDataPopulator(element);
        }
    }
}
