/*
 * Creates one signal trigger, appends it to an execute condition, and fills it from the
 * SIGNAL-STATE and SIGNAL-INSTANCE-REF child elements.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using FibexModel;

    internal class ExecuteConditionSignalTriggerPopulator : PropertyPopulator
    {
        private const String SIGNAL_INSTANCE_REF = "SIGNAL-INSTANCE-REF";
        private const String SIGNAL_STATE = "SIGNAL-STATE";

        private readonly ExecuteConditionSignalTrigger currentSignalTrigger;
        private readonly SystemManager systemManager;

        public ExecuteConditionSignalTriggerPopulator(ExecuteConditionType currentExecuteCondition, SystemManager systemManager)
        {
            // The trigger joins SignalTriggers at construction, before any child element is read.
            // It stays in the list even if no children follow.
            this.currentSignalTrigger = new ExecuteConditionSignalTrigger();
            currentExecuteCondition.SignalTriggers.Add(this.currentSignalTrigger);
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            if (this.currentSignalTrigger == null)
            {
                return null;
            }
            if (element == SIGNAL_STATE)
            {
                // SIGNAL-STATE needs only the trigger itself.
                return new ExecuteConditionSignalStatePopulator(this.currentSignalTrigger);
            }
            else if (element == SIGNAL_INSTANCE_REF)
            {
                // SIGNAL-INSTANCE-REF gets the SystemManager along with the trigger. This branch
                // is the only reason the populator keeps SystemManager.
                return new SignalInstanceRefPopulator(this.currentSignalTrigger, systemManager);
            }
            else
            {
                return base.GetDataPopulator(element);
            }
        }
    }
}
