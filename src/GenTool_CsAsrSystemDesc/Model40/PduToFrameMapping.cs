/*
 * Immutable record placing one PDU inside a frame: the PDU, its start position, its packing byte
 * order and an optional update-indication bit position, all fixed by the constructor. Frame
 * creates these and uses StartPosition as its lookup and ordering key.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Mapping of a Pdu to a Frame or Container-Pdu payload.
    /// See corresponding specs for more details.
    /// Current limitations: None, fully compatible.
    /// </summary>
    internal class PduToFrameMapping : Identifiable, IPduToFrameMapping
    {
        private readonly ByteOrder packingByteOrder;
        private readonly IPdu pdu;
        private readonly Int64 startPosition;
        /// <summary>
        /// Null when none was passed. Neither this value nor the start position is checked against
        /// the frame or PDU length.
        /// </summary>
        private readonly Int64? updateIndicationBitPosition = null;

        public PduToFrameMapping(String package, String shortName, String desc, ByteOrder packingByteOrder, IPdu pdu, Int64 startPosition, Int64? updateIndicationBitPosition)
            : base(package, shortName, desc)
        {
            this.packingByteOrder = packingByteOrder;
            this.pdu = pdu;
            this.startPosition = startPosition;
            this.updateIndicationBitPosition = updateIndicationBitPosition;
        }

        public ByteOrder PackingByteOrder
        {
            get
            {
                return this.packingByteOrder;
            }
        }

        public IPdu Pdu
        {
            get
            {
                return this.pdu;
            }
        }

        public Int64 StartPosition
        {
            get
            {
                return this.startPosition;
            }
        }

        public Int64? UpdateIndicationBitPosition
        {
            get
            {
                return this.updateIndicationBitPosition;
            }
        }
    }
}
