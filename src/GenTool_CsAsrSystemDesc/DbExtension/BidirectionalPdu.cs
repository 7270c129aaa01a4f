/*
 * Holds the signal I-PDU reference of one bidirectional PDU as a plain settable property.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {

    internal class BidirectionalPdu : IBidirectionalPdu {
        private ISignalIPdu signalIPdu;

        public ISignalIPdu SignalIPdu {
            get {
                return signalIPdu;
            }
            set {
                signalIPdu = value;
            }
        }
    }
}
