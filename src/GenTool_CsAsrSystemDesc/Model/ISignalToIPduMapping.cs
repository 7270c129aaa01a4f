/*
 * Places one signal in its parent IPdu at a fixed start position with a packing byte order. It
 * also carries an optional transfer property and an optional update-indication bit position, and
 * both can change after construction. TransferProperty31 returns the transfer property with the
 * two without-repetition variants replaced by their plain triggered forms.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    class ISignalToIPduMapping : Identifiable, IISignalToIPduMapping
    {
        private readonly IPdu parent;
        private readonly ByteOrder packingByteOrder;
        private readonly IISignal signal;
        private readonly long startPosition;
        private TransferProperty? transferProperty = null;
        /// <summary>
        /// The constructor always overwrites this null initializer with its argument.
        /// transferProperty has no constructor argument and stays null until it is set.
        /// </summary>
        private long? updateIndicationBitPosition = null;

        public ISignalToIPduMapping(IPdu parent, string package, string shortName, string desc, ByteOrder packingByteOrder,
            IISignal signal, long startPosition, long? updateIndicationBitPosition)
            :
            base(package, shortName, desc)
        {
            this.parent = parent;
            this.packingByteOrder = packingByteOrder;
            this.signal = signal;
            this.startPosition = startPosition;
            this.updateIndicationBitPosition = updateIndicationBitPosition;
        }

        public IPdu Parent { get { return parent; } }
        public IISignal Signal { get { return signal; } }
        public ByteOrder PackingByteOrder { get { return packingByteOrder; } }
        public long StartPosition { get { return startPosition; } }

        public TransferProperty? TransferProperty
        {
            get { return transferProperty; }
            set { this.transferProperty = value; }
        }

        public long? UpdateIndicationBitPosition
        {
            get { return this.updateIndicationBitPosition; }
            set { this.updateIndicationBitPosition = value; }
        }

        public TransferProperty? TransferProperty31
        {
            get
            {
                // TriggeredWithoutRepetition becomes Triggered, and
                // TriggeredOnChangeWithoutRepetition becomes TriggeredOnChange. Any other value,
                // including null, comes back unchanged, so an unset property yields null.
                return (transferProperty.HasValue && transferProperty.Value == GenTool_CsAsrSystemDesc.Model.TransferProperty.TriggeredWithoutRepetition) ?
                    GenTool_CsAsrSystemDesc.Model.TransferProperty.Triggered :
                    (transferProperty.HasValue && transferProperty.Value == GenTool_CsAsrSystemDesc.Model.TransferProperty.TriggeredOnChangeWithoutRepetition) ?
                        GenTool_CsAsrSystemDesc.Model.TransferProperty.TriggeredOnChange : transferProperty;
            }
        }
    }
}
