/*
 * Resolves a system signal group named by the element text through the system manager and adds it
 * to the updated groups of a signal update definition.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class SystemSignalGroupRefPopulator : DataPopulator
    {
        private readonly ISignalUpdateDefinition currentSignalUpdateDefinition;
        private readonly ISystemManager systemManager;

        public SystemSignalGroupRefPopulator(ISignalUpdateDefinition currentSignalUpdateDefinition,
                                             ISystemManager systemManager)
        {
            this.currentSignalUpdateDefinition = currentSignalUpdateDefinition;
            this.systemManager = systemManager;
        }

        public override string ElementValue
        {
            set
            {
                // A null update definition is tolerated: the text is then ignored and no lookup is
                // made.
                if (currentSignalUpdateDefinition != null)
                {
                    currentSignalUpdateDefinition.AddUpdatedSignalGroup(systemManager.GetSystemSignalGroup(value));
                }
            }
        }
    }
}
