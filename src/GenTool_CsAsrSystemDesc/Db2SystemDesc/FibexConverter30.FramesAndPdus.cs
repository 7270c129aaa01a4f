/*
 * Translates the FIBEX-side PDUs and frames into target-model PDUs, I-signal mappings and frames,
 * in three passes that must run in this order. The first pass builds non-multiplexed signal I-PDUs
 * with their signal and signal-group mappings, plus NM, DCM and transport N-PDUs. The second
 * builds multiplexed I-PDUs, whose dynamic alternatives and static part look up signal I-PDUs made
 * by the first pass. The third builds frames and maps the PDUs created earlier onto them. Objects
 * are found across passes only by short name with an empty second name argument, and a PDU or
 * frame whose name already exists in the target is skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GenTool_CsAsrSystemDesc.Model;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal partial class FibexConverter30 : FibexConverter
    {
        /// <summary>
        /// Incomplete source elements, and target creations that return null, are skipped with
        /// continue rather than raising. Errors are only logged for incomplete signal groups and
        /// overlapping multiplexed segments. The method also writes back into the source model: it
        /// fills in signal-group byte orders and missing frame types.
        /// </summary>
        public override void CreateFramesAndPdus(FibexModel.SystemManager fxSystemManager, Model.SystemManager arSystemManager)
        {
            // First pass. Multiplexed PDUs are skipped here and handled in the second pass,
            // because that pass needs the signal I-PDUs built here.
            foreach (FibexModel.IPdu pdu in fxSystemManager.Pdus)
            {
                // A PDU is skipped when it has no length or type, or when any target PDU kind
                // already holds its short name. This keeps names unique across all PDU kinds in
                // the target.
                if (pdu.ByteLength == null || pdu.PduType == null || arSystemManager.GetSignalIPdu(pdu.ShortName, "") != null || arSystemManager.GetMultiplexedIPdu(pdu.ShortName, "") != null
                    || arSystemManager.GetDcmIPdu(pdu.ShortName, "") != null || arSystemManager.GetNmPdu(pdu.ShortName, "") != null || arSystemManager.GetNPdu(pdu.ShortName, "") != null)
                {
                    continue;
                }

                // These types carry signals, so they become signal I-PDUs.
                if (pdu.PduType == PduType.Application || pdu.PduType == PduType.Bap || pdu.PduType == PduType.Service
                    || pdu.PduType == PduType.Other || pdu.PduType == PduType.XcpPreConfigured || pdu.PduType == PduType.XcpRuntimeConfigured)
                {
                    // PDUs with any multiplexer are left to the second pass. The Xcp types are
                    // accepted here but not by the second pass, so a multiplexed Xcp PDU gets no
                    // target PDU.
                    if (pdu.Multiplexers.Count != 0)
                    {
                        continue;
                    }

                    // Byte length becomes bit length, for example 8 bytes gives 64 bits. The last
                    // argument is true exactly when the source PDU has a MultiplexerPdu set.
                    var signalIPdu = arSystemManager.CreateSignalIPdu(PACKAGE_PDU, pdu.ShortName, "", "", 8 * (long)(pdu.ByteLength), pdu.MultiplexerPdu != null);
                    if (signalIPdu == null)
                    {
                        continue;
                    }
                    copyLongNameAndDesc(pdu, signalIPdu);

                    // The suffix makes I-signal names specific to this PDU. For PDU "Foo", a
                    // signal "Speed" becomes I-signal "Speed" with suffix "__Foo", so the same
                    // signal can appear in several PDUs.
                    string iSignalGroupNameSuffix = "__" + signalIPdu.ShortName;

                    // Bap and Other PDUs are created with their name and description but get no
                    // signal mappings.
                    if (pdu.PduType == PduType.Bap || pdu.PduType == PduType.Other)
                    {
                        continue;
                    }

                    // Collects, per signal group, every signal in this PDU that references it. The
                    // check after the loop uses it to report groups that are only partly present.
                    Dictionary<ISignalGroup, List<ISignal>> signalGroupToSignals = new Dictionary<ISignalGroup, List<ISignal>>();

                    foreach (ISignalInstance signalInstance in pdu.SignalInstances)
                    {
                        // An instance is dropped when it is hidden, when it lacks a position or
                        // byte order, or when its signal belongs to more than one group. Only
                        // ungrouped signals and signals in exactly one group go on.
                        if (signalInstance.Hidden || signalInstance.BitPosition == null || signalInstance.IsHighLowByteOrder == null || signalInstance.Signal == null
                            || signalInstance.Signal.OrderedSignals.Count > 1)
                        {
                            continue;
                        }

                        // One ordered-signal entry means the signal is a member of exactly one
                        // group. The group is mapped first, then the signal itself further down.
                        if (signalInstance.Signal.OrderedSignals.Count == 1)
                        {
                            // is part of signal group
                            IOrderedSignal orderedSignal = signalInstance.Signal.OrderedSignals[0];
                            ISignalGroup signalGroup = orderedSignal.Parent;
                            // The signal is recorded before the checks below. The completeness
                            // count therefore reflects referencing instances, even those later
                            // skipped.
                            if (!signalGroupToSignals.ContainsKey(signalGroup))
                            {
                                signalGroupToSignals.Add(signalGroup, new List<ISignal>());
                            }
                            signalGroupToSignals[signalGroup].Add(signalInstance.Signal);

                            // For a group with its own bit length, only the ordered signal that
                            // carries a BitPosition places the group. A continue here skips the
                            // member signal's own mapping as well as the group's.
                            if (signalGroup.BitLength != null)
                            {
                                // we will act when we process the first signal of the signal group
                                if (orderedSignal.BitPosition == null)
                                {
                                    // This member's ordered signal has no position of its own, so
                                    // the whole instance is passed over.
                                    continue;
                                }
                                // but all signals instances referencing that signal group must at least agree on the byte order...
                                if (orderedSignal.IsHighLowByteOrder != signalInstance.IsHighLowByteOrder
                                    || orderedSignal.IsHighLowByteOrder == null && signalInstance.IsHighLowByteOrder != null
                                    || orderedSignal.IsHighLowByteOrder != null && signalInstance.IsHighLowByteOrder == null)
                                {
                                    // On a mismatch, neither the group nor this signal is mapped
                                    // for this instance.
                                    continue;
                                }
                            }
                            else
                            {
                                // Groups without a bit length take their byte order from the first
                                // instance seen. This value is written into the source ordered
                                // signal, so later members must match it.
                                if (orderedSignal.IsHighLowByteOrder == null)
                                {
                                    orderedSignal.IsHighLowByteOrder = signalInstance.IsHighLowByteOrder;
                                }
                                else if (orderedSignal.IsHighLowByteOrder != signalInstance.IsHighLowByteOrder
                                    || orderedSignal.IsHighLowByteOrder == null && signalInstance.IsHighLowByteOrder != null
                                    || orderedSignal.IsHighLowByteOrder != null && signalInstance.IsHighLowByteOrder == null)
                                {
                                    // A later member whose byte order differs from the one stored
                                    // is skipped entirely.
                                    continue;
                                }
                            }


                            // now finally act
                            string signalGroupName = getSignalGroupName(signalGroup);
                            // If the group's I-signal already exists for this PDU, the group
                            // mapping was made by an earlier member. Only the individual signal
                            // mapping then follows.
                            IISignal iSignal = arSystemManager.GetISignal(signalGroupName, iSignalGroupNameSuffix);
                            if (iSignal == null)
                            {
                                // The system signal group must already exist under the group name.
                                // Without it the member signal is not mapped either.
                                var systemSignalGroup = arSystemManager.GetSystemSignalGroup(signalGroupName);
                                if (systemSignalGroup == null)
                                {
                                    continue;
                                }

                                // The group I-signal is named after the group and gets the same
                                // PDU suffix as member signals.
                                iSignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, signalGroupName, iSignalGroupNameSuffix, "", systemSignalGroup);
                                if (iSignal == null)
                                {
                                    continue;
                                }

                                // select "first" signal/group update flag
                                FibexModel.ISignalInstance updateFlagSignalInstance = signalInstance;
                                // Chooses which member instance supplies the group's byte order,
                                // position and update bit. The search starts from the current
                                // instance and scans every non-hidden instance of this group in
                                // the PDU.
                                foreach (ISignalInstance instance in pdu.SignalInstances)
                                {
                                    if (instance.Hidden)
                                    {
                                        continue;
                                    }
                                    FibexModel.ISignal instanceSignal = instance.Signal;
                                    // Only instances whose signal belongs to exactly this one
                                    // group compete.
                                    if (instanceSignal == null || instanceSignal.OrderedSignals.Count != 1 || instanceSignal.OrderedSignals[0].Parent != signalGroup)
                                    {
                                        continue;
                                    }
                                    // Instances without a position or byte order cannot be
                                    // compared and keep the current choice.
                                    if (instance.BitPosition != null && instance.IsHighLowByteOrder != null)
                                    {
                                        // Low-high positions are used as they are. High-low
                                        // positions are XORed with 7, which reverses the bit index
                                        // inside its byte. For example, position 0 becomes 7, 7
                                        // becomes 0, and 10 (byte 1, bit 2) becomes 13 (byte 1,
                                        // bit 5).
                                        long updateFlagDesiredPosition = updateFlagSignalInstance.IsHighLowByteOrder == false ? (long)updateFlagSignalInstance.BitPosition : (long)updateFlagSignalInstance.BitPosition ^ 7L;
                                        long currentDesiredPosition = instance.IsHighLowByteOrder == false ? (long)instance.BitPosition : (long)instance.BitPosition ^ 7L;
                                        // The smallest adjusted position wins. On equal values the
                                        // earlier choice is kept.
                                        if (updateFlagDesiredPosition > currentDesiredPosition)
                                        {
                                            updateFlagSignalInstance = instance;
                                        }
                                    }
                                }

                                // The group mapping is named after the group and uses the chosen
                                // instance's byte order, bit position and group update bit
                                // position.
                                signalIPdu.CreateISignalToIPduMapping(signalGroupName, "", getByteOrder(updateFlagSignalInstance.IsHighLowByteOrder),
                                    iSignal, (long)updateFlagSignalInstance.BitPosition, updateFlagSignalInstance.SignalGroupUpdateBitPosition);
                            }
                        }

                        // The system signal is found by the signal's unique name, while the
                        // I-signal and its mapping use its short name.
                        Model.ISystemSignal systemSignal = arSystemManager.GetSystemSignal(signalInstance.Signal.UniqueName);
                        if (systemSignal == null)
                        {
                            continue;
                        }

                        // Every accepted instance, grouped or not, gets its own I-signal with the
                        // PDU suffix.
                        Model.IISignal iSignal1 = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, signalInstance.Signal.ShortName, iSignalGroupNameSuffix, "", systemSignal);
                        if (iSignal1 == null)
                        {
                            continue;
                        }
                        // Proxy signals also get the proxy flag, and the instance's bit position
                        // is copied onto the I-signal as its start position.
                        if (signalInstance.IsProxySignal)
                        {
                            iSignal1.IsProxySignal = true;
                            iSignal1.StartPosition = (long)signalInstance.BitPosition;
                        }
                        // Maps the signal using its own byte order, position and signal update
                        // bit, independent of any group mapping made above.
                        signalIPdu.CreateISignalToIPduMapping(signalInstance.Signal.ShortName, "", getByteOrder(signalInstance.IsHighLowByteOrder), iSignal1,
                            (long)signalInstance.BitPosition, signalInstance.SignalUpdateBitPosition);
                    }

                    // log signal group contains signals not mapped into Pdu
                    foreach (KeyValuePair<FibexModel.ISignalGroup, List<FibexModel.ISignal>> kvp in signalGroupToSignals)
                    {
                        // A group is reported when the number of referencing instances differs
                        // from its ordered-signal count. For example, a group of 4 signals with 3
                        // instances here logs "contains only 3 of 4".
                        if (kvp.Key.OrderedSignals.Count != kvp.Value.Count)
                        {
                            VConsole.WriteError("Pdu {0} contains only {1:D} of {2:D} signals of signal group {3}", pdu.ShortName, kvp.Value.Count, kvp.Key.OrderedSignals.Count, kvp.Key.ShortName);
                        }
                    }
                }
                else if (pdu.PduType == PduType.Nm)
                {
                    // NM PDUs get a length in bits and no signal mappings. Their user data is
                    // filled afterwards from the source PDU.
                    var nmPdu = arSystemManager.CreateNmPdu(PACKAGE_PDU, pdu.ShortName, "", "", 8 * (long)(pdu.ByteLength));
                    if (nmPdu != null)
                    {
                        copyLongNameAndDesc(pdu, nmPdu);
                        // Runs only after the NM PDU exists, because it fills that object.
                        setNmUserData(pdu, nmPdu, arSystemManager);
                    }
                }
                else if (pdu.PduType == PduType.DiagState || pdu.PduType == PduType.DiagRequest || pdu.PduType == PduType.DiagResponse)
                {
                    // DiagState gives a functional request, DiagRequest a physical request, and
                    // DiagResponse a physical response.
                    var dcmIPdu = pdu.PduType == PduType.DiagState
                        ? arSystemManager.CreateDcmIPdu(PACKAGE_PDU, pdu.ShortName, "", "", 8 * (long)(pdu.ByteLength), Model.DiagnosticDirection.Request, Model.TpCommunicationType.Functional)
                        : (pdu.PduType == PduType.DiagRequest ? arSystemManager.CreateDcmIPdu(PACKAGE_PDU, pdu.ShortName, "", "", 8 * (long)(pdu.ByteLength), Model.DiagnosticDirection.Request, Model.TpCommunicationType.Physical)
                        : arSystemManager.CreateDcmIPdu(PACKAGE_PDU, pdu.ShortName, "", "", 8 * (long)(pdu.ByteLength), Model.DiagnosticDirection.Response, Model.TpCommunicationType.Physical));
                    if (dcmIPdu != null)
                    {
                        copyLongNameAndDesc(pdu, dcmIPdu);
                    }
                }
                else if (pdu.PduType == PduType.Tpl)
                {
                    // workaround
                    var nPdu = arSystemManager.CreateNPdu(PACKAGE_PDU, pdu.ShortName + "_Tp", "", "", 8 * (long)(pdu.ByteLength));
                    // The N-PDU is named with "_Tp" appended, for example "Diag" becomes
                    // "Diag_Tp". The frame pass looks it up under that suffixed name.
                    if (nPdu != null)
                    {
                        copyLongNameAndDesc(pdu, nPdu);
                    }
                }
            }

            // Second pass, for multiplexed PDUs only. It repeats the existence check, so PDUs
            // created in the first pass are skipped here.
            foreach (FibexModel.IPdu pdu in fxSystemManager.Pdus)
            {
                if (pdu.ByteLength == null || pdu.PduType == null || arSystemManager.GetSignalIPdu(pdu.ShortName, "") != null || arSystemManager.GetMultiplexedIPdu(pdu.ShortName, "") != null
                    || arSystemManager.GetDcmIPdu(pdu.ShortName, "") != null || arSystemManager.GetNmPdu(pdu.ShortName, "") != null || arSystemManager.GetNPdu(pdu.ShortName, "") != null)
                {
                    continue;
                }

                if (pdu.PduType == PduType.Application || pdu.PduType == PduType.Bap || pdu.PduType == PduType.Service
                    || pdu.PduType == PduType.Other)
                {
                    // Only PDUs with exactly one multiplexer are converted. PDUs with none fall
                    // through without any action.
                    if (pdu.Multiplexers.Count > 1)
                    {
                        continue;
                    }

                    if (pdu.Multiplexers.Count == 1)
                    {
                        FibexModel.IMultiplexer30 fxMux = pdu.Multiplexers[0];
                        FibexModel.IMultiplexerSwitch switcher = fxMux.Switch;
                        // The switch must have a full placement, because its byte order, length
                        // and position define the multiplexed PDU.
                        if (switcher == null || switcher.BitPosition == null || switcher.IsHighLowByteOrder == null || switcher.BitLength == null)
                        {
                            continue;
                        }

                        var arMux = arSystemManager.CreateMultiplexedIPdu(PACKAGE_PDU, pdu.ShortName, "", "", 8 * (long)(pdu.ByteLength),
                            getByteOrder(switcher.IsHighLowByteOrder), (long)switcher.BitLength, (long)switcher.BitPosition);
                        if (arMux == null)
                        {
                            continue;
                        }
                        copyLongNameAndDesc(pdu, arMux);

                        // Builds the dynamic part before the static part. When the positions are
                        // not valid, both are left for the segment computation at the end.
                        if (fxMux.DynamicPart != null)
                        {
                            Model.IDynamicPart arDynamicPart = arMux.CreateDynamicPart();
                            if (arDynamicPart == null)
                            {
                                continue;
                            }

                            // Segment positions are copied only when the source marks them valid.
                            // Segments missing a position, byte order or length are dropped.
                            if (fxMux.SegmentPositionsValid)
                            {
                                foreach (FibexModel.ISegmentPosition segmentPosition in fxMux.DynamicPart.SegmentPositions)
                                {
                                    if ( segmentPosition.BitPosition == null || segmentPosition.IsHighLowByteOrder == null || segmentPosition.BitLength == null )
                                    {
                                        continue;
                                    }
                                    Model.ISegmentPosition arDynamicPartSegmentPosition = arDynamicPart.CreateSegmentPosition(getByteOrder(segmentPosition.IsHighLowByteOrder), (long)segmentPosition.BitLength, (long)segmentPosition.BitPosition);
                                }
                            }

                            // Each switched PDU with a switch code becomes an alternative keyed by
                            // that code. It must match an existing signal I-PDU, so a switched PDU
                            // that is itself multiplexed, or absent, is left out.
                            foreach (FibexModel.ISwitchedPduInstance switchedPduInstance in fxMux.DynamicPart.SwitchedPduInstances)
                            {
                                if(switchedPduInstance.SwitchCode != null && switchedPduInstance.Pdu != null)
                                {
                                    Model.ISignalIPdu arSwitchedSignalIPdu = arSystemManager.GetSignalIPdu(switchedPduInstance.Pdu.ShortName, "");
                                    if (arSwitchedSignalIPdu != null)
                                    {
                                        Model.IDynamicPartAlternative arDynamicPartAlternative = arDynamicPart.CreateDynamicPartAlternative(arSwitchedSignalIPdu, false, (long)switchedPduInstance.SwitchCode);
                                    }
                                }
                            }
                        }

                        if (fxMux.StaticPart != null)
                        {
                            // The static part needs exactly one static PDU instance. Otherwise the
                            // rest of this PDU's conversion, including the segment computation
                            // below, is skipped.
                            if (fxMux.StaticPart.StaticPduInstances.Count != 1)
                            {
                                continue;
                            }

                            FibexModel.IStaticPduInstance staticPduInstance = fxMux.StaticPart.StaticPduInstances[0];
                            if (staticPduInstance.Pdu == null)
                            {
                                continue;
                            }
                            // The static PDU must already exist as a signal I-PDU from the first
                            // pass.
                            Model.ISignalIPdu arStaticPduInstance = arSystemManager.GetSignalIPdu(staticPduInstance.Pdu.ShortName, "");
                            if (arStaticPduInstance == null)
                            {
                                continue;
                            }
                            Model.IStaticPart arStaticPart = arMux.CreateStaticPart(arStaticPduInstance);
                            if (arStaticPart == null)
                            {
                                continue;
                            }

                            if (fxMux.SegmentPositionsValid)
                            {
                                foreach (FibexModel.ISegmentPosition segmentPosition in fxMux.StaticPart.SegmentPositions)
                                {
                                    if ( segmentPosition.BitPosition == null || segmentPosition.IsHighLowByteOrder == null || segmentPosition.BitLength == null )
                                    {
                                        continue;
                                    }
                                    Model.ISegmentPosition arStaticPartSegmentPosition = arStaticPart.CreateSegmentPosition(getByteOrder(segmentPosition.IsHighLowByteOrder),
                                        (long)segmentPosition.BitLength, (long)segmentPosition.BitPosition);
                                }
                            }
                        }

                        // When the source positions are not valid, the segment positions are
                        // computed with the most-significant-byte-last order. A false result is
                        // logged as overlapping dynamic and static signals. Because of
                        // short-circuit evaluation, the computation is not run when the positions
                        // are valid.
                        if (!fxMux.SegmentPositionsValid && !arMux.ComputeSegmentPositions(Model.ByteOrder.MostSignificantByteLast))
                        {
                            VConsole.WriteError("Multiplexed pdu {0} dynamic part signals and static part signal are overlapping", pdu.ShortName);
                        }
                    }
                }
            }

            // create frames last to be sure all pdus are already defined
            foreach (FibexModel.IFrame frame in fxSystemManager.Frames)
            {
                // Third pass: frames. Frames without a byte length are not converted.
                if (frame.ByteLength == null)
                {
                    continue;
                }

                // A missing frame type is inferred from the contained PDUs and written back into
                // the source frame. Application PDUs leave it unchanged, and each other known type
                // overwrites it, so the last non-Application PDU decides. For example,
                // Application, Nm, Bap gives Bap.
                if (frame.FrameType == null)
                {
                    // databases may contain frames without FrameType specified
                    frame.FrameType = FrameType.Application;
                    foreach (FibexModel.IPduInstance fxPduInstance in frame.PduInstances)
                    {
                        FibexModel.IPdu fxPdu = fxPduInstance.Pdu;
                        if (fxPdu == null || fxPdu.PduType == null)
                        {
                            continue;
                        }
                        if (fxPdu.PduType == PduType.Application)
                        {
                            continue;
                        }
                        else if (fxPdu.PduType == PduType.Bap)
                        {
                            frame.FrameType = FrameType.Bap;
                        }
                        else if (fxPdu.PduType == PduType.Service)
                        {
                            frame.FrameType = FrameType.Service;
                        }
                        else if (fxPdu.PduType == PduType.Other)
                        {
                            frame.FrameType = FrameType.Other;
                        }
                        else if (fxPdu.PduType == PduType.Nm)
                        {
                            frame.FrameType = FrameType.Nm;
                        }
                        else if (fxPdu.PduType == PduType.DiagState)
                        {
                            frame.FrameType = FrameType.DiagState;
                        }
                        else if (fxPdu.PduType == PduType.DiagRequest)
                        {
                            frame.FrameType = FrameType.DiagRequest;
                        }
                        else if (fxPdu.PduType == PduType.DiagResponse)
                        {
                            frame.FrameType = FrameType.DiagResponse;
                        }
                        else if (fxPdu.PduType == PduType.Tpl)
                        {
                            frame.FrameType = FrameType.Tpl;
                        }
                        else if (fxPdu.PduType == PduType.XcpPreConfigured)
                        {
                            frame.FrameType = FrameType.XcpPreConfigured;
                        }
                        else if (fxPdu.PduType == PduType.XcpRuntimeConfigured)
                        {
                            frame.FrameType = FrameType.XcpRuntimeConfigured;
                        }
                    }
                }

                // Frames whose short name already exists in the target are neither recreated nor
                // extended with new mappings.
                if (arSystemManager.GetFrame(frame.ShortName, "") == null)
                {
                    var arFrame = arSystemManager.CreateFrame(PACKAGE_FRAME, frame.ShortName, "", "", (long)frame.ByteLength);
                    if (arFrame != null)
                    {
                        copyLongNameAndDesc(frame, arFrame);

                        foreach (FibexModel.IPduInstance fxPduInstance in frame.PduInstances)
                        {
                            // A PDU instance needs a position, byte order and a typed PDU before
                            // it can be mapped into the frame.
                            if (fxPduInstance.BitPosition == null || fxPduInstance.IsHighLowByteOrder == null || fxPduInstance.Pdu == null || fxPduInstance.Pdu.PduType == null)
                            {
                                continue;
                            }

                            FibexModel.IPdu fxPdu = fxPduInstance.Pdu;
                            if (fxPdu.PduType == PduType.Application || fxPdu.PduType == PduType.Bap || fxPdu.PduType == PduType.Service
                                || fxPdu.PduType == PduType.Other || fxPdu.PduType == PduType.XcpPreConfigured || fxPdu.PduType == PduType.XcpRuntimeConfigured)
                            {
                                // The PDU's multiplexer count picks the target kind to look up: a
                                // signal I-PDU when there is none, a multiplexed I-PDU otherwise.
                                if (fxPdu.Multiplexers.Count == 0)
                                {
                                    Model.ISignalIPdu signalIPdu = arSystemManager.GetSignalIPdu(fxPdu.ShortName, "");
                                    if (signalIPdu == null)
                                    {
                                        continue;
                                    }
                                    // Each mapping is named after the target PDU. The byte order,
                                    // start position and update bit come from the frame's PDU
                                    // instance.
                                    Model.IPduToFrameMapping pduToFrameMapping = arFrame.CreatePduToFrameMapping(signalIPdu.ShortName, "", getByteOrder(fxPduInstance.IsHighLowByteOrder), signalIPdu,
                                        getStartPosition(fxPduInstance), fxPduInstance.PduUpdateBitPosition);
                                    if (pduToFrameMapping == null)
                                    {
                                        continue;
                                    }
                                }
                                else
                                {
                                    // A PDU whose multiplexed counterpart was not created in the
                                    // second pass is not mapped.
                                    Model.IMultiplexedIPdu muxPdu = arSystemManager.GetMultiplexedIPdu(fxPdu.ShortName, "");
                                    if (muxPdu == null)
                                    {
                                        continue;
                                    }
                                    Model.IPduToFrameMapping pduToFrameMapping = arFrame.CreatePduToFrameMapping(muxPdu.ShortName, "", getByteOrder(fxPduInstance.IsHighLowByteOrder), muxPdu,
                                        getStartPosition(fxPduInstance), fxPduInstance.PduUpdateBitPosition);
                                    if (pduToFrameMapping == null)
                                    {
                                        continue;
                                    }
                                }
                            }
                            else if (fxPdu.PduType == PduType.Nm)
                            {
                                Model.INmPdu nmPdu = arSystemManager.GetNmPdu(fxPdu.ShortName, "");
                                if (nmPdu != null)
                                {
                                    Model.IPduToFrameMapping pduToFrameMapping = arFrame.CreatePduToFrameMapping(nmPdu.ShortName, "", getByteOrder(fxPduInstance.IsHighLowByteOrder), nmPdu,
                                        getStartPosition(fxPduInstance), fxPduInstance.PduUpdateBitPosition);
                                }
                            }
                            else if (fxPdu.PduType == PduType.DiagState || fxPdu.PduType == PduType.DiagRequest || fxPdu.PduType == PduType.DiagResponse)
                            {
                                // DCM PDUs are matched by the unsuffixed short name they were
                                // created under.
                                Model.IDcmIPdu dcmIPdu = arSystemManager.GetDcmIPdu(fxPdu.ShortName, "");
                                if (dcmIPdu == null)
                                {
                                    continue;
                                }
                                Model.IPduToFrameMapping pduToFrameMapping = arFrame.CreatePduToFrameMapping(dcmIPdu.ShortName, "", getByteOrder(fxPduInstance.IsHighLowByteOrder), dcmIPdu,
                                    getStartPosition(fxPduInstance), fxPduInstance.PduUpdateBitPosition);
                                if (pduToFrameMapping == null)
                                {
                                    continue;
                                }
                            }
                            else if (fxPdu.PduType == PduType.Tpl)
                            {
                                // workaround
                                string nPduName = fxPdu.ShortName + "_Tp";
                                // Uses the same "_Tp" suffix as the first pass, so the lookup
                                // finds the N-PDU created there.
                                Model.INPdu nPdu = arSystemManager.GetNPdu(nPduName, "");
                                if (nPdu != null)
                                {
                                    Model.IPduToFrameMapping pduToFrameMapping = arFrame.CreatePduToFrameMapping(nPdu.ShortName, "", getByteOrder(fxPduInstance.IsHighLowByteOrder), nPdu,
                                        getStartPosition(fxPduInstance), fxPduInstance.PduUpdateBitPosition);
                                    if (pduToFrameMapping != null)
                                    {
                                        // DCM I-PDUs are created only after the N-PDU is mapped.
                                        // CAN and FlexRay are checked separately, so a frame with
                                        // both flags gets both sets, and the unsuffixed PDU name
                                        // is passed on.
                                        if (frame.CAN)
                                        {
                                            createCanDcmIPdus(frame, fxPdu.ShortName, nPdu, arSystemManager);
                                        }
                                        if (frame.FlexRay)
                                        {
                                            createFlexrayDcmIPdus(frame, fxPdu.ShortName, nPdu, arSystemManager);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
