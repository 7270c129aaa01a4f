/*
 * Pairs an ECU instance with a short name; the name starts as an empty string rather than null,
 * while the instance starts unset.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {

    internal class EcuInstanceName : IEcuInstanceName {
        private IEcuInstance ecuInstance;
        private string shortName = "";

        public IEcuInstance EcuInstance {
            get {
                return ecuInstance;
            }
            set {
                ecuInstance = value;
            }
        }

        public string ShortName {
            get {
                return shortName;
            }
            set {
                shortName = value;
            }
        }
    }
}
