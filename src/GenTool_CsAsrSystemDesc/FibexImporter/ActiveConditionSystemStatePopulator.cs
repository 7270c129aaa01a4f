/*
 * Turns the text of a system-state element into an ActiveConditionSystemState value and appends it
 * to the state list of the trigger given at construction. The ElementValue setter does all the
 * work: it matches the text against seven fixed spellings, drops anything else, and keeps the list
 * free of repeats.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using GenTool_CsAsrSystemDesc.FibexModel;

    internal class ActiveConditionSystemStatePopulator : PropertyPopulator
    {
        private const string SYSTEM_STATE__CHANNEL_ACTIVE = "CHANNEL_ACTIVE";
        private const string SYSTEM_STATE__CLAMP_15 = "CLAMP_15";
        private const string SYSTEM_STATE__CLAMP_30 = "CLAMP_30";
        private const string SYSTEM_STATE__CLAMP_87 = "CLAMP_87";
        private const string SYSTEM_STATE__CLAMP_RADIO = "CLAMP_RADIO";
        private const string SYSTEM_STATE__NONE = "NONE";
        private const string SYSTEM_STATE__OTHER = "OTHER";

        /// <summary>
        /// Trigger whose SystemStates list receives each recognised value; it is not replaced after
        /// construction.
        /// </summary>
        private readonly ActiveConditionSystemTrigger currentSystemTrigger;

        public ActiveConditionSystemStatePopulator(ActiveConditionSystemTrigger currentSystemTrigger)
        {
            this.currentSystemTrigger = currentSystemTrigger;
        }

        public override String ElementValue
        {
            // Matching uses exact, case-sensitive string equality, so "clamp_15" or " CLAMP_15"
            // with a leading space matches nothing.
            set
            {
                ActiveConditionSystemState systemState;

                if (value == SYSTEM_STATE__CHANNEL_ACTIVE)
                {
                    systemState = ActiveConditionSystemState.ChannelActive;
                }
                else if (value == SYSTEM_STATE__CLAMP_15)
                {
                    systemState = ActiveConditionSystemState.Clamp15;
                }
                else if (value == SYSTEM_STATE__CLAMP_30)
                {
                    systemState = ActiveConditionSystemState.Clamp30;
                }
                else if (value == SYSTEM_STATE__CLAMP_87)
                {
                    systemState = ActiveConditionSystemState.Clamp87;
                }
                else if (value == SYSTEM_STATE__CLAMP_RADIO)
                {
                    systemState = ActiveConditionSystemState.ClampRadio;
                }
                else if (value == SYSTEM_STATE__NONE)
                {
                    systemState = ActiveConditionSystemState.None;
                }
                else if (value == SYSTEM_STATE__OTHER)
                {
                    systemState = ActiveConditionSystemState.Other;
                }
                else
                {
                    // Unknown text is dropped silently, and the trigger's list stays as it was.
                    return;
                }

                // Duplicates are skipped: two CLAMP_15 entries in the input leave a single Clamp15
                // in the list, at the position where the first was added.
                if (this.currentSystemTrigger.SystemStates.Contains(systemState))
                {
                    return;
                }

                this.currentSystemTrigger.SystemStates.Add(systemState);
            }
        }
    }
}
