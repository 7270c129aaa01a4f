/*
 * Holds a CAN frame triggering: the shared frame-triggering data passed to the base class, plus a
 * CAN addressing mode and an identifier that are both fixed at construction and have no setters.
 */
namespace GenTool_CsAsrSystemDesc.Model {
    internal class CanFrameTriggering : FrameTriggering, ICanFrameTriggering {
        private readonly CanAddressingMode addressingMode;
        private readonly long identifier;

        /// <summary>
        ///     The constructor of class CanFrameTriggering.
        /// </summary>
        public CanFrameTriggering(PhysicalChannel parent, string package, string shortName, string desc, IFrame frame,
            CanAddressingMode addressingMode, long identifier)
            : base(parent, package, shortName, desc, frame) {
            this.addressingMode = addressingMode;
            // The identifier is stored exactly as given; nothing here checks it against the
            // addressing mode.
            this.identifier = identifier;
        }

        public CanAddressingMode AddressingMode {
            get { return addressingMode; }
        }

        public long Identifier {
            get { return identifier; }
        }
    }
}
