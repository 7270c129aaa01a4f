/*
 * Builds one system trigger per instance for an active condition: the constructor creates the
 * trigger and appends it to the condition's SystemTriggers list, and a SYSTEM-STATE child element
 * goes to a populator that fills that same trigger, while other children fall through to the
 * DataPopulator default.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class ActiveConditionSystemTriggerPopulator : PropertyPopulator
    {
        #region Constants

        private const string SYSTEM_STATE = "SYSTEM-STATE";

        #endregion

        #region Fields

        private readonly ActiveConditionSystemTrigger currentSystemTrigger;

        #endregion

        #region .ctor

        public ActiveConditionSystemTriggerPopulator(ActiveConditionType currentActiveCondition)
        {
            this.currentSystemTrigger = new ActiveConditionSystemTrigger();
            // The trigger is appended in the constructor, so it stays in the list even when no
            // SYSTEM-STATE element follows, and each new instance adds another entry.
            currentActiveCondition.SystemTriggers.Add(currentSystemTrigger);
        }

        #endregion


        public override DataPopulator GetDataPopulator(string element)
        {
            /***
            * if there is no related object, then it makes no sense to
            * handle any data.
            */
            if (currentSystemTrigger == null)
            {
                return null;
            }

            if (element == SYSTEM_STATE)
            {
                return new ActiveConditionSystemStatePopulator(currentSystemTrigger);
            }

            return base.GetDataPopulator(element);
        }
    }
}
