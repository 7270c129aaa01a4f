/*
 * Fills one PNC group that belongs to a PNC ECU. The constructor asks that ECU to create the
 * group, and child elements are dispatched to populators that write into it. The identifier is
 * parsed as a number, and the communication direction is mapped from IN or OUT. Signal and
 * multiplexed I-PDU references go to their own populators, and the group name element is ignored.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class PncGroupPopulator:DataPopulator
    {
        private const string COMMUNICATION_DIRECTION = "COMMUNICATION-DIRECTION";
        private const string MULTIPLEXED_I_PDU_REF = "MULTIPLEXED-I-PDU-REF";
        private const string MULTIPLEXED_I_PDU_REFS = "MULTIPLEXED-I-PDU-REFS";
        private const string PNC_GROUP_NAME = "PNC-GROUP-NAME";
        private const string PNC_IDENTIFIER = "PNC-IDENTIFIER";
        private const string SIGNAL_I_PDU_REF = "SIGNAL-I-PDU-REF";
        private const string SIGNAL_I_PDU_REFS = "SIGNAL-I-PDU-REFS";

        private readonly IPncGroup currentPncGroup;
        private readonly ISystemManager systemManager;

        /// <summary>
        /// Each populator instance therefore adds exactly one new group to the given PNC ECU, even
        /// if no child elements follow.
        /// </summary>
        public PncGroupPopulator(IPncEcu currentPncEcu, ISystemManager systemManager)
        {
            currentPncGroup = currentPncEcu.CreatePncGroup();
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == PNC_IDENTIFIER)
            {
                return new PncIdentifierPopulator(currentPncGroup);
            }
                    
            if (element == PNC_GROUP_NAME)
            {
                // Returns null instead of a populator, so this class records nothing from the
                // group name.
                return null;
            }

            if (element == COMMUNICATION_DIRECTION)
            {
                return new CommunicationDirectionPopulator(currentPncGroup);
            }
                    
            // The plural wrapper elements return this populator itself. The individual
            // SIGNAL-I-PDU-REF or MULTIPLEXED-I-PDU-REF entries nested inside them are then
            // dispatched by the checks in this method.
            if (element == SIGNAL_I_PDU_REFS)
            {
                return this;
            }

            if (element == SIGNAL_I_PDU_REF)
            {
                return new SignalIPduRefPopulator(currentPncGroup, systemManager);
            }
                    
            if (element == MULTIPLEXED_I_PDU_REFS)
            {
                return this;
            }

            if (element == MULTIPLEXED_I_PDU_REF)
            {
                return new MultiplexedIPduRefPopulator(currentPncGroup, systemManager);
            }
                    
            return base.GetDataPopulator(element);
        }

        private class PncIdentifierPopulator:DataPopulator
        {
            private readonly IPncGroup currentPncGroup;

            public PncIdentifierPopulator(IPncGroup currentPncGroup)
            {
                this.currentPncGroup = currentPncGroup;
            }

            public override string ElementValue
            {
                set
                {
                    long pncIdentifier;
                    // Text that is not a whole number in long range leaves PncIdentifier
                    // untouched. Examples are empty text, 12.5, or a value above
                    // 9223372036854775807. Text such as 42 sets it to 42.
                    if (!long.TryParse(value, out pncIdentifier))
                    {
                        return;
                    }
                    
                    currentPncGroup.PncIdentifier = pncIdentifier;
                  }
            }
        }

        private class CommunicationDirectionPopulator : DataPopulator
        {
            private const string COMMUNICATION_DIRECTION__IN = "IN";
            private const string COMMUNICATION_DIRECTION__OUT = "OUT";

            private readonly IPncGroup currentPncGroup;

            public CommunicationDirectionPopulator(IPncGroup currentPncGroup)
            {
                this.currentPncGroup = currentPncGroup;
            }

            public override string ElementValue
            {
                set
                {
                    // The comparison is exact and case-sensitive, so IN and OUT are the only
                    // accepted values. Any other text, such as in or Out, changes nothing, and the
                    // direction set earlier stays.
                    if (value == COMMUNICATION_DIRECTION__IN)
                    {
                        currentPncGroup.CommunicationDirection = CommunicationDirection.In;
                        return;
                    }
                    
                    if (value == COMMUNICATION_DIRECTION__OUT)
                    {
                        currentPncGroup.CommunicationDirection = CommunicationDirection.Out;
                        return;
                    }
                }
            }
        }
    }
}
