/*
 * Describes one signal mapping from a source system signal in a source signal I-PDU to a target
 * signal in a target I-PDU, plus an optional processing mode. All members are plain get/set
 * properties with no validation; every reference starts null and Processing starts without a
 * value.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {
    internal class SignalMapping : ISignalMapping {
        private ISignalIPdu sourceIPdu;
        private ISystemSignal sourceSignal;
        private ISignalIPdu targetIPdu;
        private ISystemSignal targetSignal;
        private SignalProcessing? processing;

        public SignalProcessing? Processing {
            get {
                return processing;
            }
            set {
                processing = value;
            }
        }

        public ISignalIPdu SourceIPdu {
            get {
                return sourceIPdu;
            }
            set {
                sourceIPdu = value;
            }
        }

        public ISystemSignal SourceSignal {
            get {
                return sourceSignal;
            }
            set {
                sourceSignal = value;
            }
        }

        public ISignalIPdu TargetIPdu {
            get {
                return targetIPdu;
            }
            set {
                targetIPdu = value;
            }
        }

        public ISystemSignal TargetSignal {
            get {
                return targetSignal;
            }
            set {
                targetSignal = value;
            }
        }
    }
}
