/*
 * A signal I-PDU holding only a short name, passed with the shared collection to Identifiable.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {
    internal class SignalIPdu : Identifiable, ISignalIPdu {

        public SignalIPdu(ISortedIdentifiables allSignalIPdus, string shortName)
            : base(allSignalIPdus, shortName) {
            // empty
        }
    }
}
