/*
 * Records on a signal which sending behaviour applies in a given system state. The SYSTEM-STATE
 * attribute is translated to an EcuSendingBehaviorSystemState and held in a field. The element
 * text is then translated to an EcuSendingBehaviorType and stored in the signal's
 * EcuSendingBehaviors under that state. Because of this, the attribute has to arrive before the
 * element text, or the entry is not stored. Strings outside the fixed constant sets are ignored.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using System;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    class EcuSendingBehaviorPopulator : PropertyPopulator
    {
        private const string SYSTEM_STATE = "SYSTEM-STATE";
        private const string SYSTEM_STATE__CLAMP_15_ON = "CLAMP_15_ON";
        private const string SYSTEM_STATE__CLAMP_15_OFF = "CLAMP_15_OFF";
        private const string SYSTEM_STATE__CLAMP_30_ON = "CLAMP_30_ON";
        private const string SYSTEM_STATE__CLAMP_30_OFF = "CLAMP_30_OFF";
        private const string SYSTEM_STATE__CLAMP_87_ON = "CLAMP_87_ON";
        private const string SYSTEM_STATE__CLAMP_87_OFF = "CLAMP_87_OFF";
        private const string SYSTEM_STATE__CLAMP_RADIO_ON = "CLAMP_RADIO_ON";
        private const string SYSTEM_STATE__CLAMP_RADIO_OFF = "CLAMP_RADIO_OFF";

        private const string ECU_SENDING_BEHAVIOR_TYPE__ERROR = "ERROR";
        private const string ECU_SENDING_BEHAVIOR_TYPE__DEFAULT = "DEFAULT";
        private const string ECU_SENDING_BEHAVIOR_TYPE__LAST_VALUE = "LAST-VALUE";
        private const string ECU_SENDING_BEHAVIOR_TYPE__NOT_AVAILABLE = "NOT-AVAILABLE";
        private const string ECU_SENDING_BEHAVIOR_TYPE__NOT_DEFINED = "NOT-DEFINED";
        private const string ECU_SENDING_BEHAVIOR_TYPE__NOT_VALID = "NOT-VALID";
        private const string ECU_SENDING_BEHAVIOR_TYPE__OTHER = "OTHER";
        private const string ECU_SENDING_BEHAVIOR_TYPE__VALID = "VALID";

        private readonly ISignal currentSignal;

        /// <summary>
        /// Stays null until a recognised SYSTEM-STATE arrives. An unrecognised state string leaves
        /// this field unchanged.
        /// </summary>
        private Nullable<EcuSendingBehaviorSystemState> systemState = null;

        public EcuSendingBehaviorPopulator(ISignal currentSignal)
        {
            this.currentSignal = currentSignal;
        }

        public override String AttributeValue
        {
            set
            {
                // Only SYSTEM-STATE is handled here; every other attribute goes to the base class.
                if (attribute == SYSTEM_STATE)
                {
                    // The string == comparison is ordinal and case-sensitive, so "clamp_15_on"
                    // matches nothing and leaves the state unset.
                    if (value == SYSTEM_STATE__CLAMP_15_ON)
                        systemState = EcuSendingBehaviorSystemState.Clamp15On;
                    else if (value == SYSTEM_STATE__CLAMP_15_OFF)
                        systemState = EcuSendingBehaviorSystemState.Clamp15Off;
                    else if (value == SYSTEM_STATE__CLAMP_30_ON)
                        systemState = EcuSendingBehaviorSystemState.Clamp30On;
                    else if (value == SYSTEM_STATE__CLAMP_30_OFF)
                        systemState = EcuSendingBehaviorSystemState.Clamp30Off;
                    else if (value == SYSTEM_STATE__CLAMP_87_ON)
                        systemState = EcuSendingBehaviorSystemState.Clamp87On;
                    else if (value == SYSTEM_STATE__CLAMP_87_OFF)
                        systemState = EcuSendingBehaviorSystemState.Clamp87Off;
                    else if (value == SYSTEM_STATE__CLAMP_RADIO_ON)
                        systemState = EcuSendingBehaviorSystemState.ClampRadioOn;
                    else if (value == SYSTEM_STATE__CLAMP_RADIO_OFF)
                        systemState = EcuSendingBehaviorSystemState.ClampRadioOff;
                }
                else base.AttributeValue = value;
            }
        }

        public override String ElementValue
        {
            set
            {
                EcuSendingBehaviorType behavior;
                // An unknown behaviour text returns here, before the signal is touched.
                if (value == ECU_SENDING_BEHAVIOR_TYPE__ERROR)
                    behavior = EcuSendingBehaviorType.Error;
                else if (value == ECU_SENDING_BEHAVIOR_TYPE__DEFAULT)
                    behavior = EcuSendingBehaviorType.Default;
                else if (value == ECU_SENDING_BEHAVIOR_TYPE__LAST_VALUE)
                    behavior = EcuSendingBehaviorType.LastValue;
                else if (value == ECU_SENDING_BEHAVIOR_TYPE__NOT_AVAILABLE)
                    behavior = EcuSendingBehaviorType.NotAvailable;
                else if (value == ECU_SENDING_BEHAVIOR_TYPE__NOT_DEFINED)
                    behavior = EcuSendingBehaviorType.NotDefinded;
                else if (value == ECU_SENDING_BEHAVIOR_TYPE__NOT_VALID)
                    behavior = EcuSendingBehaviorType.NotValid;
                else if (value == ECU_SENDING_BEHAVIOR_TYPE__OTHER)
                    behavior = EcuSendingBehaviorType.Other;
                else if (value == ECU_SENDING_BEHAVIOR_TYPE__VALID)
                    behavior = EcuSendingBehaviorType.Valid;
                else return;
                // Without a system state there is no key to file the behaviour under, so the value
                // is dropped.
                if (!systemState.HasValue) return;
                // The first behaviour stored for a state is kept. For example, DEFAULT and then
                // ERROR, both under CLAMP_15_ON, leave DEFAULT in the map.
                if (currentSignal.EcuSendingBehaviors.ContainsKey(systemState.Value)) return;
                currentSignal.EcuSendingBehaviors.Add(systemState.Value, behavior);
            }
        }
    }
}
