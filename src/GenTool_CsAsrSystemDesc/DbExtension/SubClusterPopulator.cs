/*
 * Builds one sub-cluster record. The constructor gets it from the system manager, and the ECU
 * instance reference and each sub-ECU entry are routed to populators bound to that record.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class SubClusterPopulator:DataPopulator
    {
        private const string ECU_INSTANCE_REF = "ECU-INSTANCE-REF";
        private const string SUB_ECU = "SUB-ECU";
        private const string SUB_ECUS = "SUB-ECUS";

        private readonly ISubCluster currentSubCluster;
        private readonly ISystemManager systemManager;

        public SubClusterPopulator(ISystemManager systemManager)
        {
            currentSubCluster = systemManager.CreateSubCluster();
            
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == ECU_INSTANCE_REF)
            {
                return new EcuInstanceRefPopulator(currentSubCluster, systemManager);
            }

            // The SUB-ECUS wrapper returns this populator itself, so each SUB-ECU nested inside it
            // reaches the next check and gets its own SubEcuPopulator.
            if (element == SUB_ECUS)
            {
                return this;
            }
                    
            if (element == SUB_ECU)
            {
                return new SubEcuPopulator(currentSubCluster);
            }

            return base.GetDataPopulator(element);
        }
    }
}
