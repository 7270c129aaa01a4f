/*
 * Handles one safety PDU element. Constructing this populator creates a safety PDU through the
 * system manager, SIGNAL-I-PDU-REF gets a reference populator bound to that PDU, and
 * CREATE-PDU-GAP-SIGNALS sets its gap-signal flag.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {
    internal class SafetyPduPopulator : DataPopulator {
        private const string CREATE_PDU_GAP_SIGNALS = "CREATE-PDU-GAP-SIGNALS";
        private const string SIGNAL_I_PDU_REF = "SIGNAL-I-PDU-REF";

        private readonly ISafetyPdu currentSafetyPdu;
        private readonly ISystemManager systemManager;

        public SafetyPduPopulator(ISystemManager systemManager) {
            currentSafetyPdu = systemManager.CreateSafetyPdu();
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element) {
            if (element == SIGNAL_I_PDU_REF) {
                // BidirectionalPduPopulator passes its PDU to the same SignalIPduRefPopulator
                // type.
                return new SignalIPduRefPopulator(currentSafetyPdu, systemManager);
            }
            if (element == CREATE_PDU_GAP_SIGNALS) {
                return new CreatePduGapSignalsPopulator(currentSafetyPdu);
            }

            return base.GetDataPopulator(element);
        }

        private class CreatePduGapSignalsPopulator : DataPopulator {
            private readonly ISafetyPdu currentSafetyPdu;

            public CreatePduGapSignalsPopulator(ISafetyPdu currentSafetyPdu) {
                this.currentSafetyPdu = currentSafetyPdu;
            }

            public override string ElementValue {
                set {
                    bool createPduGapSignals;
                    // Only text that bool.TryParse accepts, such as 'true' or 'False', changes the
                    // flag; '1' or 'yes' leave it as it was.
                    if (bool.TryParse(value, out createPduGapSignals)) {
                        currentSafetyPdu.CreatePduGapSignals = createPduGapSignals;
                    }
                }
            }
        }
    }
}
