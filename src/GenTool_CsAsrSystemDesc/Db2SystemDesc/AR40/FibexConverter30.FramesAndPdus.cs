/*
 * Converts the FIBEX PDUs and frames held by a FIBEX system manager into AUTOSAR 4.0 PDU and frame
 * objects inside an AUTOSAR system manager, in three passes over the same input. The first pass
 * creates the non-multiplexed PDUs: I-signal I-PDUs (with their I-signal and I-signal-group
 * mappings), NM PDUs, DCM I-PDUs, N-PDUs and XCP PDUs. The second pass creates multiplexed I-PDUs,
 * whose static part and dynamic alternatives refer to I-signal I-PDUs that must already exist from
 * the first pass. The third pass walks every frame triggering of every cluster channel, creates
 * each CAN or FlexRay frame once, and maps the already created PDUs into it. All passes find
 * earlier results only by looking them up by short name in the shared AUTOSAR system manager, so
 * the pass order and the naming rules must stay aligned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model40;
using IFrameTriggering = GenTool_CsAsrSystemDesc.FibexModel.IFrameTriggering;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    partial class FibexConverter30
    {
        /// <summary>
        /// Must be called after the AUTOSAR system signals and system signal groups exist in
        /// arSystemManager, because signals and groups are only mapped when those lookups succeed.
        /// Each result is stored in arSystemManager rather than returned.
        /// </summary>
        public void CreateFramesAndPdus(FibexModel.SystemManager fxSystemManager, Model40.SystemManager arSystemManager)
        {
            foreach (FibexModel.IPdu fxPdu in fxSystemManager.Pdus)
            {
                // Every pass skips PDUs without a byte length or a PDU type. The length is needed
                // by each create call, and the type selects the branch.
                if (!fxPdu.ByteLength.HasValue || !fxPdu.PduType.HasValue)
                    continue;

                // Skips a PDU if any AUTOSAR PDU kind already exists under its short name (or
                // under short name plus "_Tp" for transport PDUs). A FIBEX PDU listed twice, or
                // one whose name clashes with a PDU of another kind, is therefore created only
                // once.
                if ((arSystemManager.GetISignalIPdu(fxPdu.ShortName, "") != null) ||
                    (arSystemManager.GetMultiplexedIPdu(fxPdu.ShortName, "") != null) ||
                    (arSystemManager.GetDcmIPdu(fxPdu.ShortName, "") != null) ||
                    (arSystemManager.GetXcpPdu(fxPdu.ShortName, "") != null) ||
                    (arSystemManager.GetNmPdu(fxPdu.ShortName, "") != null) ||
                    (arSystemManager.GetNPdu(fxPdu.ShortName + "_Tp", "") != null)
                   )
                    continue;

                // Application, BAP, service and other PDUs all become I-signal I-PDUs here. Only
                // the application and service types go on to get signal mappings.
                if ((fxPdu.PduType.Value == FibexModel.PduType.Application) ||
                    (fxPdu.PduType.Value == FibexModel.PduType.Bap) ||
                    (fxPdu.PduType.Value == FibexModel.PduType.Service) ||
                    (fxPdu.PduType.Value == FibexModel.PduType.Other)
                   )
                {
                    // Multiplexed PDUs are left for the second pass. It builds them as multiplexed
                    // I-PDUs, and they then appear as such in the third pass.
                    if (fxPdu.Multiplexers.Count > 0)
                        continue;

                    Model40.IISignalIPdu arIPdu = arSystemManager.CreateISignalIPdu(PACKAGE_PDU, fxPdu.ShortName, "", "",
                        fxPdu.ByteLength.Value, 0L);
                    // If creation returns null, the PDU gets no long name, description or signal
                    // mappings, and the loop moves to the next PDU.
                    if (arIPdu == null)
                        continue;

                    copyLongNameAndDesc(fxPdu, arIPdu);

                    // Package name under which this PDU's I-signals and I-signal groups are
                    // created and later looked up again, e.g. PDU "Status" gives "_oStatus".
                    // createISignal, GetISignal and CreateISignalGroup must all receive this same
                    // string.
                    string isignalPackageName = "_o" + arIPdu.ShortName;

                    // BAP and other PDUs end here with an empty I-signal I-PDU that has only name,
                    // length and description.
                    if ((fxPdu.PduType.Value == FibexModel.PduType.Bap) ||
                        (fxPdu.PduType.Value == FibexModel.PduType.Other)
                       )
                        continue;

                    // Collects, for each visible FIBEX signal group, the signal instances of this
                    // PDU whose signal belongs to it. The list order follows the PDU's
                    // SignalInstances order.
                    Dictionary<ISignalGroup, List<ISignalInstance>> isignalGroups = 
                        new Dictionary<ISignalGroup,List<ISignalInstance>>();

                    foreach (ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
                    {
                        // Hidden instances, instances without bit position or byte order, and
                        // instances without a signal are neither mapped nor counted toward any
                        // signal group.
                        if (fxSignalInstance.Hidden || !fxSignalInstance.BitPosition.HasValue ||
                            !fxSignalInstance.IsHighLowByteOrder.HasValue || (fxSignalInstance.Signal == null))
                            continue;

                        // The system signal is looked up by the FIBEX signal's UniqueName and is
                        // only used as a gate. A signal whose system signal is missing gets no
                        // I-signal and no mapping.
                        Model40.ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(fxSignalInstance.Signal.UniqueName);
                        if (arSystemSignal == null)
                            continue;

                        // The I-signal is built from the FIBEX signal and its default value inside
                        // this PDU's own package. The same signal in two PDUs therefore yields two
                        // I-signals in two packages.
                        IISignal arISignal = createISignal(fxSignalInstance.Signal,
                            fxSignalInstance.Signal.DefaultValue, isignalPackageName, arSystemManager);
                        if (arISignal == null)
                            continue;
                        // The mapping is named after the signal's short name, and it takes byte
                        // order and start position from the instance plus the instance's update
                        // bit position, which may be null.
                        arIPdu.CreateISignalToIPduMapping(fxSignalInstance.Signal.ShortName, "", arISignal,
                            getByteOrder(fxSignalInstance), getStartPosition(fxSignalInstance),
                            fxSignalInstance.SignalUpdateBitPosition);

                        // Register each ISignalGroup
                        foreach (IOrderedSignal fxOrderedSignal in fxSignalInstance.Signal.OrderedSignals)
                        {
                            // Each ordered signal's Parent is a group that contains this signal. A
                            // signal in two visible groups is registered under both.
                            ISignalGroup fxSignalGroup = fxOrderedSignal.Parent;

                            if (fxSignalGroup.Hidden)
                                continue;

                            if (!isignalGroups.ContainsKey(fxSignalGroup))
                                isignalGroups.Add(fxSignalGroup, new List<ISignalInstance>());
                            // Only instances that were successfully mapped above reach this list,
                            // so a group's count reflects the mapped signals of this PDU.
                            isignalGroups[fxSignalGroup].Add(fxSignalInstance);
                        }
                    }
                    // Map enclosed ISignalGroups
                    foreach (KeyValuePair<ISignalGroup, List<ISignalInstance>> isignalGroup in isignalGroups)
                    {
                        ISignalGroup fxSignalGroup = isignalGroup.Key;

                        // The same derived name is used to find the system signal group and to
                        // name the new I-signal group and its mapping.
                        string signalGroupName = getSignalGroupName(fxSignalGroup);
                        Model40.ISystemSignalGroup arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(signalGroupName);
                        // Groups without a matching system signal group are dropped without any
                        // message.
                        if (arSystemSignalGroup != null)
                        {
                            // Example: a PDU carrying 2 of a group's 3 system signals logs
                            // "contains only 2 of 3 signals". The I-signal group is still created
                            // with those 2.
                            if (isignalGroup.Value.Count != arSystemSignalGroup.SystemSignals.Count)
                            {
                                VConsole.WriteError("Pdu {0} contains only {1:D} of {2:D} signals of signal group {3}",
                                    fxPdu.ShortName, isignalGroup.Value.Count, arSystemSignalGroup.SystemSignals.Count,
                                    fxSignalGroup.ShortName);
                            }

                            // The group is created in PACKAGE_ISIGNAL with this PDU's package
                            // name, so the same FIBEX group in two PDUs yields two separate
                            // I-signal groups.
                            Model40.IISignalGroup arISignalGroup = arSystemManager.CreateISignalGroup(
                                PACKAGE_ISIGNAL, signalGroupName, isignalPackageName, "",
                                arSystemSignalGroup);
                            if (arISignalGroup == null)
                                continue;

                            // Ends up as the first non-null SignalGroupUpdateBitPosition among the
                            // group's instances whose I-signal is found, or null if there is none.
                            long? sgUpdateBitPosition = null;

                            foreach (ISignalInstance fxISignalInstance in isignalGroup.Value)
                            {
                                // Looks the I-signal up again by short name in this PDU's package,
                                // where createISignal placed it above. If the lookup fails, that
                                // signal is left out of the group.
                                IISignal arISignal = arSystemManager.GetISignal(fxISignalInstance.Signal.ShortName, isignalPackageName);
                                if (arISignal == null)
                                    continue;
                                arISignalGroup.AddISignal(arISignal);
                                if (!sgUpdateBitPosition.HasValue)
                                    sgUpdateBitPosition = fxISignalInstance.SignalGroupUpdateBitPosition;
                            }

                            // Group mappings carry only the name, the group and the group update
                            // bit. No byte order or start position is passed, unlike signal
                            // mappings.
                            arIPdu.CreateISignalToIPduMapping(signalGroupName, "", arISignalGroup, sgUpdateBitPosition);
                        }   
                    }
                }
                else if (fxPdu.PduType.Value == FibexModel.PduType.Nm)
                {
                    // NM PDUs follow the same signal and group mapping steps as application PDUs,
                    // with extra rules for NM-specific content first.
                    Model40.INmPdu arNMPdu = arSystemManager.CreateNmPdu(PACKAGE_PDU,
                        fxPdu.ShortName, "", "", fxPdu.ByteLength.Value);
                    if (arNMPdu == null)
                        continue;
                    copyLongNameAndDesc(fxPdu, arNMPdu);

                    string isignalPackageName = "_o" + arNMPdu.ShortName;

                    // The name test is a case-sensitive prefix check. Such PDUs get an unused bit
                    // pattern of 0 and no signal or group mappings at all.
                    if (fxPdu.ShortName.StartsWith("NMF_Sync"))
                    {   // Empty NM PDU 
                        arNMPdu.UnusedBitPattern = 0;
                        continue;
                    }

                    // Both conditions are required. A replicated PDU whose name does not end in
                    // "_Ch_B" is mapped normally.
                    if (fxPdu.Replicated && fxPdu.ShortName.EndsWith("_Ch_B"))
                    {   // no I-Signals for Replicated NM PDU (Channel B)
                        arNMPdu.UnusedBitPattern = 0;
                        continue;
                    }

                    Dictionary<ISignalGroup, List<ISignalInstance>> isignalGroups =
                        new Dictionary<ISignalGroup, List<ISignalInstance>>();

                    foreach (ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
                    {
                        // The hidden check comes before the NM-signal test, so a hidden NM signal
                        // does not set the unused bit pattern.
                        if (fxSignalInstance.Hidden)
                            continue;

                        // NM signals are never mapped as I-signals. Any visible one sets the
                        // unused bit pattern to 0, even if it lacks a bit position or byte order,
                        // because those checks come after this one.
                        if (isNmSignal(fxSignalInstance))
                        {
                            arNMPdu.UnusedBitPattern = 0;
                            continue;
                        }

                        // From here on, each non-NM signal instance is handled exactly as in the
                        // application branch above.
                        if (!fxSignalInstance.BitPosition.HasValue || !fxSignalInstance.IsHighLowByteOrder.HasValue ||
                            (fxSignalInstance.Signal == null))
                            continue;

                        Model40.ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(fxSignalInstance.Signal.UniqueName);
                        if (arSystemSignal == null)
                            continue;

                        // I-signals go into the "_o" plus NM-PDU-name package, so the GetISignal
                        // lookup below finds them there.
                        IISignal arISignal = createISignal(fxSignalInstance.Signal,
                            fxSignalInstance.Signal.DefaultValue, isignalPackageName, arSystemManager);
                        if (arISignal == null)
                            continue;
                        arNMPdu.CreateISignalToIPduMapping(fxSignalInstance.Signal.ShortName, "", arISignal,
                            getByteOrder(fxSignalInstance), getStartPosition(fxSignalInstance),
                            fxSignalInstance.SignalUpdateBitPosition);

                        // Register each ISignalGroup
                        foreach (IOrderedSignal fxOrderedSignal in fxSignalInstance.Signal.OrderedSignals)
                        {
                            ISignalGroup fxSignalGroup = fxOrderedSignal.Parent;

                            if (fxSignalGroup.Hidden)
                                continue;

                            if (!isignalGroups.ContainsKey(fxSignalGroup))
                                isignalGroups.Add(fxSignalGroup, new List<ISignalInstance>());
                            isignalGroups[fxSignalGroup].Add(fxSignalInstance);
                        }
                    }
                    // Map enclosed ISignalGroups
                    foreach (KeyValuePair<ISignalGroup, List<ISignalInstance>> isignalGroup in isignalGroups)
                    {
                        ISignalGroup fxSignalGroup = isignalGroup.Key;

                        string signalGroupName = getSignalGroupName(fxSignalGroup);
                        Model40.ISystemSignalGroup arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(signalGroupName);
                        // The same group handling as for I-signal I-PDUs: a missing system signal
                        // group drops the group, and a partial group is logged and still created.
                        if (arSystemSignalGroup != null)
                        {
                            if (isignalGroup.Value.Count != arSystemSignalGroup.SystemSignals.Count)
                            {
                                VConsole.WriteError("Pdu {0} contains only {1:D} of {2:D} signals of signal group {3}",
                                    fxPdu.ShortName, isignalGroup.Value.Count, arSystemSignalGroup.SystemSignals.Count,
                                    fxSignalGroup.ShortName);
                            }

                            Model40.IISignalGroup arISignalGroup = arSystemManager.CreateISignalGroup(
                                PACKAGE_ISIGNAL, signalGroupName, isignalPackageName, "",
                                arSystemSignalGroup);
                            if (arISignalGroup == null)
                                continue;

                            long? sgUpdateBitPosition = null;

                            foreach (ISignalInstance fxISignalInstance in isignalGroup.Value)
                            {
                                IISignal arISignal = arSystemManager.GetISignal(fxISignalInstance.Signal.ShortName, isignalPackageName);
                                if (arISignal == null)
                                    continue;
                                arISignalGroup.AddISignal(arISignal);
                                if (!sgUpdateBitPosition.HasValue)
                                    sgUpdateBitPosition = fxISignalInstance.SignalGroupUpdateBitPosition;
                            }

                            // The group mapping is attached to the NM PDU rather than to an
                            // I-signal I-PDU.
                            arNMPdu.CreateISignalToIPduMapping(signalGroupName, "", arISignalGroup, sgUpdateBitPosition);
                        }
                    }
                }
                else if ((fxPdu.PduType.Value == FibexModel.PduType.DiagState) ||
                         (fxPdu.PduType.Value == FibexModel.PduType.DiagRequest) ||
                         (fxPdu.PduType.Value == FibexModel.PduType.DiagResponse))
                {
                    // DiagState becomes a functional diagnostic request, DiagRequest becomes a
                    // physical request, and DiagResponse becomes a physical response.
                    Model40.IDcmIPdu arDCMPdu = null;
                    if (fxPdu.PduType.Value == FibexModel.PduType.DiagState)
                    {
                        arDCMPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, fxPdu.ShortName, 
                            "", "", fxPdu.ByteLength.Value, Model40.DiagPduType.DiagRequest, 
                            Model40.TpCommunicationType.Functional);
                    }
                    else if (fxPdu.PduType.Value == FibexModel.PduType.DiagRequest)
                    {
                        arDCMPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, fxPdu.ShortName,
                            "", "", fxPdu.ByteLength.Value, Model40.DiagPduType.DiagRequest,
                            Model40.TpCommunicationType.Physical);
                    }
                    else
                    {
                        arDCMPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, fxPdu.ShortName,
                            "", "", fxPdu.ByteLength.Value, Model40.DiagPduType.DiagResponse,
                            Model40.TpCommunicationType.Physical);

                    } 
                    // A DCM I-PDU that cannot be created gets no long name or description, and
                    // nothing is mapped into it. The PDU instance is skipped later in the frame
                    // pass because the lookup fails.
                    if (arDCMPdu == null)
                        continue;
                    copyLongNameAndDesc(fxPdu, arDCMPdu);
                }
                else if (fxPdu.PduType.Value == FibexModel.PduType.Tpl)
                {
                    // Transport PDUs become N-PDUs named with a "_Tp" suffix, e.g. "DiagReq" gives
                    // "DiagReq_Tp". The duplicate check above and the frame mapping below use the
                    // same suffix.
                    string nPduName = fxPdu.ShortName + "_Tp";
                    Model40.INPdu arNPdu = arSystemManager.CreateNPdu(PACKAGE_PDU,
                        nPduName, "", "", fxPdu.ByteLength.Value);
                    if (arNPdu != null)
                        copyLongNameAndDesc(fxPdu, arNPdu);
                }
                else if ((fxPdu.PduType.Value == FibexModel.PduType.XcpPreConfigured) ||
                         (fxPdu.PduType.Value == FibexModel.PduType.XcpRuntimeConfigured)
                        )
                {
                    // Pre-configured and runtime-configured XCP PDUs become the same AUTOSAR XCP
                    // PDU kind. The distinction is not passed on.
                    Model40.IXcpPdu arXcpPdu = arSystemManager.CreateXcpPdu(PACKAGE_PDU,
                        fxPdu.ShortName, "", "", fxPdu.ByteLength.Value);
                    if (arXcpPdu != null)
                        copyLongNameAndDesc(fxPdu, arXcpPdu);
                }
            }

            // Second pass, for multiplexed I-PDUs only. It runs after the first so that the static
            // and dynamic parts can look up the I-signal I-PDUs created there.
            foreach (FibexModel.IPdu fxPdu in fxSystemManager.Pdus)
            {
                if (!fxPdu.ByteLength.HasValue || !fxPdu.PduType.HasValue)
                    continue;

                // Everything created in the first pass is skipped here. Multiplexed PDUs were left
                // out of the first pass, so they get through unless a PDU of another kind already
                // has the same short name.
                if ((arSystemManager.GetISignalIPdu(fxPdu.ShortName, "") != null) ||
                    (arSystemManager.GetMultiplexedIPdu(fxPdu.ShortName, "") != null) ||
                    (arSystemManager.GetDcmIPdu(fxPdu.ShortName, "") != null) ||
                    (arSystemManager.GetXcpPdu(fxPdu.ShortName, "") != null) ||
                    (arSystemManager.GetNmPdu(fxPdu.ShortName, "") != null) ||
                    (arSystemManager.GetNPdu(fxPdu.ShortName + "_Tp", "") != null)
                   )
                    continue;

                if ((fxPdu.PduType.Value == FibexModel.PduType.Application) ||
                    (fxPdu.PduType.Value == FibexModel.PduType.Bap) ||
                    (fxPdu.PduType.Value == FibexModel.PduType.Service) ||
                    (fxPdu.PduType.Value == FibexModel.PduType.Other)
                   )
                {
                    // Only PDUs with exactly one multiplexer are converted. PDUs with none were
                    // handled in the first pass, and PDUs with several are left without any
                    // AUTOSAR PDU.
                    if (fxPdu.Multiplexers.Count > 1)
                        continue;
                    if (fxPdu.Multiplexers.Count == 0)
                        continue;

                    Model40.IMultiplexedIPdu arMultiplixedPdu = null;
                    IMultiplexer30 fxMultiplexer = fxPdu.Multiplexers[0];

                    IMultiplexerSwitch fxSwitch = fxMultiplexer.Switch;
                    if (fxSwitch == null)
                        continue;
                    // The switch's byte order, bit length and bit position become the selector
                    // field of the multiplexed I-PDU. If any of them is missing, no multiplexed
                    // I-PDU is created.
                    if (!fxSwitch.BitPosition.HasValue || !fxSwitch.IsHighLowByteOrder.HasValue ||
                        !fxSwitch.BitLength.HasValue)
                        continue;

                    arMultiplixedPdu = arSystemManager.CreateMultiplexedIPdu(PACKAGE_PDU,
                        fxPdu.ShortName, "", "", fxPdu.ByteLength.Value, getByteOrder(fxSwitch.IsHighLowByteOrder),
                        fxSwitch.BitLength.Value, fxSwitch.BitPosition.Value,
                        null, 0L);
                    if (arMultiplixedPdu == null)
                        continue;

                    // From here on, each continue leaves the multiplexed I-PDU in arSystemManager
                    // with whatever parts were built so far.
                    copyLongNameAndDesc(fxPdu, arMultiplixedPdu);

                    if (fxMultiplexer.DynamicPart != null)
                    {
                        Model40.IDynamicPart arDynamicPart = arMultiplixedPdu.CreateDynamicPart();
                        // If the dynamic part cannot be created, the static part and the segment
                        // position computation below are skipped for this PDU as well.
                        if (arDynamicPart == null)
                            continue;

                        // Segment positions are copied from FIBEX only when the multiplexer marks
                        // them valid. Otherwise they are computed after both parts exist.
                        if (fxMultiplexer.SegmentPositionsValid)
                        {
                            foreach (FibexModel.ISegmentPosition fxSegPosition in fxMultiplexer.DynamicPart.SegmentPositions)
                            {
                                // Segment positions missing a bit position, byte order or bit
                                // length are skipped one by one. The others are still created.
                                if (fxSegPosition.BitPosition.HasValue && fxSegPosition.IsHighLowByteOrder.HasValue &&
                                    fxSegPosition.BitLength.HasValue)
                                {
                                    Model40.ISegmentPosition arSegPosition = arDynamicPart.CreateSegmentPosition(
                                        getByteOrder(fxSegPosition.IsHighLowByteOrder), fxSegPosition.BitLength.Value,
                                        fxSegPosition.BitPosition.Value);
                                }
                            }
                        }

                        // Each alternative refers by short name to an I-signal I-PDU from the
                        // first pass and is keyed by its switch code. Switched PDUs without a
                        // code, without a PDU, or without a matching I-signal I-PDU are left out.
                        foreach (ISwitchedPduInstance fxSwitchedPdu in fxMultiplexer.DynamicPart.SwitchedPduInstances)
                        {
                            if (!fxSwitchedPdu.SwitchCode.HasValue || (fxSwitchedPdu.Pdu == null))
                                continue;

                            Model40.IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(fxSwitchedPdu.Pdu.ShortName, "");
                            if (arISignalIPdu == null)
                                continue;
                            Model40.IDynamicPartAlternative arDynPartAlt =
                                arDynamicPart.CreateDynamicPartAlternative(arISignalIPdu, false, fxSwitchedPdu.SwitchCode.Value);
                        }
                    }

                    if (fxMultiplexer.StaticPart != null)
                    {
                        // The static part needs exactly one static PDU instance. With none or
                        // several, the loop moves to the next PDU, which also skips the segment
                        // position computation below.
                        if (fxMultiplexer.StaticPart.StaticPduInstances.Count != 1)
                            continue;
                        IStaticPduInstance fxStaticPdu = fxMultiplexer.StaticPart.StaticPduInstances[0];
                        if (fxStaticPdu.Pdu == null)
                            continue;
                        Model40.IISignalIPdu arIPdu = arSystemManager.GetISignalIPdu(fxStaticPdu.Pdu.ShortName, "");
                        if (arIPdu == null)
                            continue;

                        // The static part wraps the first-pass I-signal I-PDU that has the static
                        // PDU's short name.
                        Model40.IStaticPart arStaticPart = arMultiplixedPdu.CreateStaticPart(arIPdu);
                        if (arStaticPart == null)
                            continue;

                        if (fxMultiplexer.SegmentPositionsValid)
                        {
                            foreach (FibexModel.ISegmentPosition fxSegPosition in fxMultiplexer.StaticPart.SegmentPositions)
                            {
                                if (fxSegPosition.BitPosition.HasValue && fxSegPosition.IsHighLowByteOrder.HasValue &&
                                    fxSegPosition.BitLength.HasValue)
                                {
                                    Model40.ISegmentPosition arSegPosition = arStaticPart.CreateSegmentPosition(
                                        getByteOrder(fxSegPosition.IsHighLowByteOrder), fxSegPosition.BitLength.Value,
                                        fxSegPosition.BitPosition.Value);
                                }
                            }
                        }
                    }

                    // When FIBEX positions are not valid, the multiplexed I-PDU derives them from
                    // its contents, passing its own selector byte order. A false result is only
                    // logged, and the PDU is kept.
                    if (!fxMultiplexer.SegmentPositionsValid)
                    {
                        if (!arMultiplixedPdu.ComputeSegmentPositions(arMultiplixedPdu.SelectorFieldByteOrder))
                        {
                            VConsole.WriteError("Multiplexed pdu {0} dynamic part signals and static part signal are overlapping",
                                fxPdu.ShortName);
                        }
                    }
                }
            }

            // Create LPdus 
            foreach (ICluster fxCluster in fxSystemManager.Clusters)
            {
                // Third pass: frames come from frame triggerings, so a frame appears once per
                // channel that triggers it.
                foreach (IChannel fxChannel in fxCluster.Channels)
                {
                    foreach (IFrameTriggering fxFrameTrigging in fxChannel.FrameTriggerings)
                    {
                        FibexModel.IFrame fxFrame = fxFrameTrigging.Frame;
                        // Triggerings without a frame, and frames without a byte length, produce
                        // nothing.
                        if ((fxFrame == null) || !fxFrame.ByteLength.HasValue)
                            continue;

                        // The derived type is written back into the FIBEX frame, so later
                        // triggerings of the same frame see it as already set.
                        if (!fxFrame.FrameType.HasValue)
                        {   // Try to derive the frame type from the contained PDU types
                            // Starts as Application. Each PDU of another listed type overwrites
                            // it, so the last such PDU decides. Example: PDUs of types Nm,
                            // Application, DiagRequest give DiagRequest, and Application PDUs
                            // alone leave Application.
                            fxFrame.FrameType = FibexModel.FrameType.Application;
                            foreach (IPduInstance fxPduInstance in fxFrame.PduInstances)
                            {
                                FibexModel.IPdu fxPdu = fxPduInstance.Pdu;

                                if (fxPdu == null)
                                    continue;
                                if (!fxPdu.PduType.HasValue)
                                    continue;

                                if (fxPdu.PduType.Value == FibexModel.PduType.Bap)
                                {
                                    fxFrame.FrameType = FibexModel.FrameType.Bap;
                                }
                                else if (fxPdu.PduType.Value == FibexModel.PduType.Service)
                                {
                                    fxFrame.FrameType = FibexModel.FrameType.Service;
                                }
                                else if (fxPdu.PduType.Value == FibexModel.PduType.Other)
                                {
                                    fxFrame.FrameType = FibexModel.FrameType.Other;
                                }
                                else if (fxPdu.PduType.Value == FibexModel.PduType.Nm)
                                {
                                    fxFrame.FrameType = FibexModel.FrameType.Nm;
                                }
                                else if (fxPdu.PduType.Value == FibexModel.PduType.DiagState)
                                {
                                    fxFrame.FrameType = FibexModel.FrameType.DiagState;
                                }
                                else if (fxPdu.PduType.Value == FibexModel.PduType.DiagRequest)
                                {
                                    fxFrame.FrameType = FibexModel.FrameType.DiagRequest;
                                }
                                else if (fxPdu.PduType.Value == FibexModel.PduType.DiagResponse)
                                {
                                    fxFrame.FrameType = FibexModel.FrameType.DiagResponse;
                                }
                                else if (fxPdu.PduType.Value == FibexModel.PduType.Tpl)
                                {
                                    fxFrame.FrameType = FibexModel.FrameType.Tpl;
                                }
                                else if (fxPdu.PduType.Value == FibexModel.PduType.XcpPreConfigured)
                                {
                                    fxFrame.FrameType = FibexModel.FrameType.XcpPreConfigured;
                                }
                                else if (fxPdu.PduType.Value == FibexModel.PduType.XcpRuntimeConfigured)
                                {
                                    fxFrame.FrameType = FibexModel.FrameType.XcpRuntimeConfigured;
                                }
                            }
                        }

                        Model40.IFrame arFrame = null;
                        // CAN is tested before FlexRay, so a cluster flagged as both is treated as
                        // CAN. Clusters flagged as neither contribute no frames.
                        if (fxCluster.CAN)
                        {
                            // A frame already created by an earlier triggering is skipped
                            // entirely, including its PDU mappings. PDU mappings are therefore
                            // made only on the first triggering that creates the frame.
                            if (arSystemManager.GetCanFrame(fxFrame.ShortName, "") != null)
                                continue;   // CAN LPdu already created

                            // Frames are created in a separate package per bus type, using the
                            // FIBEX frame's short name and byte length.
                            Model40.ICanFrame arCanFrame = arSystemManager.CreateCanFrame(PACKAGE_CANFRAME,
                                fxFrame.ShortName, "", "", fxFrame.ByteLength.Value);
                            if (arCanFrame == null)
                                continue;
                            copyLongNameAndDesc(fxFrame, arCanFrame);
                            arFrame = arCanFrame;
                        }
                        else if (fxCluster.FlexRay)
                        {
                            if (arSystemManager.GetFlexrayFrame(fxFrame.ShortName, "") != null)
                                continue;   // FlexRay LPdu already created

                            Model40.IFlexrayFrame arFlexrayFrame = arSystemManager.CreateFlexrayFrame(PACKAGE_FLEXRAYFRAME,
                                fxFrame.ShortName, "", "", fxFrame.ByteLength.Value);
                            if (arFlexrayFrame == null)
                                continue;
                            copyLongNameAndDesc(fxFrame, arFlexrayFrame);
                            arFrame = arFlexrayFrame;
                        }
                        else
                        {
                            continue;
                        }

                        // Each PDU instance is mapped into the frame by looking up the AUTOSAR PDU
                        // of the matching kind by short name. PDUs that were never created are
                        // skipped.
                        foreach (IPduInstance fxPduInstance in fxFrame.PduInstances)
                        {
                            // A PDU instance needs a bit position and a byte order, because both
                            // define where the PDU sits in the frame.
                            if (!fxPduInstance.BitPosition.HasValue || !fxPduInstance.IsHighLowByteOrder.HasValue)
                                continue;

                            FibexModel.IPdu fxPdu = fxPduInstance.Pdu;
                            if (fxPdu == null)
                                continue;
                            if (!fxPdu.PduType.HasValue)
                                continue;

                            if ((fxPdu.PduType.Value == FibexModel.PduType.Application) ||
                                (fxPdu.PduType.Value == FibexModel.PduType.Bap) ||
                                (fxPdu.PduType.Value == FibexModel.PduType.Service) ||
                                (fxPdu.PduType.Value == FibexModel.PduType.Other)
                               )
                            {
                                // The same multiplexer test as in the first pass decides the
                                // lookup. A PDU with several multiplexers has no multiplexed
                                // I-PDU, so its lookup returns null and it is skipped.
                                if (fxPdu.Multiplexers.Count == 0)
                                {
                                    Model40.IISignalIPdu arIPdu = arSystemManager.GetISignalIPdu(fxPdu.ShortName, "");
                                    if (arIPdu == null)
                                        continue;
                                    // Each mapping is named after the AUTOSAR PDU's short name and
                                    // carries the instance's byte order, start position and PDU
                                    // update bit position.
                                    Model40.IPduToFrameMapping arPduMapping = arFrame.CreatePduToFrameMapping(
                                        arIPdu.ShortName, "",
                                        getByteOrder(fxPduInstance.IsHighLowByteOrder), arIPdu,
                                        getStartPosition(fxPduInstance), fxPduInstance.PduUpdateBitPosition);
                                    if (arPduMapping == null)
                                        continue;
                                }
                                else
                                {
                                    // Multiplexed I-PDUs from the second pass are mapped into the
                                    // frame as one PDU, and their contained I-PDUs are not mapped
                                    // separately here.
                                    Model40.IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu(fxPdu.ShortName, "");
                                    if (arMultiplexedIPdu == null)
                                        continue;
                                    Model40.IPduToFrameMapping arPduMapping = arFrame.CreatePduToFrameMapping(
                                        arMultiplexedIPdu.ShortName, "",
                                        getByteOrder(fxPduInstance.IsHighLowByteOrder), arMultiplexedIPdu,
                                        getStartPosition(fxPduInstance), fxPduInstance.PduUpdateBitPosition);
                                    if (arPduMapping == null)
                                        continue;
                                }
                            }
                            else if (fxPdu.PduType.Value == FibexModel.PduType.Nm)
                            {
                                // NM PDUs are mapped under their own short name. For "NMF_Sync"
                                // and replicated channel-B PDUs this is the signal-less PDU built
                                // in the first pass.
                                Model40.INmPdu arNMPdu = arSystemManager.GetNmPdu(fxPdu.ShortName, "");
                                if (arNMPdu != null)
                                {
                                    Model40.IPduToFrameMapping arPduMapping = arFrame.CreatePduToFrameMapping(
                                        arNMPdu.ShortName, "",
                                        getByteOrder(fxPduInstance.IsHighLowByteOrder), arNMPdu,
                                        getStartPosition(fxPduInstance), fxPduInstance.PduUpdateBitPosition);
                                    if (arPduMapping == null)
                                        continue;
                                }
                            }
                            else if ((fxPdu.PduType.Value == FibexModel.PduType.DiagState) ||
                                     (fxPdu.PduType.Value == FibexModel.PduType.DiagRequest) ||
                                     (fxPdu.PduType.Value == FibexModel.PduType.DiagResponse))
                            {
                                // DCM I-PDUs are found under the FIBEX short name for all three
                                // diagnostic types, because the first pass did not rename them.
                                Model40.IDcmIPdu arDCMPdu = arSystemManager.GetDcmIPdu(fxPdu.ShortName, "");
                                if (arDCMPdu == null)
                                    continue;
                                Model40.IPduToFrameMapping arPduMapping = arFrame.CreatePduToFrameMapping(
                                    arDCMPdu.ShortName, "",
                                    getByteOrder(fxPduInstance.IsHighLowByteOrder), arDCMPdu,
                                    getStartPosition(fxPduInstance), fxPduInstance.PduUpdateBitPosition);
                                if (arPduMapping == null)
                                    continue;
                            }
                            else if (fxPdu.PduType.Value == FibexModel.PduType.Tpl)
                            {
                                // The lookup must use the same "_Tp" suffix that the first pass
                                // added when creating the N-PDU.
                                string nPduName = fxPdu.ShortName + "_Tp";
                                Model40.INPdu arNPdu = arSystemManager.GetNPdu(nPduName, "");
                                if (arNPdu != null)
                                {
                                    Model40.IPduToFrameMapping arPduMapping = arFrame.CreatePduToFrameMapping(
                                        arNPdu.ShortName, "",
                                        getByteOrder(fxPduInstance.IsHighLowByteOrder), arNPdu,
                                        getStartPosition(fxPduInstance), fxPduInstance.PduUpdateBitPosition);
                                    // The bus-specific DCM I-PDUs are created only when the N-PDU
                                    // was actually mapped into this frame. They receive the
                                    // unsuffixed FIBEX short name together with the N-PDU.
                                    if (arPduMapping != null)
                                    {   // Mapping successful => Create CAN/FlexRay DCM I-PDUs
                                        // The two checks are independent. A cluster flagged as
                                        // both CAN and FlexRay reaches both calls, even though its
                                        // frame was created as a CAN frame.
                                        if (fxCluster.CAN)
                                        {
                                            createCanDcmIPdus(fxFrame, fxPdu.ShortName, arNPdu, arSystemManager);
                                        }
                                        if (fxCluster.FlexRay)
                                        {
                                            createFlexrayDcmIPdus(fxFrame, fxPdu.ShortName, arNPdu, arSystemManager);
                                        }
                                    }
                                }   
                            }
                            else if ((fxPdu.PduType.Value == FibexModel.PduType.XcpPreConfigured) ||
                                     (fxPdu.PduType.Value == FibexModel.PduType.XcpRuntimeConfigured))
                            {
                                // XCP PDUs of both FIBEX types are found under the FIBEX short
                                // name, and the mapping result is not checked.
                                Model40.IXcpPdu arXcpPdu = arSystemManager.GetXcpPdu(fxPdu.ShortName, "");
                                if (arXcpPdu != null)
                                {
                                    Model40.IPduToFrameMapping arPduMapping = arFrame.CreatePduToFrameMapping(
                                        arXcpPdu.ShortName, "",
                                        getByteOrder(fxPduInstance.IsHighLowByteOrder), arXcpPdu,
                                        getStartPosition(fxPduInstance), fxPduInstance.PduUpdateBitPosition);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
