/*
 * Routes the children of an active-condition element: a SYSTEM-TRIGGER child gets a populator
 * bound to the condition passed in, and other names fall through to the base class. When the
 * condition is null, no child gets a populator.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using GenTool_CsAsrSystemDesc.FibexModel;

    internal class ActiveConditionPopulator : PropertyPopulator
    {
        private const string SYSTEM_TRIGGER = "SYSTEM-TRIGGER";

        private readonly ActiveConditionType currentActiveCondition;

        public ActiveConditionPopulator(ActiveConditionType currentActiveCondition)
        {
            this.currentActiveCondition = currentActiveCondition;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (currentActiveCondition == null)
            {
                return null;
            }

            if (element == SYSTEM_TRIGGER)
            {
                return new ActiveConditionSystemTriggerPopulator(currentActiveCondition);
            }

            return base.GetDataPopulator(element);
        }
    }
}
