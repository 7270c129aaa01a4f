/*
 * Converts the FibexModel clusters and ECUs into the Model system manager, using settings from the
 * DbExtension system manager. It first caches DbExtension I-PDU timings by PDU short name. For
 * each new CAN or FlexRay cluster it creates the cluster and its channels, then I-PDU triggerings
 * from each channel's PDU triggerings, then frame triggerings that link those I-PDU triggerings.
 * For each ECU it creates or reuses an ECU instance, adds controllers and connectors, and attaches
 * frame, I-PDU and signal ports to triggerings found by their "FT_", "PT_" and "ST_" names, so the
 * cluster pass must run first. Signal, NM, DCM, N-PDUs and frames are only looked up here, never
 * created.
 */
using System;
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Model;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Logging;
using IPdu = GenTool_CsAsrSystemDesc.FibexModel.IPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model.IEcuInstance;
using ICanCluster = GenTool_CsAsrSystemDesc.Model.ICanCluster;
using CommunicationDirection = GenTool_CsAsrSystemDesc.Model.CommunicationDirection;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model.IDcmIPdu;
using IMultiplexedIPdu = GenTool_CsAsrSystemDesc.Model.IMultiplexedIPdu;
using INPdu = GenTool_CsAsrSystemDesc.Model.INPdu;
using ISignalIPdu = GenTool_CsAsrSystemDesc.Model.ISignalIPdu;
using ISystemSignalGroup = GenTool_CsAsrSystemDesc.Model.ISystemSignalGroup;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    partial class FibexConverter30 : FibexConverter
    {
        /// <summary>
        /// Returns nothing and works only by changing arSystemManager. A cluster whose short name
        /// already exists in the Model is skipped whole, channels and triggerings included, and
        /// existing ECU instances are reused, so a second call does not create the same clusters
        /// again. PACKAGE_CLUSTER, PACKAGE_ECU and oem are class members used as the package and
        /// OEM values for everything created here.
        /// </summary>
        public override void CreateClustersAndEcus(FibexModel.SystemManager fxSystemManager, DbExtension.ISystemManager xtSystemManager, Model.SystemManager arSystemManager)
        {
            // Maps a PDU short name to the first DbExtension timing that names it; later timings
            // with the same name are ignored. For example, timings T1 and T2 that both point to
            // signal PDU "A" leave only A mapped to T1. A SortedDictionary gives ordered keys, but
            // the code here only looks entries up by name.
            SortedDictionary<string, DbExtension.IIPduTiming> iPduTimingsCache = new SortedDictionary<string, DbExtension.IIPduTiming>();
            foreach (DbExtension.IIPduTiming ipduTiming in xtSystemManager.IPduTimings)
            {
                // A timing that has both a signal PDU and a multiplexed PDU is filed only under
                // the signal PDU's name, because the multiplexed branch is an else. A timing with
                // neither is not cached.
                if (ipduTiming.SignalIPdu != null)
                {
                    if (!iPduTimingsCache.ContainsKey(ipduTiming.SignalIPdu.ShortName))
                    {
                        iPduTimingsCache.Add(ipduTiming.SignalIPdu.ShortName, ipduTiming);
                    }
                }
                else if (ipduTiming.MultiplexedIPdu != null)
                {
                    if (!iPduTimingsCache.ContainsKey(ipduTiming.MultiplexedIPdu.ShortName))
                    {
                        iPduTimingsCache.Add(ipduTiming.MultiplexedIPdu.ShortName, ipduTiming);
                    }
                }
            }

            // Each FibexModel cluster yields at most one Model cluster, with all its channels,
            // I-PDU triggerings and frame triggerings built inside this loop.
            foreach (ICluster fxCluster in fxSystemManager.Clusters)
            {
                // The name is checked against both cluster kinds. A FibexModel cluster whose short
                // name matches any existing CAN or FlexRay cluster is skipped, including a second
                // FibexModel cluster with the same name in this loop.
                if ((arSystemManager.GetCanCluster(fxCluster.ShortName) == null) &&
                    (arSystemManager.GetFlexRayCluster(fxCluster.ShortName) == null))
                {
                    // Exactly one of these two is set, depending on the branch taken. The NM data
                    // cycle code further down uses arFlexRayCluster being non-null as its FlexRay
                    // test.
                    ICanCluster arCanCluster = null;
                    IFlexRayCluster arFlexRayCluster = null;
                    // CAN is tested before FlexRay, so a cluster flagged as both is built as CAN.
                    // A cluster flagged as neither reaches the final else and is skipped with its
                    // channels.
                    if (fxCluster.CAN)
                    {
                        // Passes the FibexModel frame length, protocol, version and speed
                        // unchanged, with an empty string as the third argument. A null result
                        // skips the cluster and all its channels.
                        arCanCluster = arSystemManager.CreateCanCluster(
                            PACKAGE_CLUSTER, fxCluster.ShortName, "",
                            fxCluster.MaxFrameLength, fxCluster.Protocol,
                            fxCluster.ProtocolVersion, fxCluster.Speed);
                        if (arCanCluster == null)
                        {
                            continue;
                        }
                        // The OEM value comes from the converter field oem, not from the
                        // FibexModel cluster, so every cluster created in one run gets the same
                        // value.
                        copyLongNameAndDesc(fxCluster, arCanCluster);
                        arCanCluster.Oem = oem;
                    }
                    else if (fxCluster.FlexRay)
                    {
                        // Bit, Cycle, Macrotick, MaxInitializationError, OffsetCorrectionMax and
                        // SampleClockPeriod are divided by 1,000,000 before being passed on, and
                        // all other values go through unchanged. The conditional keeps a null as
                        // null rather than failing. For example, a Cycle of 5,000,000 is passed as
                        // 5.0, and a Cycle of null stays null.
                        arFlexRayCluster = arSystemManager.CreateFlexRayCluster(
                            PACKAGE_CLUSTER, fxCluster.ShortName, "",
                            fxCluster.MaxFrameLength, fxCluster.Protocol,
                            fxCluster.ProtocolVersion, fxCluster.Speed,
                            fxCluster.ActionPointOffset, fxCluster.Bit == null ? null : (double?)fxCluster.Bit / 1000000.0,
                            fxCluster.CasRxLowMin, fxCluster.CasRxLowMax, fxCluster.ColdStartAttempts,
                            fxCluster.Cycle == null ? null : (double?)fxCluster.Cycle / 1000000.0,
                            fxCluster.DynamicSlotIdlePhase, fxCluster.ListenNoise,
                            fxCluster.MacroPerCycle, fxCluster.Macrotick == null ? null : (double?)fxCluster.Macrotick / 1000000.0,
                            fxCluster.MaxInitializationError == null ? null : (double?)fxCluster.MaxInitializationError / 1000000.0,
                            fxCluster.MaxWithoutClockCorrectionFatal, fxCluster.MaxWithoutClockCorrectionPassive,
                            fxCluster.MinislotActionPointOffset, fxCluster.Minislot,
                            fxCluster.NIT, fxCluster.NetworkManagementVectorLength,
                            fxCluster.NumberOfCycles, fxCluster.NumberOfMinislots, fxCluster.NumberOfStaticSlots,
                            fxCluster.OffsetCorrectionMax == null ? null : (double?)fxCluster.OffsetCorrectionMax / 1000000.0,
                            fxCluster.OffsetCorrectionStart, fxCluster.PayloadLengthStatic,
                            fxCluster.SampleClockPeriod == null ? null : (double?)fxCluster.SampleClockPeriod / 1000000.0,
                            fxCluster.StaticSlot, fxCluster.SymbolWindow, fxCluster.SyncNodeMax,
                            fxCluster.TSSTransmitter, fxCluster.WakeUpSymbolRxIdle,
                            fxCluster.WakeUpSymbolRxLow, fxCluster.WakeUpSymbolRxWindow,
                            fxCluster.WakeUpSymbolTxIdle, fxCluster.WakeUpSymbolTxLow);
                        // As on the CAN side, a failed create skips the whole cluster with its
                        // channels, so no triggerings are made for it.
                        if (arFlexRayCluster == null)
                        {
                            continue;
                        }
                        copyLongNameAndDesc(fxCluster, arFlexRayCluster);
                        arFlexRayCluster.Oem = oem;
                    }
                    else
                    {
                        continue;
                    }
                    // The Model cluster variable for this cluster's kind is non-null here, because
                    // a null result from either create call has already skipped the cluster.
                    foreach (IChannel fxChannel in fxCluster.Channels)
                    {
                        // arChannel holds the channel for both cluster kinds, so the I-PDU
                        // triggering code below can be shared. arFlexRayChannel is set only for
                        // FlexRay and is what the FlexRay frame triggering code calls.
                        IPhysicalChannel arChannel = null;
                        IFlexRayPhysicalChannel arFlexRayChannel = null;
                        if (fxCluster.CAN)
                        {
                            // The channel keeps the FibexModel short name, which is how the ECU
                            // pass later finds it with GetPhysicalChannel.
                            arChannel = arCanCluster.CreatePhysicalChannel(fxChannel.ShortName, "");
                            if (arChannel == null)
                            {
                                continue;
                            }
                            copyLongNameAndDesc(fxChannel, arChannel);
                        }
                        else if (fxCluster.FlexRay &&
                            ((fxChannel.FlexRayChannelName == "A") || (fxChannel.FlexRayChannelName == "B")))
                        {
                            // Only a channel name of exactly "A" or "B" gets a FlexRay channel.
                            // Any other value, null included, takes the final else and skips the
                            // channel with its triggerings. "A" maps to ChannelA, and anything
                            // else that reaches this line is "B".
                            arFlexRayChannel = arFlexRayCluster.CreateFlexRayPhysicalChannel(
                                fxChannel.ShortName, "", fxChannel.FlexRayChannelName == "A" ? FlexRayChannelName.ChannelA : FlexRayChannelName.ChannelB);
                            if (arFlexRayChannel == null)
                            {
                                continue;
                            }
                            copyLongNameAndDesc(fxChannel, arFlexRayChannel);
                            // Aliasing the FlexRay channel as arChannel lets the PDU triggering
                            // code below run for it through the common channel interface.
                            arChannel = arFlexRayChannel;
                        }
                        else
                        {
                            continue;
                        }
                        // For this channel, an I-PDU triggering named "PT_" plus the Model PDU
                        // short name is created for each FibexModel PDU triggering, and timings
                        // are copied from it. This runs before the frame triggering loop, which
                        // reuses these triggerings by name.
                        foreach (IPduTriggering fxPduTriggering in fxChannel.PduTriggerings)
                        {
                            IPdu fxPdu = fxPduTriggering.Pdu;
                            // A PDU triggering without a PDU or a PDU type cannot be placed in any
                            // branch below and is skipped.
                            if (fxPdu == null ||
                                (fxPdu.PduType == null))
                            {
                                continue;
                            }

                            // These three values start as null for each triggering and stay null
                            // unless a cached timing is found. In that case the signal I-PDU
                            // branch writes them as nulls.
                            Nullable<bool> iPduGroupStateIndependentTimeout = null;
                            Nullable<long> txEventDlMonTimeoutFactor = null;
                            Nullable<Model.AccessRights> accessRights = null;
                            // The multiplexer's entry is read first and the PDU's own entry
                            // second. The PDU's own entry overrides, because it is assigned later.
                            // For example, a switched PDU "S1" in multiplexer "M" takes S1's
                            // values if both are cached, and M's values if only M is cached.
                            if (fxPdu.MultiplexerPdu != null)
                            {
                                if (iPduTimingsCache.ContainsKey(fxPdu.MultiplexerPdu.ShortName))
                                {
                                    DbExtension.IIPduTiming xtTiming = iPduTimingsCache[fxPdu.MultiplexerPdu.ShortName];
                                    iPduGroupStateIndependentTimeout = xtTiming.IPduGroupStateIndependentTimeout;
                                    txEventDlMonTimeoutFactor = xtTiming.TxEventDlMonTimeoutFactor;
                                    // DbExtension ReadOnly and ReadWrite map to the Model values
                                    // of the same name. Any other access-rights value becomes
                                    // null.
                                    accessRights = xtTiming.AccessRights == DbExtension.AccessRights.ReadOnly ? Model.AccessRights.ReadOnly :
                                        xtTiming.AccessRights == DbExtension.AccessRights.ReadWrite ? Model.AccessRights.ReadWrite : (Model.AccessRights?)null;
                                }
                            }
                            // The own-name lookup runs whether or not a multiplexer entry was
                            // found, which is what makes a PDU-level timing take priority over its
                            // multiplexer's timing.
                            if (iPduTimingsCache.ContainsKey(fxPdu.ShortName))
                            {
                                DbExtension.IIPduTiming xtTiming = iPduTimingsCache[fxPdu.ShortName];
                                iPduGroupStateIndependentTimeout = xtTiming.IPduGroupStateIndependentTimeout;
                                txEventDlMonTimeoutFactor = xtTiming.TxEventDlMonTimeoutFactor;
                                accessRights = xtTiming.AccessRights == DbExtension.AccessRights.ReadOnly ? Model.AccessRights.ReadOnly :
                                    xtTiming.AccessRights == DbExtension.AccessRights.ReadWrite ? Model.AccessRights.ReadWrite : (Model.AccessRights?)null;
                            }

                            // These six PDU types are all handled as signal I-PDUs. Only
                            // Application and Service also get signal triggerings, a few lines
                            // down.
                            if ((fxPdu.PduType.Value == PduType.Application) ||
                                (fxPdu.PduType.Value == PduType.Service) ||
                                (fxPdu.PduType.Value == PduType.Bap) ||
                                (fxPdu.PduType.Value == PduType.Other) ||
                                (fxPdu.PduType.Value == PduType.XcpPreConfigured) ||
                                (fxPdu.PduType.Value == PduType.XcpRuntimeConfigured))
                            {
                                // A PDU that has multiplexers gets no triggering in this loop. Its
                                // triggering is made only in the frame triggering loop below, from
                                // the frames that carry it.
                                if (fxPdu.Multiplexers.Count == 0)
                                {
                                    // The signal I-PDU must already exist in the Model under the
                                    // same short name. If it does not, the PDU triggering is
                                    // skipped.
                                    ISignalIPdu arPdu = arSystemManager.GetSignalIPdu(fxPdu.ShortName, "");
                                    if (arPdu == null)
                                    {
                                        continue;
                                    }
                                    // A PDU without a timing specification gets no triggering here
                                    // and none of the cached values. The frame triggering loop can
                                    // still create its "PT_" triggering later if a frame carries
                                    // it.
                                    Model.IIPduTiming arTiming = arPdu.IPduTimingSpecification;
                                    if (arTiming == null)
                                    {
                                        continue;
                                    }
                                    // The values are assigned even when they are null, so a PDU
                                    // with no cached timing has these properties and the access
                                    // rights set to null. The same cache key is read on every
                                    // channel, so a PDU on several channels gets the same values
                                    // each time.
                                    arPdu.IPduGroupStateIndependentTimeout = iPduGroupStateIndependentTimeout;
                                    arPdu.TxEventDlMonTimeoutFactor = txEventDlMonTimeoutFactor;
                                    arTiming.AccessRights = accessRights;
                                    // The name is "PT_" plus the Model PDU name, for example
                                    // "PT_EngineData". The same PDU on two channels gets one
                                    // triggering per channel, each with this same name.
                                    string arPduTriggeringName = "PT_" + arPdu.ShortName;
                                    IIPduTriggering arPduTriggering = arChannel.CreateIPduTriggering(arPduTriggeringName, "", arPdu);
                                    if (arPduTriggering == null)
                                    {
                                        continue;
                                    }
                                    // Unlike the NM (AR32), DCM and transport branches, these
                                    // three calls target the PDU's own timing specification and
                                    // not the triggering's TimingRequirement.
                                    copyCyclicTimings(fxPduTriggering, arPdu.IPduTimingSpecification);
                                    copyEventControlledTimings(fxPduTriggering, arPdu.IPduTimingSpecification);
                                    copyRequestControlledTimings(fxPduTriggering, arPdu.IPduTimingSpecification);
                                    // Only Application and Service PDUs get signal triggerings
                                    // through createISignalTriggerings. Bap, Other and both Xcp
                                    // types end with the PDU triggering and its timings.
                                    if ((fxPdu.PduType.Value == PduType.Application) ||
                                        (fxPdu.PduType.Value == PduType.Service))
                                    {
                                        createISignalTriggerings(arPdu.ShortName, arPdu.ISignalToIPduMappings, arChannel, arPduTriggering);
                                    }
                                }
                            }
                            else if (fxPdu.PduType.Value == PduType.Nm)
                            {
                                // A missing NM PDU skips the branch silently. AR31 and AR32 are
                                // tested one after the other, not as alternatives, so both blocks
                                // run if both flags are set.
                                INmPdu arNmPdu = arSystemManager.GetNmPdu(fxPdu.ShortName, "");
                                if (arNmPdu != null)
                                {
                                    if (arSystemManager.AR31)
                                    {
                                        // Only non-repeated user data gets a triggering. Each such
                                        // user-data signal I-PDU gets its own "PT_" triggering,
                                        // with timings written to that I-PDU's timing
                                        // specification.
                                        foreach (INmUserData arNmUserData in arNmPdu.NmUserDatas)
                                        {
                                            if (!arNmUserData.Repeated)
                                            {
                                                ISignalIPdu arDatum = arNmUserData.Data;
                                                if (arDatum != null)
                                                {
                                                    string arPduTriggeringName = "PT_" + arDatum.ShortName;
                                                    IIPduTriggering arPduTriggering = arChannel.CreateIPduTriggering(arPduTriggeringName, "", arDatum);
                                                    if (arPduTriggering != null)
                                                    {
                                                        copyCyclicTimings(fxPduTriggering, arDatum.IPduTimingSpecification);
                                                        copyEventControlledTimings(fxPduTriggering, arDatum.IPduTimingSpecification);
                                                        copyRequestControlledTimings(fxPduTriggering, arDatum.IPduTimingSpecification);

                                                        createISignalTriggerings(arDatum.ShortName, arDatum.ISignalToIPduMappings, arChannel, arPduTriggering);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // With AR32 the NM PDU itself gets the triggering, and its
                                    // timings go to the triggering's TimingRequirement. The NM
                                    // data cycle is then derived for FlexRay clusters only.
                                    if (arSystemManager.AR32)
                                    {
                                        string arPduTriggeringName = "PT_" + arNmPdu.ShortName;
                                        IIPduTriggering arPduTriggering = arChannel.CreateIPduTriggering(arPduTriggeringName, "", arNmPdu);
                                        if (arPduTriggering != null)
                                        {
                                            copyCyclicTimings(fxPduTriggering, arPduTriggering.TimingRequirement);
                                            copyEventControlledTimings(fxPduTriggering, arPduTriggering.TimingRequirement);
                                            copyRequestControlledTimings(fxPduTriggering, arPduTriggering.TimingRequirement);

                                            createISignalTriggerings(arNmPdu.ShortName, arNmPdu.ISignalToIPduMappings, arChannel, arPduTriggering);

                                            // NM data cycle
                                            if (arFlexRayCluster != null)
                                            {
                                                // Requiring a cluster cycle that is set and non-zero
                                                // guards the division below. CAN clusters leave
                                                // arFlexRayCluster null and never reach this code.
                                                if ((arFlexRayCluster.Cycle != null) && (arFlexRayCluster.Cycle.Value != 0.0))
                                                {
                                                    Nullable<double> nmCycle = null;
                                                    // nmCycle becomes the smallest repeating time, in
                                                    // seconds, among this triggering's cyclic timings.
                                                    // Timings for which getSeconds gives null are
                                                    // ignored, and if every one gives null no data cycle
                                                    // is set.
                                                    foreach (ICyclicTiming fxCyclicTiming in fxPduTriggering.CyclicTimings)
                                                    {
                                                        Nullable<double> seconds = getSeconds(fxCyclicTiming.RepeatingTimeRange.Value);
                                                        if (seconds != null)
                                                        {
                                                            if ((nmCycle == null) || (nmCycle.Value > seconds.Value))
                                                            {
                                                                nmCycle = seconds.Value;
                                                            }
                                                        }
                                                    }
                                                    if (nmCycle != null)
                                                    {
                                                        // The ratio is rounded to the nearest whole number.
                                                        // Math.Round sends exact halves to the even
                                                        // neighbour, so 2.5 becomes 2. For example, an
                                                        // nmCycle of 0.08 with a cluster cycle of 0.005
                                                        // gives 0.08 / 0.005 = 16.
                                                        long nmCycleInNmDataCycles = (long)Math.Round(nmCycle.Value / arFlexRayCluster.Cycle.Value);
                                                        // The first NM PDU to reach this line on a cluster
                                                        // with no data cycle yet sets both NmDataCycle and
                                                        // NmVotingCycle. A later PDU with a different result
                                                        // only logs an error, and the first value is kept.
                                                        if (arFlexRayCluster.NmDataCycle == null)
                                                        {
                                                            arFlexRayCluster.NmDataCycle = nmCycleInNmDataCycles;
                                                            arFlexRayCluster.NmVotingCycle = nmCycleInNmDataCycles;
                                                        }
                                                        else if (arFlexRayCluster.NmDataCycle.Value != nmCycleInNmDataCycles)
                                                        {
                                                            // The message gives the NM cycle in milliseconds,
                                                            // rounded: an nmCycle of 0.08 is shown as 80. It is
                                                            // followed by the cycle count this PDU needs and the
                                                            // count already stored on the cluster.
                                                            VConsole.WriteError(
                                                                "{0:D}-ms NM pdu {1} needs {2:D} cycles while FlexRay cluster {3} expects {4:D} NM data cycles",
                                                                (long)Math.Round(1000.0 * nmCycle.Value),
                                                                arNmPdu.ShortName, nmCycleInNmDataCycles,
                                                                fxCluster.ShortName, arFlexRayCluster.NmDataCycle.Value);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if ((fxPdu.PduType.Value == PduType.DiagState) ||
                                (fxPdu.PduType.Value == PduType.DiagRequest) ||
                                (fxPdu.PduType.Value == PduType.DiagResponse))
                            {
                                // DCM I-PDUs must already exist under the FibexModel PDU short
                                // name. A missing one is skipped.
                                IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(fxPdu.ShortName, "");
                                if (arDcmIPdu == null)
                                {
                                    continue;
                                }
                                string arPduTriggeringName = "PT_" + arDcmIPdu.ShortName;
                                // If the channel already has this DCM "PT_" triggering, the later
                                // FibexModel triggering is skipped. The triggering and its timings
                                // then come from the first occurrence only.
                                if (arChannel.GetIPduTriggering(arPduTriggeringName) != null)
                                {
                                    continue;
                                }
                                IIPduTriggering arPduTriggering = arChannel.CreateIPduTriggering(arPduTriggeringName, "", arDcmIPdu);
                                if (arPduTriggering == null)
                                {
                                    continue;
                                }
                                // DCM timings go to the triggering's TimingRequirement, not to the
                                // PDU, so each channel keeps its own timing for the same DCM
                                // I-PDU.
                                copyCyclicTimings(fxPduTriggering, arPduTriggering.TimingRequirement);
                                copyEventControlledTimings(fxPduTriggering, arPduTriggering.TimingRequirement);
                                copyRequestControlledTimings(fxPduTriggering, arPduTriggering.TimingRequirement);
                            }
                            else if (fxPdu.PduType.Value == PduType.Tpl)
                            {
                                // Transport PDUs are matched to an N-PDU whose name is the
                                // FibexModel short name plus "_Tp". For example, "Diag" is matched
                                // to "Diag_Tp", with triggering "PT_Diag_Tp". A missing N-PDU
                                // skips the branch.
                                string arNPduName = fxPdu.ShortName + "_Tp";

                                INPdu arNPdu = arSystemManager.GetNPdu(arNPduName, "");
                                if (arNPdu != null)
                                {
                                    string arPduTriggeringName = "PT_" + arNPdu.ShortName;
                                    IIPduTriggering arPduTriggering = arChannel.CreateIPduTriggering(arPduTriggeringName, "", arNPdu);
                                    if (arPduTriggering != null)
                                    {
                                        // The DCM I-PDUs come from getDcmIPdus for this FibexModel
                                        // PDU. They get triggerings only when the N-PDU triggering
                                        // was created, and each one takes its timings from the
                                        // same FibexModel triggering.
                                        foreach (IDcmIPdu arDcmIPdu in getDcmIPdus(fxPdu, arSystemManager))
                                        {
                                            string arDcmPduTriggeringName = "PT_" + arDcmIPdu.ShortName;
                                            IIPduTriggering arDcmPduTriggering = arChannel.CreateIPduTriggering(arDcmPduTriggeringName, "", arDcmIPdu);
                                            if (arDcmPduTriggering != null)
                                            {
                                                copyCyclicTimings(fxPduTriggering, arDcmPduTriggering.TimingRequirement);
                                                copyEventControlledTimings(fxPduTriggering, arDcmPduTriggering.TimingRequirement);
                                                copyRequestControlledTimings(fxPduTriggering, arDcmPduTriggering.TimingRequirement);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Runs after every PDU triggering of this channel has been handled, so the
                        // "PT_" names looked up below can be found. Each FibexModel frame
                        // triggering becomes an "FT_" frame triggering that collects the I-PDU
                        // triggerings of its frame's PDUs.
                        foreach (FibexModel.IFrameTriggering fxFrameTriggering in fxChannel.FrameTriggerings)
                        {
                            FibexModel.IFrame fxFrame = fxFrameTriggering.Frame;
                            if (fxFrame == null ||
                                (fxFrame.FrameType == null))
                            {
                                continue;
                            }

                            // The Model frame must already exist under the FibexModel frame's
                            // short name. Otherwise the frame triggering and its PDU instances are
                            // skipped.
                            Model.IFrame arFrame = arSystemManager.GetFrame(fxFrame.ShortName, "");
                            if (arFrame == null)
                            {
                                continue;
                            }
                            Model.IFrameTriggering arFrameTriggering = null;
                            if (fxCluster.CAN)
                            {
                                // A CAN frame triggering without an identifier cannot be created
                                // and is skipped.
                                if (fxFrameTriggering.Identifier == null)
                                {
                                    continue;
                                }
                                string arFrameTriggeringName = "FT_" + fxFrameTriggering.FrameInstID;
                                // The frame triggering name is "FT_" plus the FibexModel
                                // FrameInstID. A second triggering with the same ID on this
                                // channel is reported as an error and skipped, so the first one is
                                // kept.
                                if (arChannel.GetCanFrameTriggering(arFrameTriggeringName) != null)
                                {
                                    VConsole.WriteError(
                                        "CAN frame triggering {0}.{1}.{2} already exists",
                                        fxCluster.ShortName, fxChannel.ShortName, arFrameTriggeringName);
                                    continue;
                                }

                                // ExtendedAddressing is compared with true, so both false and null
                                // select standard addressing.
                                bool extended = fxFrameTriggering.ExtendedAddressing == true;
                                CanAddressingMode cam = extended ? CanAddressingMode.Extended : CanAddressingMode.Standard;
                                arFrameTriggering = arChannel.CreateCanFrameTriggering(arFrameTriggeringName, "",
                                    arFrame, cam, fxFrameTriggering.Identifier.Value);
                                if (arFrameTriggering == null)
                                {
                                    continue;
                                }
                            }
                            else if (fxCluster.FlexRay)
                            {
                                // A FlexRay frame triggering with no absolutely scheduled timings
                                // is skipped. arFlexRayChannel is non-null on this path, because
                                // FlexRay channels that are not "A" or "B" were skipped earlier.
                                if (fxFrameTriggering.AbsolutelyScheduledTimings.Count == 0)
                                {
                                    continue;
                                }
                                string arFrameTriggeringName = "FT_" + fxFrameTriggering.FrameInstID;
                                if (arFlexRayChannel.GetFlexRayFrameTriggering(arFrameTriggeringName) != null)
                                {
                                    VConsole.WriteError(
                                        "FlexRay frame triggering {0}.{1}.{2} already exists",
                                        fxCluster.ShortName, fxChannel.ShortName, arFrameTriggeringName);
                                    continue;
                                }

                                IFlexRayFrameTriggering arFlexRayFrameTriggering = 
                                    arFlexRayChannel.CreateFlexRayFrameTriggering(arFrameTriggeringName, "", arFrame);
                                if (arFlexRayFrameTriggering == null)
                                {
                                    continue;
                                }
                                // The schedule is copied only after the triggering exists. The
                                // FlexRay triggering is then stored in the common variable so that
                                // the PDU linking below serves both cluster kinds.
                                copyAbsolutelyScheduledTimings(fxFrameTriggering, arFlexRayFrameTriggering);
                                arFrameTriggering = arFlexRayFrameTriggering;
                            }
                            else
                            {
                                continue;
                            }
                            // Each PDU in the frame needs an I-PDU triggering on the channel. One
                            // made in the PDU triggering loop is reused by its "PT_" name,
                            // otherwise one is created here. It is then linked to the frame
                            // triggering.
                            foreach (IPduInstance fxPduInstance in fxFrame.PduInstances)
                            {
                                IPdu fxPdu = fxPduInstance.Pdu;
                                if (fxPdu == null ||
                                    (fxPdu.PduType == null))
                                {
                                    continue;
                                }

                                if ((fxPdu.PduType.Value == PduType.Application) ||
                                    (fxPdu.PduType.Value == PduType.Service) ||
                                    (fxPdu.PduType.Value == PduType.Bap) ||
                                    (fxPdu.PduType.Value == PduType.Other) ||
                                    (fxPdu.PduType.Value == PduType.XcpPreConfigured) ||
                                    (fxPdu.PduType.Value == PduType.XcpRuntimeConfigured))
                                {
                                    // For a plain signal PDU, signal triggerings are created only
                                    // when the PDU triggering is new here. A triggering reused
                                    // from the PDU triggering loop already went through
                                    // createISignalTriggerings there.
                                    if (fxPdu.Multiplexers.Count == 0)
                                    {
                                        ISignalIPdu arPdu = arSystemManager.GetSignalIPdu(fxPdu.ShortName, "");
                                        if (arPdu == null)
                                        {
                                            continue;
                                        }
                                        string arPduTriggeringName = "PT_" + arPdu.ShortName;
                                        IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                        if (arPduTriggering == null)
                                        {
                                            arPduTriggering = arChannel.CreateIPduTriggering(arPduTriggeringName, "", arPdu);
                                            if (arPduTriggering == null)
                                            {
                                                continue;
                                            }
                                            if ((fxPdu.PduType.Value == PduType.Application) ||
                                                (fxPdu.PduType.Value == PduType.Service))
                                            {
                                                createISignalTriggerings(arPdu.ShortName, arPdu.ISignalToIPduMappings, arChannel, arPduTriggering);
                                            }
                                        }
                                        // The link is added whether the triggering was reused or
                                        // just created. Timings are not copied in this loop, so a
                                        // triggering created here has none from FibexModel.
                                        arFrameTriggering.AddIPduTriggering(arPduTriggering);
                                    }
                                    else
                                    {
                                        // The multiplexed I-PDU's own triggering is linked to the
                                        // frame. Triggerings for its switched and static PDUs are
                                        // made on the channel but are not linked to the frame
                                        // triggering here.
                                        IMultiplexedIPdu arMultiplexedPdu = arSystemManager.GetMultiplexedIPdu(fxPdu.ShortName, "");
                                        if (arMultiplexedPdu == null)
                                        {
                                            continue;
                                        }
                                        string arPduTriggeringName = "PT_" + arMultiplexedPdu.ShortName;
                                        IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                        if (arPduTriggering == null)
                                        {
                                            arPduTriggering = arChannel.CreateIPduTriggering(arPduTriggeringName, "", arMultiplexedPdu);
                                            if (arPduTriggering == null)
                                            {
                                                continue;
                                            }
                                        }
                                        arFrameTriggering.AddIPduTriggering(arPduTriggering);
                                        // Only the first multiplexer of the PDU is read, so any
                                        // further multiplexers are not looked at.
                                        IMultiplexer30 fxMultiplexer = fxPdu.Multiplexers[0] as IMultiplexer30;
                                        if (fxMultiplexer.DynamicPart != null)
                                        {
                                            // A switched PDU gets a new triggering only if the
                                            // channel has none for it yet and the PDU is not
                                            // Replicated. A replicated PDU without an earlier
                                            // triggering gets none, and an existing triggering is
                                            // left as it is.
                                            foreach (ISwitchedPduInstance fxSwitchedPduInstance in fxMultiplexer.DynamicPart.SwitchedPduInstances)
                                            {
                                                if (fxSwitchedPduInstance.Pdu != null)
                                                {
                                                    ISignalIPdu arSwitchedPdu = arSystemManager.GetSignalIPdu(fxSwitchedPduInstance.Pdu.ShortName, "");
                                                    if (arSwitchedPdu != null)
                                                    {
                                                        // The name and triggering variables of the
                                                        // multiplexed PDU are reused here. After these loops
                                                        // they hold the last switched or static PDU's
                                                        // values, which nothing below reads.
                                                        arPduTriggeringName = "PT_" + arSwitchedPdu.ShortName;
                                                        arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                                        if ((arPduTriggering != null) || !fxSwitchedPduInstance.Pdu.Replicated)
                                                        {
                                                            if (arPduTriggering == null)
                                                            {
                                                                arPduTriggering = arChannel.CreateIPduTriggering(arPduTriggeringName, "", arSwitchedPdu);
                                                                if (arPduTriggering != null)
                                                                {
                                                                    if ((fxSwitchedPduInstance.Pdu.PduType.Value == PduType.Application) ||
                                                                        (fxSwitchedPduInstance.Pdu.PduType.Value == PduType.Service))
                                                                    {
                                                                        createISignalTriggerings(arSwitchedPdu.ShortName, arSwitchedPdu.ISignalToIPduMappings, arChannel, arPduTriggering);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // The static part follows the same rule as the dynamic
                                        // part: a triggering is created only when none exists and
                                        // the PDU is not Replicated, and signal triggerings only
                                        // for Application and Service PDUs.
                                        if (fxMultiplexer.StaticPart != null)
                                        {
                                            foreach (IStaticPduInstance fxStaticPduInstance in fxMultiplexer.StaticPart.StaticPduInstances)
                                            {
                                                if (fxStaticPduInstance.Pdu != null)
                                                {
                                                    ISignalIPdu arStaticPdu = arSystemManager.GetSignalIPdu(fxStaticPduInstance.Pdu.ShortName, "");
                                                    if (arStaticPdu != null)
                                                    {
                                                        arPduTriggeringName = "PT_" + arStaticPdu.ShortName;
                                                        arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                                        if ((arPduTriggering != null) || !fxStaticPduInstance.Pdu.Replicated)
                                                        {
                                                            if (arPduTriggering == null)
                                                            {
                                                                arPduTriggering = arChannel.CreateIPduTriggering(arPduTriggeringName, "", arStaticPdu);
                                                                if (arPduTriggering != null)
                                                                {
                                                                    if ((fxStaticPduInstance.Pdu.PduType.Value == PduType.Application) ||
                                                                        (fxStaticPduInstance.Pdu.PduType.Value == PduType.Service))
                                                                    {
                                                                        createISignalTriggerings(arStaticPdu.ShortName, arStaticPdu.ISignalToIPduMappings, arChannel, arPduTriggering);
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
                                else if (fxPdu.PduType.Value == PduType.Nm)
                                {
                                    // NM PDUs follow the same AR31 and AR32 split as in the PDU
                                    // triggering loop. Here each triggering is reused by name or
                                    // created, then linked to the frame triggering.
                                    INmPdu arNmPdu = arSystemManager.GetNmPdu(fxPdu.ShortName, "");
                                    if (arNmPdu != null)
                                    {
                                        if (arSystemManager.AR31)
                                        {
                                            foreach (INmUserData arNmUserData in arNmPdu.NmUserDatas)
                                            {
                                                if (!arNmUserData.Repeated)
                                                {
                                                    ISignalIPdu arDatum = arNmUserData.Data;
                                                    if (arDatum != null)
                                                    {
                                                        string arPduTriggeringName = "PT_" + arDatum.ShortName;
                                                        IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                                        if (arPduTriggering == null)
                                                        {
                                                            // A failed create skips only this user-data item,
                                                            // because the continue applies to the user-data
                                                            // loop. The other user data and the AR32 block still
                                                            // run.
                                                            arPduTriggering = arChannel.CreateIPduTriggering(arPduTriggeringName, "", arDatum);
                                                            if (arPduTriggering == null)
                                                            {
                                                                continue;
                                                            }
                                                            createISignalTriggerings(arDatum.ShortName, arDatum.ISignalToIPduMappings, arChannel, arPduTriggering);
                                                        }
                                                        arFrameTriggering.AddIPduTriggering(arPduTriggering);
                                                    }
                                                }
                                            }
                                        }
                                        if (arSystemManager.AR32)
                                        {
                                            string arPduTriggeringName = "PT_" + arNmPdu.ShortName;
                                            IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                            if (arPduTriggering == null)
                                            {
                                                // Here a failed create skips to the next PDU
                                                // instance of the frame, because this continue
                                                // applies to the PDU instance loop.
                                                arPduTriggering = arChannel.CreateIPduTriggering(arPduTriggeringName, "", arNmPdu);
                                                if (arPduTriggering == null)
                                                {
                                                    continue;
                                                }
                                                createISignalTriggerings(arNmPdu.ShortName, arNmPdu.ISignalToIPduMappings, arChannel, arPduTriggering);
                                            }
                                            arFrameTriggering.AddIPduTriggering(arPduTriggering);
                                        }
                                    }
                                }
                                else if ((fxPdu.PduType.Value == PduType.DiagState) ||
                                    (fxPdu.PduType.Value == PduType.DiagRequest) ||
                                    (fxPdu.PduType.Value == PduType.DiagResponse))
                                {
                                    // DCM I-PDU triggerings are reused or created and then linked
                                    // to the frame. A missing DCM I-PDU or a failed create skips
                                    // just this PDU instance.
                                    IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(fxPdu.ShortName, "");
                                    if (arDcmIPdu == null)
                                    {
                                        continue;
                                    }
                                    string arPduTriggeringName = "PT_" + arDcmIPdu.ShortName;
                                    IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                    if (arPduTriggering == null)
                                    {
                                        arPduTriggering = arChannel.CreateIPduTriggering(arPduTriggeringName, "", arDcmIPdu);
                                        if (arPduTriggering == null)
                                        {
                                            continue;
                                        }
                                    }
                                    arFrameTriggering.AddIPduTriggering(arPduTriggering);
                                }
                                else if (fxPdu.PduType.Value == PduType.Tpl)
                                {
                                    // The "_Tp" N-PDU triggering is linked to the frame. The DCM
                                    // I-PDU triggerings from getDcmIPdus are made on the channel
                                    // if missing but are not linked to the frame triggering.
                                    string arNPduName = fxPdu.ShortName + "_Tp";

                                    INPdu arNPdu = arSystemManager.GetNPdu(arNPduName, "");
                                    if (arNPdu != null)
                                    {
                                        string arPduTriggeringName = "PT_" + arNPdu.ShortName;
                                        IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                        if (arPduTriggering == null)
                                        {
                                            arPduTriggering = arChannel.CreateIPduTriggering(arPduTriggeringName, "", arNPdu);
                                            if (arPduTriggering == null)
                                            {
                                                continue;
                                            }
                                        }
                                        arFrameTriggering.AddIPduTriggering(arPduTriggering);

                                        foreach (IDcmIPdu arDcmIPdu in getDcmIPdus(fxPdu, arSystemManager))
                                        {
                                            string arDcmPduTriggeringName = "PT_" + arDcmIPdu.ShortName;
                                            IIPduTriggering arDcmPduTriggering = arChannel.GetIPduTriggering(arDcmPduTriggeringName);
                                            if (arDcmPduTriggering == null)
                                            {
                                                arDcmPduTriggering = arChannel.CreateIPduTriggering(arDcmPduTriggeringName, "", arDcmIPdu);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Runs after all clusters are built, so connectors can find clusters, channels and
            // "FT_", "PT_" and "ST_" triggerings by name. Each FibexModel ECU gets a Model ECU
            // instance, controllers, and connectors with ports for the frames and PDUs it sends
            // and receives.
            foreach (IECU fxEcu in fxSystemManager.ECUs)
            {
                // The lookup uses the ECU package and the FibexModel short name. The processing
                // period of 0.001 and the diagnostic address taken from ResponseAddress are set
                // only on newly created instances. An existing instance keeps its values.
                IEcuInstance arEcu = arSystemManager.GetEcuInstance(PACKAGE_ECU, fxEcu.ShortName);
                if (arEcu == null)
                {
                    arEcu = arSystemManager.CreateEcuInstance(PACKAGE_ECU, fxEcu.ShortName, "");
                    if (arEcu == null)
                    {
                        continue;
                    }
                    arEcu.ComProcessingPeriod = 0.001;

                    arEcu.DiagnosticAddress = fxEcu.ResponseAddress;

                }
                else if (arEcu.ShortName != fxEcu.ShortName)
                {
                    VConsole.WriteWarning(
                        "ECUs {0} and {1} are assumed to be the same",
                        fxEcu.ShortName, arEcu.ShortName);
                }
                // Runs for new and reused instances alike, so an existing ECU gets the FibexModel
                // long name and description too. arEcu is then passed to its own RegisterEcu, the
                // same call that the other Model objects receive below for this ECU.
                copyLongNameAndDesc(fxEcu, arEcu);
                arEcu.RegisterEcu(arEcu);
                foreach (IController fxController in fxEcu.Controllers)
                {
                    // A controller whose name already exists on the ECU as either kind is skipped,
                    // so an ECU that is reused keeps the controllers it already has.
                    if ((arEcu.GetCanCommunicationController(fxController.ShortName) != null) ||
                        (arEcu.GetFlexRayCommunicationController(fxController.ShortName) != null))
                    {
                        continue;
                    }
                    // Every controller not flagged FlexRay is built as CAN. The two ifs do not
                    // overlap, so each controller gets exactly one kind.
                    if (!fxController.FlexRay)
                    {
                        ICanCommunicationController arCanCommunicationController = 
                            arEcu.CreateCanCommunicationController(fxController.ShortName, "");
                        if (arCanCommunicationController == null)
                        {
                            continue;
                        }
                        copyLongNameAndDesc(fxController, arCanCommunicationController);
                        // The segment values shift by one index: FibexModel TimeSeg0 goes to
                        // TimeSeg1, and TimeSeg1 goes to TimeSeg2. SyncJumpWidth is copied as is.
                        arCanCommunicationController.SyncJumpWidth = fxController.SyncJumpWidth;
                            arCanCommunicationController.TimeSeg1 = fxController.TimeSeg0;
                            arCanCommunicationController.TimeSeg2 = fxController.TimeSeg1;
                    }
                    if (fxController.FlexRay)
                    {
                        // The key slot value is StartupSync if set, else Sync. The next flag is
                        // true only when StartupSync is set, and the one after it when either is
                        // set. For example, StartupSync null and Sync 7 give 7, false, true.
                        // Microtick is divided by 1,000,000, and null stays null.
                        IFlexRayCommunicationController arFlexRayCommunicationController = arEcu.CreateFlexRayCommunicationController(
                            fxController.ShortName, "",
                             fxController.AcceptedStartupRange,
                             fxController.AllowHaltDueToClock,
                             fxController.AllowPassiveToActive,
                             fxController.ClusterDriftDamping,
                             fxController.DecodingCorrection,
                             fxController.DelayCompensationA,
                             fxController.DelayCompensationB,
                             fxController.ExternOffsetCorrection,
                             fxController.ExternRateCorrection,
                             fxController.KeySlotUsage_StartupSync != null ? fxController.KeySlotUsage_StartupSync : fxController.KeySlotUsage_Sync,
                             fxController.KeySlotUsage_StartupSync != null,
                             fxController.KeySlotUsage_StartupSync != null || fxController.KeySlotUsage_Sync != null,
                             fxController.LatestTx,
                             fxController.ListenTimeout,
                             fxController.MacroInitialOffsetA,
                             fxController.MacroInitialOffsetB,
                             fxController.MaxDrift,
                             fxController.MaxDynamicPayloadLength,
                             fxController.MicroInitialOffsetA,
                             fxController.MicroInitialOffsetB,
                             fxController.MicroPerCycle,
                             fxController.MicroPerMacroNom,
                             fxController.Microtick == null ? null : (double?)fxController.Microtick / 1000000.0,
                             fxController.OffsetCorrectionOut,
                             fxController.RateCorrectionOut,
                             fxController.SamplesPerMicrotick,
                             fxController.SingleSlotEnabled,
                             fxController.WakeUpPattern);
                        // A failed FlexRay controller create only skips copying the names. The
                        // connector code below then finds no controller and skips that connector.
                        if (arFlexRayCommunicationController != null)
                        {
                            copyLongNameAndDesc(fxController, arFlexRayCommunicationController);
                        }
                    }
                }
                // A connector needs both a channel and a controller. Either one being null skips
                // it silently.
                foreach (IConnector fxConnector in fxEcu.Connectors)
                {
                    IChannel fxChannel = fxConnector.Channel;
                    if (fxChannel == null)
                    {
                        continue;
                    }
                    IController fxController = fxConnector.Controller;
                    if (fxController == null)
                    {
                        continue;
                    }
                    // Only a channel that belongs to exactly one cluster is handled. Zero clusters
                    // logs an error. More than one cluster matches no branch, so the connector is
                    // skipped without a message.
                    List<ICluster> fxClusters = fxSystemManager.GetClusters(fxChannel);
                    if (fxClusters.Count == 0)
                    {
                        VConsole.WriteError(
                            "ECU {0} is connected to a Fibex channel {1} without a cluster",
                            fxEcu.ShortName, fxChannel.ShortName);
                        continue;
                    }
                    if (fxClusters.Count == 1)
                    {
                        ICluster fxCluster = fxClusters[0];
                        // The name joins cluster and channel, for example "CN_Body__Ch1". If a
                        // connector of any kind already has this name, the whole connector is
                        // skipped, input and output ports included, so an ECU's ports on a channel
                        // are built once.
                        string arConnectorName = "CN_" + fxCluster.ShortName + "__" + fxChannel.ShortName;
                        if ((arEcu.GetCommunicationConnector(arConnectorName) == null) &&
                            (arEcu.GetCanCommunicationConnector(arConnectorName) == null) &&
                            (arEcu.GetFlexRayCommunicationConnector(arConnectorName) == null))
                        {
                            ICommunicationCluster arCommunicationCluster = null;
                            IPhysicalChannel arChannel = null;
                            ICanCommunicationController arCanController = null;
                            ICommunicationConnector arConnector = null;
                            // The cluster and channel are registered with the ECU before the
                            // controller is looked up. These registrations stay even if a later
                            // step fails and skips the connector.
                            if (fxCluster.CAN)
                            {
                                arCommunicationCluster = arSystemManager.GetCanCluster(fxCluster.ShortName);
                                if (arCommunicationCluster == null)
                                {
                                    continue;
                                }
                                arCommunicationCluster.RegisterEcu(arEcu);

                                arChannel = arCommunicationCluster.GetPhysicalChannel(fxChannel.ShortName);
                                if (arChannel == null)
                                {
                                    continue;
                                }
                                arChannel.RegisterEcu(arEcu);

                                arCanController = arEcu.GetCanCommunicationController(fxController.ShortName);
                                if (arCanController == null)
                                {
                                    continue;
                                }
                                // With AR32 a CAN-specific connector is created; otherwise a
                                // generic communication connector is created. Both get the same
                                // name, channel and controller.
                                if (arSystemManager.AR32)
                                {
                                    arConnector = arEcu.CreateCanCommunicationConnector(arConnectorName, "", arChannel, arCanController);
                                }
                                else
                                {
                                    arConnector = arEcu.CreateCommunicationConnector(arConnectorName, "", arChannel, arCanController);
                                }
                                if (arConnector == null)
                                {
                                    continue;
                                }
                            }
                            else if (fxCluster.FlexRay)
                            {
                                // The FlexRay cluster and channel are found by the same short
                                // names used when they were created. The connector also receives
                                // the FibexModel WakeUpChannel value.
                                arCommunicationCluster = arSystemManager.GetFlexRayCluster(fxCluster.ShortName);
                                if (arCommunicationCluster == null)
                                {
                                    continue;
                                }
                                arCommunicationCluster.RegisterEcu(arEcu);

                                arChannel = arCommunicationCluster.GetFlexRayPhysicalChannel(fxChannel.ShortName);
                                if (arChannel == null)
                                {
                                    continue;
                                }
                                arChannel.RegisterEcu(arEcu);

                                IFlexRayCommunicationController arFlexRayController = arEcu.GetFlexRayCommunicationController(fxController.ShortName);
                                if (arFlexRayController == null)
                                {
                                    continue;
                                }
                                IFlexRayCommunicationConnector arFlexRayConnector = arEcu.CreateFlexRayCommunicationConnector(
                                    arConnectorName, "", arChannel, arFlexRayController, fxConnector.WakeUpChannel);
                                if (arFlexRayConnector == null)
                                {
                                    continue;
                                }
                                arConnector = arFlexRayConnector;
                            }
                            else
                            {
                                continue;
                            }
                            // Both connector kinds get the ECU's physical and functional
                            // addresses, which are read from the FibexModel ECU and not from the
                            // connector.
                            arConnector.TpAddress = fxEcu.PhysicalAddress;
                            arConnector.FunctionalTpAddress = fxEcu.FunctionalAddress;
                            // For each input port, this loop gets an "_Rx" frame port on the
                            // matching frame triggering and then walks the PDUs and signal
                            // instances of the port. It adds I-PDU, signal and NM receive data by
                            // PDU type.
                            foreach (IECUPort fxEcuPort in fxConnector.InputPorts)
                            {
                                FibexModel.IFrameTriggering fxFrameTriggering = fxEcuPort.FrameTriggering;
                                if (fxFrameTriggering == null)
                                {
                                    continue;
                                }
                                FibexModel.IFrame fxFrame = fxFrameTriggering.Frame;
                                if (fxFrame == null ||
                                    (fxFrame.FrameType == null))
                                {
                                    continue;
                                }
                                // If the connector also has an output port for this frame, a
                                // bidirectional frame is kept with an info message. Any other
                                // frame logs a warning and is dropped as input. Its output side is
                                // still handled in the output port loop.
                                if (fxConnector.HasOutputPorts(fxFrame))
                                {
                                    if (fxFrame.Bidirectional)
                                    {
                                        VConsole.WriteInfo(
                                            "ECU {0} is both sending and receiving bidirectional Fibex frame {1} (input port: {2}.{3})",
                                            fxEcu.ShortName, fxFrame.ShortName,
                                            fxEcu.ShortName, fxFrameTriggering.FrameInstID);
                                    }
                                    else
                                    {
                                        VConsole.WriteWarning(
                                            "ECU {0} is both sending and receiving Fibex frame {1} (input port: {2}.{3})",
                                            fxEcu.ShortName, fxFrame.ShortName,
                                            fxEcu.ShortName, fxFrameTriggering.FrameInstID);
                                        continue;
                                    }
                                }

                                // The frame triggering is found by the same "FT_" name built in
                                // the cluster pass. Without it, no ports are made for this input
                                // port at all.
                                string arFrameTriggeringName = "FT_" + fxFrameTriggering.FrameInstID;
                                Model.IFrameTriggering arFrameTriggering = null;
                                if (fxCluster.CAN)
                                {
                                    arFrameTriggering = arChannel.GetCanFrameTriggering(arFrameTriggeringName);
                                }
                                if (fxCluster.FlexRay)
                                {
                                    arFrameTriggering = arChannel.GetFlexRayFrameTriggering(arFrameTriggeringName);
                                }
                                if (arFrameTriggering != null)
                                {
                                    // The frame port name is "FP_" plus FrameInstID plus "_Rx".
                                    // The port is registered and linked only when it is newly
                                    // created. The PDU processing below runs even when the port
                                    // already existed.
                                    string arFramePortName = "FP_" + fxFrameTriggering.FrameInstID + "_Rx";
                                    IFramePort pFramePort = arConnector.GetFramePort(arFramePortName);
                                    if (pFramePort == null)
                                    {
                                        pFramePort = arConnector.CreateFramePort(arFramePortName, "", CommunicationDirection.In);
                                        if (pFramePort == null)
                                        {
                                            continue;
                                        }
                                        copyDesc(fxEcuPort.Desc, pFramePort);
                                        pFramePort.RegisterEcu(arEcu);
                                        arFrameTriggering.AddFramePort(pFramePort);
                                        arFrameTriggering.RegisterEcu(arEcu);
                                    }

                                    // getPdusAndSignalInstances groups this port's signal
                                    // instances by their PDU. Each PDU is then handled once, with
                                    // its list of signal instances.
                                    Dictionary<IPdu, List<ISignalInstance>> fxPdusAndSignalInstances = getPdusAndSignalInstances(fxEcuPort);
                                    foreach (KeyValuePair<IPdu, List<ISignalInstance>> fxPudAndSignals in fxPdusAndSignalInstances)
                                    {
                                        IPdu fxPdu = fxPudAndSignals.Key;
                                        if (fxPdu == null ||
                                            (fxPdu.PduType == null))
                                        {
                                            continue;
                                        }
                                        List<ISignalInstance> fxSignalInstances = fxPudAndSignals.Value;
                                        // An NM PDU records this connector as a receiver once,
                                        // using the contains check, and registers the ECU. No
                                        // I-PDU or signal ports are made for NM on the receive
                                        // side.
                                        if (fxPdu.PduType.Value == PduType.Nm)
                                        {
                                            INmPdu arNmPdu = arSystemManager.GetNmPdu(fxPdu.ShortName, "");
                                            if (arNmPdu != null)
                                            {
                                                if (!arNmPdu.ContainsRxCommunicationConnector(arConnector))
                                                {
                                                    arNmPdu.AddRxCommunicationConnector(arConnector);
                                                }
                                                arNmPdu.RegisterEcu(arEcu);
                                            }
                                        }
                                        else if ((fxPdu.PduType.Value == PduType.DiagState) ||
                                            (fxPdu.PduType.Value == PduType.DiagRequest) ||
                                            (fxPdu.PduType.Value == PduType.DiagResponse))
                                        {
                                            // A DCM receive port is made only when the channel has
                                            // the DCM "PT_" triggering. If the "_Rx" port already
                                            // exists, nothing further is done for this PDU.
                                            IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(fxPdu.ShortName, "");
                                            if (arDcmIPdu == null)
                                            {
                                                continue;
                                            }
                                            string arPduTriggeringName = "PT_" + arDcmIPdu.ShortName;
                                            IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                            if (arPduTriggering == null)
                                            {
                                                continue;
                                            }
                                            string arIPduPortName = "PP_" + arDcmIPdu.ShortName + "_Rx";
                                            IIPduPort arIPduPort = arConnector.GetIPduPort(arIPduPortName);
                                            if (arIPduPort != null)
                                            {
                                                continue;
                                            }
                                            arIPduPort = arConnector.CreateIPduPort(arIPduPortName, "", CommunicationDirection.In);
                                            if (arIPduPort == null)
                                            {
                                                continue;
                                            }
                                            arIPduPort.RegisterEcu(arEcu);
                                            arPduTriggering.AddIPduPort(arIPduPort);
                                            arPduTriggering.RegisterEcu(arEcu);
                                        }
                                        else if (fxPdu.PduType.Value == PduType.Tpl)
                                        {
                                            // The "_Tp" N-PDU gets an "_Rx" port on its
                                            // triggering. A failed port create skips the DCM
                                            // I-PDUs too, because the continue moves on to the
                                            // next PDU.
                                            string arNPduName = fxPdu.ShortName + "_Tp";

                                            INPdu arNPdu = arSystemManager.GetNPdu(arNPduName, "");
                                            if (arNPdu != null)
                                            {
                                                string arPduTriggeringName = "PT_" + arNPdu.ShortName;
                                                IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                                if (arPduTriggering != null)
                                                {
                                                    string arIPduPortName = "PP_" + arNPdu.ShortName + "_Rx";
                                                    IIPduPort arIPduPort = arConnector.GetIPduPort(arIPduPortName);
                                                    if (arIPduPort == null)
                                                    {
                                                        arIPduPort = arConnector.CreateIPduPort(arIPduPortName, "", CommunicationDirection.In);
                                                        if (arIPduPort == null)
                                                        {
                                                            continue;
                                                        }
                                                        arIPduPort.RegisterEcu(arEcu);
                                                        arPduTriggering.AddIPduPort(arIPduPort);
                                                        arPduTriggering.RegisterEcu(arEcu);
                                                    }

                                                    // The DCM I-PDU list depends on whether the frame is
                                                    // CAN or FlexRay, and is chosen for this ECU and
                                                    // PDU. A frame that is neither gets an empty list,
                                                    // so no DCM ports are made.
                                                    List<IDcmIPdu> arDcmIPdus = fxFrame.CAN ? getCanRxDcmIPdus(fxEcu, fxPdu, arSystemManager) :
                                                        fxFrame.FlexRay ? getFlexrayRxDcmIPdus(fxEcu, fxPdu, arSystemManager) : new List<IDcmIPdu>();

                                                    // A DCM I-PDU gets an "_Rx" port only when its "PT_"
                                                    // triggering exists on this channel. A port that
                                                    // already exists is left unchanged.
                                                    foreach (IDcmIPdu arDcmIPdu in arDcmIPdus)
                                                    {
                                                        string arDcmPduTriggeringName = "PT_" + arDcmIPdu.ShortName;
                                                        IIPduTriggering arDcmPduTriggering = arChannel.GetIPduTriggering(arDcmPduTriggeringName);
                                                        if (arDcmPduTriggering != null)
                                                        {
                                                            string arDcmIPduPortName = "PP_" + arDcmIPdu.ShortName + "_Rx";
                                                            IIPduPort arDcmIPduPort = arConnector.GetIPduPort(arDcmIPduPortName);
                                                            if (arDcmIPduPort == null)
                                                            {
                                                                arDcmIPduPort = arConnector.CreateIPduPort(arDcmIPduPortName, "", CommunicationDirection.In);
                                                                if (arDcmIPduPort != null)
                                                                {
                                                                    arDcmIPduPort.RegisterEcu(arEcu);
                                                                    arDcmPduTriggering.AddIPduPort(arDcmIPduPort);
                                                                    arDcmPduTriggering.RegisterEcu(arEcu);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (fxPdu.Multiplexers.Count != 0)
                                        {
                                            IMultiplexedIPdu arMultiplexedPdu = arSystemManager.GetMultiplexedIPdu(fxPdu.ShortName, "");
                                            if (arMultiplexedPdu != null)
                                            {
                                                string arPduTriggeringName = "PT_" + arMultiplexedPdu.ShortName;
                                                IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                                if (arPduTriggering != null)
                                                {
                                                    string arIPduPortName = "PP_" + arMultiplexedPdu.ShortName + "_Rx";
                                                    IIPduPort arIPduPort = arConnector.GetIPduPort(arIPduPortName);
                                                    if (arIPduPort == null)
                                                    {
                                                        arIPduPort = arConnector.CreateIPduPort(arIPduPortName, "", CommunicationDirection.In);
                                                        if (arIPduPort != null)
                                                        {
                                                            arIPduPort.RegisterEcu(arEcu);
                                                            arPduTriggering.AddIPduPort(arIPduPort);
                                                            arPduTriggering.RegisterEcu(arEcu);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A signal PDU that belongs to a multiplexer is
                                            // filtered first. If its multiplexed I-PDU is missing,
                                            // or the multiplexer PDU is gateway-routed for this
                                            // ECU and cluster, the PDU is dropped. It is also
                                            // dropped if none of its signals survives the checks
                                            // below.
                                            IMultiplexedIPdu arMultiplexedPdu = null;
                                            if (fxPdu.MultiplexerPdu != null)
                                            {
                                                arMultiplexedPdu = arSystemManager.GetMultiplexedIPdu(fxPdu.MultiplexerPdu.ShortName, "");
                                                if (arMultiplexedPdu == null)
                                                {
                                                    continue;
                                                }

                                                if ((fxCluster.CAN && xtSystemManager.IsGatewayRoutingCanRxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName)) ||
                                                    (fxCluster.FlexRay && xtSystemManager.IsGatewayRoutingFlexrayRxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.MultiplexerPdu.ShortName)))
                                                {
                                                    continue;
                                                }

                                                // createPdu turns true at the first signal instance
                                                // that is visible, has a signal, and is not skipped
                                                // by gateway routing under either the PDU or the
                                                // multiplexer name. For example, the list [hidden
                                                // s1, gateway-skipped s2, s3] stops at s3 with true.
                                                bool createPdu = false;
                                                foreach (ISignalInstance fxSignalInstance in fxSignalInstances)
                                                {
                                                    if (fxSignalInstance.Hidden)
                                                    {
                                                        continue;
                                                    }
                                                    ISignal fxSignal = fxSignalInstance.Signal;
                                                    if (fxSignal == null)
                                                    {
                                                        continue;
                                                    }
                                                    // Proxy signal instances are never treated as
                                                    // gateway-skipped. A proxy instance that is visible
                                                    // and has a signal is enough to keep the PDU.
                                                    if (fxCluster.CAN && !fxSignalInstance.IsProxySignal && xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName, fxSignal.ShortName))
                                                    {
                                                        continue;
                                                    }
                                                    if (fxCluster.CAN && !fxSignalInstance.IsProxySignal && xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                    {
                                                        continue;
                                                    }
                                                    if (fxCluster.FlexRay && !fxSignalInstance.IsProxySignal && xtSystemManager.IsGatewayRoutingFlexrayRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.ShortName, fxSignal.ShortName))
                                                    {
                                                        continue;
                                                    }
                                                    if (fxCluster.FlexRay && !fxSignalInstance.IsProxySignal && xtSystemManager.IsGatewayRoutingFlexrayRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                    {
                                                        continue;
                                                    }
                                                    createPdu = true;
                                                    break;
                                                }
                                                if (!createPdu)
                                                {
                                                    continue;
                                                }
                                            }

                                            // Plain signal PDUs, and switched or static PDUs that
                                            // passed the filter, continue here. The update-bit
                                            // signal name is "__" plus the PDU name and is used
                                            // for signal group registration further down.
                                            ISignalIPdu arPdu = arSystemManager.GetSignalIPdu(fxPdu.ShortName, "");
                                            if (arPdu != null)
                                            {
                                                string arUpdateBitSignalName = "__" + arPdu.ShortName;
                                                string arPduTriggeringName = "PT_" + arPdu.ShortName;
                                                IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                                if (arPduTriggering != null)
                                                {
                                                    // The "_Rx" I-PDU port is made only if missing, and
                                                    // only when the channel has the PDU's "PT_"
                                                    // triggering. A failed create skips the PDU's I-PDU
                                                    // group and signal ports.
                                                    string arIPduPortName = "PP_" + arPdu.ShortName + "_Rx";
                                                    IIPduPort arIPduPort = arConnector.GetIPduPort(arIPduPortName);
                                                    if (arIPduPort == null)
                                                    {
                                                        arIPduPort = arConnector.CreateIPduPort(arIPduPortName, "", CommunicationDirection.In);
                                                        if (arIPduPort == null)
                                                        {
                                                            continue;
                                                        }
                                                        arIPduPort.RegisterEcu(arEcu);
                                                        arPduTriggering.AddIPduPort(arIPduPort);
                                                        arPduTriggering.RegisterEcu(arEcu);
                                                    }
                                                    // Bap, Other and both Xcp types stop after the I-PDU
                                                    // port: they get no I-PDU group entry and no signal
                                                    // ports.
                                                    if ((fxPdu.PduType.Value == PduType.Bap) ||
                                                        (fxPdu.PduType.Value == PduType.Other) ||
                                                        (fxPdu.PduType.Value == PduType.XcpPreConfigured) ||
                                                        (fxPdu.PduType.Value == PduType.XcpRuntimeConfigured))
                                                    {
                                                        continue;
                                                    }
                                                    // A PDU that is gateway-routed for this ECU, cluster
                                                    // and channel also stops after its I-PDU port.
                                                    if ((fxCluster.CAN && xtSystemManager.IsGatewayRoutingCanRxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName)) ||
                                                        (fxCluster.FlexRay && xtSystemManager.IsGatewayRoutingFlexrayRxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.ShortName)))
                                                    {
                                                        continue;
                                                    }
                                                    // The PDU joins an I-PDU group only when none of the
                                                    // PNC checks hold, and the checks by multiplexer
                                                    // name are made only when there is a multiplexer.
                                                    // arMultiplexedPdu is null for a plain signal PDU.
                                                    if (!((fxCluster.CAN && xtSystemManager.IsPncCanRxPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName)) ||
                                                        (fxCluster.CAN && fxPdu.MultiplexerPdu != null && xtSystemManager.IsPncCanRxPduMx(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName)) ||
                                                        (fxCluster.FlexRay && xtSystemManager.IsPncFlexrayRxPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName)) ||
                                                        (fxCluster.FlexRay && fxPdu.MultiplexerPdu != null && xtSystemManager.IsPncFlexrayRxPduMx(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName))))
                                                    {
                                                        addIPduToIPduGroup(arEcu, fxCluster.ShortName, fxChannel.FlexRayChannelName, CommunicationDirection.In, arMultiplexedPdu, arPdu, xtSystemManager, arSystemManager);
                                                    }

                                                    // Collects, for each visible FibexModel signal
                                                    // group, the signals of this PDU that the ECU
                                                    // receives. It is compared below with the Model
                                                    // group's size.
                                                    Dictionary<ISignalGroup, List<ISignal>> fxSignalGroupsAndSignals = new Dictionary<ISignalGroup, List<ISignal>>();
                                                    foreach (ISignalInstance fxSignalInstance in fxSignalInstances)
                                                    {
                                                        if (fxSignalInstance.Hidden)
                                                        {
                                                            continue;
                                                        }
                                                        ISignal fxSignal = fxSignalInstance.Signal;
                                                        if (fxSignal == null)
                                                        {
                                                            continue;
                                                        }
                                                        // Unlike the createPdu check, multiplexor signals
                                                        // are never gateway-skipped here, and the
                                                        // multiplexer name is checked only when there is
                                                        // one. A kept multiplexor signal gets a port
                                                        // whenever its triggering exists.
                                                        if (fxCluster.CAN && !fxSignal.IsMultiplexorSignal && !fxSignalInstance.IsProxySignal && xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName, fxSignal.ShortName))
                                                        {
                                                            continue;
                                                        }
                                                        if (fxCluster.CAN && !fxSignal.IsMultiplexorSignal && !fxSignalInstance.IsProxySignal && fxPdu.MultiplexerPdu != null && xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                        {
                                                            continue;
                                                        }
                                                        if (fxCluster.FlexRay && !fxSignal.IsMultiplexorSignal && !fxSignalInstance.IsProxySignal && xtSystemManager.IsGatewayRoutingFlexrayRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.ShortName, fxSignal.ShortName))
                                                        {
                                                            continue;
                                                        }
                                                        if (fxCluster.FlexRay && !fxSignal.IsMultiplexorSignal && !fxSignalInstance.IsProxySignal && fxPdu.MultiplexerPdu != null && xtSystemManager.IsGatewayRoutingFlexrayRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                        {
                                                            continue;
                                                        }
                                                        // The signal triggering is found as "ST_" plus
                                                        // signal name plus "__" plus PDU name, and must
                                                        // already exist on the channel. A signal without one
                                                        // gets no port and does not count toward its groups.
                                                        string arISignalTriggeringName = "ST_" + fxSignal.ShortName + "__" + arPdu.ShortName;
                                                        IISignalTriggering arISignalTriggering = arChannel.GetISignalTriggering(arISignalTriggeringName);
                                                        if (arISignalTriggering != null)
                                                        {
                                                            string arSignalPortName = "SP_" + fxSignal.ShortName + "__" + arPdu.ShortName + "_Rx";
                                                            ISignalPort arSignalPort = arConnector.GetSignalPort(arSignalPortName);
                                                            if (arSignalPort == null)
                                                            {
                                                                // The port name is "SP_" plus signal plus "__" plus
                                                                // PDU plus "_Rx". A failed create skips this
                                                                // signal's group collection too, so its groups look
                                                                // smaller in the count check below.
                                                                arSignalPort = arConnector.CreateSignalPort(arSignalPortName, "", CommunicationDirection.In);
                                                                if (arSignalPort == null)
                                                                {
                                                                    continue;
                                                                }
                                                                arSignalPort.RegisterEcu(arEcu);
                                                                arISignalTriggering.AddSignalPort(arSignalPort);
                                                                arISignalTriggering.RegisterEcu(arEcu);
                                                            }
                                                            // A signal is counted for every visible group that
                                                            // lists it through OrderedSignals. This happens
                                                            // whether the signal port was just created or
                                                            // already existed.
                                                            foreach (IOrderedSignal fxOrderedSignal in fxSignal.OrderedSignals)
                                                            {
                                                                ISignalGroup fxSignalGroup = fxOrderedSignal.Parent;
                                                                if (fxSignalGroup.Hidden)
                                                                {
                                                                    continue;
                                                                }
                                                                if (!fxSignalGroupsAndSignals.ContainsKey(fxSignalGroup))
                                                                {
                                                                    fxSignalGroupsAndSignals.Add(fxSignalGroup, new List<ISignal>());
                                                                }
                                                                fxSignalGroupsAndSignals[fxSignalGroup].Add(fxSignal);
                                                            }
                                                        }
                                                    }
                                                    foreach (KeyValuePair<ISignalGroup, List<ISignal>> fxSignalGroupAndSignals in fxSignalGroupsAndSignals)
                                                    {
                                                        ISignalGroup fxSignalGroup = fxSignalGroupAndSignals.Key;
                                                        string arSignalGroupName = getSignalGroupName(fxSignalGroup);
                                                        ISystemSignalGroup arSignalGroup = arSystemManager.GetSystemSignalGroup(arSignalGroupName);
                                                        if (arSignalGroup != null)
                                                        {
                                                            // When fewer signals arrive than the Model group
                                                            // holds, a safety group is skipped quietly,
                                                            // including its update-bit registration. Any other
                                                            // group logs a warning, for example "3 of 4", and is
                                                            // still registered.
                                                            if (fxSignalGroupAndSignals.Value.Count != arSignalGroup.SystemSignals.Count)
                                                            {
                                                                if (fxSignalGroup.IsSafetyGroup)
                                                                {
                                                                    continue;
                                                                }
                                                                VConsole.WriteWarning(
                                                                    "ECU {0} receives only {1:D} of {2:D} signals of signal group {3} via pdu {4}",
                                                                    fxEcu.ShortName, fxSignalGroupAndSignals.Value.Count,
                                                                    arSignalGroup.SystemSignals.Count, fxSignalGroup.ShortName, fxPdu.ShortName);
                                                            }
                                                            // The update-bit ISignal is looked up by the group
                                                            // name and "__" plus the PDU name. If found, it is
                                                            // registered with this ECU; otherwise nothing
                                                            // happens.
                                                            IISignal arUpdateISignal = arSystemManager.GetISignal(arSignalGroupName, arUpdateBitSignalName);
                                                            if (arUpdateISignal != null)
                                                            {
                                                                arUpdateISignal.RegisterEcu(arEcu);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Output ports mirror the input side with "_Tx" names and the Out
                            // direction. There is no check for frames that are also received, and
                            // receive-only steps such as the safety-group skip do not apply here.
                            foreach (IECUPort fxEcuPort in fxConnector.OutputPorts)
                            {
                                FibexModel.IFrameTriggering fxFrameTriggering = fxEcuPort.FrameTriggering;
                                if (fxFrameTriggering == null)
                                {
                                    continue;
                                }
                                FibexModel.IFrame fxFrame = fxFrameTriggering.Frame;
                                if (fxFrame == null ||
                                    (fxFrame.FrameType == null))
                                {
                                    continue;
                                }

                                string arFrameTriggeringName = "FT_" + fxFrameTriggering.FrameInstID;
                                Model.IFrameTriggering arFrameTriggering = null;
                                if (fxCluster.CAN)
                                {
                                    arFrameTriggering = arChannel.GetCanFrameTriggering(arFrameTriggeringName);
                                }
                                if (fxCluster.FlexRay)
                                {
                                    arFrameTriggering = arChannel.GetFlexRayFrameTriggering(arFrameTriggeringName);
                                }
                                if (arFrameTriggering != null)
                                {
                                    // "FP_" plus FrameInstID plus "_Tx". As on the receive side,
                                    // the port is linked and registered only when created, and its
                                    // PDUs are processed in either case.
                                    string arFramePortName = "FP_" + fxFrameTriggering.FrameInstID + "_Tx";
                                    IFramePort arFramePort = arConnector.GetFramePort(arFramePortName);
                                    if (arFramePort == null)
                                    {
                                        arFramePort = arConnector.CreateFramePort(arFramePortName, "", CommunicationDirection.Out);
                                        if (arFramePort == null)
                                        {
                                            continue;
                                        }
                                        copyDesc(fxEcuPort.Desc, arFramePort);
                                        arFramePort.RegisterEcu(arEcu);
                                        arFrameTriggering.AddFramePort(arFramePort);
                                        arFrameTriggering.RegisterEcu(arEcu);
                                    }

                                    Dictionary<IPdu, List<ISignalInstance>> fxPdusAndSignalInstances = getPdusAndSignalInstances(fxEcuPort);
                                    foreach (KeyValuePair<IPdu, List<ISignalInstance>> fxPudAndSignals in fxPdusAndSignalInstances)
                                    {
                                        IPdu fxPdu = fxPudAndSignals.Key;
                                        if (fxPdu == null ||
                                            (fxPdu.PduType == null))
                                        {
                                            continue;
                                        }
                                        List<ISignalInstance> fxSignalInstances = fxPudAndSignals.Value;
                                        if (fxPdu.PduType.Value == PduType.Nm)
                                        {
                                            INmPdu arNmPdu = arSystemManager.GetNmPdu(fxPdu.ShortName, "");
                                            if (arNmPdu != null)
                                            {
                                                // With AR31, or with an NM PDU that has no signal
                                                // mappings, the connector is added as a sender once
                                                // and the ECU is registered. Each non-repeated
                                                // user-data I-PDU then gets an "_Tx" port, an
                                                // outgoing I-PDU group entry and signal ports.
                                                if (arSystemManager.AR31 || (arNmPdu.ISignalToIPduMappings.Count == 0))
                                                {
                                                    if (!arNmPdu.ContainsTxCommunicationConnector(arConnector))
                                                    {
                                                        arNmPdu.AddTxCommunicationConnector(arConnector);
                                                    }
                                                    arNmPdu.RegisterEcu(arEcu);

                                                    foreach (INmUserData arNmUserData in arNmPdu.NmUserDatas)
                                                    {
                                                        if (!arNmUserData.Repeated)
                                                        {
                                                            ISignalIPdu arDatum = arNmUserData.Data;
                                                            if (arDatum != null)
                                                            {
                                                                string arPduTriggeringName = "PT_" + arDatum.ShortName;
                                                                IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                                                if (arPduTriggering != null)
                                                                {
                                                                    string arIPduPortName = "PP_" + arDatum.ShortName + "_Tx";
                                                                    IIPduPort arIPduPort = arConnector.GetIPduPort(arIPduPortName);
                                                                    if (arIPduPort == null)
                                                                    {
                                                                        arIPduPort = arConnector.CreateIPduPort(arIPduPortName, "", CommunicationDirection.Out);
                                                                        if (arIPduPort == null)
                                                                        {
                                                                            // A failed port create skips only this user-data
                                                                            // item, because the continue applies to the
                                                                            // user-data loop.
                                                                            continue;
                                                                        }
                                                                        arIPduPort.RegisterEcu(arEcu);
                                                                        arPduTriggering.AddIPduPort(arIPduPort);
                                                                        arPduTriggering.RegisterEcu(arEcu);
                                                                    }
                                                                    addIPduToIPduGroup(arEcu, fxCluster.ShortName, fxChannel.FlexRayChannelName, CommunicationDirection.Out, null, arDatum, xtSystemManager, arSystemManager);
                                                                    foreach (IISignalToIPduMapping arISignalToIPduMapping in arDatum.ISignalToIPduMappings)
                                                                    {
                                                                        if (arISignalToIPduMapping.Signal != null)
                                                                        {
                                                                            // Mappings whose system signal is a signal group
                                                                            // register that signal with the ECU directly. Other
                                                                            // mappings get "_Tx" signal ports named by the
                                                                            // mapping short name, not by a FibexModel signal
                                                                            // name.
                                                                            if (arISignalToIPduMapping.Signal.SystemSignal is ISystemSignalGroup)
                                                                            {
                                                                                arISignalToIPduMapping.Signal.RegisterEcu(arEcu);
                                                                            }
                                                                            else
                                                                            {
                                                                                string arISignalTriggeringName = "ST_" + arISignalToIPduMapping.ShortName + "__" + arDatum.ShortName;
                                                                                IISignalTriggering arISignalTriggering = arChannel.GetISignalTriggering(arISignalTriggeringName);
                                                                                if (arISignalTriggering != null)
                                                                                {
                                                                                    string arSignalPortName = "SP_" + arISignalToIPduMapping.ShortName + "__" + arDatum.ShortName + "_Tx";
                                                                                    ISignalPort arSignalPort = arConnector.GetSignalPort(arSignalPortName);
                                                                                    if (arSignalPort == null)
                                                                                    {
                                                                                        arSignalPort = arConnector.CreateSignalPort(arSignalPortName, "", CommunicationDirection.Out);
                                                                                        if (arSignalPort != null)
                                                                                        {
                                                                                            arSignalPort.RegisterEcu(arEcu);
                                                                                            arISignalTriggering.AddSignalPort(arSignalPort);
                                                                                            arISignalTriggering.RegisterEcu(arEcu);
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
                                                // With AR32 and at least one signal mapping, the NM
                                                // PDU gets its own "_Tx" I-PDU port and signal
                                                // ports, with no I-PDU group call. When AR31 and
                                                // AR32 both hold, this block runs after the one
                                                // above.
                                                if (arSystemManager.AR32 && (arNmPdu.ISignalToIPduMappings.Count > 0))
                                                {
                                                    string arPduTriggeringName = "PT_" + arNmPdu.ShortName;
                                                    IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                                    if (arPduTriggering != null)
                                                    {
                                                        string arIPduPortName = "PP_" + arNmPdu.ShortName + "_Tx";
                                                        IIPduPort arIPduPort = arConnector.GetIPduPort(arIPduPortName);
                                                        if (arIPduPort == null)
                                                        {
                                                            arIPduPort = arConnector.CreateIPduPort(arIPduPortName, "", CommunicationDirection.Out);
                                                            if (arIPduPort == null)
                                                            {
                                                                continue;
                                                            }
                                                            arIPduPort.RegisterEcu(arEcu);
                                                            arPduTriggering.AddIPduPort(arIPduPort);
                                                            arPduTriggering.RegisterEcu(arEcu);
                                                        }
                                                        foreach (IISignalToIPduMapping arISignalToIPduMapping in arNmPdu.ISignalToIPduMappings)
                                                        {
                                                            if (arISignalToIPduMapping.Signal != null)
                                                            {
                                                                if (arISignalToIPduMapping.Signal.SystemSignal is ISystemSignalGroup)
                                                                {
                                                                    arISignalToIPduMapping.Signal.RegisterEcu(arEcu);
                                                                }
                                                                else
                                                                {
                                                                    string arISignalTriggeringName = "ST_" + arISignalToIPduMapping.ShortName + "__" + arNmPdu.ShortName;
                                                                    IISignalTriggering arISignalTriggering = arChannel.GetISignalTriggering(arISignalTriggeringName);
                                                                    if (arISignalTriggering != null)
                                                                    {
                                                                        string arSignalPortName = "SP_" + arISignalToIPduMapping.ShortName + "__" + arNmPdu.ShortName + "_Tx";
                                                                        ISignalPort arSignalPort = arConnector.GetSignalPort(arSignalPortName);
                                                                        if (arSignalPort == null)
                                                                        {
                                                                            arSignalPort = arConnector.CreateSignalPort(arSignalPortName, "", CommunicationDirection.Out);
                                                                            if (arSignalPort != null)
                                                                            {
                                                                                arSignalPort.RegisterEcu(arEcu);
                                                                                arISignalTriggering.AddSignalPort(arSignalPort);
                                                                                arISignalTriggering.RegisterEcu(arEcu);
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
                                        else if ((fxPdu.PduType.Value == PduType.DiagState) ||
                                            (fxPdu.PduType.Value == PduType.DiagRequest) ||
                                            (fxPdu.PduType.Value == PduType.DiagResponse))
                                        {
                                            // A DCM transmit port needs the "PT_" triggering, and
                                            // an existing "_Tx" port ends the handling of this
                                            // PDU, as on the receive side.
                                            IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(fxPdu.ShortName, "");
                                            if (arDcmIPdu == null)
                                            {
                                                continue;
                                            }
                                            string arPduTriggeringName = "PT_" + arDcmIPdu.ShortName;
                                            IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                            if (arPduTriggering == null)
                                            {
                                                continue;
                                            }
                                            string arIPduPortName = "PP_" + arDcmIPdu.ShortName + "_Tx";
                                            IIPduPort arIPduPort = arConnector.GetIPduPort(arIPduPortName);
                                            if (arIPduPort != null)
                                            {
                                                continue;
                                            }
                                            arIPduPort = arConnector.CreateIPduPort(arIPduPortName, "", CommunicationDirection.Out);
                                            if (arIPduPort == null)
                                            {
                                                continue;
                                            }
                                            arIPduPort.RegisterEcu(arEcu);
                                            arPduTriggering.AddIPduPort(arIPduPort);
                                            arPduTriggering.RegisterEcu(arEcu);
                                        }
                                        else if (fxPdu.PduType.Value == PduType.Tpl)
                                        {
                                            // The "_Tp" N-PDU gets an "_Tx" port. A failed create
                                            // skips its DCM I-PDUs, because the continue moves on
                                            // to the next PDU.
                                            string arNPduName = fxPdu.ShortName + "_Tp";

                                            INPdu arNPdu = arSystemManager.GetNPdu(arNPduName, "");
                                            if (arNPdu != null)
                                            {
                                                string arPduTriggeringName = "PT_" + arNPdu.ShortName;
                                                IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                                if (arPduTriggering != null)
                                                {
                                                    string arIPduPortName = "PP_" + arNPdu.ShortName + "_Tx";
                                                    IIPduPort arIPduPort = arConnector.GetIPduPort(arIPduPortName);
                                                    if (arIPduPort == null)
                                                    {
                                                        arIPduPort = arConnector.CreateIPduPort(arIPduPortName, "", CommunicationDirection.Out);
                                                        if (arIPduPort == null)
                                                        {
                                                            continue;
                                                        }
                                                        arIPduPort.RegisterEcu(arEcu);
                                                        arPduTriggering.AddIPduPort(arIPduPort);
                                                        arPduTriggering.RegisterEcu(arEcu);
                                                    }

                                                    // The CAN or FlexRay transmit variants give the DCM
                                                    // I-PDUs for this ECU and PDU. Any other frame gets
                                                    // an empty list.
                                                    List<IDcmIPdu> arDcmIPdus = fxFrame.CAN ? getCanTxDcmIPdus(fxEcu, fxPdu, arSystemManager) :
                                                        fxFrame.FlexRay ? getFlexrayTxDcmIPdus(fxEcu, fxPdu, arSystemManager) : new List<IDcmIPdu>();

                                                    foreach (IDcmIPdu arDcmIPdu in arDcmIPdus)
                                                    {
                                                        string arDcmPduTriggeringName = "PT_" + arDcmIPdu.ShortName;
                                                        IIPduTriggering arDcmPduTriggering = arChannel.GetIPduTriggering(arDcmPduTriggeringName);
                                                        if (arDcmPduTriggering != null)
                                                        {
                                                            string arDcmIPduPortName = "PP_" + arDcmIPdu.ShortName + "_Tx";
                                                            IIPduPort arDcmIPduPort = arConnector.GetIPduPort(arDcmIPduPortName);
                                                            if (arDcmIPduPort == null)
                                                            {
                                                                arDcmIPduPort = arConnector.CreateIPduPort(arDcmIPduPortName, "", CommunicationDirection.Out);
                                                                if (arDcmIPduPort != null)
                                                                {
                                                                    arDcmIPduPort.RegisterEcu(arEcu);
                                                                    arDcmPduTriggering.AddIPduPort(arDcmIPduPort);
                                                                    arDcmPduTriggering.RegisterEcu(arEcu);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (fxPdu.Multiplexers.Count != 0)
                                        {
                                            // A multiplexed PDU gets only its own "_Tx" I-PDU
                                            // port, and only if its triggering exists on the
                                            // channel.
                                            IMultiplexedIPdu arMultiplexedPdu = arSystemManager.GetMultiplexedIPdu(fxPdu.ShortName, "");
                                            if (arMultiplexedPdu != null)
                                            {
                                                string arPduTriggeringName = "PT_" + arMultiplexedPdu.ShortName;
                                                IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                                if (arPduTriggering != null)
                                                {
                                                    string arIPduPortName = "PP_" + arMultiplexedPdu.ShortName + "_Tx";
                                                    IIPduPort arIPduPort = arConnector.GetIPduPort(arIPduPortName);
                                                    if (arIPduPort == null)
                                                    {
                                                        arIPduPort = arConnector.CreateIPduPort(arIPduPortName, "", CommunicationDirection.Out);
                                                        if (arIPduPort != null)
                                                        {
                                                            arIPduPort.RegisterEcu(arEcu);
                                                            arPduTriggering.AddIPduPort(arIPduPort);
                                                            arPduTriggering.RegisterEcu(arEcu);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            IMultiplexedIPdu arMultiplexedPdu = null;
                                            if (fxPdu.MultiplexerPdu != null)
                                            {
                                                arMultiplexedPdu = arSystemManager.GetMultiplexedIPdu(fxPdu.MultiplexerPdu.ShortName, "");
                                                if (arMultiplexedPdu == null)
                                                {
                                                    continue;
                                                }
                                                // Among the dynamic alternatives this ECU sends, the
                                                // one with the lowest SelectorFieldCode becomes the
                                                // initial part, and the state lives on the shared
                                                // multiplexed PDU across ECUs. For example, codes
                                                // sent as 3 then 1: 3 is set, then 1 replaces it; a
                                                // later 5 leaves 1.
                                                if (arMultiplexedPdu.DynamicPart != null)
                                                {
                                                    // The initial-part update runs before the gateway
                                                    // and signal checks below, so a PDU that those
                                                    // checks then drop can still be made the initial
                                                    // alternative.
                                                    IDynamicPartAlternative arDynamicPartAlternative = arMultiplexedPdu.DynamicPart.GetDynamicPartAlternative(fxPdu.ShortName);
                                                    if (arDynamicPartAlternative != null)
                                                    {
                                                        IDynamicPartAlternative initial = arMultiplexedPdu.DynamicPart.InitialDynamicPartAlternative;
                                                        if (initial == null)
                                                        {
                                                            arDynamicPartAlternative.InitialDynamicPart = true;
                                                        }
                                                        else if (initial.SelectorFieldCode > arDynamicPartAlternative.SelectorFieldCode)
                                                        {
                                                            initial.InitialDynamicPart = false;
                                                            arDynamicPartAlternative.InitialDynamicPart = true;
                                                        }
                                                    }
                                                }
                                                // Same filter as the receive side, using the
                                                // transmit routing checks. A gateway-routed
                                                // multiplexer PDU or a PDU with no surviving signal
                                                // instance gets no port.
                                                if ((fxCluster.CAN && xtSystemManager.IsGatewayRoutingCanTxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName)) ||
                                                    (fxCluster.FlexRay && xtSystemManager.IsGatewayRoutingFlexrayTxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.MultiplexerPdu.ShortName)))
                                                {
                                                    continue;
                                                }
                                                bool createPdu = false;
                                                foreach (ISignalInstance fxSignalInstance in fxSignalInstances)
                                                {
                                                    if (fxSignalInstance.Hidden)
                                                    {
                                                        continue;
                                                    }
                                                    ISignal fxSignal = fxSignalInstance.Signal;
                                                    if (fxSignal == null)
                                                    {
                                                        continue;
                                                    }
                                                    if (fxCluster.CAN && !fxSignalInstance.IsProxySignal && xtSystemManager.IsGatewayRoutingCanTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName, fxSignal.ShortName))
                                                    {
                                                        continue;
                                                    }
                                                    if (fxCluster.CAN && !fxSignalInstance.IsProxySignal && xtSystemManager.IsGatewayRoutingCanTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                    {
                                                        continue;
                                                    }
                                                    if (fxCluster.FlexRay && !fxSignalInstance.IsProxySignal && xtSystemManager.IsGatewayRoutingFlexrayTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.ShortName, fxSignal.ShortName))
                                                    {
                                                        continue;
                                                    }
                                                    if (fxCluster.FlexRay && !fxSignalInstance.IsProxySignal && xtSystemManager.IsGatewayRoutingFlexrayTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                    {
                                                        continue;
                                                    }
                                                    createPdu = true;
                                                    break;
                                                }
                                                if (!createPdu)
                                                {
                                                    continue;
                                                }
                                            }
                                            {
                                                // This block runs for both plain signal PDUs and
                                                // multiplexed members that passed the filter above.
                                                // It makes the I-PDU port, the I-PDU group entry and
                                                // the signal ports, in that order.
                                                ISignalIPdu arPdu = arSystemManager.GetSignalIPdu(fxPdu.ShortName, "");
                                                if (arPdu != null)
                                                {
                                                    string arUpdateBitSignalName = "__" + arPdu.ShortName;
                                                    string arPduTriggeringName = "PT_" + arPdu.ShortName;
                                                    IIPduTriggering arPduTriggering = arChannel.GetIPduTriggering(arPduTriggeringName);
                                                    if (arPduTriggering != null)
                                                    {
                                                        string arIPduPortName = "PP_" + arPdu.ShortName + "_Tx";
                                                        IIPduPort arIPduPort = arConnector.GetIPduPort(arIPduPortName);
                                                        if (arIPduPort == null)
                                                        {
                                                            arIPduPort = arConnector.CreateIPduPort(arIPduPortName, "", CommunicationDirection.Out);
                                                            if (arIPduPort == null)
                                                            {
                                                                continue;
                                                            }
                                                            arIPduPort.RegisterEcu(arEcu);
                                                            arPduTriggering.AddIPduPort(arIPduPort);
                                                            arPduTriggering.RegisterEcu(arEcu);
                                                        }
                                                        // Bap, Other and both Xcp types stop after the I-PDU
                                                        // port, as they do on the receive side.
                                                        if ((fxPdu.PduType.Value == PduType.Bap) ||
                                                            (fxPdu.PduType.Value == PduType.Other) ||
                                                            (fxPdu.PduType.Value == PduType.XcpPreConfigured) ||
                                                            (fxPdu.PduType.Value == PduType.XcpRuntimeConfigured))
                                                        {
                                                            continue;
                                                        }
                                                        if ((fxCluster.CAN && xtSystemManager.IsGatewayRoutingCanTxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName)) ||
                                                            (fxCluster.FlexRay && xtSystemManager.IsGatewayRoutingFlexrayTxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.ShortName)))
                                                        {
                                                            continue;
                                                        }
                                                        // Only PDUs that none of the transmit PNC checks
                                                        // match are added to an outgoing I-PDU group. The
                                                        // multiplexed I-PDU is passed along, and it is null
                                                        // for plain PDUs.
                                                        if (!((fxCluster.CAN && xtSystemManager.IsPncCanTxPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName)) ||
                                                            (fxCluster.CAN && fxPdu.MultiplexerPdu != null && xtSystemManager.IsPncCanTxPduMx(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName)) ||
                                                            (fxCluster.FlexRay && xtSystemManager.IsPncFlexrayTxPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName)) ||
                                                            (fxCluster.FlexRay && fxPdu.MultiplexerPdu != null && xtSystemManager.IsPncFlexrayTxPduMx(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName))))
                                                        {
                                                            addIPduToIPduGroup(arEcu, fxCluster.ShortName, fxChannel.FlexRayChannelName, CommunicationDirection.Out, arMultiplexedPdu, arPdu, xtSystemManager, arSystemManager);
                                                        }

                                                        Dictionary<ISignalGroup, List<ISignal>> fxSignalGroupsAndSignals = new Dictionary<ISignalGroup, List<ISignal>>();
                                                        foreach (ISignalInstance fxSignalInstance in fxSignalInstances)
                                                        {
                                                            if (fxSignalInstance.Hidden)
                                                            {
                                                                continue;
                                                            }
                                                            ISignal fxSignal = fxSignalInstance.Signal;
                                                            if (fxSignal == null)
                                                            {
                                                                continue;
                                                            }
                                                            // Multiplexor signals are never gateway-skipped, and
                                                            // the multiplexer-name checks run only when a
                                                            // multiplexer exists. This matches the receive side.
                                                            if (fxCluster.CAN && !fxSignal.IsMultiplexorSignal && !fxSignalInstance.IsProxySignal && xtSystemManager.IsGatewayRoutingCanTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName, fxSignal.ShortName))
                                                            {
                                                                continue;
                                                            }
                                                            if (fxCluster.CAN && !fxSignal.IsMultiplexorSignal && !fxSignalInstance.IsProxySignal && fxPdu.MultiplexerPdu != null && xtSystemManager.IsGatewayRoutingCanTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                            {
                                                                continue;
                                                            }
                                                            if (fxCluster.FlexRay && !fxSignal.IsMultiplexorSignal && !fxSignalInstance.IsProxySignal && xtSystemManager.IsGatewayRoutingFlexrayTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.ShortName, fxSignal.ShortName))
                                                            {
                                                                continue;
                                                            }
                                                            if (fxCluster.FlexRay && !fxSignal.IsMultiplexorSignal && !fxSignalInstance.IsProxySignal && fxPdu.MultiplexerPdu != null && xtSystemManager.IsGatewayRoutingFlexrayTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                            {
                                                                continue;
                                                            }
                                                            // Needs the "ST_" signal triggering on the channel.
                                                            // The "_Tx" port is created only if missing, and a
                                                            // failed create skips the signal's group collection.
                                                            string arISignalTriggeringName = "ST_" + fxSignal.ShortName + "__" + arPdu.ShortName;
                                                            IISignalTriggering arISignalTriggering = arChannel.GetISignalTriggering(arISignalTriggeringName);
                                                            if (arISignalTriggering != null)
                                                            {
                                                                string arSignalPortName = "SP_" + fxSignal.ShortName + "__" + arPdu.ShortName + "_Tx";
                                                                ISignalPort arSignalPort = arConnector.GetSignalPort(arSignalPortName);
                                                                if (arSignalPort == null)
                                                                {
                                                                    arSignalPort = arConnector.CreateSignalPort(arSignalPortName, "", CommunicationDirection.Out);
                                                                    if (arSignalPort == null)
                                                                    {
                                                                        continue;
                                                                    }
                                                                    arSignalPort.RegisterEcu(arEcu);
                                                                    arISignalTriggering.AddSignalPort(arSignalPort);
                                                                    arISignalTriggering.RegisterEcu(arEcu);
                                                                }
                                                                foreach (IOrderedSignal fxOrderedSignal in fxSignal.OrderedSignals)
                                                                {
                                                                    ISignalGroup fxSignalGroup = fxOrderedSignal.Parent;
                                                                    if (fxSignalGroup.Hidden)
                                                                    {
                                                                        continue;
                                                                    }
                                                                    if (!fxSignalGroupsAndSignals.ContainsKey(fxSignalGroup))
                                                                    {
                                                                        fxSignalGroupsAndSignals.Add(fxSignalGroup, new List<ISignal>());
                                                                    }
                                                                    fxSignalGroupsAndSignals[fxSignalGroup].Add(fxSignal);
                                                                }
                                                            }
                                                        }
                                                        foreach (KeyValuePair<ISignalGroup, List<ISignal>> fxSignalGroupAndSignals in fxSignalGroupsAndSignals)
                                                        {
                                                            ISignalGroup fxSignalGroup = fxSignalGroupAndSignals.Key;
                                                            string arSignalGroupName = getSignalGroupName(fxSignalGroup);
                                                            ISystemSignalGroup arSignalGroup = arSystemManager.GetSystemSignalGroup(arSignalGroupName);
                                                            if (arSignalGroup != null)
                                                            {
                                                                // A count mismatch always gives a warning on the
                                                                // transmit side, even for safety groups. The
                                                                // update-bit signal is still registered afterwards.
                                                                if (fxSignalGroupAndSignals.Value.Count != arSignalGroup.SystemSignals.Count)
                                                                {
                                                                    VConsole.WriteWarning(
                                                                        "ECU {0} sends only {1:D} of {2:D} signals of signal group {3} via pdu {4}",
                                                                        fxEcu.ShortName, fxSignalGroupAndSignals.Value.Count,
                                                                        arSignalGroup.SystemSignals.Count, fxSignalGroup.ShortName, fxPdu.ShortName);
                                                                }
                                                                IISignal arUpdateISignal = arSystemManager.GetISignal(arSignalGroupName, arUpdateBitSignalName);
                                                                if (arUpdateISignal != null)
                                                                {
                                                                    arUpdateISignal.RegisterEcu(arEcu);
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
                    }
                }
            }
            {
                // Numbers every ECU instance in the Model from 0 up, in the order EcuInstances
                // returns them. This includes instances that already existed before this call:
                // three instances get 0, 1 and 2.
                int index = 0;
                foreach (IEcuInstance ecu in arSystemManager.EcuInstances)
                {
                    ecu.Index = index++;
                }
            }
        }
    }
}
