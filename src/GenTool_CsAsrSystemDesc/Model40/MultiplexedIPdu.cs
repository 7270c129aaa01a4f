/*
 * Models a PDU laid out as a selector field plus at most one dynamic part and one static part,
 * each created once through its Create method. The selector field layout, trigger mode and unused
 * bit pattern are fixed at construction. Lookups find the contained ISignalIPdu by selector code
 * or by a mapping's short name. ComputeSegmentPositions reads the signal mappings of both parts,
 * marks which PDU bits each part uses, and splits the PDU into alternating runs, recording each
 * run as a segment position on the part that owns it. The parts and their mappings must therefore
 * be in place before that call.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class MultiplexedIPdu : IPdu_, IMultiplexedIPdu
    {
        /// <summary>
        /// These fields are readonly and set only by the constructor; only the checksum flag and
        /// the two parts change afterwards.
        /// </summary>
        private readonly ByteOrder selectorFieldByteOrder;
        private readonly long selectorFieldLength;
        private readonly long selectorFieldStartPosition;
        private readonly TriggerMode? triggerMode = null;
        private readonly long unusedBitPattern;
        private bool? checksumEnable = null;
        /// <summary>
        /// Both parts stay null until created. Every method here treats null as no part, and a part
        /// cannot be replaced once created.
        /// </summary>
        private DynamicPart dynamicPart = null;
        private StaticPart staticPart = null;

        public MultiplexedIPdu(string package, string shortName, string suffix, string desc, long length, ByteOrder selectorFieldByteOrder, long selectorFieldLength, long selectorFieldStartPosition, TriggerMode? triggerMode, long unusedBitPattern)
            : base(package, shortName, suffix, desc, length)
        {
            this.selectorFieldByteOrder = selectorFieldByteOrder;
            this.selectorFieldLength = selectorFieldLength;
            this.selectorFieldStartPosition = selectorFieldStartPosition;
            this.triggerMode = triggerMode;
            this.unusedBitPattern = unusedBitPattern;
        }

        public ByteOrder SelectorFieldByteOrder
        {
            get
            {
                return this.selectorFieldByteOrder;
            }
        }

        public long SelectorFieldLength
        {
            get
            {
                return this.selectorFieldLength;
            }
        }

        public long SelectorFieldStartPosition
        {
            get
            {
                return this.selectorFieldStartPosition;
            }
        }

        public TriggerMode? TriggerMode
        {
            get
            {
                return this.triggerMode;
            }
        }

        public long UnusedBitPattern
        {
            get
            {
                return this.unusedBitPattern;
            }
        }

        public bool? ChecksumEnable
        {
            get
            {
                return this.checksumEnable;
            }
            set
            {
                this.checksumEnable = value;
            }
        }

        /// <summary>
        /// Returns the new part on the first call and null on every later call, leaving the first
        /// part in place.
        /// </summary>
        public IDynamicPart CreateDynamicPart()
        {
            if (this.dynamicPart != null)
                return null;

            this.dynamicPart = new DynamicPart();
            return this.dynamicPart;
        }

        public IDynamicPart DynamicPart
        {
            get
            {
                return this.dynamicPart;
            }
        }

        /// <summary>
        /// Same one-time rule as CreateDynamicPart. The given IPdu is stored in the static part and
        /// is what GetStaticPartIPdu later returns.
        /// </summary>
        public IStaticPart CreateStaticPart(IISignalIPdu iPdu)
        {
            if (this.staticPart != null)
                return null;

            this.staticPart = new StaticPart(iPdu);
            return this.staticPart;
        }

        public IStaticPart StaticPart
        {
            get
            {
                return this.staticPart;
            }
        }

        /// <summary>
        /// A non-null code selects an alternative of the dynamic part, and a null code selects the
        /// static part. A missing part, a missing alternative or an alternative without an IPdu all
        /// yield null.
        /// </summary>
        public IISignalIPdu GetMultiplexedPartIPdu(long? selectorFieldCode)
        {
            if (selectorFieldCode != null)
            {
                if (this.dynamicPart == null)
                    return null;

                IDynamicPartAlternative dynamicPartAlternative = this.dynamicPart.GetDynamicPartAlternative((long)selectorFieldCode);
                if (dynamicPartAlternative == null)
                    return null;

                return dynamicPartAlternative.IPdu;
            }
            else
            {
                if (this.staticPart == null)
                    return null;

                return this.staticPart.IPdu;
            }
        }

        /// <summary>
        /// Same as the dynamic branch of GetMultiplexedPartIPdu, but the selector code is required.
        /// </summary>
        public IISignalIPdu GetDynamicPartIPdu(long selectorFieldCode)
        {
            if (this.dynamicPart == null)
                return null;

            IDynamicPartAlternative dynamicPartAlternative = this.dynamicPart.GetDynamicPartAlternative(selectorFieldCode);
            if (dynamicPartAlternative == null)
                return null;

            return dynamicPartAlternative.IPdu;
        }

        public IISignalIPdu GetStaticPartIPdu()
        {
            if (this.staticPart == null)
                return null;

            return this.staticPart.IPdu;
        }

        /// <summary>
        /// Searches the dynamic alternatives in their listed order and then the static part,
        /// returning the IPdu of the first mapping whose ShortName equals the given name. The
        /// comparison is on the mapping's ShortName, not on the signal's own name.
        /// </summary>
        public IISignalIPdu GetISignalIPdu(string signalShortName)
        {
            if (this.dynamicPart == null)
                return null;

            foreach (IDynamicPartAlternative dynamicPartAlternative in this.dynamicPart.DynamicPartAlternatives)
            {
                if (dynamicPartAlternative.IPdu != null)
                {
                    foreach (IISignalToIPduMapping iSignalToIPduMapping in dynamicPartAlternative.IPdu.ISignalToIPduMappings)
                    {
                        if (iSignalToIPduMapping.ShortName == signalShortName)
                            return dynamicPartAlternative.IPdu;
                    }
                }
            }

            if (this.staticPart == null)
                return null;

            if (this.staticPart.IPdu == null)
                return null;

            foreach (IISignalToIPduMapping iSignalToIPduMapping in this.staticPart.IPdu.ISignalToIPduMappings)
            {
                if (iSignalToIPduMapping.ShortName == signalShortName)
                    return this.staticPart.IPdu;
            }

            return null;
        }

        /// <summary>
        /// Length is used as a byte count, so each mask holds one bit per PDU bit. The method first
        /// marks the bits of both parts, then walks the PDU byte by byte, creating a segment
        /// position whenever a run of one part ends. It returns false if any bit is claimed by both
        /// parts and true otherwise; segment positions are created in either case.
        /// </summary>
        public bool ComputeSegmentPositions(ByteOrder segmentByteOrder)
        {
            long pduLength = this.Length;
            // signalByteMask collects the dynamic part's bits and updateByteMask collects the
            // static part's bits. Bit n sits in byte n / 8 under mask 1 << (n % 8); for example,
            // bit 13 is byte 1, mask 0x20.
            byte[] signalByteMask = new byte[pduLength];
            byte[] updateByteMask = new byte[pduLength];
            for (int i = 0; i < pduLength; i++)
            {
                signalByteMask[i] = 0;
                updateByteMask[i] = 0;
            }

            if (this.dynamicPart != null)
            {
                foreach (IDynamicPartAlternative dynamicPartAlternative in this.dynamicPart.DynamicPartAlternatives)
                {
                    if (dynamicPartAlternative.IPdu != null)
                    {
                        foreach (IISignalToIPduMapping iSignalToIPduMapping in dynamicPartAlternative.IPdu.ISignalToIPduMappings)
                        {
                            // The update indication bit of a dynamic mapping is counted as a
                            // dynamic bit. If its byte lies beyond the PDU, continue skips the
                            // rest of this mapping, including its signal bits.
                            if (iSignalToIPduMapping.UpdateIndicationBitPosition != null)
                            {
                                long updateIndicationBitPosition = (long)iSignalToIPduMapping.UpdateIndicationBitPosition;

                                int updateIndexByte = (int)(updateIndicationBitPosition / 8);
                                byte updateBitMask = (byte)(0x01 << (int)(updateIndicationBitPosition % 8));

                                if (updateIndexByte >= pduLength)
                                    continue;

                                signalByteMask[updateIndexByte] |= updateBitMask;
                            }

                            if (iSignalToIPduMapping.ISignal != null)
                            {
                                if (iSignalToIPduMapping.StartPosition != null)
                                {
                                    long bitPosition = (long)iSignalToIPduMapping.StartPosition;
                                    // Walks ISignal.Length bits starting at StartPosition. Once a
                                    // bit falls outside the PDU, the position stops advancing, so
                                    // the remaining iterations mark nothing.
                                    for (int i = 0; i < iSignalToIPduMapping.ISignal.Length; i++)
                                    {
                                        int indexByte = (int)(bitPosition / 8);
                                        byte bitMask = (byte)(0x01 << (int)(bitPosition % 8));

                                        if (indexByte < pduLength)
                                        {
                                            signalByteMask[indexByte] |= bitMask;

                                            // Under MSB-first packing the walk moves down within a
                                            // byte and then jumps to the top bit of the next byte.
                                            // For example, 7 becomes ((7 ^ 7) + 1) ^ 7 = 6, and 0
                                            // becomes ((0 ^ 7) + 1) ^ 7 = 15. Any other packing
                                            // simply steps to the next higher bit.
                                            if (iSignalToIPduMapping.PackingByteOrder != null && iSignalToIPduMapping.PackingByteOrder == ByteOrder.MostSignificantByteFirst)
                                                bitPosition = (bitPosition ^ 0x07) + 1 ^ 0x07;
                                            else
                                                bitPosition += 1;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (this.staticPart != null && this.staticPart.IPdu != null)
            {
                // Static part mappings are marked the same way, including the rule that an
                // out-of-range update bit skips the whole mapping, but into updateByteMask.
                foreach (IISignalToIPduMapping iSignalToIPduMapping in this.staticPart.IPdu.ISignalToIPduMappings)
                {
                    if (iSignalToIPduMapping.UpdateIndicationBitPosition != null)
                    {
                        long updateIndicationBitPosition = (long)iSignalToIPduMapping.UpdateIndicationBitPosition;

                        int updateIndexByte = (int)(updateIndicationBitPosition / 8);
                        byte updateBitMask = (byte)(0x01 << (int)(updateIndicationBitPosition % 8));

                        if (updateIndexByte >= pduLength)
                            continue;

                        updateByteMask[updateIndexByte] |= updateBitMask;
                    }

                    if (iSignalToIPduMapping.ISignal != null)
                    {
                        if (iSignalToIPduMapping.StartPosition != null)
                        {
                            long bitPosition = (long)iSignalToIPduMapping.StartPosition;
                            for (int i = 0; i < iSignalToIPduMapping.ISignal.Length; i++)
                            {
                                int indexByte = (int)(bitPosition / 8);
                                byte bitMask = (byte)(0x01 << (int)(bitPosition % 8));

                                if (indexByte < pduLength)
                                {
                                    updateByteMask[indexByte] |= bitMask;

                                    if (iSignalToIPduMapping.PackingByteOrder != null && iSignalToIPduMapping.PackingByteOrder == ByteOrder.MostSignificantByteFirst)
                                        bitPosition = (bitPosition ^ 0x07) + 1 ^ 0x07;
                                    else
                                        bitPosition += 1;
                                }
                            }
                        }
                    }
                }
            }

            // segmentBeginBit and segmentEndBit track the open run of dynamic bits, and
            // updateBeginBit and updateEndBit track the open run of static bits; -1 means no run
            // is open. Offsets are 8 * byte + position in scan order and become bit numbers only
            // when a run is emitted.
            long segmentBeginBit = -1;
            long segmentEndBit = -1;
            long updateBeginBit = -1;
            long updateEndBit = -1;
            bool overlapping = false;

            // A byte with bits from only one part closes the other part's run and adds the whole
            // byte to its own run. A byte with no bits leaves both runs open, so a run can span
            // empty bytes. For example, dynamic bits only in bytes 0 and 2 give begin 0, end 23,
            // length 24.
            for (int i = 0; i < pduLength; i++)
            {
                if (signalByteMask[i] != 0 && updateByteMask[i] == 0)
                {
                    if (updateBeginBit != -1)
                    {
                        // An emitted run gets length end - begin + 1 and a start that is begin ^ 7
                        // under MSB-first. A run beginning at offset 8 therefore starts at bit 15,
                        // the top bit of byte 1. staticPart is non-null here because static bits
                        // can only come from it.
                        this.staticPart.CreateSegmentPosition(segmentByteOrder, updateEndBit - updateBeginBit + 1, segmentByteOrder == ByteOrder.MostSignificantByteFirst ? (updateBeginBit ^ 0x07) : updateBeginBit);
                        updateBeginBit = -1;
                    }
                    if (segmentBeginBit == -1)
                        segmentBeginBit = 8 * i;
                    segmentEndBit = 8 * i + 7;
                }
                else if (signalByteMask[i] == 0 && updateByteMask[i] != 0)
                {
                    if (segmentBeginBit != -1)
                    {
                        // dynamicPart is non-null here because only the dynamic part writes into
                        // signalByteMask. For example, under LSB-first, dynamic bits in bytes 0
                        // and 1 give length 16 and start 0.
                        this.dynamicPart.CreateSegmentPosition(segmentByteOrder, segmentEndBit - segmentBeginBit + 1, segmentByteOrder == ByteOrder.MostSignificantByteFirst ? (segmentBeginBit ^ 0x07) : segmentBeginBit);
                        segmentBeginBit = -1;
                    }
                    if (updateBeginBit == -1)
                        updateBeginBit = 8 * i;
                    updateEndBit = 8 * i + 7;
                }
                else if (signalByteMask[i] != 0 && updateByteMask[i] != 0)
                {
                    // A byte holding bits of both parts is split bit by bit. Under MSB-first the
                    // scan runs from 0x80 downward, so j = 0 is bit 7, and the ^ 7 applied on emit
                    // turns offset 8 * i + j back into that bit number.
                    for (int j = 0; j < 8; j++)
                    {
                        byte bitMask = (segmentByteOrder == ByteOrder.MostSignificantByteFirst) ? (byte)(0x80 >> j) : (byte)(0x01 << j);
                        if ((signalByteMask[i] & bitMask) != 0)
                        {
                            // A bit found in both masks sets the overlap flag and is then counted
                            // for the dynamic run.
                            if ((updateByteMask[i] & bitMask) != 0)
                                overlapping = true;

                            if (updateBeginBit != -1)
                            {
                                this.staticPart.CreateSegmentPosition(segmentByteOrder, updateEndBit - updateBeginBit + 1, segmentByteOrder == ByteOrder.MostSignificantByteFirst ? (updateBeginBit ^ 0x07) : updateBeginBit);
                                updateBeginBit = -1;
                            }
                            if (segmentBeginBit == -1)
                                segmentBeginBit = 8 * i + j;
                            segmentEndBit = 8 * i + j;
                        }
                        else if ((updateByteMask[i] & bitMask) != 0)
                        {
                            if (segmentBeginBit != -1)
                            {
                                this.dynamicPart.CreateSegmentPosition(segmentByteOrder, segmentEndBit - segmentBeginBit + 1, segmentByteOrder == ByteOrder.MostSignificantByteFirst ? (segmentBeginBit ^ 0x07) : segmentBeginBit);
                                segmentBeginBit = -1;
                            }
                            if (updateBeginBit == -1)
                                updateBeginBit = 8 * i + j;
                            updateEndBit = 8 * i + j;
                        }
                    }
                }
            }

            // Runs still open after the last byte are emitted here, the dynamic run before the
            // static one.
            if (segmentBeginBit != -1)
                this.dynamicPart.CreateSegmentPosition(segmentByteOrder, segmentEndBit - segmentBeginBit + 1, segmentByteOrder == ByteOrder.MostSignificantByteFirst ? (segmentBeginBit ^ 0x07) : segmentBeginBit);
            if (updateBeginBit != -1)
                this.staticPart.CreateSegmentPosition(segmentByteOrder, updateEndBit - updateBeginBit + 1, segmentByteOrder == ByteOrder.MostSignificantByteFirst ? (updateBeginBit ^ 0x07) : updateBeginBit);

            return !overlapping;
        }
    }
}
