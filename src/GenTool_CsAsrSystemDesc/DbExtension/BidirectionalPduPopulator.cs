/*
 * Handles one bidirectional PDU element: constructing this populator creates a new bidirectional
 * PDU through the system manager, and a nested SIGNAL-I-PDU-REF element gets a child populator
 * bound to that PDU.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {
    internal class BidirectionalPduPopulator : DataPopulator {
        private const string SIGNAL_I_PDU_REF = "SIGNAL-I-PDU-REF";

        private readonly IBidirectionalPdu currentBidirectionalPdu;
        private readonly ISystemManager systemManager;

        public BidirectionalPduPopulator(ISystemManager systemManager) {
            currentBidirectionalPdu = systemManager.CreateBidirectionalPdu();
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element) {
            if (element == SIGNAL_I_PDU_REF) {
                return new SignalIPduRefPopulator(currentBidirectionalPdu, systemManager);
            }

            // Any other element name is left to the base class.
            return base.GetDataPopulator(element);
        }
    }
}
