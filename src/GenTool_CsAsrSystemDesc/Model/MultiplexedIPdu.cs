/*
 * Models a multiplexed I-PDU whose content is split into an optional static part holding one
 * signal I-PDU and an optional dynamic part whose alternatives are chosen by a selector field
 * code. Each part can be created once. Lookups then resolve a selector code, the absence of a
 * code, or a signal short name to the matching signal I-PDU, and return null whenever a part or
 * alternative is missing. ComputeSegmentPositions reads the signal mappings of every alternative
 * and of the static I-PDU, marks their bits in per-part byte masks and turns runs of marked bits
 * into segment positions on each part, reflecting only what exists when it runs.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
    internal class MultiplexedIPdu : IPdu_, IMultiplexedIPdu
    {
        #region -- Attributes --
        /// <summary>
        /// Byte order, length and start position of the selector field are fixed at construction;
        /// the lookup methods take the code as an argument instead of reading these fields.
        /// </summary>
        private readonly ByteOrder selectorFieldByteOrder;
        private readonly long selectorFieldLength;
        private readonly long selectorFieldStartPosition;
        /// <summary>
        /// Both parts start null and are set at most once, by CreateDynamicPart and
        /// CreateStaticPart.
        /// </summary>
        private DynamicPart dynamicPart = ( null );
        private StaticPart staticPart = ( null );

        #endregion
        #region -- Constructors --
        public MultiplexedIPdu(string package, string shortName, string suffix, string desc, long length,
                    ByteOrder selectorFieldByteOrder, long selectorFieldLength, long selectorFieldStartPosition)
                    : base(package, shortName, suffix, desc, length)
        {
            this.selectorFieldByteOrder = ( selectorFieldByteOrder );
            this.selectorFieldLength = ( selectorFieldLength );
            this.selectorFieldStartPosition = ( selectorFieldStartPosition );
        }
        #endregion
        #region -- IMultiplexedIPdu interface methods --
        public ByteOrder SelectorFieldByteOrder
        {
            get
            {
                return ( selectorFieldByteOrder );
            }
        }

        public long SelectorFieldLength
        {
            get
            {
                return ( selectorFieldLength );
            }
        }

        public long SelectorFieldStartPosition
        {
            get
            {
                return ( selectorFieldStartPosition );
            }
        }

        /// <summary>
        /// Returns the new part only on the first call; later calls return null and leave the
        /// existing part in place, so callers that need the part afterwards must read DynamicPart.
        /// </summary>
        public IDynamicPart CreateDynamicPart()
        {
            if (dynamicPart != null) {
                return ( null );
            }

            dynamicPart = new DynamicPart();
            return ( dynamicPart );
        }

        public IDynamicPart DynamicPart
        {
            get
            {
                return ( dynamicPart );
            }
        }

        /// <summary>
        /// Same once-only rule as CreateDynamicPart: the given I-PDU is fixed into the static part,
        /// and a second call with a different I-PDU is ignored and returns null.
        /// </summary>
        public IStaticPart CreateStaticPart(ISignalIPdu iPdu)
        {
            if (staticPart != null) {
                return ( null );
            }

            staticPart = new StaticPart(iPdu);
            return ( staticPart );
        }

        public IStaticPart StaticPart
        {
            get
            {
                return ( staticPart );
            }
        }

        /// <summary>
        /// Chooses by whether a code is given: a code selects the dynamic alternative for that
        /// code, and no code selects the static part's I-PDU. For example, code 3 with no
        /// alternative for 3 yields null, and a null code with no static part also yields null.
        /// </summary>
        public ISignalIPdu GetMultiplexedPartIPdu(long? selectorFieldCode)
        {
            if (selectorFieldCode != null) {
                if (dynamicPart == null) {
                    return ( null );
                }

                IDynamicPartAlternative dynamicPartAlternative = dynamicPart.GetDynamicPartAlternative((long)selectorFieldCode);
                if (dynamicPartAlternative == null) {
                    return ( null );
                }

                return ( dynamicPartAlternative.IPdu );

            } else {
                if (staticPart == null) {
                    return ( null );
                }

                return ( staticPart.IPdu );
            }
        }

        /// <summary>
        /// Behaves like GetMultiplexedPartIPdu with a non-null code, but the code cannot be omitted
        /// here.
        /// </summary>
        public ISignalIPdu GetDynamicPartIPdu(long selectorFieldCode)
        {
            if (dynamicPart == null) {
                return ( null );
            }

            IDynamicPartAlternative dynamicPartAlternative = dynamicPart.GetDynamicPartAlternative(selectorFieldCode);
            if (dynamicPartAlternative == null) {
                return ( null );
            }

            return ( dynamicPartAlternative.IPdu );
        }

        /// <summary>
        /// Null results come either from a missing static part or from a static part without an
        /// I-PDU.
        /// </summary>
        public ISignalIPdu GetStaticPartIPdu()
        {
            if (staticPart == null) {
                return ( null );
            }

            return ( staticPart.IPdu );
        }

        /// <summary>
        /// Searches the dynamic alternatives first, in the order DynamicPartAlternatives gives
        /// them, then the static I-PDU, matching mapping short names exactly. The first I-PDU with
        /// a match wins, so a name used in several alternatives resolves to the earliest one.
        /// </summary>
        public ISignalIPdu GetSignalIPdu(String signalShortName)
        {
            // With no dynamic part this returns null immediately, before the static part is
            // examined.
            if (dynamicPart == null)
            {
                return ( null );
            }

            foreach (IDynamicPartAlternative val in dynamicPart.DynamicPartAlternatives)
            {
                if (val.IPdu != null)
                {
                    foreach (IISignalToIPduMapping isignalIpdu in val.IPdu.ISignalToIPduMappings)
                    {
                        if (isignalIpdu.ShortName == signalShortName)
                        {
                            return ( val.IPdu );
                        }
                    }
                }
            }

            if (staticPart == null)
            {
                return ( null );
            }

            if (staticPart.IPdu == null)
            {
                return ( null );
            }

            foreach (IISignalToIPduMapping item in staticPart.IPdu.ISignalToIPduMappings)
            {
                if (item.ShortName == signalShortName)
                {
                    return ( staticPart.IPdu );
                }
            }

            return ( null );
        }

        /// <summary>
        /// Returns false when any bit is claimed both by a dynamic alternative and by the static
        /// I-PDU, and true otherwise; segments are created in either case.
        /// </summary>
        public bool ComputeSegmentPositions(ByteOrder segmentByteOrder)
        {
            // Length is a bit count rounded up to whole bytes, e.g. 12 bits gives (12 + 7) / 8 = 2
            // mask bytes.
            long byteCount = (Length + 7) / 8;
            byte[] dynamicPartMask = new byte[byteCount];
            byte[] staticPartMask = new byte[byteCount];
            for (int idx = 0; idx < byteCount; idx++)
            {
                dynamicPartMask[idx] = 0;
                staticPartMask[idx] = 0;
            }

            // All alternatives share one dynamic mask, so the dynamic segments cover the union of
            // their bits.
            if (dynamicPart != null)
            {
                foreach (IDynamicPartAlternative val in dynamicPart.DynamicPartAlternatives)
                {
                    if (val.IPdu != null)
                    {
                        foreach (IISignalToIPduMapping isignalIpdu in val.IPdu.ISignalToIPduMappings)
                        {
                            // An update indication bit beyond the last mask byte is skipped rather
                            // than causing a failure.
                            if (isignalIpdu.UpdateIndicationBitPosition != null)
                            {
                                long updateIndicationBitPosition = (long)isignalIpdu.UpdateIndicationBitPosition;
                                int index = (int)(updateIndicationBitPosition / 8);
                                byte bitMask = (byte)(1 << (int)(updateIndicationBitPosition % 8));
                                if (index >= byteCount)
                                {
                                    continue;
                                }
                                dynamicPartMask[index] |= bitMask;
                            }

                            // Only signals whose system signal is an ISystemSignal contribute
                            // their Length in bits; other kinds of system signal mark only their
                            // update bit.
                            if ((isignalIpdu.Signal != null) && (isignalIpdu.Signal.SystemSignal != null) && (isignalIpdu.Signal.SystemSignal is ISystemSignal))
                            {
                                ISystemSignal systemSignal = (ISystemSignal)isignalIpdu.Signal.SystemSignal;

                                long startPosition = isignalIpdu.StartPosition;
                                // Marks one bit per signal bit. Once the position passes the end
                                // of the mask, the remaining iterations mark nothing and the
                                // position stops advancing.
                                for (int idx = 0; idx < systemSignal.Length; idx++)
                                {
                                    int index = (int)(startPosition / 8);
                                    byte bitMask = (byte)(1 << (int)(startPosition % 8));
                                    if (index < byteCount)
                                    {
                                        dynamicPartMask[index] |= bitMask;

                                        if (isignalIpdu.PackingByteOrder == ByteOrder.MostSignificantByteFirst)
                                        {
                                            // Steps in big-endian bit order: inside a byte the bit
                                            // number falls, and after bit 0 it jumps to bit 7 of
                                            // the next byte. E.g. 7 becomes (0 + 1) ^ 7 = 6, and 0
                                            // becomes (7 + 1) ^ 7 = 15.
                                            startPosition = ((startPosition ^ 7) + 1) ^ 7;
                                        }
                                        else
                                        {
                                            // Little-endian packing simply moves to the next
                                            // higher bit.
                                            startPosition++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The static mask is filled the same way from the static I-PDU's mappings. It stays
            // empty when there is no static part or it has no I-PDU, so no static segment is ever
            // created on a null part.
            if (staticPart != null)
            {
                if (staticPart.IPdu != null)
                {
                    foreach (IISignalToIPduMapping isignalIPdu in staticPart.IPdu.ISignalToIPduMappings)
                    {
                        if (isignalIPdu.UpdateIndicationBitPosition != null)
                        {
                            long updateIndicationBitPosition = (long)isignalIPdu.UpdateIndicationBitPosition;
                            int index = (int)(updateIndicationBitPosition / 8);
                            byte bitMask = (byte)(1 << (int)(updateIndicationBitPosition % 8));
                            if (index >= byteCount)
                            {
                                continue;
                            }
                            staticPartMask[index] |= bitMask;
                        }

                        if ((isignalIPdu.Signal != null) && (isignalIPdu.Signal.SystemSignal != null) && (isignalIPdu.Signal.SystemSignal is ISystemSignal))
                        {
                            ISystemSignal systemSignal = (ISystemSignal)isignalIPdu.Signal.SystemSignal;

                            long startPosition = isignalIPdu.StartPosition;
                            for (int idx = 0; idx < systemSignal.Length; idx++)
                            {
                                int index = (int)(startPosition / 8);
                                byte bitMask = (byte)(1 << (int)(startPosition % 8));
                                if (index < byteCount)
                                {
                                    staticPartMask[index] |= bitMask;

                                    if (isignalIPdu.PackingByteOrder == ByteOrder.MostSignificantByteFirst)
                                    {
                                        startPosition = ((startPosition ^ 7) + 1) ^ 7;
                                    }
                                    else
                                    {
                                        startPosition++;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Start and end of the currently open dynamic and static segments, as bit offsets from
            // the start of the PDU; -1 in a start means no segment is open. A segment opens only
            // when its part's mask has a bit, so the part it is later created on is never null.
            long dynamicSegmentByteOrder = -1;
            long dynamicSegmentEndPoint = -1;
            long staticSegmentByteOrder = -1;
            long staticSegmentEndPoint = -1;
            bool crossingBits = false;
            // Scans byte by byte. A byte used by only one part joins that part's open segment as a
            // whole, closing the other part's segment first. A byte used by neither part is
            // skipped without closing anything, so a gap between two used bytes of one part ends
            // up inside a single segment.
            for (int idx1 = 0; idx1 < byteCount; idx1++)
            {
                if ((dynamicPartMask[idx1] != 0) && (staticPartMask[idx1] == 0))
                {
                    if (staticSegmentByteOrder != -1)
                    {
                        // Segment length is end - start + 1 bits. For most-significant-byte-first
                        // order the start offset is XORed with 7 to give the number of the first
                        // bit. E.g. a segment over bytes 0 and 1 has start 0, end 15, length 16
                        // and position 0 ^ 7 = 7; in the other order the position is 0.
                        staticPart.CreateSegmentPosition(segmentByteOrder,
                                    staticSegmentEndPoint - staticSegmentByteOrder + 1,
                                    segmentByteOrder == ByteOrder.MostSignificantByteFirst ? staticSegmentByteOrder ^ 7 : staticSegmentByteOrder);
                        staticSegmentByteOrder = -1;
                    }

                    if (dynamicSegmentByteOrder == -1)
                    {
                        dynamicSegmentByteOrder = 8 * idx1;
                    }

                    dynamicSegmentEndPoint = ((8 * idx1) + 7);
                }
                else if ((dynamicPartMask[idx1] == 0) && (staticPartMask[idx1] != 0))
                {
                    if (dynamicSegmentByteOrder != -1)
                    {
                        dynamicPart.CreateSegmentPosition(segmentByteOrder,
                                    dynamicSegmentEndPoint - dynamicSegmentByteOrder + 1,
                                    segmentByteOrder == ByteOrder.MostSignificantByteFirst ? dynamicSegmentByteOrder ^ 7 : dynamicSegmentByteOrder);
                        dynamicSegmentByteOrder = -1;
                    }

                    if (staticSegmentByteOrder == -1)
                    {
                        staticSegmentByteOrder = 8 * idx1;
                    }

                    staticSegmentEndPoint = ((8 * idx1) + 7);
                }
                else if ((dynamicPartMask[idx1] != 0) && (staticPartMask[idx1] != 0))
                {
                    // A byte used by both parts is split bit by bit: the walk goes from bit 7 down
                    // for most-significant-byte-first order and from bit 0 up otherwise, so the
                    // offset 8 * byte + step counts in that direction.
                    for (int bitMask = 0; bitMask < 8; bitMask++)
                    {
                        // For most-significant-byte-first order, step 0 tests 0x80 (bit 7) and
                        // step 7 tests 0x01.
                        byte bitMaskValue = (segmentByteOrder == ByteOrder.MostSignificantByteFirst) ? (byte)(0x80 >> bitMask) : (byte)(1 << bitMask);
                        if ((dynamicPartMask[idx1] & bitMaskValue) != 0)
                        {
                            // A bit set in both masks is counted as dynamic and marks the overlap
                            // reported by the return value.
                            if ((staticPartMask[idx1] & bitMaskValue) != 0)
                            {
                                crossingBits = true;
                            }

                            if (staticSegmentByteOrder != -1)
                            {
                                staticPart.CreateSegmentPosition(segmentByteOrder,
                                                            staticSegmentEndPoint - staticSegmentByteOrder + 1,
                                                            segmentByteOrder == ByteOrder.MostSignificantByteFirst ? staticSegmentByteOrder ^ 7 : staticSegmentByteOrder);
                                staticSegmentByteOrder = -1;
                            }

                            if (dynamicSegmentByteOrder == -1)
                            {
                                dynamicSegmentByteOrder = (8 * idx1) + bitMask;
                            }

                            dynamicSegmentEndPoint = (8 * idx1) + bitMask;
                        }
                        else if ((staticPartMask[idx1] & bitMaskValue) != 0)
                        {
                            if (dynamicSegmentByteOrder != -1)
                            {
                                dynamicPart.CreateSegmentPosition(segmentByteOrder,
                                                            dynamicSegmentEndPoint - dynamicSegmentByteOrder + 1,
                                                            segmentByteOrder == ByteOrder.MostSignificantByteFirst ? dynamicSegmentByteOrder ^ 7 : dynamicSegmentByteOrder);
                                dynamicSegmentByteOrder = -1;
                            }

                            if (staticSegmentByteOrder == -1)
                            {
                                staticSegmentByteOrder = (8 * idx1) + bitMask;
                            }

                            staticSegmentEndPoint = (8 * idx1) + bitMask;
                        }
                    }
                }
            }

            // Segments still open after the last byte are closed here, because inside the loop
            // only a switch to the other part closes them.
            if (dynamicSegmentByteOrder != -1)
            {
                dynamicPart.CreateSegmentPosition(segmentByteOrder, dynamicSegmentEndPoint - dynamicSegmentByteOrder + 1,
                            segmentByteOrder == ByteOrder.MostSignificantByteFirst ? dynamicSegmentByteOrder ^ 7 : dynamicSegmentByteOrder);
            }

            if (staticSegmentByteOrder != -1)
            {
                staticPart.CreateSegmentPosition(segmentByteOrder, staticSegmentEndPoint - staticSegmentByteOrder + 1,
                                            segmentByteOrder == ByteOrder.MostSignificantByteFirst ? staticSegmentByteOrder ^ 7 : staticSegmentByteOrder);
            }

            return (!crossingBits);
        }
        #endregion
    }
}                               // end of namespace GenTool_CsAsrSystemDesc.Model
