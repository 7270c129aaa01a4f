/*
 * Reworks the PDU layout of a FIBEX system model and checks the AUTOSAR multiplexed IPdus built
 * from it. It finds a transport channel's physical channel, moves signal positions of multiplexed
 * sub-PDUs into their parent PDU, merges the multiplexer switch into the dynamic segment and gives
 * each switched sub-PDU a switch-code signal. It also fills PDUs with generated gap or proxy
 * signals. Gap and proxy signals come from painting each signal's bits into a PDU image, walking
 * them in high-low (big-endian) or little-endian order, then cutting free or used space into runs
 * of at most 32 bits. Generated signals, codings and groups are looked up by key through
 * SystemManager and filled in only while still unnamed, so repeated calls reuse them, and every
 * generated signal of one bit length shares a coding. The multiplexer routines handle only PDUs
 * with exactly one multiplexer.
 */
using System;
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Db2SystemDesc;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    partial class FibexConverter30 : FibexConverter
    {
        #region Private static constants


        #endregion


        #region Private methods, non-static

        /// <summary>
        /// Takes the channel from the first connector reached through any connection's receiving
        /// nodes, then its sending nodes, and failing that from the parent of the first PDU usage
        /// that has a triggering; returns null if none exists. Later candidates are only compared
        /// by Debug.Assert, which is compiled out of release builds, so there a disagreeing channel
        /// is ignored and the first one found wins.
        /// </summary>
        private IChannel getChannel(ITpChannel fxTpChannel)
        {
            IChannel fxChannel = null;

            foreach (ITpConnection fxTpConnection in fxTpChannel.TpConnections)
            {
                foreach (ITpNode fxTpNode in fxTpConnection.TpNodeRxs)
                {
                    foreach (IConnector fxConnector in fxTpNode.Connectors)
                    {
                        if (fxChannel == null)
                        {
                            fxChannel = fxConnector.Channel;
                        }
                        else
                        {
                            System.Diagnostics.Debug.Assert(fxChannel == fxConnector.Channel);
                        }
                    }
                }

                foreach (ITpNode fxTpNode in fxTpConnection.TpNodeTxs)
                {
                    foreach (IConnector fxConnector in fxTpNode.Connectors)
                    {
                        if (fxChannel == null)
                        {
                            fxChannel = fxConnector.Channel;
                        }
                        else
                        {
                            System.Diagnostics.Debug.Assert(fxChannel == fxConnector.Channel);
                        }
                    }
                }
            }

            // PDU triggerings are consulted after the connectors, so they only decide the result
            // when no connector supplied a channel.
            foreach (ITpPduUsage fxTpPduUsage in fxTpChannel.TpPduUsages)
            {
                if (fxTpPduUsage.PduTriggering != null)
                {
                    if (fxChannel == null)
                    {
                        fxChannel = fxTpPduUsage.PduTriggering.Parent;
                    }
                    else
                    {
                        System.Diagnostics.Debug.Assert(fxChannel == fxTpPduUsage.PduTriggering.Parent);
                    }
                }
            }

            return fxChannel;
        }

        /// <summary>
        /// Examines only application, BAP, service and other PDUs with exactly one multiplexer,
        /// matched to an AUTOSAR multiplexed IPdu by short name. It warns about dynamic
        /// alternatives sharing a starting time and about dynamic repeat times that are not
        /// multiples of the static part's repeat time.
        /// </summary>
        public override void CheckConsistency(SystemManager fxSystemManager, Model.SystemManager arSystemManager)
        {
            foreach (IPdu fxPdu in fxSystemManager.Pdus)
            {
                if (fxPdu.PduType == PduType.Application ||
                    fxPdu.PduType == PduType.Bap ||
                    fxPdu.PduType == PduType.Service ||
                    fxPdu.PduType == PduType.Other)
                {
                    if (fxPdu.Multiplexers.Count > 1)
                    {
                        continue;
                    }

                    if (fxPdu.Multiplexers.Count == 0)
                    {
                        continue;
                    }

                    // The FIBEX short name is the lookup key; a PDU without an AUTOSAR counterpart
                    // is skipped without a warning.
                    Model.IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu(fxPdu.ShortName, "");

                    if (arMultiplexedIPdu == null)
                    {
                        continue;
                    }

                    if (arMultiplexedIPdu.DynamicPart != null)
                    {
                        // This check also changes the AUTOSAR model: a dynamic part with
                        // alternatives but no initial one gets its first alternative marked
                        // initial, and that stays after the call.
                        if (arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives.Count > 0 &&
                            arMultiplexedIPdu.DynamicPart.InitialDynamicPartAlternative == null)
                        {
                            arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives[0].InitialDynamicPart = true;
                        }

                        // The dictionary only serves to detect equal starting times. Keys are the
                        // starting time times 1000, rounded, which the warning reports in
                        // milliseconds, so 0.005 and 0.0052 both map to 5 and are reported as a
                        // collision.
                        SortedDictionary<long, Model.ISignalIPdu> istIPdus = new SortedDictionary<long, Model.ISignalIPdu>();

                        foreach (Model.IDynamicPartAlternative arDynamicPartAlternative in arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives)
                        {
                            if (arDynamicPartAlternative.IPdu != null
                                && arDynamicPartAlternative.IPdu.IPduTimingSpecification != null
                                && arDynamicPartAlternative.IPdu.IPduTimingSpecification.CyclicTiming.StartingTime.Value.HasValue)
                            {
                                long startingTimeKey = (long)Math.Round(1000 * arDynamicPartAlternative.IPdu.IPduTimingSpecification.CyclicTiming.StartingTime.Value.Value);

                                if (!istIPdus.ContainsKey(startingTimeKey))
                                {
                                    istIPdus.Add(startingTimeKey, arDynamicPartAlternative.IPdu);
                                }
                                else
                                {
                                    // The first alternative stored under a key stays; later ones
                                    // with the same rounded offset only produce a warning.
                                    VConsole.WriteWarning("Dynamic part pdus {0} and {1} both have a {2:D}-ms offset", istIPdus[startingTimeKey].ShortName, arDynamicPartAlternative.IPdu.ShortName, startingTimeKey);
                                }
                            }
                        }
                    }

                    // The static part's repeat time, scaled by 1000 and rounded the same way, is
                    // the base the dynamic alternatives are checked against.
                    if (arMultiplexedIPdu.StaticPart != null
                        && arMultiplexedIPdu.StaticPart.IPdu != null
                        && arMultiplexedIPdu.StaticPart.IPdu.IPduTimingSpecification != null
                        && arMultiplexedIPdu.StaticPart.IPdu.IPduTimingSpecification.CyclicTiming.RepeatingTime.Value.HasValue)
                    {
                        long repeatingTime = (long)Math.Round(1000 * arMultiplexedIPdu.StaticPart.IPdu.IPduTimingSpecification.CyclicTiming.RepeatingTime.Value.Value);

                        if (arMultiplexedIPdu.DynamicPart != null)
                        {
                            foreach (Model.IDynamicPartAlternative arDynamicPartAlternative in arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives)
                            {
                                if (arDynamicPartAlternative.IPdu != null
                                    && arDynamicPartAlternative.IPdu.IPduTimingSpecification != null
                                    && arDynamicPartAlternative.IPdu.IPduTimingSpecification.CyclicTiming.RepeatingTime.Value.HasValue)
                                {
                                    // Though named startingTime, this holds the alternative's
                                    // repeating time on the same millisecond scale.
                                    long startingTime = (long)Math.Round(1000 * arDynamicPartAlternative.IPdu.IPduTimingSpecification.CyclicTiming.RepeatingTime.Value.Value);

                                    // A zero static repeat time skips the test, since long modulo
                                    // by zero would throw DivideByZeroException. Example: static
                                    // 10 and dynamic 25 give 25 % 10 = 5 and a warning; a dynamic
                                    // 20 passes.
                                    if (repeatingTime != 0 && (startingTime % repeatingTime) != 0)
                                    {
                                        VConsole.WriteWarning("{0:D}-ms dynamic part pdu {1} is not multiple of {2:D}-ms static part pdu {3}", startingTime, arDynamicPartAlternative.IPdu.ShortName, repeatingTime, arMultiplexedIPdu.StaticPart.IPdu.ShortName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the signals of each multiplexed sub-PDU from sub-PDU-relative to parent-PDU bit
        /// positions by adding the start bit of the part's first segment. It also copies the
        /// parent's byte length onto each sub-PDU. Positions are rewritten in place, so each call
        /// adds the offset again.
        /// </summary>
        private void adjustMultiplexedParts(SystemManager fxSystemManager)
        {
            foreach (IPdu fxPdu in fxSystemManager.Pdus)
            {
                // As in the other multiplexer routines, only a PDU with exactly one multiplexer is
                // processed, so index 0 below is its only multiplexer.
                if (fxPdu.Multiplexers.Count > 1)
                {
                    continue;
                }

                if (fxPdu.Multiplexers.Count == 0)
                {
                    continue;
                }

                IMultiplexer30 fxMultiplexer = fxPdu.Multiplexers[0];

                if (fxMultiplexer.DynamicPart != null)
                {
                    // Only the first segment of the dynamic part counts. If there is none, or it
                    // lacks position, byte order or length, continue ends processing of the whole
                    // PDU, so its static part is not adjusted either.
                    if (fxMultiplexer.DynamicPart.SegmentPositions.Count == 0)
                    {
                        continue;
                    }

                    ISegmentPosition fxDynamicSegmentPosition = fxMultiplexer.DynamicPart.SegmentPositions[0];

                    if (!fxDynamicSegmentPosition.BitPosition.HasValue)
                    {
                        continue;
                    }

                    if (!fxDynamicSegmentPosition.IsHighLowByteOrder.HasValue)
                    {
                        continue;
                    }

                    if (!fxDynamicSegmentPosition.BitLength.HasValue)
                    {
                        continue;
                    }

                    // The segment start becomes a little-endian bit index: high-low order flips
                    // the bit-within-byte index with ^ 7 (7 becomes 0, 0 becomes 7) and keeps the
                    // byte, so 23 becomes 16.
                    long? startBitPosition = !fxDynamicSegmentPosition.IsHighLowByteOrder.Value ?
                        fxDynamicSegmentPosition.BitPosition.Value :
                        fxDynamicSegmentPosition.BitPosition.Value ^ 7;

                    foreach (ISwitchedPduInstance fxSwitchedPduInstance in fxMultiplexer.DynamicPart.SwitchedPduInstances)
                    {
                        if (fxSwitchedPduInstance.Pdu != null)
                        {
                            // The sub-PDU takes the parent's byte length in place of its own, so
                            // its now parent-relative signal positions fall within its declared
                            // length.
                            if (fxPdu.ByteLength.HasValue)
                            {
                                fxSwitchedPduInstance.Pdu.ByteLength = fxPdu.ByteLength.Value;
                            }

                            foreach (ISignalInstance fxSignalInstance in fxSwitchedPduInstance.Pdu.SignalInstances)
                            {
                                if (fxSignalInstance.BitPosition.HasValue &&
                                    fxSignalInstance.IsHighLowByteOrder.HasValue)
                                {
                                    // Little-endian positions just add the offset. High-low
                                    // positions are flipped into the same index space, offset and
                                    // flipped back: a signal at 7 with start 16 gives (7^7)+16 =
                                    // 16, then 16^7 = 23, the top bit of byte 2.
                                    fxSignalInstance.BitPosition = fxSignalInstance.IsHighLowByteOrder.Value ?
                                       ((fxSignalInstance.BitPosition.Value ^ 7) + startBitPosition.Value) ^ 7 :
                                       (fxSignalInstance.BitPosition.Value + startBitPosition.Value);

                                    // The update bit, when present, is shifted the same way using
                                    // the signal instance's byte order.
                                    if (fxSignalInstance.SignalUpdateBitPosition.HasValue)
                                    {
                                        fxSignalInstance.SignalUpdateBitPosition = fxSignalInstance.IsHighLowByteOrder.Value ?
                                           ((fxSignalInstance.SignalUpdateBitPosition.Value ^ 7) + startBitPosition.Value) ^ 7 :
                                           (fxSignalInstance.SignalUpdateBitPosition.Value + startBitPosition.Value);
                                    }
                                }
                            }
                        }
                    }
                }

                // The static part is handled like the dynamic one, except that an incomplete first
                // segment only skips this block.
                if (fxMultiplexer.StaticPart != null && fxMultiplexer.StaticPart.SegmentPositions.Count != 0)
                {
                    ISegmentPosition fxStaticSegmentPosition = fxMultiplexer.StaticPart.SegmentPositions[0];

                    if (fxStaticSegmentPosition.BitPosition.HasValue &&
                        fxStaticSegmentPosition.IsHighLowByteOrder.HasValue &&
                        fxStaticSegmentPosition.BitLength.HasValue)
                    {
                        long? startBitPosition = !fxStaticSegmentPosition.IsHighLowByteOrder.Value ?
                            fxStaticSegmentPosition.BitPosition.Value :
                            fxStaticSegmentPosition.BitPosition.Value ^ 7;

                        foreach (IStaticPduInstance fxStaticPduInstance in fxMultiplexer.StaticPart.StaticPduInstances)
                        {
                            if (fxStaticPduInstance.Pdu != null)
                            {
                                if (fxPdu.ByteLength.HasValue)
                                {
                                    fxStaticPduInstance.Pdu.ByteLength = fxPdu.ByteLength.Value;
                                }

                                foreach (ISignalInstance fxSignalInstance in fxStaticPduInstance.Pdu.SignalInstances)
                                {
                                    if (fxSignalInstance.BitPosition.HasValue &&
                                        fxSignalInstance.IsHighLowByteOrder.HasValue)
                                    {
                                        fxSignalInstance.BitPosition = fxSignalInstance.IsHighLowByteOrder.Value ?
                                            ((fxSignalInstance.BitPosition.Value ^ 7) + startBitPosition.Value) ^ 7 :
                                            (fxSignalInstance.BitPosition.Value + startBitPosition.Value);

                                        if (fxSignalInstance.SignalUpdateBitPosition.HasValue)
                                        {
                                            fxSignalInstance.SignalUpdateBitPosition = fxSignalInstance.IsHighLowByteOrder.Value ?
                                                ((fxSignalInstance.SignalUpdateBitPosition.Value ^ 7) + startBitPosition.Value) ^ 7 :
                                                (fxSignalInstance.SignalUpdateBitPosition.Value + startBitPosition.Value);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles each PDU with exactly one multiplexer whose switch has position, byte order and
        /// length. It widens the dynamic part's first segment to take in the switch field, then
        /// gives every switched sub-PDU that has a switch code a signal instance at the switch
        /// position.
        /// </summary>
        private void createMultiplexorSystemSignals(SystemManager fxSystemManager)
        {
            foreach (IPdu fxPdu in fxSystemManager.Pdus)
            {
                if (fxPdu.Multiplexers.Count > 1)
                {
                    continue;
                }

                if (fxPdu.Multiplexers.Count == 0)
                {
                    continue;
                }

                IMultiplexer30 fxMultiplexer = fxPdu.Multiplexers[0];
                IMultiplexerSwitch fxMultiplexerSwitch = fxMultiplexer.Switch;

                if (fxMultiplexerSwitch != null)
                {
                    if (!fxMultiplexerSwitch.BitPosition.HasValue)
                    {
                        continue;
                    }

                    if (!fxMultiplexerSwitch.IsHighLowByteOrder.HasValue)
                    {
                        continue;
                    }

                    if (!fxMultiplexerSwitch.BitLength.HasValue)
                    {
                        continue;
                    }

                    // Segment merging runs only when the multiplexer reports valid segment
                    // positions; otherwise the switch-code signal instances below are still
                    // created.
                    if (fxMultiplexer.SegmentPositionsValid)
                    {
                        if (fxMultiplexer.DynamicPart == null ||
                            fxMultiplexer.DynamicPart.SegmentPositions.Count == 0)
                        {
                            continue;
                        }

                        ISegmentPosition fxDynamicSegmentPostion = fxMultiplexer.DynamicPart.SegmentPositions[0];

                        // When preceding reports the switch before the segment, the segment moves
                        // to the switch's position and byte order and its length becomes the sum
                        // of both: a switch of 8 bits plus a 24-bit segment gives one 32-bit
                        // segment starting at the switch.
                        if(preceding(fxMultiplexerSwitch.BitPosition,
                            fxMultiplexerSwitch.IsHighLowByteOrder,
                            fxMultiplexerSwitch.BitLength,
                            fxDynamicSegmentPostion.BitPosition,
                            fxDynamicSegmentPostion.IsHighLowByteOrder,
                            fxDynamicSegmentPostion.BitLength))
                        {
                            fxDynamicSegmentPostion.BitPosition = fxMultiplexerSwitch.BitPosition.Value;
                            fxDynamicSegmentPostion.IsHighLowByteOrder = fxMultiplexerSwitch.IsHighLowByteOrder.Value;
                            fxDynamicSegmentPostion.BitLength = fxMultiplexerSwitch.BitLength.Value + fxDynamicSegmentPostion.BitLength.Value;
                        }
                        else if(preceding(fxDynamicSegmentPostion.BitPosition,
                            fxDynamicSegmentPostion.IsHighLowByteOrder,
                            fxDynamicSegmentPostion.BitLength,
                            fxMultiplexerSwitch.BitPosition,
                            fxMultiplexerSwitch.IsHighLowByteOrder,
                            fxMultiplexerSwitch.BitLength))
                        {
                            // With the segment before the switch, the segment keeps its start and
                            // the switch length is appended.
                            fxDynamicSegmentPostion.BitLength += fxMultiplexerSwitch.BitLength.Value;
                        }
                        else if (!contained(fxMultiplexerSwitch.BitPosition,
                            fxMultiplexerSwitch.IsHighLowByteOrder,
                            fxMultiplexerSwitch.BitLength,
                            fxDynamicSegmentPostion.BitPosition,
                            fxDynamicSegmentPostion.IsHighLowByteOrder,
                            fxDynamicSegmentPostion.BitLength))
                        {
                            // When neither order applies and the switch is not contained in the
                            // segment, the switch field becomes an extra segment position of the
                            // dynamic part. A contained switch leaves the segments unchanged.
                            ISegmentPosition fxPduSegmentPostion = fxMultiplexer.DynamicPart.CreateSegmentPosition();

                            fxPduSegmentPostion.BitPosition = fxMultiplexerSwitch.BitPosition.Value;
                            fxPduSegmentPostion.IsHighLowByteOrder = fxMultiplexerSwitch.IsHighLowByteOrder.Value;
                            fxPduSegmentPostion.BitLength = fxMultiplexerSwitch.BitLength.Value;
                        }
                    }

                    if (fxMultiplexer.DynamicPart == null)
                    {
                        continue;
                    }

                    foreach (ISwitchedPduInstance fxSwitchedPduInstance in fxMultiplexer.DynamicPart.SwitchedPduInstances)
                    {
                        if (fxSwitchedPduInstance.SwitchCode.HasValue && fxSwitchedPduInstance.Pdu != null)
                        {
                            // The instance key joins the sub-PDU's ID with the switch bit position
                            // as at least two hex digits: ID P and position 8 give
                            // P_SignalInstance_0x08. The gap and proxy routines use the same key
                            // format.
                            ISignalInstance fxSignalInstance = fxSwitchedPduInstance.Pdu.GetSignalInstance(fxSwitchedPduInstance.Pdu.ID +
                                "_SignalInstance_" + "0x" + fxMultiplexerSwitch.BitPosition.Value.ToString("X2"));

                            fxSignalInstance.BitPosition = fxMultiplexerSwitch.BitPosition.Value;
                            fxSignalInstance.IsHighLowByteOrder = fxMultiplexerSwitch.IsHighLowByteOrder.Value;
                            // The signal comes from getMultiplexorSignal, given the switch and
                            // this sub-PDU's switch code. Sub-PDUs without a code or PDU get no
                            // instance.
                            fxSignalInstance.Signal = getMultiplexorSignal(fxMultiplexerSwitch, fxSwitchedPduInstance.SwitchCode.Value, fxSystemManager);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks every bit covered by a signal in a per-byte occupancy map. It then splits the free
        /// bits (inverse false) or the used bits (inverse true) into runs of at most 32 bits and
        /// attaches one little-endian generated signal per run. Returns without change when the
        /// byte length is unknown.
        /// </summary>
        private void createPduGapSignals(IPdu fxPdu, bool inverse, SystemManager fxSystemManager)
        {
            if (!fxPdu.ByteLength.HasValue)
            {
                // N.B.: pdu length not known
                return;
            }

            long pduLength = fxPdu.ByteLength.Value;
            // The occupancy map holds one bit per PDU bit and starts with every bit free.
            byte[] aui = new byte[pduLength];
            for (int byteIndex = 0; byteIndex < pduLength; byteIndex++)
            {
                aui[byteIndex] = 0;
            }

            // Only instances with position, byte order, a signal and a coding length contribute;
            // any others leave their bits looking free.
            foreach (ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
            {
                if (fxSignalInstance.BitPosition.HasValue && fxSignalInstance.IsHighLowByteOrder.HasValue)
                {
                    ISignal fxSignal = fxSignalInstance.Signal;
                    if (fxSignal != null)
                    {
                        ICoding fxCoding = fxSignal.Coding;
                        if (fxCoding != null && fxCoding.BitLength.HasValue)
                        {
                            long position = fxSignalInstance.BitPosition.Value;
                            for (int bitIndex = 0; bitIndex < fxCoding.BitLength.Value; bitIndex++)
                            {
                                // Bit b lives in byte b/8 under mask 1 << (b%8), so bit 13 sets
                                // 0x20 in byte 1.
                                int byteIndex = (int)(position / 8);
                                byte bitMask = (byte)(1 << (int)(position % 8));

                                // Bits beyond the PDU are dropped. Position only advances inside
                                // this check, but once it is past the end it stays there, so no
                                // later bit of the signal is marked.
                                if (byteIndex < pduLength)
                                {
                                    aui[byteIndex] |= bitMask;
                                    // Since + binds tighter than ^, high-low order walks down
                                    // within a byte and then to the top bit of the next byte: 7
                                    // goes to 6, and 0 goes to (0^7)+1 = 8, 8^7 = 15.
                                    // Little-endian order just counts up.
                                    position = fxSignalInstance.IsHighLowByteOrder.Value ? (position ^ 7) + 1 ^ 7 : position + 1;
                                }
                            }
                        }
                    }
                }
            }

            // gapDict maps run start to run length, and lastGapBeginBitPos is -1 while no run is
            // open. Starts strictly increase, so Add never meets a duplicate key.
            SortedDictionary<long, long> gapDict = new SortedDictionary<long, long>();
            long lastGapBeginBitPos = -1;

            // Each bit passes three steps in order: open a run on a matching bit, cut the run at
            // 32 bits and start a new one at this bit, and close it on the first non-matching bit.
            // Example: an 8-byte PDU using bits 0-7 and 48-63, with inverse false, yields runs (8,
            // 32) and (40, 8).
            for (int bitIndex = 0; bitIndex < 8 * pduLength; bitIndex++)
            {
                int byteIndex = bitIndex / 8;
                byte bitMask = (byte)(1 << (bitIndex % 8));

                if (lastGapBeginBitPos == -1)
                {
                    if (inverse == false && (aui[byteIndex] & bitMask) == 0)
                    {
                        lastGapBeginBitPos = bitIndex;
                    }
                    else if (inverse == true && (aui[byteIndex] & bitMask) != 0)
                    {
                        lastGapBeginBitPos = bitIndex;
                    }
                }

                if (lastGapBeginBitPos != -1)
                {
                    if (inverse == false && (aui[byteIndex] & bitMask) == 0)
                    {
                        if (bitIndex - lastGapBeginBitPos == 32)
                        {
                            gapDict.Add(lastGapBeginBitPos, bitIndex - lastGapBeginBitPos);
                            lastGapBeginBitPos = bitIndex;
                        }
                    }
                    else if (inverse == true && (aui[byteIndex] & bitMask) != 0)
                    {
                        if (bitIndex - lastGapBeginBitPos == 32)
                        {
                            gapDict.Add(lastGapBeginBitPos, bitIndex - lastGapBeginBitPos);
                            lastGapBeginBitPos = bitIndex;
                        }
                    }
                }

                if (lastGapBeginBitPos != -1)
                {
                    if (inverse == false && (aui[byteIndex] & bitMask) != 0)
                    {
                        gapDict.Add(lastGapBeginBitPos, bitIndex - lastGapBeginBitPos);
                        lastGapBeginBitPos = -1;
                    }
                    else if (inverse == true && (aui[byteIndex] & bitMask) == 0)
                    {
                        gapDict.Add(lastGapBeginBitPos, bitIndex - lastGapBeginBitPos);
                        lastGapBeginBitPos = -1;
                    }
                }
            }

            // A run still open at the end extends to the last bit of the PDU; the 32-bit cut keeps
            // it at most 32 long.
            if (lastGapBeginBitPos != -1)
            {
                gapDict.Add(lastGapBeginBitPos, 8 * pduLength - lastGapBeginBitPos);
            }

            // Each run becomes an instance keyed by its start in hex, holding a signal named after
            // getPduGapSignalName plus the run's start and length.
            string gapSignalName = getPduGapSignalName(fxPdu);
            foreach (KeyValuePair<long, long> gap in gapDict)
            {
                ISignalInstance fxSignalInstance = fxPdu.GetSignalInstance(fxPdu.ID + "_SignalInstance_" + "0x" + gap.Key.ToString("X2"));
                fxSignalInstance.BitPosition = gap.Key;
                fxSignalInstance.IsHighLowByteOrder = false;
                fxSignalInstance.Signal = getPduGapSignal(gapSignalName, gap.Key, gap.Value, fxSystemManager);
                // IsProxySignal equals inverse, so only runs over used bits are flagged as proxy
                // signals.
                fxSignalInstance.IsProxySignal = inverse;
            }
        }

        /// <summary>
        /// Default base name of generated gap signals; derived classes can override it.
        /// </summary>
        protected virtual string getPduGapSignalName(IPdu fxPdu)
        {
            return fxPdu.ShortName;
        }

        /// <summary>
        /// Looks up the signal by a key built from base name, start and length, and returns an
        /// already named signal untouched. Otherwise it names the signal, gives it the value from
        /// getPduGapInitValue and marks it as a gap signal. Example: name P, start 8 and length 32
        /// give key Signal_P_0x08_0x20 and short name P_0x08_0x20.
        /// </summary>
        private ISignal getPduGapSignal(string gsName, long position, long length, SystemManager fxSystemManager)
        {
            ISignal fxSignal = fxSystemManager.GetSignal("Signal_" + gsName + "_" + "0x" + position.ToString("X2") + "_" + "0x" + length.ToString("X2"));

            if (fxSignal.ShortName != "")
            {
                return fxSignal;
            }
            fxSignal.ShortName = gsName + "_" + "0x" + position.ToString("X2") + "_" + "0x" + length.ToString("X2");
            fxSignal.DefaultValue = getPduGapInitValue(length);
            fxSignal.IsPduGapSignal = true;

            // Codings are keyed by length alone, so every generated signal of that length shares
            // one coding, and an already named coding is kept as it is.
            fxSignal.Coding = fxSystemManager.GetCoding("Coding_" + "0x" + length.ToString("X2"));
            if (fxSignal.Coding.ShortName != "")
            {
                return fxSignal;
            }
            fxSignal.Coding.ShortName = "DT_" + "0x" + length.ToString("X2");
            // The base data type follows the length: up to 8 bits gives 0, up to 16 gives 2, up to
            // 32 gives 4 and longer gives 6. Gap runs never exceed 32 bits.
            fxSignal.Coding.BaseDataType = (BaseDataType)(length <= 8 ? 0 : (length <= 16 ? 2 : (length <= 32 ? 4 : 6)));
            fxSignal.Coding.Category = CodingCategory.StandardLengthType;
            fxSignal.Coding.BitLength = length;

            return fxSignal;
        }

        /// <summary>
        /// By default gap signals get no initial value; derived classes can supply one per length.
        /// </summary>
        protected virtual Double? getPduGapInitValue(long length)
        {
            return null;
        }

        /// <summary>
        /// Packs the non-zero default values of all placed signals into a PDU image of 32-bit
        /// words. It then covers the PDU with one little-endian proxy signal per word, whose
        /// default is that word. Returns without change when the byte length is unknown.
        /// </summary>
        private void createPduProxySignals(IPdu fxPdu, SystemManager fxSystemManager)
        {
            if (!fxPdu.ByteLength.HasValue)
            {
                // N.B.: pdu length not known
                return;
            }

            long pduLength = fxPdu.ByteLength.Value;
            // The word count is the byte length rounded up to groups of four, so 7 bytes give
            // (7+3)/4 = 2. Each ulong holds only 32 bits of the image.
            long ulCount = (pduLength + ((long)(4) - 1)) / ((long)(4));
            ulong[] abui = new ulong[ulCount];
            for (int ulIndex = 0; ulIndex < ulCount; ulIndex++)
            {
                abui[ulIndex] = 0;
            }

            foreach (ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
            {
                if (fxSignalInstance.BitPosition.HasValue && fxSignalInstance.IsHighLowByteOrder.HasValue)
                {
                    ISignal fxSignal = fxSignalInstance.Signal;
                    if (fxSignal != null)
                    {
                        // Signals whose default is missing or zero add nothing, because the image
                        // starts all zero.
                        if (fxSignal.DefaultValue.HasValue && fxSignal.DefaultValue.Value != 0)
                        {
                            // Casting the double default to ulong drops any fractional part.
                            ulong value = (ulong)fxSignal.DefaultValue.Value;

                            ICoding fxCoding = fxSignal.Coding;
                            if (fxCoding != null && fxCoding.BitLength.HasValue)
                            {
                                long position = fxSignalInstance.BitPosition.Value;
                                for (int bitIndex = 0; bitIndex < fxCoding.BitLength.Value; bitIndex++)
                                {
                                    // For high-low order, value bits are taken MSB first; - binds
                                    // tighter than <<, so the shift is length-1-bitIndex.
                                    // Otherwise they are taken LSB first, matching the order in
                                    // which position walks the PDU.
                                    ulong bitMask = (ulong)(fxSignalInstance.IsHighLowByteOrder.Value ? (ulong)(1) << (int)fxCoding.BitLength.Value - 1 - bitIndex : (ulong)(1) << bitIndex);
                                    if ((value & bitMask) == bitMask)
                                    {
                                        // PDU bit p goes to word p/32 at bit p%32, and bits past
                                        // the last word are skipped. Example: a 4-bit
                                        // little-endian signal at 10 with default 5 sets bits 10
                                        // and 12, so word 0 becomes 0x1400.
                                        int ulIndex = (int)(position / ((long)(4) * 8));
                                        ulong bitMask32 = (ulong)(1) << (int)(position % ((long)(4) * 8));

                                        if (ulIndex >= ulCount)
                                        {
                                            continue;
                                        }

                                        abui[ulIndex] |= bitMask32;
                                    }

                                    position = fxSignalInstance.IsHighLowByteOrder.Value ? (position ^ 7) + 1 ^ 7 : position + 1;
                                }
                            }
                        }
                    }
                }
            }

            for (int ulIndex = 0; ulIndex < ulCount; ulIndex++)
            {
                long position = ulIndex * 4 * 8;
                // The last word covers only the remaining bytes: with 7 bytes, word 0 is 32 bits
                // at 0 and word 1 is 24 bits at 0x20.
                long length = ulIndex < ulCount - 1 ? 32 : pduLength % 4 == 1 ? 8 : pduLength % 4 == 2 ? 16 : pduLength % 4 == 3 ? 24 : 32;
                ISignalInstance fxSignalInstance = fxPdu.GetSignalInstance(fxPdu.ID + "_SignalInstance_" + "0x" + position.ToString("X2"));
                fxSignalInstance.BitPosition = position;
                fxSignalInstance.IsHighLowByteOrder = false;
                fxSignalInstance.Signal = getPduProxySignal(fxPdu.ShortName, position, length, (long)abui[ulIndex], fxSystemManager);
                fxSignalInstance.IsProxySignal = true;
            }
        }

        /// <summary>
        /// Uses the same look-up-or-fill scheme as getPduGapSignal, with the packed word as default
        /// and no gap flag. Both use the Coding_ key, so proxy and gap signals of equal length
        /// share a coding.
        /// </summary>
        private ISignal getPduProxySignal(string pduName, long position, long length, long value, SystemManager fxSystemManager)
        {
            ISignal fxSignal = fxSystemManager.GetSignal("Signal_" + pduName + "_" + "0x" + position.ToString("X2") + "_" + "0x" + length.ToString("X2"));

            // The key and name depend only on PDU name, position and length, so a signal created
            // earlier for the same triple keeps its old default value.
            if (fxSignal.ShortName != "")
            {
                return fxSignal;
            }
            fxSignal.ShortName = pduName + "_" + "0x" + position.ToString("X2") + "_" + "0x" + length.ToString("X2");
            fxSignal.DefaultValue = value;

            fxSignal.Coding = fxSystemManager.GetCoding("Coding_" + "0x" + length.ToString("X2"));
            if (fxSignal.Coding.ShortName != "")
            {
                return fxSignal;
            }
            fxSignal.Coding.ShortName = "DT_" + "0x" + length.ToString("X2");
            fxSignal.Coding.BaseDataType = (BaseDataType)(length <= 8 ? 0 : (length <= 16 ? 2 : (length <= 32 ? 4 : 6)));
            fxSignal.Coding.Category = CodingCategory.StandardLengthType;
            fxSignal.Coding.BitLength = length;

            return fxSignal;
        }

        /// <summary>
        /// Returns the group an already grouped signal of the PDU belongs to. Otherwise it gets or
        /// completes the group keyed by the PDU's short name, listing every signal instance of the
        /// PDU with its position and byte order.
        /// </summary>
        protected ISignalGroup createPduSignalGroup(IPdu fxPdu, SystemManager fxSystemManager)
        {
            foreach (ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
            {
                ISignal fxSignal = fxSignalInstance.Signal;
                // Only the first ordered-signal entry of the first grouped signal found decides
                // which group is returned.
                if (fxSignal != null && fxSignal.OrderedSignals.Count >= 1)
                {
                    return fxSignal.OrderedSignals[0].Parent;
                }
            }

            // A group already named under this key is returned without adding members again.
            ISignalGroup fxNewSignalGroup = fxSystemManager.GetSignalGroup("SignalGroup_" + fxPdu.ShortName);

            if (fxNewSignalGroup.ShortName != "")
            {
                return fxNewSignalGroup;
            }

            fxNewSignalGroup.ShortName = "SG_" + fxPdu.ShortName;
            fxNewSignalGroup.Hidden = false;
            // ByteLength.Value throws InvalidOperationException when the PDU length is unknown, so
            // the length must be set before a new group is built.
            fxNewSignalGroup.BitLength = 8 * fxPdu.ByteLength.Value;
            fxNewSignalGroup.AddDesc("", DESC_PDU_SIGNAL_GROUP);
            // Members are added in signal-instance order. Generated gap or proxy instances are
            // included only if they exist when this runs.
            foreach (ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
            {
                IOrderedSignal fxOrderedSignal = fxNewSignalGroup.CreateOrderedSignal();
                fxOrderedSignal.BitPosition = fxSignalInstance.BitPosition;
                fxOrderedSignal.IsHighLowByteOrder = fxSignalInstance.IsHighLowByteOrder;
                fxOrderedSignal.Signal = fxSignalInstance.Signal;
            }

            return fxNewSignalGroup;
        }

        /// <summary>
        /// Creates the missing signals due to the use of "included signals".
        /// </summary>
        /// <param name="fxSystemManager">System model to be modified.</param>
        /// <param name="xtSystemManager">Extension with additional ECU properties.</param>
        protected void createMissingIncludedSignals(SystemManager fxSystemManager, DbExtension.ISystemManager xtSystemManager)
        {
            foreach (IECU fxECU in fxSystemManager.ECUs)
            {
                // Without an extension no ECU skips safety PDU completion. The flag only reaches
                // the group step of input ports.
                bool skipSafetyPduCompletion = xtSystemManager != null && xtSystemManager.SkipSafetyPduCompletion(fxECU.ShortName);

                foreach (IConnector fxConnector in fxECU.Connectors)
                {
                    foreach (IECUPort fxInputPort in fxConnector.InputPorts)
                    {
                        // Input ports run three steps in this order: group signals, proxy signals,
                        // then included signals with true. Output ports get no proxy step and pass
                        // false to both of their calls.
                        createMissingIncludedGroupSignals(fxInputPort, skipSafetyPduCompletion);
                        createMissingIncludedProxySignals(fxInputPort);
                        createMissingIncludedSignals(fxInputPort, true);
                    }

                    foreach (IECUPort fxOutputPort in fxConnector.OutputPorts)
                    {
                        createMissingIncludedGroupSignals(fxOutputPort, false);
                        createMissingIncludedSignals(fxOutputPort, false);
                    }
                }
            }
        }

        #endregion

    }
}
