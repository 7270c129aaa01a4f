/*
 * Splits a PnSendConditionType into its two kinds of trigger. A system trigger goes to a populator
 * that holds only the condition, while a signal trigger on value change also receives the
 * SystemManager.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class PnSendConditionPopulator : PropertyPopulator
    {
        private const string SIGNAL_TRIGGER_ON_VALUE_CHANGED = "SIGNAL-TRIGGER-ON-VALUE-CHANGED";

        private const string SYSTEM_TRIGGER = "SYSTEM-TRIGGER";

        private readonly PnSendConditionType currentPnSendCondition;

        private readonly SystemManager systemManager;

        #region PnSendConditionPopulator

        public PnSendConditionPopulator(PnSendConditionType currentPnSendCondition, SystemManager systemManager)
        {
            this.currentPnSendCondition = currentPnSendCondition;
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            // There is no ID to wait for, since the constructor supplies the condition whole. A
            // null condition refuses every child, and unknown names go to the base class.
            if (currentPnSendCondition == null)
            {
                return null;
            }
            else if (element == SYSTEM_TRIGGER)
            {
                return new PnSendConditionSystemTriggerPopulator(currentPnSendCondition);
            }
            else if (element == SIGNAL_TRIGGER_ON_VALUE_CHANGED)
            {
                return new PnSendConditionSignalTriggerPopulator(currentPnSendCondition, systemManager);
            }
            return base.GetDataPopulator(element);
        }

        #endregion
    }
}
