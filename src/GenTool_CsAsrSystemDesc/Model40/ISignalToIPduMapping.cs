/*
 * Maps either a single signal or a signal group into a PDU, depending on which constructor is
 * used. The signal constructor fixes the byte order and start position. The group constructor
 * leaves the signal, byte order and start position null, and the signal constructor leaves the
 * group null. The transfer property, update-indication bit position, NM function, NM receive node
 * IDs, ANM flag and selector field values stay settable after construction.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	internal class ISignalToIPduMapping : Identifiable, IISignalToIPduMapping
	{
		private readonly Pdu	parent;
		private readonly IISignal  iSignal;
		private readonly IISignalGroup  iSignalGroup;

		/// <summary>
		/// These are nullable even though the signal constructor takes non-nullable values, so a
		/// mapping built from a group reports null here.
		/// </summary>
		private readonly ByteOrder? packingByteOrder;
		private readonly long? startPosition;
		private TransferProperty? transferProperty;
		private long?             updateIndicationBitPosition;
		 private string nmFunction = "";
		 /// <summary>
		 /// Created once and returned as-is by NmRxNodeIDs. Callers add node IDs directly to this
		 /// list, and there is no way to replace it.
		 /// </summary>
		 private readonly List<long> nmRxNodeIDs = new List<long>();
		 private bool? anmSignal;
		private long? selectorFieldLevel;
		private long? selectorFieldCode;

        public ISignalToIPduMapping(Pdu parent, string package, string shortName, string desc,
            IISignal iSignal,
            ByteOrder packingByteOrder,
            long startPosition,
            long? updateIndicationBitPosition)
            : base(package,
                shortName,
                desc)
        {
            this.parent = parent;
            this.iSignal = iSignal;
            this.packingByteOrder = packingByteOrder;
            this.startPosition = startPosition;
            this.updateIndicationBitPosition = updateIndicationBitPosition;
        }

        /// <summary>
        /// Group variant: iSignal, packingByteOrder and startPosition keep their default of null.
        /// </summary>
        public ISignalToIPduMapping(Pdu parent, string package,  string shortName,  string desc,
            IISignalGroup iSignalGroup,
            long? updateIndicationBitPosition)
            : base(package,
                shortName,
                desc)
        {
            this.parent = parent;
            this.iSignalGroup = iSignalGroup;
            this.updateIndicationBitPosition = updateIndicationBitPosition;
        }

        public IPdu Parent => parent;
        public IISignal ISignal => iSignal;
        public IISignalGroup ISignalGroup => iSignalGroup;
        public ByteOrder? PackingByteOrder => packingByteOrder;
        public long? StartPosition => startPosition;

		public TransferProperty? TransferProperty { get => transferProperty; set => transferProperty = value; }
		public long? UpdateIndicationBitPosition { get => updateIndicationBitPosition; set => updateIndicationBitPosition = value; }
		public string NmFunction { 
			get => nmFunction;
			set => nmFunction = value; }
		public List<long> NmRxNodeIDs => nmRxNodeIDs;
		public bool? AnmSignal { get => anmSignal; set => anmSignal = value; }
		public long? SelectorFieldLevel { get => selectorFieldLevel; set => selectorFieldLevel = value; }
		public long? SelectorFieldCode { get => selectorFieldCode; set => selectorFieldCode = value; }
	}
}
