/*
 * Builds one ECU instance name record while its element is read. The constructor gets a new name
 * object from the system manager, and every child populator writes into that same object, either
 * resolving the ECU instance reference or storing the short name.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class EcuInstanceNamePopulator:DataPopulator
    {
        private const string ECU_INSTANCE_REF = "ECU-INSTANCE-REF";
        private const string SHORT_NAME = "SHORT-NAME";

        private readonly IEcuInstanceName currentEcuInstanceName;
        private readonly ISystemManager systemManager;

        public EcuInstanceNamePopulator(ISystemManager systemManager)
        {
            currentEcuInstanceName = systemManager.CreateEcuInstanceName();

            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == ECU_INSTANCE_REF)
            {
                return new EcuInstanceRefPopulator(currentEcuInstanceName, systemManager);
            }

            if (element == SHORT_NAME)
            {
                return new NamingShortNamePopulator(currentEcuInstanceName);
            }
                    
            return base.GetDataPopulator(element);
        }
    }
}
