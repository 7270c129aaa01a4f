/*
 * Converts a Fibex system description into the Model40 system model in several passes. The passes
 * share objects that they find again by prefixed names. First, PDU timings from the DbExtension
 * manager are indexed by PDU short name. Then each CAN, FlexRay or Ethernet cluster whose name is
 * not yet a CAN or FlexRay cluster gets a cluster, one variant, physical channels and PDU and
 * frame triggerings. Next, each ECU without a Master gets an instance, controllers and connectors.
 * The last pass adds Rx and Tx ports to those connectors, so the passes must run in this order,
 * and ECU instances are then numbered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model40;
using GenTool_CsAsrSystemDesc.DbExtension;
using IIPduTiming = GenTool_CsAsrSystemDesc.DbExtension.IIPduTiming;
using IPduTriggering = GenTool_CsAsrSystemDesc.Model40.IPduTriggering;
using IFrameTriggering = GenTool_CsAsrSystemDesc.Model40.IFrameTriggering;
using INetworkEndpoint = GenTool_CsAsrSystemDesc.Model40.INetworkEndpoint;
using IMacMulticastGroup = GenTool_CsAsrSystemDesc.Model40.IMacMulticastGroup;
using IFrame = GenTool_CsAsrSystemDesc.FibexModel.IFrame;
using IPdu = GenTool_CsAsrSystemDesc.FibexModel.IPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;
using ICanCluster = GenTool_CsAsrSystemDesc.Model40.ICanCluster;
using IFlexrayCluster = GenTool_CsAsrSystemDesc.Model40.IFlexrayCluster;
using CommunicationDirection = GenTool_CsAsrSystemDesc.Model40.CommunicationDirection;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model40.IDcmIPdu;
using INPdu = GenTool_CsAsrSystemDesc.Model40.INPdu;
using IMultiplexedIPdu = GenTool_CsAsrSystemDesc.Model40.IMultiplexedIPdu;
using ISystemSignalGroup = GenTool_CsAsrSystemDesc.Model40.ISystemSignalGroup;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    partial class FibexConverter30
    {
        /// <summary>
        /// Reads the Fibex manager and the DbExtension manager and adds objects to the Model40
        /// manager; nothing is returned. Trouble is handled by logging through VConsole or by
        /// moving to the next item with continue. A null from a lookup or create call therefore
        /// drops only the object concerned and what would hang below it, not the rest of the
        /// conversion.
        /// </summary>
        public void CreateClustersAndEcus(FibexModel.SystemManager fxSystemManager, DbExtension.ISystemManager xtSystemManager, Model40.SystemManager arSystemManager)
        {
            // Lookup from PDU short name to its DbExtension timing, read by the PDU triggering
            // loop to set the gateway routing timeout. A timing that names a signal PDU is keyed
            // by that PDU even if it also names a multiplexed PDU. A timing that names neither is
            // left out.
            SortedDictionary<string, IIPduTiming> ipduTimings = new SortedDictionary<string, IIPduTiming>();
            foreach (IIPduTiming ipduTiming in xtSystemManager.IPduTimings)
            {
                // Signal PDU names take priority over the multiplexed PDU name of the same timing
                // because of the else-if that follows.
                if (ipduTiming.SignalIPdu != null)
                {
                    // The guard keeps the first timing enumerated for a name, e.g. two timings for
                    // PDU "P" leave only the earlier one. Without it, SortedDictionary.Add would
                    // throw ArgumentException on the second timing with an equal key.
                    if (!ipduTimings.ContainsKey(ipduTiming.SignalIPdu.ShortName))
                    {
                        ipduTimings.Add(ipduTiming.SignalIPdu.ShortName, ipduTiming);
                    }
                }
                else if (ipduTiming.MultiplexedIPdu != null)
                {
                    // Multiplexed PDU timings share the key space with signal PDU timings. A
                    // multiplexed PDU whose short name equals an already stored signal PDU name is
                    // therefore not added.
                    if (!ipduTimings.ContainsKey(ipduTiming.MultiplexedIPdu.ShortName))
                    {
                        ipduTimings.Add(ipduTiming.MultiplexedIPdu.ShortName, ipduTiming);
                    }
                }
            }
            // Cluster pass: builds the whole communication structure of every usable cluster
            // before any ECU is examined. The ECU passes below reach clusters, variants, physical
            // channels and triggerings only by name, so they depend on this pass having created
            // them.
            foreach (ICluster fxCluster in fxSystemManager.Clusters)
            {
                // A cluster is converted only when its short name is neither a CAN nor a FlexRay
                // cluster in the Model40 manager yet. An existing one is left as it is, together
                // with its channels and triggerings. Ethernet clusters do not take part in this
                // lookup.
                if (arSystemManager.GetCanCluster(fxCluster.ShortName) == null && arSystemManager.GetFlexrayCluster(fxCluster.ShortName) == null)
                {
                    // Exactly one of these three references is filled by the branch below that
                    // matches the cluster kind. The channel loop tests the same flags in the same
                    // order, so it only dereferences the variant that was set.
                    ICanClusterConditional arCanClusterVariant = null;
                    IFlexrayClusterConditional arFlexrayClusterVariant = null;
                    IEthernetClusterConditional arEthernetClusterVariant = null;
                    // Kind flags are tested in the order CAN, FlexRay, Ethernet. A cluster with
                    // more than one flag set is handled as the first matching kind, here and again
                    // in the channel and frame loops.
                    if (fxCluster.CAN)
                    {
                        ICanCluster arCanCluster = arSystemManager.CreateCanCluster(PACKAGE_CLUSTER, fxCluster.ShortName, "");
                        // A failed cluster creation abandons this Fibex cluster entirely, channels
                        // and triggerings included, since there is nothing to attach them to.
                        if (arCanCluster == null) { continue; }
                        copyLongNameAndDesc(fxCluster, arCanCluster);
                        arCanCluster.Oem = oem;
                        // Only one variant is created per cluster. The connector and port passes
                        // rely on this by accepting a cluster only when it has exactly one
                        // variant, so a second variant added elsewhere would stop them from wiring
                        // the cluster.
                        arCanClusterVariant = arCanCluster.CreateCanClusterVariant(fxCluster.Protocol, fxCluster.ProtocolVersion);
                        if (arCanClusterVariant == null) { continue; }
                        // A missing speed leaves both Speed and Baudrate unset. With the AR40 flag
                        // the value is divided by 1000 and stored as Speed, e.g. 500000 becomes
                        // 500. Otherwise the unscaled value is cast to long and stored as
                        // Baudrate.
                        if (fxCluster.Speed != null)
                        {
                            if (arSystemManager.AR40)
                            {
                                arCanClusterVariant.Speed = fxCluster.Speed.Value / 1000;
                            }
                            else
                            {
                                arCanClusterVariant.Baudrate = (long)fxCluster.Speed;
                            }
                        }
                    }
                    else if (fxCluster.FlexRay)
                    {
                        // Same pattern as for CAN: a null cluster or a null variant skips the
                        // whole Fibex cluster with its channels.
                        IFlexrayCluster arFlexrayCluster = arSystemManager.CreateFlexrayCluster(PACKAGE_CLUSTER, fxCluster.ShortName, "");
                        if (arFlexrayCluster == null) { continue; }
                        copyLongNameAndDesc(fxCluster, arFlexrayCluster);
                        arFlexrayCluster.Oem = oem;
                        // All FlexRay timing parameters go to the variant in a single call. Bit,
                        // Cycle, Macrotick and SampleClockPeriod are divided by one million, and a
                        // null source stays null rather than turning into zero, e.g. a Cycle of
                        // 5000000 becomes 5.0. Cycle is divided by a double literal, so its result
                        // keeps any fraction; the other three follow the arithmetic of their
                        // source type. The literal null and false arguments are fixed values, not
                        // read from the Fibex cluster.
                        arFlexrayClusterVariant = arFlexrayCluster.CreateFlexrayClusterVariant(fxCluster.Protocol, fxCluster.ProtocolVersion,
                            fxCluster.ActionPointOffset, fxCluster.Bit == null ? (double?)null : fxCluster.Bit.Value / 1000000,
                            fxCluster.CasRxLowMax, fxCluster.ColdStartAttempts,
                            fxCluster.Cycle == null ? (double?)null : fxCluster.Cycle.Value / 1000000.0, null, false,
                            fxCluster.DynamicSlotIdlePhase, null, fxCluster.ListenNoise,
                            fxCluster.MacroPerCycle, fxCluster.Macrotick == null ? (double?)null : fxCluster.Macrotick.Value / 1000000,
                            fxCluster.MaxWithoutClockCorrectionFatal, fxCluster.MaxWithoutClockCorrectionPassive,
                            fxCluster.MinislotActionPointOffset, fxCluster.Minislot, fxCluster.NIT, fxCluster.NetworkManagementVectorLength,
                            fxCluster.NumberOfMinislots, fxCluster.NumberOfStaticSlots, fxCluster.OffsetCorrectionStart, fxCluster.PayloadLengthStatic, null,
                            fxCluster.SampleClockPeriod == null ? (double?)null : fxCluster.SampleClockPeriod.Value / 1000000, fxCluster.StaticSlot, fxCluster.SymbolWindow, null,
                            fxCluster.SyncNodeMax, fxCluster.TSSTransmitter, fxCluster.WakeUpSymbolRxIdle,
                            fxCluster.WakeUpSymbolRxLow, fxCluster.WakeUpSymbolRxWindow, fxCluster.WakeUpSymbolTxLow, fxCluster.WakeUpSymbolTxIdle);
                        // Without a variant there is nowhere to put physical channels, so the
                        // cluster is dropped here as in the CAN branch.
                        if (arFlexrayClusterVariant == null) { continue; }
                        // Same speed rule as for CAN: under AR40 the value is divided by 1000,
                        // e.g. 10000000 gives 10000; other versions store the raw value as
                        // Baudrate.
                        if (fxCluster.Speed != null)
                        {
                            if (arSystemManager.AR40)
                            {
                                arFlexrayClusterVariant.Speed = fxCluster.Speed.Value / 1000;
                            }
                            else
                            {
                                arFlexrayClusterVariant.Baudrate = (long)fxCluster.Speed;
                            }
                        }
                    }
                    else if (fxCluster.Ethernet)
                    {
                        // Ethernet clusters are created the same way, with only protocol and
                        // protocol version passed to the variant.
                        IEthernetCluster arEthernetCluster = arSystemManager.CreateEthernetCluster(PACKAGE_CLUSTER, fxCluster.ShortName, "");
                        if (arEthernetCluster == null) { continue; }
                        copyLongNameAndDesc(fxCluster, arEthernetCluster);
                        arEthernetCluster.Oem = oem;
                        // The variant is held in a local first and copied to the shared reference
                        // only after the null check, so the channel loop never sees a null
                        // Ethernet variant.
                        IEthernetClusterConditional arEthernetClusterVariant2 = arEthernetCluster.CreateEthernetClusterVariant(fxCluster.Protocol, fxCluster.ProtocolVersion);
                        if (arEthernetClusterVariant2 == null) { continue; }
                        arEthernetClusterVariant = arEthernetClusterVariant2;
                        // Speed handling matches the CAN and FlexRay branches: divided by 1000
                        // under AR40, raw value as Baudrate otherwise.
                        if (fxCluster.Speed != null)
                        {
                            if (arSystemManager.AR40)
                            {
                                arEthernetClusterVariant2.Speed = fxCluster.Speed.Value / 1000;
                            }
                            else
                            {
                                arEthernetClusterVariant2.Baudrate = (long)fxCluster.Speed;
                            }
                        }
                        // MAC multicast groups are converted only when the AR41_00043 flag is set.
                        // A group whose creation returns null is skipped on its own, without
                        // affecting the cluster or the other groups. Only successfully created
                        // groups receive the long name and description.
                        if (arSystemManager.AR41_00043)
                        {
                            foreach (FibexModel.IMacMulticastGroup fxMacMulticastGroup in fxCluster.MacMulticastGroups)
                            {
                                IMacMulticastGroup arMacMulticastGroup = arEthernetClusterVariant2.CreateMacMulticastGroup(fxMacMulticastGroup.ShortName, "", fxMacMulticastGroup.MacMulticastAddress);
                                if (arMacMulticastGroup != null)
                                {
                                    copyLongNameAndDesc(fxMacMulticastGroup, arMacMulticastGroup);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A cluster with none of the three kind flags is not converted, and none
                        // of its channels are visited.
                        continue;
                    }
                    // Channel loop: each Fibex channel becomes a physical channel of the variant
                    // made above. It then receives PDU triggerings first and frame triggerings
                    // second. The frame loop depends on that order, because it looks up the "PT_"
                    // triggerings made by the PDU loop before creating its own.
                    foreach (IChannel fxChannel in fxCluster.Channels)
                    {
                        // Set by exactly one of the branches below. Reaching the triggering loops
                        // implies it is not null: each branch skips the channel when creation
                        // fails, and the cluster kind was fixed to CAN, FlexRay or Ethernet above.
                        IPhysicalChannel arPhysicalChannel = null;
                        if (fxCluster.CAN)
                        {
                            // arCanClusterVariant is non-null here because the CAN branch of the
                            // cluster code either set it or skipped the cluster.
                            ICanPhysicalChannel arCanPhysicalChannel = arCanClusterVariant.CreateCanPhysicalChannel(fxChannel.ShortName, "");
                            if (arCanPhysicalChannel == null) { continue; }
                            copyLongNameAndDesc(fxChannel, arCanPhysicalChannel);
                            arPhysicalChannel = arCanPhysicalChannel;
                        }
                        else if (fxCluster.FlexRay)
                        {
                            // Only FlexRay channels named exactly "A" or "B" are converted, mapped
                            // to ChannelA and ChannelB. Any other name, null included, skips the
                            // channel with all its triggerings, e.g. a lower-case "a" is dropped.
                            if (fxChannel.FlexRayChannelName != "A" && fxChannel.FlexRayChannelName != "B") { continue; }
                            IFlexrayPhysicalChannel arFlexrayPhysicalChannel = arFlexrayClusterVariant.CreateFlexrayPhysicalChannel(fxChannel.ShortName, "", fxChannel.FlexRayChannelName == "A" ? FlexrayChannelName.ChannelA : FlexrayChannelName.ChannelB);
                            if (arFlexrayPhysicalChannel == null) { continue; }
                            copyLongNameAndDesc(fxChannel, arFlexrayPhysicalChannel);
                            arPhysicalChannel = arFlexrayPhysicalChannel;
                        }
                        else if (fxCluster.Ethernet)
                        {
                            // Ethernet channels are created and get PDU triggerings from the loop
                            // below. The frame loop further down skips Ethernet clusters, so these
                            // channels get no frame triggerings.
                            IEthernetPhysicalChannel arEthernetPhysicalChannel = arEthernetClusterVariant.CreateEthernetPhysicalChannel(fxChannel.ShortName, "");
                            if (arEthernetPhysicalChannel == null) { continue; }
                            copyLongNameAndDesc(fxChannel, arEthernetPhysicalChannel);
                            arPhysicalChannel = arEthernetPhysicalChannel;
                        }
                        // First loop over the channel's PDU triggerings. It creates one triggering
                        // per PDU on this channel, named "PT_" plus the PDU short name, for PDU
                        // objects that already exist in the Model40 manager. PDUs without a type
                        // are ignored, and a PDU whose Model40 counterpart is missing is skipped
                        // without a message.
                        foreach (FibexModel.IPduTriggering fxPduTriggering in fxChannel.PduTriggerings)
                        {
                            IPdu fxPdu = fxPduTriggering.Pdu;
                            if (fxPdu != null && fxPdu.PduType != null)
                            {
                                IIPduTiming xtIPduTiming = null;
                                // TryGetValue leaves xtIPduTiming null when the name is absent,
                                // which is why it is tested right afterwards.
                                ipduTimings.TryGetValue(fxPdu.ShortName, out xtIPduTiming);
                                if (xtIPduTiming == null)
                                {
                                    // A PDU switched inside a multiplexer falls back to the timing
                                    // stored under the multiplexer PDU's name. For example, PDU
                                    // "Sw1" in multiplexer "Mux" with only a "Mux" timing uses
                                    // that timing.
                                    if (fxPdu.MultiplexerPdu != null)
                                    {
                                        ipduTimings.TryGetValue(fxPdu.MultiplexerPdu.ShortName, out xtIPduTiming);
                                    }
                                }
                                // Application, Bap, Service and Other PDUs are all converted as
                                // signal I-PDUs. Only Application and Service go on to get signal
                                // triggerings.
                                if (fxPdu.PduType == PduType.Application || fxPdu.PduType == PduType.Bap
                                    || fxPdu.PduType == PduType.Service || fxPdu.PduType == PduType.Other)
                                {
                                    // PDUs that contain multiplexers are skipped here. Their
                                    // triggerings are created in the frame loop through
                                    // GetMultiplexedIPdu, which this branch does not call.
                                    if (fxPdu.Multiplexers.Count != 0)
                                    {
                                        continue;
                                    }
                                    // The signal I-PDU must already exist in the Model40 manager;
                                    // this method only looks it up and never creates it.
                                    IISignalIPdu arSignalIPdu = arSystemManager.GetISignalIPdu(fxPdu.ShortName, "");
                                    if (arSignalIPdu == null) { continue; }
                                    // Reuses the first timing specification when the signal PDU
                                    // already has one and creates one otherwise. A PDU carried on
                                    // several channels or clusters therefore ends up with one
                                    // shared specification that each of those channels copies its
                                    // timings into.
                                    Model40.IIPduTiming arIPduTimingSpecification = arSignalIPdu.IPduTimingSpecifications.Count == 0 ? arSignalIPdu.CreateIPduTimingSpecification() : arSignalIPdu.IPduTimingSpecifications[0];
                                    if (arIPduTimingSpecification == null) { continue; }
                                    // The lookup depends only on the PDU names, so every channel
                                    // carrying this PDU writes the same value. A PDU with no
                                    // matching timing gets null, which replaces any value set
                                    // earlier.
                                    arSignalIPdu.GwRoutingTimeout = (xtIPduTiming == null) ? null : xtIPduTiming.GwRoutingTimeout;
                                    // The "PT_" prefix plus the PDU short name is the convention
                                    // the frame loop and the port passes use to find this
                                    // triggering again, e.g. PDU "EngineData" gives
                                    // "PT_EngineData".
                                    string arPduTriggeringName = "PT_" + arSignalIPdu.ShortName;
                                    IPduTriggering arPduTriggering = arPhysicalChannel.CreatePduTriggering(arPduTriggeringName, "", arSignalIPdu);
                                    // Timings are copied only after the triggering exists, so a
                                    // failed creation leaves the timing specification untouched.
                                    if (arPduTriggering == null) { continue; }
                                    copyCyclicTimings(fxPduTriggering, arIPduTimingSpecification);
                                    copyEventControlledTimings(fxPduTriggering, arIPduTimingSpecification);
                                    // Signal triggerings are built from the Model40 PDU's
                                    // signal-to-PDU mappings. Bap and Other PDUs keep their PDU
                                    // triggering without any signal triggerings.
                                    if (fxPdu.PduType == PduType.Application || fxPdu.PduType == PduType.Service)
                                    {
                                        createISignalTriggerings(arSignalIPdu.ShortName, arSignalIPdu.ISignalToIPduMappings, arPhysicalChannel, arPduTriggering);
                                    }
                                }
                                else if (fxPdu.PduType == PduType.Nm)
                                {
                                    // NM PDUs get a triggering and signal triggerings for all
                                    // their mappings. A missing NM PDU or a failed triggering is
                                    // passed over silently.
                                    INmPdu arNmPdu = arSystemManager.GetNmPdu(fxPdu.ShortName, "");
                                    if (arNmPdu != null)
                                    {
                                        string arPduTriggeringName = "PT_" + arNmPdu.ShortName;
                                        IPduTriggering arPduTriggering = arPhysicalChannel.CreatePduTriggering(arPduTriggeringName, "", arNmPdu);
                                        if (arPduTriggering != null)
                                        {
                                            createISignalTriggerings(arNmPdu.ShortName, arNmPdu.ISignalToIPduMappings, arPhysicalChannel, arPduTriggering);
                                        }
                                    }
                                }
                                else if (fxPdu.PduType == PduType.DiagState || fxPdu.PduType == PduType.DiagRequest || fxPdu.PduType == PduType.DiagResponse)
                                {
                                    // Diagnostic PDUs get a triggering only when none of that name
                                    // exists on the channel yet. A DCM PDU already added by a
                                    // transport-protocol entry on this channel is therefore not
                                    // created a second time.
                                    IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(fxPdu.ShortName, "");
                                    if (arDcmIPdu != null)
                                    {
                                        string arPduTriggeringName = "PT_" + arDcmIPdu.ShortName;
                                        if (arPhysicalChannel.GetPduTriggering(arPduTriggeringName) == null)
                                        {
                                            IPduTriggering arPduTriggering = arPhysicalChannel.CreatePduTriggering(arPduTriggeringName, "", arDcmIPdu);
                                            if (arPduTriggering != null) { continue; }
                                        }
                                    }
                                }
                                else if (fxPdu.PduType == PduType.Tpl)
                                {
                                    // Transport-protocol PDUs map to an N-PDU named after the
                                    // Fibex PDU plus "_Tp", e.g. "DiagReq" becomes "DiagReq_Tp"
                                    // with triggering "PT_DiagReq_Tp". The name is built before
                                    // the lookup because the Model40 N-PDU is stored under the
                                    // suffixed name.
                                    string nPduName = fxPdu.ShortName + "_Tp";
                                    INPdu arNPdu = arSystemManager.GetNPdu(nPduName, "");
                                    if (arNPdu != null)
                                    {
                                        string arPduTriggeringName = "PT_" + nPduName;
                                        IPduTriggering arPduTriggering = arPhysicalChannel.CreatePduTriggering(arPduTriggeringName, "", arNPdu);
                                        if (arPduTriggering != null)
                                        {
                                            // The DCM PDUs that getDcmIPdus returns for this Fibex
                                            // PDU get their own triggerings on the same channel.
                                            // This happens only after the N-PDU triggering was
                                            // created successfully.
                                            foreach (IDcmIPdu arDcmIPdu in getDcmIPdus(fxPdu, arSystemManager))
                                            {
                                                string arPduTriggeringName2 = "PT_" + arDcmIPdu.ShortName;
                                                IPduTriggering arPduTriggering2 = arPhysicalChannel.CreatePduTriggering(arPduTriggeringName2, "", arDcmIPdu);
                                            }
                                        }
                                    }
                                }
                                else if (fxPdu.PduType == PduType.XcpRuntimeConfigured || fxPdu.PduType == PduType.XcpPreConfigured)
                                {
                                    // Both XCP PDU types share this branch; the created triggering
                                    // is not used further in this loop.
                                    IXcpPdu arXcpPdu = arSystemManager.GetXcpPdu(fxPdu.ShortName, "");
                                    if (arXcpPdu != null)
                                    {
                                        string arPduTriggeringName = "PT_" + arXcpPdu.ShortName;
                                        IPduTriggering arPduTriggering = arPhysicalChannel.CreatePduTriggering(arPduTriggeringName, "", arXcpPdu);
                                    }
                                }
                            }
                        }
                        // Second loop over the channel: frame triggerings for CAN and FlexRay.
                        // Each one is named "FT_" plus FrameInstID and is then linked to the PDU
                        // triggerings of every PDU instance in the frame. Those PDU triggerings
                        // are created here if the PDU loop above did not create them.
                        foreach (FibexModel.IFrameTriggering fxFrameTriggering in fxChannel.FrameTriggerings)
                        {
                            IFrame fxFrame = fxFrameTriggering.Frame;
                            if (fxFrame != null && fxFrame.FrameType != null)
                            {
                                IFrameTriggering arFrameTriggering = null;
                                if (fxCluster.CAN)
                                {
                                    // The Model40 frame must already exist under the Fibex frame's
                                    // short name. Only the triggering is created here.
                                    ICanFrame arCanFrame = arSystemManager.GetCanFrame(fxFrame.ShortName, "");
                                    if (arCanFrame == null) { continue; }  // should not happen
                                    if (fxFrameTriggering.Identifier == null) { continue; }  // should not happen
                                    // The name comes from the frame instance ID, not the frame
                                    // name, so one frame sent under two instance IDs gets two
                                    // triggerings, e.g. instance "F1_1" gives "FT_F1_1".
                                    string arFrameTriggeringName = "FT_" + fxFrameTriggering.FrameInstID;
                                    // A name clash on the same channel is reported, and the later
                                    // frame triggering is dropped together with its PDU
                                    // references. The port passes then attach ports to the
                                    // triggering that came first.
                                    if (arPhysicalChannel.GetCanFrameTriggering(arFrameTriggeringName) != null)
                                    {
                                        VConsole.WriteError("CAN frame triggering {0}.{1}.{2} already exists", fxCluster.ShortName, fxChannel.ShortName, arFrameTriggeringName);
                                        continue;
                                    }
                                    else
                                    {
                                        // Extended addressing is chosen only when
                                        // ExtendedAddressing holds true. Both false and null give
                                        // Standard, since GetValueOrDefault returns false for
                                        // null.
                                        CanAddressingMode arAddressingMode = (fxFrameTriggering.ExtendedAddressing.GetValueOrDefault() && fxFrameTriggering.ExtendedAddressing != null ) ? CanAddressingMode.Extended : CanAddressingMode.Standard;
                                        // The identifier was checked for null above, so the cast
                                        // from the nullable value to long does not hit a missing
                                        // value.
                                        ICanFrameTriggering arCanFrameTriggering = arPhysicalChannel.CreateCanFrameTriggering(arFrameTriggeringName, "", arCanFrame, arAddressingMode, (long)fxFrameTriggering.Identifier, true);
                                        if (arCanFrameTriggering == null) { continue; }  // should not happen
                                        arFrameTriggering = arCanFrameTriggering;
                                    }
                                }
                                else if (fxCluster.FlexRay)
                                {
                                    // The Model40 FlexRay frame must already exist under the Fibex
                                    // frame's short name.
                                    IFlexrayFrame arFlexrayFrame = arSystemManager.GetFlexrayFrame(fxFrame.ShortName, "");
                                    if (arFlexrayFrame == null) { continue; }  // should not happen
                                    // At least one absolutely scheduled timing is required,
                                    // because the slot ID of the first one decides mirroring
                                    // below.
                                    if (fxFrameTriggering.AbsolutelyScheduledTimings.Count == 0) { continue; }  // should not happen
                                    string arFrameTriggeringName = "FT_" + fxFrameTriggering.FrameInstID;
                                    if (arPhysicalChannel.GetFlexrayFrameTriggering(arFrameTriggeringName) != null)
                                    {
                                        VConsole.WriteError("FlexRay frame triggering {0}.{1}.{2} already exists", fxCluster.ShortName, fxChannel.ShortName, arFrameTriggeringName);
                                        continue;
                                    }
                                    else
                                    {
                                        bool slotsMirrored = false;
                                        // Without a static slot count on the Fibex cluster, the
                                        // limit falls back to 85. A frame whose first scheduled
                                        // slot ID lies strictly above the limit is marked
                                        // mirrored. For example, with 60 static slots a first slot
                                        // of 70 sets slotsMirrored, while a first slot of 60 does
                                        // not.
                                        long numberOfSlots = fxCluster.NumberOfStaticSlots == null ? 85 : (long)fxCluster.NumberOfStaticSlots;
                                        if (fxFrameTriggering.AbsolutelyScheduledTimings[0].SlotID > numberOfSlots)
                                        {
                                            slotsMirrored = true;
                                        }
                                        // The mirroring flag is passed through only for
                                        // DiagRequest, DiagResponse, DiagState and Tpl frames;
                                        // every other frame type gets false whatever its slot.
                                        // FrameType.Value does not fail here because FrameType was
                                        // checked for null before this branch.
                                        IFlexrayFrameTriggering arFlexrayFrameTriggering = arPhysicalChannel.CreateFlexrayFrameTriggering(arFrameTriggeringName, "", arFlexrayFrame, getAllowDynamicLSduLength(fxFrame.FrameType.Value), null, (fxFrame.FrameType == FrameType.DiagRequest || fxFrame.FrameType == FrameType.DiagResponse || fxFrame.FrameType == FrameType.DiagState || fxFrame.FrameType == FrameType.Tpl) ? slotsMirrored : false);
                                        if (arFlexrayFrameTriggering == null) { continue; }  // should not happen
                                        copyAbsolutelyScheduledTimings(fxFrameTriggering, arFlexrayFrameTriggering);
                                        arFrameTriggering = arFlexrayFrameTriggering;
                                    }
                                }
                                else
                                {
                                    // Ethernet frames get no frame triggering, so the PDU
                                    // instances below are not visited for Ethernet channels.
                                    continue;
                                }
                                // For each PDU carried in the frame, the matching PDU triggering
                                // is fetched or created on this channel, and a reference to it is
                                // added to the frame triggering. The port passes later fetch these
                                // references with GetPduTriggeringRefConditional to register ECUs
                                // on them.
                                foreach (IPduInstance fxPduInstance in fxFrame.PduInstances)
                                {
                                    IPdu fxPdu = fxPduInstance.Pdu;
                                    if (fxPdu != null && fxPdu.PduType != null) 
                                    {
                                        if (fxPdu.PduType == PduType.Application || fxPdu.PduType == PduType.Bap
                                            || fxPdu.PduType == PduType.Service || fxPdu.PduType == PduType.Other)
                                        {
                                            // Plain signal PDUs: the triggering normally exists
                                            // already from the PDU loop. If it is created here,
                                            // Application and Service PDUs also get signal
                                            // triggerings.
                                            if (fxPdu.Multiplexers.Count == 0)
                                            {
                                                IISignalIPdu arSignalIPdu = arSystemManager.GetISignalIPdu(fxPdu.ShortName, "");
                                                if (arSignalIPdu == null) { continue; }
                                                string arPduTriggeringName = "PT_" + arSignalIPdu.ShortName;
                                                IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                if (arPduTriggering == null)
                                                {
                                                    // Signal triggerings are built only together with a
                                                    // new PDU triggering, so an existing triggering
                                                    // never receives a second set.
                                                    arPduTriggering = arPhysicalChannel.CreatePduTriggering(arPduTriggeringName, "", arSignalIPdu);
                                                    if (arPduTriggering == null) { continue; }  // should not happen
                                                    if (fxPdu.PduType == PduType.Application || fxPdu.PduType == PduType.Service)
                                                    {
                                                        createISignalTriggerings(arSignalIPdu.ShortName, arSignalIPdu.ISignalToIPduMappings, arPhysicalChannel, arPduTriggering);
                                                    }
                                                }
                                                // This reference is what ties the PDU triggering to
                                                // this particular frame triggering; the port passes
                                                // register ECUs on it.
                                                IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.CreatePduTriggeringRefConditional(arPduTriggering);
                                                if (arPduTriggeringRefConditional == null) { continue; }  // should not happen
                                            }
                                            else
                                            {
                                                // Multiplexed PDUs: the frame references only the
                                                // container's triggering. Only the first multiplexer
                                                // of the Fibex PDU is examined. The PDUs switched in
                                                // its dynamic and static parts get channel-level
                                                // triggerings that the frame triggering does not
                                                // reference.
                                                IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu(fxPdu.ShortName, "");
                                                if (arMultiplexedIPdu == null) { continue; }  // should not happen
                                                string arPduTriggeringName = "PT_" + arMultiplexedIPdu.ShortName;
                                                IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                if (arPduTriggering == null)
                                                {
                                                    arPduTriggering = arPhysicalChannel.CreatePduTriggering(arPduTriggeringName, "", arMultiplexedIPdu);
                                                    if (arPduTriggering == null) { continue; }  // should not happen
                                                }
                                                IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.CreatePduTriggeringRefConditional(arPduTriggering);
                                                if (arPduTriggeringRefConditional == null) { continue; }  // should not happen
                                                // Indexing at zero does not fail because this branch
                                                // is only reached when Multiplexers.Count is not
                                                // zero.
                                                IMultiplexer30 fxMultiplexer = fxPdu.Multiplexers[0];
                                                if (fxMultiplexer.DynamicPart != null)
                                                {
                                                    foreach (ISwitchedPduInstance fxSwitchedPduInstance in fxMultiplexer.DynamicPart.SwitchedPduInstances)
                                                    {
                                                        if (fxSwitchedPduInstance.Pdu != null)
                                                        {
                                                            IISignalIPdu arSignalIPdu = arSystemManager.GetISignalIPdu(fxSwitchedPduInstance.Pdu.ShortName, "");
                                                            if (arSignalIPdu != null)
                                                            {
                                                                arPduTriggeringName = "PT_" + arSignalIPdu.ShortName;
                                                                arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                                // A switched PDU is handled when its triggering
                                                                // already exists or when it is not replicated. With
                                                                // Replicated true and no "PT_" triggering, nothing
                                                                // is created. With Replicated false, the triggering
                                                                // is created and, for Application and Service types,
                                                                // its signal triggerings too. An existing triggering
                                                                // is left unchanged.
                                                                if (arPduTriggering != null || !fxSwitchedPduInstance.Pdu.Replicated)
                                                                {
                                                                    if (arPduTriggering == null)
                                                                    {
                                                                        arPduTriggering = arPhysicalChannel.CreatePduTriggering(arPduTriggeringName, "", arSignalIPdu);
                                                                        if (arPduTriggering != null)
                                                                        {
                                                                            if (fxSwitchedPduInstance.Pdu.PduType == PduType.Application || fxSwitchedPduInstance.Pdu.PduType == PduType.Service)
                                                                            {
                                                                                createISignalTriggerings(arSignalIPdu.ShortName, arSignalIPdu.ISignalToIPduMappings, arPhysicalChannel, arPduTriggering);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // Static-part PDUs follow the same rule as
                                                // dynamic-part PDUs: created only if not replicated,
                                                // reused if already present.
                                                if (fxMultiplexer.StaticPart != null)
                                                {
                                                    foreach (IStaticPduInstance fxStaticPduInstance in fxMultiplexer.StaticPart.StaticPduInstances)
                                                    {
                                                        if (fxStaticPduInstance.Pdu != null)
                                                        {
                                                            IISignalIPdu arSignalIPdu = arSystemManager.GetISignalIPdu(fxStaticPduInstance.Pdu.ShortName, "");
                                                            if (arSignalIPdu != null)
                                                            {
                                                                arPduTriggeringName = "PT_" + arSignalIPdu.ShortName;
                                                                arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                                // The condition and the creation steps repeat those
                                                                // of the dynamic part, so a PDU appearing in both
                                                                // parts gets a single triggering.
                                                                if (arPduTriggering != null || !fxStaticPduInstance.Pdu.Replicated)
                                                                {
                                                                    if (arPduTriggering == null)
                                                                    {
                                                                        arPduTriggering = arPhysicalChannel.CreatePduTriggering(arPduTriggeringName, "", arSignalIPdu);
                                                                        if (arPduTriggering != null)
                                                                        {
                                                                            if (fxStaticPduInstance.Pdu.PduType == PduType.Application || fxStaticPduInstance.Pdu.PduType == PduType.Service)
                                                                            {
                                                                                createISignalTriggerings(arSignalIPdu.ShortName, arSignalIPdu.ISignalToIPduMappings, arPhysicalChannel, arPduTriggering);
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
                                        else if (fxPdu.PduType == PduType.Nm)
                                        {
                                            // NM PDUs: the triggering is fetched or created,
                                            // signal triggerings are added only on creation, and
                                            // the triggering is then referenced from the frame.
                                            INmPdu arNmPdu = arSystemManager.GetNmPdu(fxPdu.ShortName, "");
                                            if (arNmPdu != null)
                                            {
                                                string arPduTriggeringName = "PT_" + arNmPdu.ShortName;
                                                IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                if (arPduTriggering == null)
                                                {
                                                    arPduTriggering = arPhysicalChannel.CreatePduTriggering(arPduTriggeringName, "", arNmPdu);
                                                    if (arPduTriggering == null) { continue; }  // should not happen
                                                    // Unlike the signal PDU branch, signal triggerings
                                                    // are added here for every NM PDU type, with no
                                                    // Application or Service check.
                                                    createISignalTriggerings(arNmPdu.ShortName, arNmPdu.ISignalToIPduMappings, arPhysicalChannel, arPduTriggering);
                                                }
                                                IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.CreatePduTriggeringRefConditional(arPduTriggering);
                                                if (arPduTriggeringRefConditional == null) { continue; }  // should not happen
                                            }
                                        }
                                        else if (fxPdu.PduType == PduType.DiagState || fxPdu.PduType == PduType.DiagRequest || fxPdu.PduType == PduType.DiagResponse)
                                        {
                                            // Diagnostic PDUs are referenced from the frame
                                            // without any signal triggerings.
                                            IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(fxPdu.ShortName, "");
                                            if (arDcmIPdu != null)
                                            {
                                                string arPduTriggeringName = "PT_" + arDcmIPdu.ShortName;
                                                IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                if (arPduTriggering == null)
                                                {
                                                    arPduTriggering = arPhysicalChannel.CreatePduTriggering(arPduTriggeringName, "", arDcmIPdu);
                                                    if (arPduTriggering == null) { continue; }  // should not happen
                                                }
                                                IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.CreatePduTriggeringRefConditional(arPduTriggering);
                                                if (arPduTriggeringRefConditional == null) { continue; }  // should not happen
                                            }
                                        }
                                        else if (fxPdu.PduType == PduType.Tpl)
                                        {
                                            // Transport-protocol PDUs: the frame references the
                                            // triggering of the "_Tp" N-PDU. The DCM PDUs from
                                            // getDcmIPdus get channel triggerings only when that
                                            // reference was created. The DCM triggerings are not
                                            // referenced from the frame, which is why the port
                                            // passes register ECUs on the triggering itself for
                                            // them.
                                            string nPduName = fxPdu.ShortName + "_Tp";
                                            INPdu arNPdu = arSystemManager.GetNPdu(nPduName, "");
                                            if (arNPdu != null)
                                            {
                                                string arPduTriggeringName = "PT_" + arNPdu.ShortName;
                                                IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                if (arPduTriggering == null)
                                                {
                                                    arPduTriggering = arPhysicalChannel.CreatePduTriggering(arPduTriggeringName, "", arNPdu);
                                                    if (arPduTriggering == null) { continue; }  // should not happen
                                                }
                                                IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.CreatePduTriggeringRefConditional(arPduTriggering);
                                                if (arPduTriggeringRefConditional != null)
                                                {
                                                    // Reuses a DCM triggering already present on the
                                                    // channel, for example one made by the PDU loop,
                                                    // before creating a new one.
                                                    foreach (IDcmIPdu arDcmIPdu2 in getDcmIPdus(fxPdu, arSystemManager))
                                                    {
                                                        string arPduTriggeringName2 = "PT_" + arDcmIPdu2.ShortName;
                                                        IPduTriggering arPduTriggering2 = arPhysicalChannel.GetPduTriggering(arPduTriggeringName2);
                                                        if (arPduTriggering2 == null)
                                                        {
                                                            arPduTriggering2 = arPhysicalChannel.CreatePduTriggering(arPduTriggeringName2, "", arDcmIPdu2);
                                                            if (arPduTriggering2 == null) { continue; }  // should not happen
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (fxPdu.PduType == PduType.XcpRuntimeConfigured || fxPdu.PduType == PduType.XcpPreConfigured)
                                        {
                                            // XCP PDUs: the triggering is fetched or created and
                                            // referenced from the frame; the result of the
                                            // reference creation is not checked.
                                            IXcpPdu arXcpPdu = arSystemManager.GetXcpPdu(fxPdu.ShortName, "");
                                            if (arXcpPdu != null)
                                            {
                                                string arPduTriggeringName = "PT_" + arXcpPdu.ShortName;
                                                IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                if (arPduTriggering == null)
                                                {
                                                    arPduTriggering = arPhysicalChannel.CreatePduTriggering(arPduTriggeringName, "", arXcpPdu);
                                                    if (arPduTriggering == null) { continue; }  // should not happen
                                                }
                                                IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.CreatePduTriggeringRefConditional(arPduTriggering);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // First ECU pass: only ECUs without a Master are processed here. Their Model40
            // instance, controllers and connectors are created from the Fibex ECU itself. ECUs
            // with a Master are mapped onto the master's instance in the second pass.
            foreach (IECU fxEcu in fxSystemManager.ECUs)
            {
                if (fxEcu.Master == null)
                {
                    // GetEcuInstance can return an instance whose short name differs from the
                    // requested one, as the comparison below shows. Such a match is accepted as
                    // the same ECU, with a warning, instead of creating a new instance.
                    IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(fxEcu.ShortName);
                    if (arEcuInstance == null)
                    {
                        arEcuInstance = arSystemManager.CreateEcuInstance(PACKAGE_ECU, fxEcu.ShortName, "");
                        if (arEcuInstance == null) { continue; }  // should not happen
                        // The diagnostic address is written only for a newly created instance, so
                        // an instance that already existed keeps its earlier address.
                        arEcuInstance.DiagnosticAddress = fxEcu.ResponseAddress;
                    }
                    else if (arEcuInstance.ShortName != fxEcu.ShortName)
                    {
                        VConsole.WriteWarning("ECUs {0} and {1} are assumed to be the same", fxEcu.ShortName, arEcuInstance.ShortName);
                    }
                    // Long name and description are copied on every visit, including for existing
                    // or differently named instances. The instance is then registered on itself.
                    copyLongNameAndDesc(fxEcu, arEcuInstance);
                    arEcuInstance.RegisterEcu(arEcuInstance);
                    // A controller is created only when neither a CAN nor a FlexRay controller of
                    // that name exists on the instance. Any controller not flagged FlexRay becomes
                    // a CAN controller.
                    foreach (IController fxController in fxEcu.Controllers)
                    {
                        if (arEcuInstance.GetCanCommunicationController(fxController.ShortName) == null && arEcuInstance.GetFlexrayCommunicationController(fxController.ShortName) == null)
                        {
                            if (!fxController.FlexRay)
                            {
                                ICanCommunicationController arCanCommunicationController = arEcuInstance.CreateCanCommunicationController(fxController.ShortName, "");
                                // The continue statements in this branch move on to the next
                                // controller. The FlexRay test below is not reached for a
                                // controller that already failed as CAN.
                                if (arCanCommunicationController == null) { continue; }  // should not happen
                                copyLongNameAndDesc(fxController, arCanCommunicationController);
                                ICanCommunicationControllerConditional arCanCommunicationControllerVariant = arCanCommunicationController.CreateCanCommunicationControllerVariant();
                                if (arCanCommunicationControllerVariant == null) { continue; }  // should not happen
                                arCanCommunicationControllerVariant.SyncJumpWidth = fxController.SyncJumpWidth;
                                // The Fibex TimeSeg0 value goes into TimeSeg1, and the Fibex
                                // TimeSeg1 value into TimeSeg2. The synchronisation jump width is
                                // copied directly.
                                arCanCommunicationControllerVariant.TimeSeg1 = fxController.TimeSeg0;
                                arCanCommunicationControllerVariant.TimeSeg2 = fxController.TimeSeg1;
                            }
                            // Mutually exclusive with the test above, since one checks the flag
                            // and the other its negation. Each controller is therefore created as
                            // exactly one kind.
                            if (fxController.FlexRay)
                            {
                                IFlexrayCommunicationController arFlexrayCommunicationController = arEcuInstance.CreateFlexrayCommunicationController(fxController.ShortName, "");
                                if (arFlexrayCommunicationController != null)
                                {
                                    copyLongNameAndDesc(fxController, arFlexrayCommunicationController);
                                    // The key slot ID uses KeySlotUsage_StartupSync when present,
                                    // otherwise KeySlotUsage_Sync. After a fixed false come two
                                    // flags: whether StartupSync is set, and whether either slot
                                    // is set. For example, StartupSync null and Sync 7 gives slot
                                    // 7, false, true; both null gives null, false, false.
                                    // Microtick is divided by one million, with null kept. The
                                    // returned variant is neither checked nor used.
                                    IFlexrayCommunicationControllerConditional arFlexrayCommunicationControllerVariant = arFlexrayCommunicationController.CreateFlexrayCommunicationControllerVariant(
                                        fxController.AcceptedStartupRange, fxController.AllowHaltDueToClock, fxController.AllowPassiveToActive,
                                        fxController.ClusterDriftDamping, fxController.DecodingCorrection,
                                        fxController.DelayCompensationA, fxController.DelayCompensationB, fxController.ExternOffsetCorrection, fxController.ExternRateCorrection,
                                        false, false,
                                        fxController.KeySlotUsage_StartupSync == null ? fxController.KeySlotUsage_Sync : fxController.KeySlotUsage_StartupSync,
                                        false, fxController.KeySlotUsage_StartupSync != null,
                                        fxController.KeySlotUsage_StartupSync != null || fxController.KeySlotUsage_Sync != null, fxController.LatestTx,
                                        fxController.ListenTimeout, fxController.MacroInitialOffsetA, fxController.MacroInitialOffsetB,
                                        fxController.MaxDynamicPayloadLength, fxController.MicroInitialOffsetA, fxController.MicroInitialOffsetB,
                                        fxController.MicroPerCycle, fxController.Microtick == null ? (double?)null : fxController.Microtick.Value / 1000000,
                                        false, fxController.OffsetCorrectionOut, fxController.RateCorrectionOut,
                                        fxController.SamplesPerMicrotick, null, false, fxController.WakeUpPattern);
                                }
                            }
                        }  // if (arEcuInstance.GetFlexrayCommunicationController
                    }  // foreach (IController fxController
                    // Connectors link the ECU to channels. A connector is used only when its
                    // channel belongs to exactly one cluster. A channel with no cluster is
                    // reported as an error; one in several clusters is skipped without a message.
                    foreach (IConnector fxConnector in fxEcu.Connectors)
                    {
                        IChannel fxChannel = fxConnector.Channel;
                        if (fxChannel == null) { continue; }
                        List<ICluster> fxClusters = fxSystemManager.GetClusters(fxChannel);
                        if (fxClusters.Count == 0)
                        {
                            VConsole.WriteError("ECU {0} is connected to a Fibex channel {1} without a cluster", fxEcu.ShortName, fxChannel.ShortName);
                        }
                        else if (fxClusters.Count == 1)
                        {
                            ICluster fxCluster = fxClusters[0];
                            // The connector name is built from cluster and channel, e.g. cluster
                            // "Body" and channel "Can1" give "CN_Body_oCan1". The port pass
                            // rebuilds the same name to find the connector, so the two
                            // constructions must stay identical.
                            string commConnName = "CN_" + fxCluster.ShortName + "_o" + fxChannel.ShortName;
                            // An ECU with two Fibex connectors on the same cluster and channel
                            // gets only one Model40 connector, since the second finds the name
                            // taken. Ethernet connectors live on a machine, not on the ECU
                            // instance, so this check does not look at them.
                            if (arEcuInstance.GetCanCommunicationConnector(commConnName) == null && arEcuInstance.GetFlexrayCommunicationConnector(commConnName) == null)
                            {
                                if (fxCluster.CAN)
                                {
                                    ICanCluster arCanCluster = arSystemManager.GetCanCluster(fxCluster.ShortName);
                                    if (arCanCluster != null)
                                    {
                                        // The ECU is registered on the cluster before the variant,
                                        // channel and controller are checked. It therefore counts
                                        // as a cluster member even when no connector results.
                                        arCanCluster.RegisterEcu(arEcuInstance);
                                        // Only clusters with exactly one variant are wired, which
                                        // matches the single variant created by the cluster pass.
                                        if (arCanCluster.CanClusterVariants.Count == 1)
                                        {
                                            // The physical channel is found by the Fibex channel's
                                            // short name, the same name the cluster pass gave it.
                                            ICanPhysicalChannel arCanPhysicalChannel = arCanCluster.CanClusterVariants[0].GetCanPhysicalChannel(fxChannel.ShortName);
                                            if (arCanPhysicalChannel != null)
                                            {
                                                // The connector needs the Fibex controller it refers
                                                // to and that controller's Model40 counterpart from
                                                // the controller loop above. Without either, no
                                                // connector is created.
                                                IController fxController = fxConnector.Controller;
                                                if (fxController != null)
                                                {
                                                    ICanCommunicationController arCanCommunicationController = arEcuInstance.GetCanCommunicationController(fxController.ShortName);
                                                    if (arCanCommunicationController != null)
                                                    {
                                                        ICanCommunicationConnector arCommunicationConnector = arEcuInstance.CreateCanCommunicationConnector(commConnName, "", arCanCommunicationController);
                                                        if (arCommunicationConnector != null)
                                                        {
                                                            // The physical and functional transport-protocol
                                                            // addresses come from the ECU, so all of its
                                                            // connectors carry the same pair.
                                                            arCommunicationConnector.TpAddress = fxEcu.PhysicalAddress;
                                                            arCommunicationConnector.FunctionalTpAddress = fxEcu.FunctionalAddress;
                                                            // The connector reference on the channel is what
                                                            // ties the ECU to this physical channel, and the ECU
                                                            // is registered on it.
                                                            ICommunicationConnectorRefConditional arCommunicationConnectorRefConditional = arCanPhysicalChannel.CreateCommunicationConnectorRefConditional(arCommunicationConnector);
                                                            if (arCommunicationConnectorRefConditional != null)
                                                            {
                                                                arCommunicationConnectorRefConditional.RegisterEcu(arEcuInstance);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (fxCluster.FlexRay)
                                {
                                    IFlexrayCluster arFlexrayCluster = arSystemManager.GetFlexrayCluster(fxCluster.ShortName);
                                    if (arFlexrayCluster != null)
                                    {
                                        // FlexRay connectors follow the CAN path and additionally
                                        // pass the Fibex connector's WakeUpChannel.
                                        arFlexrayCluster.RegisterEcu(arEcuInstance);
                                        if (arFlexrayCluster.FlexrayClusterVariants.Count == 1)
                                        {
                                            IFlexrayPhysicalChannel arFlexrayPhysicalChannel = arFlexrayCluster.FlexrayClusterVariants[0].GetFlexrayPhysicalChannel(fxChannel.ShortName);
                                            if (arFlexrayPhysicalChannel != null)
                                            {
                                                IController fxController = fxConnector.Controller;
                                                if (fxController != null)
                                                {
                                                    // The controller lookup uses the FlexRay getter, so
                                                    // a controller created as CAN above does not produce
                                                    // a FlexRay connector.
                                                    IFlexrayCommunicationController arFlexrayCommunicationController = arEcuInstance.GetFlexrayCommunicationController(fxController.ShortName);
                                                    if (arFlexrayCommunicationController != null)
                                                    {
                                                        IFlexrayCommunicationConnector arCommunicationConnector = arEcuInstance.CreateFlexrayCommunicationConnector(commConnName, "", arFlexrayCommunicationController, fxConnector.WakeUpChannel);
                                                        if (arCommunicationConnector != null)
                                                        {
                                                            arCommunicationConnector.TpAddress = fxEcu.PhysicalAddress;
                                                            arCommunicationConnector.FunctionalTpAddress = fxEcu.FunctionalAddress;
                                                            ICommunicationConnectorRefConditional arCommunicationConnectorRefConditional = arFlexrayPhysicalChannel.CreateCommunicationConnectorRefConditional(arCommunicationConnector);
                                                            if (arCommunicationConnectorRefConditional != null)
                                                            {
                                                                arCommunicationConnectorRefConditional.RegisterEcu(arEcuInstance);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (fxCluster.Ethernet)
                                {
                                    // Ethernet connectors are handled entirely in this pass; the
                                    // port pass skips Ethernet clusters.
                                    IEthernetCluster arEthernetCluster = arSystemManager.GetEthernetCluster(fxCluster.ShortName);
                                    if (arEthernetCluster != null)
                                    {
                                        arEthernetCluster.RegisterEcu(arEcuInstance);
                                        if (arEthernetCluster.EthernetClusterVariants.Count == 1)
                                        {
                                            IEthernetPhysicalChannel arEthernetPhysicalChannel = arEthernetCluster.EthernetClusterVariants[0].GetEthernetPhysicalChannel(fxChannel.ShortName);
                                            if (arEthernetPhysicalChannel != null)
                                            {
                                                // Network endpoints and machines require the
                                                // AR41_00043 flag. Without it, the ECU is only
                                                // registered on the Ethernet cluster.
                                                if (arSystemManager.AR41_00043)
                                                {
                                                    foreach (FibexModel.INetworkEndpoint fxNetworkEndpoint in fxConnector.NetworkEndpoints)
                                                    {
                                                        // Each endpoint that getNetworkEndpoint resolves to
                                                        // something other than null gets the ECU registered
                                                        // on it.
                                                        INetworkEndpoint arNetworkEndpoint = getNetworkEndpoint(arEthernetPhysicalChannel, fxEcu, fxNetworkEndpoint);
                                                        if (arNetworkEndpoint != null)
                                                        {
                                                            arNetworkEndpoint.RegisterEcu(arEcuInstance);
                                                        }
                                                    }
                                                    // The count covers every endpoint on the channel.
                                                    // Endpoints registered earlier by another ECU's
                                                    // connector therefore also satisfy it.
                                                    if (arEthernetPhysicalChannel.NetworkEndpoints.Count != 0)
                                                    {
                                                        if (arSystemManager.AR00042 || arSystemManager.AR00043)
                                                        {
                                                            // One machine per ECU, named after it, e.g. ECU "Gw"
                                                            // gives "Gw_Machine". It is created on first use and
                                                            // reused for further Ethernet connectors of the same
                                                            // ECU.
                                                            string arMachineName = fxEcu.ShortName + "_Machine";
                                                            IMachine arMachine = arSystemManager.GetMachine(arMachineName);
                                                            if (arMachine == null)
                                                            {
                                                                arMachine = arSystemManager.CreateMachine(PACKAGE_ECU, arMachineName, "");
                                                            }
                                                            if (arMachine != null)
                                                            {
                                                                arMachine.RegisterEcu(arEcuInstance);
                                                                // The Ethernet connector is created on the machine,
                                                                // which is why the connector name check on the ECU
                                                                // instance above does not see it.
                                                                IEthernetCommunicationConnector arCommunicationConnector = arMachine.CreateEthernetCommunicationConnector(commConnName, "");
                                                                if (arCommunicationConnector != null)
                                                                {
                                                                    ICommunicationConnectorRefConditional arCommunicationConnectorRefConditional = arEthernetPhysicalChannel.CreateCommunicationConnectorRefConditional(arCommunicationConnector);
                                                                    if (arCommunicationConnectorRefConditional != null)
                                                                    {
                                                                        arCommunicationConnectorRefConditional.RegisterEcu(arEcuInstance);
                                                                        // The endpoints are resolved again, and the first
                                                                        // non-null one becomes the connector's unicast
                                                                        // endpoint; later ones leave it unchanged.
                                                                        foreach (FibexModel.INetworkEndpoint fxNetworkEndpoint in fxConnector.NetworkEndpoints)
                                                                        {
                                                                            INetworkEndpoint arNetworkEndpoint = getNetworkEndpoint(arEthernetPhysicalChannel, fxEcu, fxNetworkEndpoint);
                                                                            if (arNetworkEndpoint != null)
                                                                            {
                                                                                if (arCommunicationConnector.UnicastNetworkEndpoint == null)
                                                                                {
                                                                                    arCommunicationConnector.UnicastNetworkEndpoint = arNetworkEndpoint;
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
                        }  // else if (fxClusters.Count == 1)
                    }  // foreach (IConnector fxConnector
                }  // if (fxEcu.Master == null)
            }  // foreach (IECU
            // Second ECU pass: adds frame, PDU and signal ports to the connectors made above. It
            // runs over all ECUs. An ECU with a Master is mapped onto its master's instance, so
            // its ports land on the master's connectors named after the cluster and channel of its
            // own connector.
            foreach (IECU fxEcu in fxSystemManager.ECUs)
            {
                // When the master has no instance, or a lookup fails, the ECU is skipped entirely.
                IEcuInstance arEcuInstance = fxEcu.Master == null ? arSystemManager.GetEcuInstance(fxEcu.ShortName) : arSystemManager.GetEcuInstance(fxEcu.Master.ShortName);
                if (arEcuInstance != null)
                {
                    foreach (IConnector fxConnector in fxEcu.Connectors) 
                    {
                        IChannel fxChannel = fxConnector.Channel;
                        if (fxChannel == null) { continue; }
                        List<ICluster> fxClusters = fxSystemManager.GetClusters(fxChannel);
                        // Channels belonging to zero clusters or to several are skipped here
                        // without a message. The error for zero was already logged in the first
                        // pass.
                        if (fxClusters.Count == 1)
                        {
                            ICluster fxCluster = fxClusters[0];
                            string commConnName = "CN_" + fxCluster.ShortName + "_o" + fxChannel.ShortName;
                            IPhysicalChannel arPhysicalChannel = null;
                            ICommunicationConnector arCommunicationConnector = null;
                            if (fxCluster.CAN)
                            {
                                ICanCluster arCanCluster = arSystemManager.GetCanCluster(fxCluster.ShortName);
                                // These checks mirror what the first pass needed to create the
                                // connector. If any of them fails there is no connector to attach
                                // ports to, and this connector is skipped.
                                if (arCanCluster == null || arCanCluster.CanClusterVariants.Count != 1) { continue; }
                                ICanPhysicalChannel arCanPhysicalChannel = arCanCluster.CanClusterVariants[0].GetCanPhysicalChannel(fxChannel.ShortName);
                                if (arCanPhysicalChannel == null) { continue; }
                                arPhysicalChannel = arCanPhysicalChannel;
                                // The connector is looked up under the same "CN_" name the first
                                // pass built. For an ECU with a Master, this finds the master's
                                // connector.
                                ICanCommunicationConnector arCanCommunicationConnector = arEcuInstance.GetCanCommunicationConnector(commConnName);
                                if (arCanCommunicationConnector == null) { continue; }
                                arCommunicationConnector = arCanCommunicationConnector;
                            }
                            else if (fxCluster.FlexRay)
                            {
                                IFlexrayCluster arFlexrayCluster = arSystemManager.GetFlexrayCluster(fxCluster.ShortName);
                                if (arFlexrayCluster == null || arFlexrayCluster.FlexrayClusterVariants.Count != 1) { continue; }
                                IFlexrayPhysicalChannel arFlexrayPhysicalChannel = arFlexrayCluster.FlexrayClusterVariants[0].GetFlexrayPhysicalChannel(fxChannel.ShortName);
                                if (arFlexrayPhysicalChannel == null) { continue; }
                                arPhysicalChannel = arFlexrayPhysicalChannel;
                                IFlexrayCommunicationConnector arFlexrayCommunicationConnector = arEcuInstance.GetFlexrayCommunicationConnector(commConnName);
                                if (arFlexrayCommunicationConnector == null) { continue; }
                                arCommunicationConnector = arFlexrayCommunicationConnector;
                            }
                            else if (fxCluster.Ethernet)
                            {
                                // Ethernet connectors were completed in the first pass and get no
                                // ports here.
                                continue;  // already dealt with
                            }
                            // Both references are set on the CAN and FlexRay paths; the test also
                            // covers a cluster with none of the kind flags.
                            if (arPhysicalChannel != null && arCommunicationConnector != null)
                            {
                                // Receive side: one Rx frame port for each input frame triggering,
                                // then PDU ports and signal ports for what the port carries.
                                foreach (IECUPort fxECUPort in fxConnector.InputPorts)
                                {
                                    FibexModel.IFrameTriggering fxFrameTriggering = fxECUPort.FrameTriggering;
                                    if (fxFrameTriggering != null)
                                    {
                                        IFrame fxFrame = fxFrameTriggering.Frame;
                                        if (fxFrame != null && fxFrame.FrameType != null)
                                        {
                                            // Checks whether the connector also has an output port
                                            // for the same frame. For a bidirectional frame this
                                            // is only logged, and the input port is still
                                            // converted. Otherwise a warning is logged, the Fibex
                                            // input port is marked Hidden, and the input is
                                            // skipped, so only the sending side is kept.
                                            if (fxConnector.HasOutputPorts(fxFrame))
                                            {
                                                if (fxFrame.Bidirectional)
                                                {
                                                    VConsole.WriteInfo("ECU {0} is both sending and receiving bidirectional Fibex frame {1} (input port: {2}.{3})",
                                                        fxEcu.ShortName, fxFrame.ShortName, fxEcu.ShortName, fxFrameTriggering.FrameInstID);
                                                } 
                                                else
                                                {
                                                    VConsole.WriteWarning("ECU {0} is both sending and receiving Fibex frame {1} (input port: {2}.{3})",
                                                        fxEcu.ShortName, fxFrame.ShortName, fxEcu.ShortName, fxFrameTriggering.FrameInstID);
                                                    fxECUPort.Hidden = true;
                                                    continue;
                                                }
                                            }
                                            // The frame triggering is looked up under the name the
                                            // cluster pass gave it. A frame skipped there, e.g. as
                                            // a duplicate, leaves no ports here.
                                            string arFrameTriggeringName = "FT_" + fxFrameTriggering.FrameInstID;
                                            IFrameTriggering arFrameTriggering = null;
                                            if (fxCluster.CAN)
                                            {
                                                arFrameTriggering = arPhysicalChannel.GetCanFrameTriggering(arFrameTriggeringName);
                                            }
                                            if (fxCluster.FlexRay)
                                            {
                                                arFrameTriggering = arPhysicalChannel.GetFlexrayFrameTriggering(arFrameTriggeringName);
                                            }
                                            if (arFrameTriggering != null)
                                            {
                                                // Frame port names add the direction, e.g.
                                                // "FP_F1_1_Rx". The port and the frame triggering
                                                // are registered only when the port is created. A
                                                // second ECU reaching the same connector through a
                                                // Master reuses the port without registering itself
                                                // on it.
                                                string arFramePortName = "FP_" + fxFrameTriggering.FrameInstID + "_Rx";
                                                IFramePort arFramePort = arCommunicationConnector.GetFramePort(arFramePortName);
                                                if (arFramePort == null)
                                                {
                                                    arFramePort = arCommunicationConnector.CreateFramePort(arFramePortName, "", CommunicationDirection.In);
                                                    if (arFramePort == null) { continue; }  // should not happen
                                                    copyDesc(fxECUPort.Desc, arFramePort);
                                                    arFramePort.RegisterEcu(arEcuInstance);
                                                    arFrameTriggering.AddFramePort(arFramePort);
                                                    arFrameTriggering.RegisterEcu(arEcuInstance);
                                                }
                                                // getPdusAndSignalInstances returns, per Fibex PDU,
                                                // the list of signal instances this input port
                                                // carries in it.
                                                Dictionary<IPdu, List<ISignalInstance>> fxPdusSignalInstances = getPdusAndSignalInstances(fxECUPort);
                                                foreach (KeyValuePair<IPdu, List<ISignalInstance>> pair in fxPdusSignalInstances)
                                                {
                                                    IPdu fxPdu = pair.Key;
                                                    if (fxPdu != null && fxPdu.PduType != null) 
                                                    {
                                                        List<ISignalInstance> fxSignalInstances = pair.Value;
                                                        // Received NM PDUs get no ports. The connector is
                                                        // added once to the PDU's receiving connectors, and
                                                        // the ECU is registered on the PDU on every visit.
                                                        if (fxPdu.PduType == PduType.Nm)
                                                        {
                                                            INmPdu arNmPdu = arSystemManager.GetNmPdu(fxPdu.ShortName, "");
                                                            if (arNmPdu != null)
                                                            {
                                                                if (!arNmPdu.ContainsRxCommunicationConnector(arCommunicationConnector))
                                                                {
                                                                    arNmPdu.AddRxCommunicationConnector(arCommunicationConnector);
                                                                }
                                                                arNmPdu.RegisterEcu(arEcuInstance);
                                                            }
                                                        }
                                                        else if (fxPdu.PduType == PduType.DiagState || fxPdu.PduType == PduType.DiagRequest || fxPdu.PduType == PduType.DiagResponse)
                                                        {
                                                            // Diagnostic PDUs need the triggering made in the
                                                            // cluster pass. An existing port of the same name
                                                            // ends the work for this PDU, so the triggering
                                                            // reference is registered only together with a new
                                                            // port.
                                                            IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(fxPdu.ShortName, "");
                                                            if (arDcmIPdu == null) { continue; }
                                                            string arPduTriggeringName = "PT_" + arDcmIPdu.ShortName;
                                                            IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                            if (arPduTriggering == null) { continue; }
                                                            string arPortName = "PP_" + arDcmIPdu.ShortName + "_Rx";
                                                            IIPduPort arIPduPort = arCommunicationConnector.GetIPduPort(arPortName);
                                                            if (arIPduPort != null) { continue; }
                                                            arIPduPort = arCommunicationConnector.CreateIPduPort(arPortName, "", CommunicationDirection.In);
                                                            if (arIPduPort == null) { continue; }  // should not happen
                                                            arIPduPort.RegisterEcu(arEcuInstance);
                                                            arPduTriggering.AddIPduPort(arIPduPort);
                                                            // The reference is the one the frame loop added
                                                            // between this frame triggering and the PDU
                                                            // triggering.
                                                            IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);
                                                            if (arPduTriggeringRefConditional == null) { continue; }  // should not happen
                                                            arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                        }
                                                        else if (fxPdu.PduType == PduType.Tpl)
                                                        {
                                                            // Transport-protocol reception: a port for the "_Tp"
                                                            // N-PDU, then ports for the DCM PDUs chosen by the
                                                            // cluster-specific helper.
                                                            string nPduName = fxPdu.ShortName + "_Tp";
                                                            INPdu arNPdu = arSystemManager.GetNPdu(nPduName, "");
                                                            if (arNPdu != null)
                                                            {
                                                                string arPduTriggeringName = "PT_" + arNPdu.ShortName;
                                                                IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                                if (arPduTriggering != null)
                                                                {
                                                                    string arPortName = "PP_" + arNPdu.ShortName + "_Rx";
                                                                    IIPduPort arIPduPort = arCommunicationConnector.GetIPduPort(arPortName);
                                                                    if (arIPduPort == null)
                                                                    {
                                                                        arIPduPort = arCommunicationConnector.CreateIPduPort(arPortName, "", CommunicationDirection.In);
                                                                        if (arIPduPort == null) { continue; }  // should not happen
                                                                        arIPduPort.RegisterEcu(arEcuInstance);
                                                                        arPduTriggering.AddIPduPort(arIPduPort);
                                                                        IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);
                                                                        if (arPduTriggeringRefConditional == null) { continue; }  // should not happen
                                                                        arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                    }
                                                                    // CAN and FlexRay use different helpers, both taking
                                                                    // the receiving Fibex ECU; any other cluster kind
                                                                    // gets an empty list.
                                                                    List<IDcmIPdu> arDcmIPdus = fxCluster.CAN ? getCanRxDcmIPdus(fxEcu, fxPdu, arSystemManager) : fxCluster.FlexRay ? getFlexrayRxDcmIPdus(fxEcu, fxPdu, arSystemManager) : new List<IDcmIPdu>();
                                                                    foreach (IDcmIPdu arDcmIPdu in arDcmIPdus)
                                                                    {
                                                                        string arPduTriggeringName2 = "PT_" + arDcmIPdu.ShortName;
                                                                        IPduTriggering arPduTriggering2 = arPhysicalChannel.GetPduTriggering(arPduTriggeringName2);
                                                                        if (arPduTriggering2 != null)
                                                                        {
                                                                            string arPortName2 = "PP_" + arDcmIPdu.ShortName + "_Rx";
                                                                            IIPduPort arIPduPort2 = arCommunicationConnector.GetIPduPort(arPortName2);
                                                                            if (arIPduPort2 == null)
                                                                            {
                                                                                arIPduPort2 = arCommunicationConnector.CreateIPduPort(arPortName2, "", CommunicationDirection.In);
                                                                                if (arIPduPort2 != null)
                                                                                {
                                                                                    arIPduPort2.RegisterEcu(arEcuInstance);
                                                                                    // The DCM triggerings are not referenced from any
                                                                                    // frame triggering, so the ECU is registered on the
                                                                                    // DCM triggering itself.
                                                                                    arPduTriggering2.AddIPduPort(arIPduPort2);
                                                                                    arPduTriggering2.RegisterEcu(arEcuInstance);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if (fxPdu.PduType == PduType.XcpRuntimeConfigured || fxPdu.PduType == PduType.XcpPreConfigured)
                                                        {
                                                            // XCP reception follows the diagnostic path: a
                                                            // triggering is required, and an existing port stops
                                                            // further work.
                                                            IXcpPdu arXcpPdu = arSystemManager.GetXcpPdu(fxPdu.ShortName, "");
                                                            if (arXcpPdu == null) { continue; }
                                                            string arPduTriggeringName = "PT_" + arXcpPdu.ShortName;
                                                            IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                            if (arPduTriggering == null) { continue; }
                                                            string arPortName = "PP_" + arXcpPdu.ShortName + "_Rx";
                                                            IIPduPort arIPduPort = arCommunicationConnector.GetIPduPort(arPortName);
                                                            if (arIPduPort != null) { continue; }
                                                            arIPduPort = arCommunicationConnector.CreateIPduPort(arPortName, "", CommunicationDirection.In);
                                                            if (arIPduPort == null) { continue; }  // should not happen
                                                            arIPduPort.RegisterEcu(arEcuInstance);
                                                            arPduTriggering.AddIPduPort(arIPduPort);
                                                            IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);
                                                            if (arPduTriggeringRefConditional == null) { continue; }  // should not happen
                                                            arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                        }
                                                        else
                                                        {
                                                            // A received container of multiplexed PDUs gets only
                                                            // a PDU port and a registered frame reference. The
                                                            // PDUs switched inside it are handled through their
                                                            // own entries.
                                                            if (fxPdu.Multiplexers.Count != 0)
                                                            {
                                                                IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu(fxPdu.ShortName, "");
                                                                if (arMultiplexedIPdu != null)
                                                                {
                                                                    string arPduTriggeringName = "PT_" + arMultiplexedIPdu.ShortName;
                                                                    IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                                    if (arPduTriggering != null)
                                                                    {
                                                                        string arPortName = "PP_" + arMultiplexedIPdu.ShortName + "_Rx";
                                                                        IIPduPort arIPduPort = arCommunicationConnector.GetIPduPort(arPortName);
                                                                        if (arIPduPort == null)
                                                                        {
                                                                            arIPduPort = arCommunicationConnector.CreateIPduPort(arPortName, "", CommunicationDirection.In);
                                                                            if (arIPduPort != null)
                                                                            {
                                                                                arIPduPort.RegisterEcu(arEcuInstance);
                                                                                arPduTriggering.AddIPduPort(arIPduPort);
                                                                                IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);
                                                                                if (arPduTriggeringRefConditional != null)
                                                                                {
                                                                                    arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A PDU switched inside a multiplexer is dropped for
                                                                // this ECU in two cases. One is when its container
                                                                // is routed through the gateway. The other is when
                                                                // every visible signal it carries is on the gateway
                                                                // skip list, under either the switched PDU's name or
                                                                // the container's name.
                                                                if (fxPdu.MultiplexerPdu != null)
                                                                {
                                                                    if (fxCluster.CAN && xtSystemManager.IsGatewayRoutingCanRxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName) || fxCluster.FlexRay && xtSystemManager.IsGatewayRoutingFlexrayRxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.MultiplexerPdu.ShortName))
                                                                    {
                                                                        continue;
                                                                    }
                                                                    // The search stops at the first signal that is
                                                                    // visible, present and not skipped. For signals A
                                                                    // and B where A is skipped and B is not, the flag
                                                                    // becomes true at B. If both are skipped, or the
                                                                    // list is empty, it stays false and the PDU is
                                                                    // skipped.
                                                                    bool someSignalIsNotSkipped = false;
                                                                    foreach (ISignalInstance fxSignalInstance in fxSignalInstances)
                                                                    {
                                                                        if (fxSignalInstance.Hidden) { continue; }
                                                                        ISignal fxSignal = fxSignalInstance.Signal;
                                                                        if (fxSignal == null) { continue; }
                                                                        if (fxCluster.CAN && xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName, fxSignal.ShortName))
                                                                        {
                                                                            continue;
                                                                        }
                                                                        if (fxCluster.CAN && xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                                        {
                                                                            continue;
                                                                        }
                                                                        if (fxCluster.FlexRay && xtSystemManager.IsGatewayRoutingFlexrayRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.ShortName, fxSignal.ShortName))
                                                                        {
                                                                            continue;
                                                                        }
                                                                        if (fxCluster.FlexRay && xtSystemManager.IsGatewayRoutingFlexrayRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                                        {
                                                                            continue;
                                                                        }
                                                                        someSignalIsNotSkipped = true; break;
                                                                    }
                                                                    if (!someSignalIsNotSkipped) { continue; }  // skip this PDU
                                                                }
                                                                // Plain and switched signal PDUs: triggering and
                                                                // port are found through the "PT_" and "PP_" names,
                                                                // e.g. "PP_EngineData_Rx".
                                                                IISignalIPdu arSignalIPdu = arSystemManager.GetISignalIPdu(fxPdu.ShortName, "");
                                                                if (arSignalIPdu != null)
                                                                {
                                                                    string arPduTriggeringName = "PT_" + arSignalIPdu.ShortName;
                                                                    IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                                    if (arPduTriggering != null)
                                                                    {
                                                                        string arPortName = "PP_" + arSignalIPdu.ShortName + "_Rx";
                                                                        IIPduPort arIPduPort = arCommunicationConnector.GetIPduPort(arPortName);
                                                                        if (arIPduPort == null)
                                                                        {
                                                                            arIPduPort = arCommunicationConnector.CreateIPduPort(arPortName, "", CommunicationDirection.In);
                                                                            if (arIPduPort == null) { continue; }  // should not happen
                                                                            arIPduPort.RegisterEcu(arEcuInstance);
                                                                            arPduTriggering.AddIPduPort(arIPduPort);
                                                                            // Switched PDUs have no reference from the frame
                                                                            // triggering, so the ECU is registered on the PDU
                                                                            // triggering directly. Plain PDUs register it on the
                                                                            // frame's reference instead.
                                                                            if (fxPdu.MultiplexerPdu != null)
                                                                            {
                                                                                arPduTriggering.RegisterEcu(arEcuInstance);
                                                                            }
                                                                            else
                                                                            {
                                                                                IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);
                                                                                if (arPduTriggeringRefConditional == null) { continue; }  // should not happen
                                                                                arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                            }
                                                                        }
                                                                        // Everything after the port is skipped for Bap and
                                                                        // Other PDUs, since the cluster pass gave them no
                                                                        // signal triggerings to attach ports to.
                                                                        if (fxPdu.PduType == PduType.Bap || fxPdu.PduType == PduType.Other) { continue; }

                                                                        // A PDU routed through the gateway for this ECU
                                                                        // keeps its PDU port but gets no I-PDU references
                                                                        // and no signal ports.
                                                                        if (fxCluster.CAN && xtSystemManager.IsGatewayRoutingCanRxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName))
                                                                        {
                                                                            continue;
                                                                        }
                                                                        if (fxCluster.FlexRay && xtSystemManager.IsGatewayRoutingFlexrayRxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.ShortName))
                                                                        {
                                                                            continue;
                                                                        }
                                                                        // I-PDU references are created only when none of the
                                                                        // four Pnc checks holds, for the PDU's own name or,
                                                                        // for switched PDUs, the container's name. For
                                                                        // example, a CAN PDU for which IsPncCanRxPdu is true
                                                                        // gets none.
                                                                        if (!(fxCluster.CAN && xtSystemManager.IsPncCanRxPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName))
                                                                            && !(fxCluster.CAN && fxPdu.MultiplexerPdu != null && xtSystemManager.IsPncCanRxPduMx(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName))
                                                                            && !(fxCluster.FlexRay && xtSystemManager.IsPncFlexrayRxPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName))
                                                                            && !(fxCluster.FlexRay && fxPdu.MultiplexerPdu != null && xtSystemManager.IsPncFlexrayRxPduMx(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName)))
                                                                        {
                                                                            createISignalIPduRefConditionals(arEcuInstance, fxCluster.ShortName, CommunicationDirection.In, arSignalIPdu, arSystemManager);
                                                                        }

                                                                        // Collects, per Fibex signal group, the signals of
                                                                        // this PDU that the ECU receives, so incomplete
                                                                        // reception of a group can be detected below.
                                                                        Dictionary<ISignalGroup, List<ISignal>> fxSignalGroupSystemSignals = new Dictionary<ISignalGroup, List<ISignal>>();
                                                                        foreach (ISignalInstance fxSignalInstance in fxSignalInstances)
                                                                        {
                                                                            if (fxSignalInstance.Hidden) { continue; }
                                                                            ISignal fxSignal = fxSignalInstance.Signal;
                                                                            if (fxSignal == null) { continue; }
                                                                            // Unlike the PDU-level check above, multiplexor
                                                                            // signals are exempt from the skip list here, so a
                                                                            // selector signal is kept even when skip-listed.
                                                                            if (fxCluster.CAN && !fxSignal.IsMultiplexorSignal && xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName, fxSignal.ShortName))
                                                                            {
                                                                                continue;  // skip this signal
                                                                            }
                                                                            if (fxCluster.CAN && !fxSignal.IsMultiplexorSignal && fxPdu.MultiplexerPdu != null && xtSystemManager.IsGatewayRoutingCanRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                                            {
                                                                                continue;  // skip this signal
                                                                            }
                                                                            if (fxCluster.FlexRay && !fxSignal.IsMultiplexorSignal && xtSystemManager.IsGatewayRoutingFlexrayRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.ShortName, fxSignal.ShortName))
                                                                            {
                                                                                continue;  // skip this signal
                                                                            }
                                                                            if (fxCluster.FlexRay && !fxSignal.IsMultiplexorSignal && fxPdu.MultiplexerPdu != null && xtSystemManager.IsGatewayRoutingFlexrayRxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                                            {
                                                                                continue;  // skip this signal
                                                                            }
                                                                            // Signal triggering names combine signal and PDU.
                                                                            // For example, signal "Speed" in PDU "EngineData"
                                                                            // gives "ST_Speed_oEngineData" and the port
                                                                            // "SP_Speed_oEngineData_Rx".
                                                                            string arSignalTriggeringName = "ST_" + fxSignal.ShortName + "_o" + arSignalIPdu.ShortName;
                                                                            IISignalTriggering arSignalTriggering = arPhysicalChannel.GetISignalTriggering(arSignalTriggeringName);
                                                                            // A missing signal triggering skips the signal, so
                                                                            // it does not count towards any group either.
                                                                            if (arSignalTriggering == null) { continue; }  // should not happen
                                                                            string arSignalPortName = "SP_" + fxSignal.ShortName + "_o" + arSignalIPdu.ShortName + "_Rx";
                                                                            IISignalPort arISignalPort = arCommunicationConnector.GetISignalPort(arSignalPortName);
                                                                            if (arISignalPort == null)
                                                                            {
                                                                                arISignalPort = arCommunicationConnector.CreateISignalPort(arSignalPortName, "", CommunicationDirection.In);
                                                                                if (arISignalPort == null) { continue; }  // should not happen
                                                                                arISignalPort.RegisterEcu(arEcuInstance);
                                                                                arSignalTriggering.AddISignalPort(arISignalPort);
                                                                                IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                                                                                if (arISignalTriggeringRefConditional == null) { continue; }  // should not happen
                                                                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                            }
                                                                            // Each signal is counted for every non-hidden group
                                                                            // that orders it, even when its port existed
                                                                            // already.
                                                                            foreach (IOrderedSignal fxOrderedSignal in fxSignal.OrderedSignals)
                                                                            {
                                                                                ISignalGroup fxSignalGroup = fxOrderedSignal.Parent;
                                                                                if (fxSignalGroup.Hidden) { continue; }
                                                                                if (!fxSignalGroupSystemSignals.ContainsKey(fxSignalGroup))
                                                                                {
                                                                                    fxSignalGroupSystemSignals.Add(fxSignalGroup, new List<ISignal>());
                                                                                }
                                                                                fxSignalGroupSystemSignals[fxSignalGroup].Add(fxSignal);
                                                                            }
                                                                        }
                                                                        // The Model40 system signal group is found through
                                                                        // getSignalGroupName, and its size is compared with
                                                                        // the received count. Receiving 3 of 5 logs a
                                                                        // warning but still creates the group port.
                                                                        foreach (KeyValuePair<ISignalGroup, List<ISignal>> fxSignalGroupSystemSignalsEntry in fxSignalGroupSystemSignals)
                                                                        {
                                                                            ISignalGroup fxSignalGroup = fxSignalGroupSystemSignalsEntry.Key;
                                                                            string systemSignalGroupName = getSignalGroupName(fxSignalGroup);
                                                                            ISystemSignalGroup arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(systemSignalGroupName);
                                                                            if (arSystemSignalGroup != null)
                                                                            {
                                                                                if (fxSignalGroupSystemSignalsEntry.Value.Count != arSystemSignalGroup.SystemSignals.Count)
                                                                                {
                                                                                    // An incompletely received safety group gets no
                                                                                    // group port and no warning.
                                                                                    if (fxSignalGroup.IsSafetyGroup)
                                                                                    {
                                                                                        continue;
                                                                                    }
                                                                                    VConsole.WriteWarning("ECU {0} receives only {1:D} of {2:D} signals of signal group {3} via pdu {4}", fxEcu.ShortName, fxSignalGroupSystemSignalsEntry.Value.Count, arSystemSignalGroup.SystemSignals.Count, fxSignalGroup.ShortName, fxPdu.ShortName);
                                                                                }
                                                                                // The group port is made only when a group
                                                                                // triggering for this PDU exists on the channel.
                                                                                string arSignalTriggeringName = "ST_" + systemSignalGroupName + "_o" + arSignalIPdu.ShortName;
                                                                                IISignalTriggering arSignalTriggering = arPhysicalChannel.GetISignalTriggering(arSignalTriggeringName);
                                                                                if (arSignalTriggering != null)
                                                                                {
                                                                                    string arSignalPortName = "SP_" + systemSignalGroupName + "_o" + arSignalIPdu.ShortName + "_Rx";
                                                                                    IISignalPort arISignalPort = arCommunicationConnector.GetISignalPort(arSignalPortName);
                                                                                    if (arISignalPort == null)
                                                                                    {
                                                                                        arISignalPort = arCommunicationConnector.CreateISignalPort(arSignalPortName, "", CommunicationDirection.In);
                                                                                        if (arISignalPort != null)
                                                                                        {
                                                                                            arISignalPort.RegisterEcu(arEcuInstance);
                                                                                            arSignalTriggering.AddISignalPort(arISignalPort);
                                                                                            IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                                                                                            if (arISignalTriggeringRefConditional != null)
                                                                                            {
                                                                                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }  // else
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Sending side: mirrors the receive loop with "_Tx" names and the
                                // Out direction, but without the check for frames the connector
                                // also receives.
                                foreach (IECUPort fxECUPort in fxConnector.OutputPorts)
                                {
                                    FibexModel.IFrameTriggering fxFrameTriggering = fxECUPort.FrameTriggering;
                                    if (fxFrameTriggering != null)
                                    {
                                        IFrame fxFrame = fxFrameTriggering.Frame;
                                        if (fxFrame != null && fxFrame.FrameType != null)
                                        {
                                            string arFrameTriggeringName = "FT_" + fxFrameTriggering.FrameInstID;
                                            IFrameTriggering arFrameTriggering = null;
                                            if (fxCluster.CAN)
                                            {
                                                arFrameTriggering = arPhysicalChannel.GetCanFrameTriggering(arFrameTriggeringName);
                                            }
                                            if (fxCluster.FlexRay)
                                            {
                                                arFrameTriggering = arPhysicalChannel.GetFlexrayFrameTriggering(arFrameTriggeringName);
                                            }
                                            if (arFrameTriggering != null)
                                            {
                                                // Tx and Rx frame ports carry different suffixes, so
                                                // a connector may hold both for one frame
                                                // triggering.
                                                string arFramePortName = "FP_" + fxFrameTriggering.FrameInstID + "_Tx";
                                                IFramePort arFramePort = arCommunicationConnector.GetFramePort(arFramePortName);
                                                if (arFramePort == null)
                                                {
                                                    arFramePort = arCommunicationConnector.CreateFramePort(arFramePortName, "", CommunicationDirection.Out);
                                                    if (arFramePort == null) { continue; }  // should not happen
                                                    copyDesc(fxECUPort.Desc, arFramePort);
                                                    arFramePort.RegisterEcu(arEcuInstance);
                                                    arFrameTriggering.AddFramePort(arFramePort);
                                                    arFrameTriggering.RegisterEcu(arEcuInstance);
                                                }
                                                Dictionary<IPdu, List<ISignalInstance>> fxPdusSignalInstances = getPdusAndSignalInstances(fxECUPort);
                                                foreach (KeyValuePair<IPdu, List<ISignalInstance>> pair in fxPdusSignalInstances)
                                                {
                                                    IPdu fxPdu = pair.Key;
                                                    if (fxPdu != null && fxPdu.PduType != null) 
                                                    {
                                                        List<ISignalInstance> fxSignalInstances = pair.Value;
                                                        if (fxPdu.PduType == PduType.Nm)
                                                        {
                                                            INmPdu arNmPdu = arSystemManager.GetNmPdu(fxPdu.ShortName, "");
                                                            if (arNmPdu != null)
                                                            {
                                                                // NM PDUs without signal mappings are handled as on
                                                                // the receive side, through the PDU's transmitting
                                                                // connectors. With mappings, the ECU gets a PDU port
                                                                // and signal ports instead, and the connector is not
                                                                // added to the transmitting list.
                                                                if (arNmPdu.ISignalToIPduMappings.Count == 0)
                                                                {
                                                                    if (!arNmPdu.ContainsTxCommunicationConnector(arCommunicationConnector))
                                                                    {
                                                                        arNmPdu.AddTxCommunicationConnector(arCommunicationConnector);
                                                                    }
                                                                    arNmPdu.RegisterEcu(arEcuInstance);
                                                                }
                                                                else
                                                                {
                                                                    string arPduTriggeringName = "PT_" + arNmPdu.ShortName;
                                                                    IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                                    if (arPduTriggering != null)
                                                                    {
                                                                        string arPortName = "PP_" + arNmPdu.ShortName + "_Tx";
                                                                        IIPduPort arIPduPort = arCommunicationConnector.GetIPduPort(arPortName);
                                                                        if (arIPduPort == null)
                                                                        {
                                                                            arIPduPort = arCommunicationConnector.CreateIPduPort(arPortName, "", CommunicationDirection.Out);
                                                                            if (arIPduPort == null) { continue; }  // should not happen
                                                                            arIPduPort.RegisterEcu(arEcuInstance);
                                                                            arPduTriggering.AddIPduPort(arIPduPort);
                                                                            IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);
                                                                            if (arPduTriggeringRefConditional == null) { continue; }  // should not happen
                                                                            arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                        }
                                                                        Dictionary<ISignalGroup, List<ISignal>> fxSignalGroupSystemSignals = new Dictionary<ISignalGroup, List<ISignal>>();
                                                                        foreach (ISignalInstance fxSignalInstance in fxSignalInstances)
                                                                        {
                                                                            if (fxSignalInstance.Hidden) { continue; }
                                                                            if (isNmSignal(fxSignalInstance)) { continue; } // Note: Fibex defines the nm signals as signals of a nm pdu!
                                                                            ISignal fxSignal = fxSignalInstance.Signal;
                                                                            if (fxSignal == null) { continue; }
                                                                            // Same signal naming as for signal PDUs, using the
                                                                            // NM PDU's name, e.g. signal "S1" in "Nm1" gives
                                                                            // "ST_S1_oNm1".
                                                                            string arSignalTriggeringName = "ST_" + fxSignal.ShortName + "_o" + arNmPdu.ShortName;
                                                                            IISignalTriggering arSignalTriggering = arPhysicalChannel.GetISignalTriggering(arSignalTriggeringName);
                                                                            if (arSignalTriggering == null) { continue; }  // should not happen
                                                                            string arSignalPortName = "SP_" + fxSignal.ShortName + "_o" + arNmPdu.ShortName + "_Tx";
                                                                            IISignalPort arISignalPort = arCommunicationConnector.GetISignalPort(arSignalPortName);
                                                                            if (arISignalPort == null)
                                                                            {
                                                                                arISignalPort = arCommunicationConnector.CreateISignalPort(arSignalPortName, "", CommunicationDirection.Out);
                                                                                if (arISignalPort == null) { continue; }  // should not happen
                                                                                arISignalPort.RegisterEcu(arEcuInstance);
                                                                                arSignalTriggering.AddISignalPort(arISignalPort);
                                                                                IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                                                                                if (arISignalTriggeringRefConditional == null) { continue; }  // should not happen
                                                                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                            }
                                                                            foreach (IOrderedSignal fxOrderedSignal in fxSignal.OrderedSignals)
                                                                            {
                                                                                ISignalGroup fxSignalGroup = fxOrderedSignal.Parent;
                                                                                if (fxSignalGroup.Hidden) { continue; }
                                                                                if (!fxSignalGroupSystemSignals.ContainsKey(fxSignalGroup))
                                                                                {
                                                                                    fxSignalGroupSystemSignals.Add(fxSignalGroup, new List<ISignal>());
                                                                                }
                                                                                fxSignalGroupSystemSignals[fxSignalGroup].Add(fxSignal);
                                                                            }
                                                                        }
                                                                        // Group ports for NM PDUs. Incomplete groups are
                                                                        // warned about, with no safety-group exception on
                                                                        // the sending side.
                                                                        foreach (KeyValuePair<ISignalGroup, List<ISignal>> fxSignalGroupSystemSignalsEntry in fxSignalGroupSystemSignals)
                                                                        {
                                                                            ISignalGroup fxSignalGroup = fxSignalGroupSystemSignalsEntry.Key;
                                                                            string systemSignalGroupName = getSignalGroupName(fxSignalGroup);
                                                                            ISystemSignalGroup arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(systemSignalGroupName);
                                                                            if (arSystemSignalGroup != null)
                                                                            {
                                                                                if (fxSignalGroupSystemSignalsEntry.Value.Count != arSystemSignalGroup.SystemSignals.Count)
                                                                                {
                                                                                    VConsole.WriteWarning("ECU {0} sends only {1:D} of {2:D} signals of signal group {3} via pdu {4}", fxEcu.ShortName, fxSignalGroupSystemSignalsEntry.Value.Count, arSystemSignalGroup.SystemSignals.Count, fxSignalGroup.ShortName, fxPdu.ShortName);
                                                                                }
                                                                                string arSignalTriggeringName = "ST_" + systemSignalGroupName + "_o" + arNmPdu.ShortName;
                                                                                IISignalTriggering arSignalTriggering = arPhysicalChannel.GetISignalTriggering(arSignalTriggeringName);
                                                                                if (arSignalTriggering != null)
                                                                                {
                                                                                    string arSignalPortName = "SP_" + systemSignalGroupName + "_o" + arNmPdu.ShortName + "_Tx";
                                                                                    IISignalPort arISignalPort = arCommunicationConnector.GetISignalPort(arSignalPortName);
                                                                                    if (arISignalPort == null)
                                                                                    {
                                                                                        arISignalPort = arCommunicationConnector.CreateISignalPort(arSignalPortName, "", CommunicationDirection.Out);
                                                                                        if (arISignalPort != null)
                                                                                        {
                                                                                            arISignalPort.RegisterEcu(arEcuInstance);
                                                                                            arSignalTriggering.AddISignalPort(arISignalPort);
                                                                                            IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                                                                                            if (arISignalTriggeringRefConditional != null)
                                                                                            {
                                                                                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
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
                                                        else if (fxPdu.PduType == PduType.DiagState || fxPdu.PduType == PduType.DiagRequest || fxPdu.PduType == PduType.DiagResponse)
                                                        {
                                                            // Diagnostic transmission follows the same rules as
                                                            // reception, with "_Tx" port names and the Out
                                                            // direction.
                                                            IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(fxPdu.ShortName, "");
                                                            if (arDcmIPdu == null) { continue; }
                                                            string arPduTriggeringName = "PT_" + arDcmIPdu.ShortName;
                                                            IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                            if (arPduTriggering == null) { continue; }
                                                            string arPortName = "PP_" + arDcmIPdu.ShortName + "_Tx";
                                                            IIPduPort arIPduPort = arCommunicationConnector.GetIPduPort(arPortName);
                                                            if (arIPduPort != null) { continue; }
                                                            arIPduPort = arCommunicationConnector.CreateIPduPort(arPortName, "", CommunicationDirection.Out);
                                                            if (arIPduPort == null) { continue; }  // should not happen
                                                            arIPduPort.RegisterEcu(arEcuInstance);
                                                            arPduTriggering.AddIPduPort(arIPduPort);
                                                            IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);
                                                            if (arPduTriggeringRefConditional == null) { continue; }  // should not happen
                                                            arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                        }
                                                        else if (fxPdu.PduType == PduType.Tpl)
                                                        {
                                                            // Transport-protocol transmission matches reception
                                                            // but chooses DCM PDUs through the Tx helpers.
                                                            string nPduName = fxPdu.ShortName + "_Tp";
                                                            INPdu arNPdu = arSystemManager.GetNPdu(nPduName, "");
                                                            if (arNPdu != null)
                                                            {
                                                                string arPduTriggeringName = "PT_" + arNPdu.ShortName;
                                                                IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                                if (arPduTriggering != null)
                                                                {
                                                                    string arPortName = "PP_" + arNPdu.ShortName + "_Tx";
                                                                    IIPduPort arIPduPort = arCommunicationConnector.GetIPduPort(arPortName);
                                                                    if (arIPduPort == null)
                                                                    {
                                                                        arIPduPort = arCommunicationConnector.CreateIPduPort(arPortName, "", CommunicationDirection.Out);
                                                                        if (arIPduPort == null) { continue; }  // should not happen
                                                                        arIPduPort.RegisterEcu(arEcuInstance);
                                                                        arPduTriggering.AddIPduPort(arIPduPort);
                                                                        IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);
                                                                        if (arPduTriggeringRefConditional == null) { continue; }  // should not happen
                                                                        arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                    }
                                                                    List<IDcmIPdu> arDcmIPdus = fxCluster.CAN ? getCanTxDcmIPdus(fxEcu, fxPdu, arSystemManager) : fxCluster.FlexRay ? getFlexrayTxDcmIPdus(fxEcu, fxPdu, arSystemManager) : new List<IDcmIPdu>();
                                                                    foreach (IDcmIPdu arDcmIPdu in arDcmIPdus)
                                                                    {
                                                                        string arPduTriggeringName2 = "PT_" + arDcmIPdu.ShortName;
                                                                        IPduTriggering arPduTriggering2 = arPhysicalChannel.GetPduTriggering(arPduTriggeringName2);
                                                                        if (arPduTriggering2 != null)
                                                                        {
                                                                            string arPortName2 = "PP_" + arDcmIPdu.ShortName + "_Tx";
                                                                            IIPduPort arIPduPort2 = arCommunicationConnector.GetIPduPort(arPortName2);
                                                                            if (arIPduPort2 == null)
                                                                            {
                                                                                arIPduPort2 = arCommunicationConnector.CreateIPduPort(arPortName2, "", CommunicationDirection.Out);
                                                                                if (arIPduPort2 != null)
                                                                                {
                                                                                    arIPduPort2.RegisterEcu(arEcuInstance);
                                                                                    arPduTriggering2.AddIPduPort(arIPduPort2);
                                                                                    arPduTriggering2.RegisterEcu(arEcuInstance);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if (fxPdu.PduType == PduType.XcpRuntimeConfigured || fxPdu.PduType == PduType.XcpPreConfigured)
                                                        {
                                                            // XCP transmission: a triggering is required, and an
                                                            // existing port stops further work, as on the
                                                            // receive side.
                                                            IXcpPdu arXcpPdu = arSystemManager.GetXcpPdu(fxPdu.ShortName, "");
                                                            if (arXcpPdu == null) { continue; }
                                                            string arPduTriggeringName = "PT_" + arXcpPdu.ShortName;
                                                            IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                            if (arPduTriggering == null) { continue; }
                                                            string arPortName = "PP_" + arXcpPdu.ShortName + "_Tx";
                                                            IIPduPort arIPduPort = arCommunicationConnector.GetIPduPort(arPortName);
                                                            if (arIPduPort != null) { continue; }
                                                            arIPduPort = arCommunicationConnector.CreateIPduPort(arPortName, "", CommunicationDirection.Out);
                                                            if (arIPduPort == null) { continue; }  // should not happen
                                                            arIPduPort.RegisterEcu(arEcuInstance);
                                                            arPduTriggering.AddIPduPort(arIPduPort);
                                                            IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);
                                                            if (arPduTriggeringRefConditional == null) { continue; }  // should not happen
                                                            arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                        }
                                                        else
                                                        {
                                                            // A sent container of multiplexed PDUs gets a PDU
                                                            // port and a registered frame reference only.
                                                            if (fxPdu.Multiplexers.Count != 0)
                                                            {
                                                                IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu(fxPdu.ShortName, "");
                                                                if (arMultiplexedIPdu != null)
                                                                {
                                                                    string arPduTriggeringName = "PT_" + arMultiplexedIPdu.ShortName;
                                                                    IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                                    if (arPduTriggering != null)
                                                                    {
                                                                        string arPortName = "PP_" + arMultiplexedIPdu.ShortName + "_Tx";
                                                                        IIPduPort arIPduPort = arCommunicationConnector.GetIPduPort(arPortName);
                                                                        if (arIPduPort == null)
                                                                        {
                                                                            arIPduPort = arCommunicationConnector.CreateIPduPort(arPortName, "", CommunicationDirection.Out);
                                                                            if (arIPduPort != null)
                                                                            {
                                                                                arIPduPort.RegisterEcu(arEcuInstance);
                                                                                arPduTriggering.AddIPduPort(arIPduPort);
                                                                                IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);
                                                                                if (arPduTriggeringRefConditional != null)
                                                                                {
                                                                                    arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // Switched PDUs sent by the ECU also choose the
                                                                // initial dynamic part of their container: the
                                                                // alternative with the lowest selector field code
                                                                // seen so far wins. Sending codes 3 then 1 first
                                                                // marks 3, then clears it and marks 1; a later 2
                                                                // changes nothing, and an equal code keeps the
                                                                // earlier one.
                                                                if (fxPdu.MultiplexerPdu != null)
                                                                {
                                                                    IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu(fxPdu.MultiplexerPdu.ShortName, "");
                                                                    if (arMultiplexedIPdu == null) { continue; }
                                                                    IDynamicPartAlternative arDynamicPartAlternative;
                                                                    if (arMultiplexedIPdu.DynamicPart != null)
                                                                    {
                                                                        // The alternative is found by the switched PDU's
                                                                        // short name.
                                                                        arDynamicPartAlternative = arMultiplexedIPdu.DynamicPart.GetDynamicPartAlternative(fxPdu.ShortName);
                                                                        if (arDynamicPartAlternative != null)
                                                                        {
                                                                            IDynamicPartAlternative initialPart = arMultiplexedIPdu.DynamicPart.InitialDynamicPartAlternative;
                                                                            if (initialPart == null)
                                                                            {
                                                                                arDynamicPartAlternative.InitialDynamicPart = true;
                                                                            }
                                                                            else if (initialPart.SelectorFieldCode > arDynamicPartAlternative.SelectorFieldCode)
                                                                            {
                                                                                initialPart.InitialDynamicPart = false;
                                                                                arDynamicPartAlternative.InitialDynamicPart = true;
                                                                            }
                                                                        }
                                                                    }
                                                                    // This runs after the initial-part update, so a PDU
                                                                    // dropped by the gateway or skip-list checks still
                                                                    // takes part in choosing the initial alternative.
                                                                    if (fxCluster.CAN && xtSystemManager.IsGatewayRoutingCanTxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName) || fxCluster.FlexRay && xtSystemManager.IsGatewayRoutingFlexrayTxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.MultiplexerPdu.ShortName))
                                                                    { 
                                                                        continue;
                                                                    }
                                                                    // Same search as on the receive side, using the Tx
                                                                    // skip predicates; an empty or fully skipped signal
                                                                    // list drops the PDU.
                                                                    bool someSignalIsNotSkipped = false;
                                                                    foreach (ISignalInstance fxSignalInstance in fxSignalInstances)
                                                                    {
                                                                        if (fxSignalInstance.Hidden) { continue; }
                                                                        ISignal fxSignal = fxSignalInstance.Signal;
                                                                        if (fxSignal == null) { continue; }
                                                                        if (fxCluster.CAN && xtSystemManager.IsGatewayRoutingCanTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName, fxSignal.ShortName))
                                                                        {
                                                                            continue;  // skip this signal
                                                                        }
                                                                        if (fxCluster.CAN && xtSystemManager.IsGatewayRoutingCanTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                                        {
                                                                            continue;  // skip this signal
                                                                        }
                                                                        if (fxCluster.FlexRay && xtSystemManager.IsGatewayRoutingFlexrayTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.ShortName, fxSignal.ShortName))
                                                                        {
                                                                            continue;  // skip this signal
                                                                        }
                                                                        if (fxCluster.FlexRay && xtSystemManager.IsGatewayRoutingFlexrayTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                                        {
                                                                            continue;  // skip this signal
                                                                        }
                                                                        someSignalIsNotSkipped = true; break; 
                                                                    }
                                                                    if (!someSignalIsNotSkipped) { continue; }  // skip this PDU
                                                                }
                                                                // Port creation and registration match the receive
                                                                // side, with the Out direction.
                                                                IISignalIPdu arSignalIPdu = arSystemManager.GetISignalIPdu(fxPdu.ShortName, "");
                                                                if (arSignalIPdu != null)
                                                                {
                                                                    string arPduTriggeringName = "PT_" + arSignalIPdu.ShortName;
                                                                    IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(arPduTriggeringName);
                                                                    if (arPduTriggering != null)
                                                                    {
                                                                        string arPortName = "PP_" + arSignalIPdu.ShortName + "_Tx";
                                                                        IIPduPort arIPduPort = arCommunicationConnector.GetIPduPort(arPortName);
                                                                        if (arIPduPort == null)
                                                                        {
                                                                            arIPduPort = arCommunicationConnector.CreateIPduPort(arPortName, "", CommunicationDirection.Out);
                                                                            if (arIPduPort == null) { continue; }  // should not happen
                                                                            arIPduPort.RegisterEcu(arEcuInstance);
                                                                            arPduTriggering.AddIPduPort(arIPduPort);
                                                                            // As on the receive side, switched PDUs are
                                                                            // registered on their own triggering, since the
                                                                            // frame triggering references only the container.
                                                                            if (fxPdu.MultiplexerPdu != null)
                                                                            {
                                                                                arPduTriggering.RegisterEcu(arEcuInstance);
                                                                            }
                                                                            else
                                                                            {
                                                                                IPduTriggeringRefConditional arPduTriggeringRefConditional = arFrameTriggering.GetPduTriggeringRefConditional(arPduTriggering);
                                                                                if (arPduTriggeringRefConditional == null) { continue; }  // should not happen
                                                                                arPduTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                            }
                                                                        }
                                                                        // Bap and Other PDUs stop after the PDU port, since
                                                                        // they have no signal triggerings.
                                                                        if (fxPdu.PduType == PduType.Bap || fxPdu.PduType == PduType.Other) { continue; }

                                                                        if (fxCluster.CAN && xtSystemManager.IsGatewayRoutingCanTxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName))
                                                                        {
                                                                            continue;
                                                                        }
                                                                        if (fxCluster.FlexRay && xtSystemManager.IsGatewayRoutingFlexrayTxApplPdu(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.ShortName))
                                                                        {
                                                                            continue;
                                                                        }
                                                                        // The Tx Pnc checks decide whether I-PDU references
                                                                        // are created, with the same four-way rule as on the
                                                                        // receive side.
                                                                        if (!(fxCluster.CAN && xtSystemManager.IsPncCanTxPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName))
                                                                            && !(fxCluster.CAN && fxPdu.MultiplexerPdu != null && xtSystemManager.IsPncCanTxPduMx(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName))
                                                                            && !(fxCluster.FlexRay && xtSystemManager.IsPncFlexrayTxPdu(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName))
                                                                            && !(fxCluster.FlexRay && fxPdu.MultiplexerPdu != null && xtSystemManager.IsPncFlexrayTxPduMx(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName)))
                                                                        {
                                                                            createISignalIPduRefConditionals(arEcuInstance, fxCluster.ShortName, CommunicationDirection.Out, arSignalIPdu, arSystemManager);
                                                                        }

                                                                        Dictionary<ISignalGroup, List<ISignal>> fxSignalGroupSystemSignals = new Dictionary<ISignalGroup, List<ISignal>>();
                                                                        foreach (ISignalInstance fxSignalInstance in fxSignalInstances)
                                                                        {
                                                                            if (fxSignalInstance.Hidden) { continue; }
                                                                            ISignal fxSignal = fxSignalInstance.Signal;
                                                                            if (fxSignal == null) { continue; }
                                                                            // Multiplexor signals are again exempt from the skip
                                                                            // list, as on the receive side.
                                                                            if (fxCluster.CAN && !fxSignal.IsMultiplexorSignal && xtSystemManager.IsGatewayRoutingCanTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.ShortName, fxSignal.ShortName))
                                                                            {
                                                                                continue;  // skip this signal
                                                                            }
                                                                            if (fxCluster.CAN && !fxSignal.IsMultiplexorSignal && fxPdu.MultiplexerPdu != null && xtSystemManager.IsGatewayRoutingCanTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                                            {
                                                                                continue;  // skip this signal
                                                                            }
                                                                            if (fxCluster.FlexRay && !fxSignal.IsMultiplexorSignal && xtSystemManager.IsGatewayRoutingFlexrayTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.ShortName, fxSignal.ShortName))
                                                                            {
                                                                                continue;  // skip this signal
                                                                            }
                                                                            if (fxCluster.FlexRay && !fxSignal.IsMultiplexorSignal && fxPdu.MultiplexerPdu != null && xtSystemManager.IsGatewayRoutingFlexrayTxSkippedSignal(fxEcu.ShortName, fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPdu.MultiplexerPdu.ShortName, fxSignal.ShortName))
                                                                            {
                                                                                continue;  // skip this signal
                                                                            }
                                                                            // Port names use the "_Tx" suffix, so a connector
                                                                            // can hold both an Rx and a Tx port for the same
                                                                            // signal triggering.
                                                                            string arSignalTriggeringName = "ST_" + fxSignal.ShortName + "_o" + arSignalIPdu.ShortName;
                                                                            IISignalTriggering arSignalTriggering = arPhysicalChannel.GetISignalTriggering(arSignalTriggeringName);
                                                                            if (arSignalTriggering == null) { continue; }  // should not happen
                                                                            string arSignalPortName = "SP_" + fxSignal.ShortName + "_o" + arSignalIPdu.ShortName + "_Tx";
                                                                            IISignalPort arISignalPort = arCommunicationConnector.GetISignalPort(arSignalPortName);
                                                                            if (arISignalPort == null)
                                                                            {
                                                                                arISignalPort = arCommunicationConnector.CreateISignalPort(arSignalPortName, "", CommunicationDirection.Out);
                                                                                if (arISignalPort == null) { continue; }  // should not happen
                                                                                arISignalPort.RegisterEcu(arEcuInstance);
                                                                                arSignalTriggering.AddISignalPort(arISignalPort);
                                                                                IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                                                                                if (arISignalTriggeringRefConditional == null) { continue; }  // should not happen
                                                                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
                                                                            }
                                                                            foreach (IOrderedSignal fxOrderedSignal in fxSignal.OrderedSignals)
                                                                            {
                                                                                ISignalGroup fxSignalGroup = fxOrderedSignal.Parent;
                                                                                if (fxSignalGroup.Hidden) { continue; }
                                                                                if (!fxSignalGroupSystemSignals.ContainsKey(fxSignalGroup))
                                                                                {
                                                                                    fxSignalGroupSystemSignals.Add(fxSignalGroup, new List<ISignal>());
                                                                                }
                                                                                fxSignalGroupSystemSignals[fxSignalGroup].Add(fxSignal);
                                                                            }
                                                                        }
                                                                        // Incomplete groups on the sending side are warned
                                                                        // about and still get a port, because no
                                                                        // safety-group exemption applies here.
                                                                        foreach (KeyValuePair<ISignalGroup, List<ISignal>> fxSignalGroupSystemSignalsEntry in fxSignalGroupSystemSignals)
                                                                        {
                                                                            ISignalGroup fxSignalGroup = fxSignalGroupSystemSignalsEntry.Key;
                                                                            string systemSignalGroupName = getSignalGroupName(fxSignalGroup);
                                                                            ISystemSignalGroup arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(systemSignalGroupName);
                                                                            if (arSystemSignalGroup != null)
                                                                            {
                                                                                if (fxSignalGroupSystemSignalsEntry.Value.Count != arSystemSignalGroup.SystemSignals.Count)
                                                                                {
                                                                                    VConsole.WriteWarning("ECU {0} sends only {1:D} of {2:D} signals of signal group {3} via pdu {4}", fxEcu.ShortName, fxSignalGroupSystemSignalsEntry.Value.Count, arSystemSignalGroup.SystemSignals.Count, fxSignalGroup.ShortName, fxPdu.ShortName);
                                                                                }
                                                                                string arSignalTriggeringName = "ST_" + systemSignalGroupName + "_o" + arSignalIPdu.ShortName;
                                                                                IISignalTriggering arSignalTriggering = arPhysicalChannel.GetISignalTriggering(arSignalTriggeringName);
                                                                                if (arSignalTriggering != null)
                                                                                {
                                                                                    string arSignalPortName = "SP_" + systemSignalGroupName + "_o" + arSignalIPdu.ShortName + "_Tx";
                                                                                    IISignalPort arISignalPort = arCommunicationConnector.GetISignalPort(arSignalPortName);
                                                                                    if (arISignalPort == null)
                                                                                    {
                                                                                        arISignalPort = arCommunicationConnector.CreateISignalPort(arSignalPortName, "", CommunicationDirection.Out);
                                                                                        if (arISignalPort != null)
                                                                                        {
                                                                                            arISignalPort.RegisterEcu(arEcuInstance);
                                                                                            arSignalTriggering.AddISignalPort(arISignalPort);
                                                                                            IISignalTriggeringRefConditional arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arSignalTriggering);
                                                                                            if (arISignalTriggeringRefConditional != null)
                                                                                            {
                                                                                                arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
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
                                    }
                                }
                            }
                        }
                    }
                }
            }
            {
                // Numbers every ECU instance in the Model40 manager from 0 in enumeration order,
                // including instances that existed before this call, so earlier indexes are
                // replaced. For example, three instances get 0, 1 and 2.
                int ecuInstanceIndex = 0;
                foreach (IEcuInstance arEcuInstance in arSystemManager.EcuInstances)
                {
                    arEcuInstance.Index = ecuInstanceIndex++;
                }
            }
        }
    }
}
