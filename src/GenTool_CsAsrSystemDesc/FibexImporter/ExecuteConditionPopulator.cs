/*
 * Dispatches the children of an execute condition. Each SIGNAL-TRIGGER or SYSTEM-TRIGGER element
 * gets a new populator bound to the same condition object. The condition comes from the caller,
 * and SystemManager is passed only to the signal-trigger side.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using FibexModel;

    internal class ExecuteConditionPopulator : PropertyPopulator
    {
        private const String SIGNAL_TRIGGER = "SIGNAL-TRIGGER";
        private const String SYSTEM_TRIGGER = "SYSTEM-TRIGGER";

        private readonly ExecuteConditionType currentExecuteCondition;
        private readonly SystemManager systemManager;

        public ExecuteConditionPopulator(ExecuteConditionType currentExecuteCondition, SystemManager systemManager)
        {
            this.currentExecuteCondition = currentExecuteCondition;
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            // With no condition to fill, every child element yields null.
            if (this.currentExecuteCondition == null)
            {
                return null;
            }
            if (element == SIGNAL_TRIGGER)
            {
                // Each SIGNAL-TRIGGER element creates a fresh populator, and its constructor
                // appends a new trigger to the condition. Repeated triggers therefore each get
                // their own entry.
                return new ExecuteConditionSignalTriggerPopulator(this.currentExecuteCondition, systemManager);
            }
            else if (element == SYSTEM_TRIGGER)
            {
                return new ExecuteConditionSystemTriggerPopulator(this.currentExecuteCondition);
            }
            else
            {
                return base.GetDataPopulator(element);
            }
        }
    }
}
