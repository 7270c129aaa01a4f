/*
 * Immutable record that places a PDU inside a frame: the PDU, its start position and packing byte
 * order, and an optional update indication bit position, all set once by the constructor and only
 * exposed for reading.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    internal class PduToFrameMapping : Identifiable, IPduToFrameMapping
    {
        #region -- Attributes --
        private readonly ByteOrder packingByteOrder;
        private readonly IPdu pdu;
        private readonly long startPosition;
        /// <summary>
        /// Null means the mapping has no update indication bit; the constructor argument always
        /// replaces this initializer.
        /// </summary>
        private readonly long? updateIndicationBitPosition = ( null );

        #endregion
        #region -- Constructors --
        public PduToFrameMapping(string package, string shortName, string desc, ByteOrder packingByteOrder,
                               IPdu pdu, long startPosition, long? updateIndicationBitPosition)
                               : base(package, shortName, desc)
        {
            this.packingByteOrder = ( packingByteOrder );
            // Only a reference to the PDU is held; creating the mapping does not register it with
            // the PDU.
            this.pdu = ( pdu );
            this.startPosition = ( startPosition );
            this.updateIndicationBitPosition = ( updateIndicationBitPosition );
        }
        #endregion
        #region -- IPduToFrameMapping interface methods --
        public ByteOrder PackingByteOrder
        {
            get
            {
                return ( packingByteOrder );
            }
        }

        public IPdu Pdu
        {
            get
            {
                return ( pdu );
            }
        }

        public long StartPosition
        {
            get
            {
                return ( startPosition );
            }
        }

        public long? UpdateIndicationBitPosition
        {
            get
            {
                return ( updateIndicationBitPosition );
            }
        }
        #endregion
    }
}                               // end of namespace GenTool_CsAsrSystemDesc.Model
