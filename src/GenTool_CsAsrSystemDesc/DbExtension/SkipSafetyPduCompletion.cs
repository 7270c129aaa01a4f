/*
 * Records the ECU instance that a skip-safety-PDU-completion entry refers to; it stays null until
 * set.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {

    internal class SkipSafetyPduCompletion : ISkipSafetyPduCompletion {
        private IEcuInstance ecuInstance;

        public IEcuInstance EcuInstance {
            get {
                return ecuInstance;
            }
            set {
                ecuInstance = value;
            }
        }
    }
}
