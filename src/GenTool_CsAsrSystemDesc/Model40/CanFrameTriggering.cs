namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// This meta-class represents the ability to describe the
    /// occurrence of a certain frame on a  certain physical channel
    /// with specific timing.
    /// 
    /// In CAN this aggregation is used to describe the identifier of
    /// the frame on the channel.
    /// </summary>
    internal class CanFrameTriggering : FrameTriggering, ICanFrameTriggering
    {
        readonly CanAddressingMode addressingMode;

        readonly long identifier;

        /// <summary>
        /// Null in these optional fields means the attribute was never set, which is different from
        /// false or zero.
        /// </summary>
        bool? canFDFrameSupport = null;

        CanFrameRxBehavior? canFrameRxBehavior = null;

        CanFrameTxBehavior? canFrameTxBehavior = null;

        long? rxMask = null;

        long? txMask = null;

        /// <summary>
        /// Addressing mode and identifier are fixed at construction; the optional attributes below
        /// start as null and can be set afterwards.
        /// </summary>
        public CanFrameTriggering(PhysicalChannel parent, string package, string shortName, string desc, IFrame frame, CanAddressingMode addressingMode, long identifier)
            : base(parent, package, shortName, desc, frame)
        {
            this.addressingMode = addressingMode;
            this.identifier = identifier;
        }

        public CanAddressingMode AddressingMode
        {
            get
            {
                return addressingMode;
            }
        }

        /// <summary>
        /// Identifies if this CAN FrameTriggering may include CAN FD FSMs
        /// </summary>
        public bool? CanFDFrameSupport
        {
            get
            {
                return canFDFrameSupport;

            }
            set
            {
                canFDFrameSupport = value;
            }
        }

        /// <summary>
        /// Rx and Tx behavior stay null until assigned, so callers must handle the unset case.
        /// </summary>
        public CanFrameRxBehavior? CanFrameRxBehavior
        {
            get
            {
                return canFrameRxBehavior;
            }
            set
            {
                canFrameRxBehavior = value;
            }
        }

        public CanFrameTxBehavior? CanFrameTxBehavior
        {
            get
            {
                return canFrameTxBehavior;
            }
            set
            {
                canFrameTxBehavior = value;
            }
        }

        public long Identifier
        {
            get
            {
                return identifier;
            }
        }

        /// <summary>
        /// The masks are nullable so that an unset mask can be told apart from a mask of zero.
        /// </summary>
        public long? RxMask
        {
            get
            {
                return rxMask;
            }
            set
            {
                rxMask = value;
            }
        }

        public long? TxMask
        {
            get
            {
                return txMask;
            }
            set
            {
                txMask = value;
            }
        }
    }
}
