/*
 * Serializes system signals and signal groups, PNC mappings, and CAN and LIN clusters into nested
 * XML elements by walking the model tree depth first. Each element is opened with
 * writeStartElementCR and closed by a matching writeEndElementCR, so the nesting of calls mirrors
 * the nesting of the output. Before a model object is written, setFilter is called with it, or
 * with a parent and child pair for references. After each nested loop the filter is set back to
 * the enclosing object, so the next sibling write runs under the owner's filter again. Only
 * WriteSystemSignals is public; the PNC and cluster writers are private.
 */
using System;
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Exporter
{
    /// <summary>
    /// Extends an XmlArWriter as System-Description-Writer.
    /// </summary>
    internal partial class XmlSystemDescWriter : XmlArWriter
    {
        #region	SystemSignals

        /// <summary>
        /// Writes one ELEMENTS container holding every system signal followed by every signal
        /// group, so signals always come before groups. Both lists must be non-null because their
        /// Count is read unconditionally.
        /// </summary>
        public void WriteSystemSignals(string lineBreak,
                                       List<ISystemSignal> systemSignals,
                                       List<ISystemSignalGroup> systemSignalGroups)
        {
            // With two empty lists nothing is written at all: no empty ELEMENTS element appears,
            // and LineBreak keeps its previous value.
            if ((systemSignals.Count > 0) || (systemSignalGroups.Count > 0))
            {
                // The caller's line break is stored on the writer before any element is opened, so
                // it is in effect for every write in this method.
                this.LineBreak = lineBreak;
                this.writeStartElementCR(ELEMENTS);

                // Signals are written in list order, and nothing here checks for duplicates, so a
                // signal listed twice produces two SYSTEM-SIGNAL elements.
                foreach (ISystemSignal systemSignal in systemSignals)
                {
                    // The filter is switched per signal before its element opens, so every child
                    // of that signal is written under it.
                    this.setFilter(systemSignal);
                    this.writeStartElementCR("SYSTEM-SIGNAL");

                    this.writeShortName(systemSignal.ShortName);
                    this.writeLongName(systemSignal.LongName);
                    this.writeDesc(systemSignal.Desc);
                    this.writeDataTypeRef(systemSignal.DataType);
                    this.writeInitValueRef(systemSignal.InitValue);
                    this.writeLength(systemSignal.Length);

                    this.writeEndElementCR();
                }

                foreach (ISystemSignalGroup systemSignalGroup in systemSignalGroups)
                {
                    // Each group gets its own filter before its element opens, exactly like the
                    // signals above.
                    this.setFilter(systemSignalGroup);
                    this.writeStartElementCR("SYSTEM-SIGNAL-GROUP");

                    this.writeShortName(systemSignalGroup.ShortName);
                    this.writeLongName(systemSignalGroup.LongName);
                    this.writeDesc(systemSignalGroup.Desc);

                    // SYSTEM_SIGNAL_REFS is opened even when the group has no members, so the
                    // result is an empty reference list rather than a missing element.
                    this.writeStartElementCR(SYSTEM_SIGNAL_REFS);
                    // Members come from the group's own SystemSignals, not from the systemSignals
                    // argument, so a member need not appear in that list.
                    foreach (ISystemSignal systemSignal in systemSignalGroup.SystemSignals)
                    {
                        // Each reference is written under the (group, member) filter pair, so the
                        // filter sees both the referring group and the referenced signal.
                        this.setFilter(systemSignalGroup, systemSignal);
                        this.writeSystemSignalRef(systemSignal);
                    }
                    // Restores the group filter before closing the refs container; otherwise the
                    // closing tag and the group's end would run under the last member's filter
                    // pair.
                    this.setFilter(systemSignalGroup);
                    this.writeEndElementCR();

                    // Closes SYSTEM-SIGNAL-GROUP; the end just before it closed the refs
                    // container.
                    this.writeEndElementCR();
                }

                // The filter is reset before ELEMENTS closes, so the container's end is not
                // written under the last signal or group filter, and the writer leaves this method
                // in the reset state.
                this.resetFilter();
                this.writeEndElementCR();
            }
        }
        #endregion


        #region	PncMapping

        /// <summary>
        /// Writes a PncMapping.
        /// </summary>
        /// <param name="pncMapping">Specifies the PncMapping to write.</param>
        private void writePncMapping(IPncMapping pncMapping)
        {
            // No filter is set on entry, so the mapping's names, desc and admin data are written
            // under whatever filter the caller left active; the filter is set to the mapping only
            // after the group references.
            this.writeStartElementCR(PNC_MAPPING);

            this.writeShortName(pncMapping.ShortName);
            this.writeLongName(pncMapping.LongName);
            this.writeDesc(pncMapping.Desc);

            // Write the Admin-Data containing the preferred PNC Queing Delay
            // in case the pncMapping has PNC Requesters with QD
            if (pncMapping.PncRequesters.Count > 0)
            {
                // ADMIN_DATA and SDGS are opened here and closed right after
                // writeSDG_PncRequesters, which therefore writes inside SDGS.
                this.writeStartElementCR(ADMIN_DATA);
                this.writeStartElementCR(SDGS);
                this.writeSDG_PncRequesters(pncMapping);
                this.writeEndElementCR();
                this.writeEndElementCR();
            }

            // Write the references to the contained PNC Groups
            this.writeStartElementCR(PNC_GROUP_REFS);
            // PNC_GROUP_REFS is opened unconditionally, so a mapping with no PNC groups still
            // emits an empty container. Each group ref uses the (mapping, group) filter pair.
            foreach (IIPduGroup pncGroup in pncMapping.PncGroups)
            {
                this.setFilter(pncMapping, pncGroup);
                this.writePncGroupRef(pncGroup);
            }
            // Returns to the mapping filter alone before the container closes and before the PNC
            // identifier is written.
            this.setFilter(pncMapping);
            this.writeEndElementCR();

            // PNC_IDENTIFIER comes after the group refs; moving this call would change the child
            // element order of the mapping.
            this.writeElementValue(PNC_IDENTIFIER, pncMapping.PncIdentifier);

            this.writeEndElementCR();   // pncMapping
        }
        #endregion
        #region	CanCluster

        /// <summary>
        /// Writes one CAN-CLUSTER: names, optional admin data, max frame length, then all physical
        /// channels with their triggerings, TP addresses, TP channels and TP nodes, and finally the
        /// protocol, speed and network management values. No filter is set on entry; the cluster
        /// filter is applied only after the channels, so the trailing values run under it.
        /// </summary>
        private void writeCanCluster(ICanCluster canCluster)
        {
            this.writeStartElementCR("CAN-CLUSTER");   // canCluster
            this.writeShortName(canCluster.ShortName);
            this.writeLongName(canCluster.LongName);
            this.writeDesc(canCluster.Desc);
            // Admin data is written when any of the six tool, company or network management fields
            // is present. For example, with empty tool strings, no Oem and only NmMessageCount
            // set, the ADMIN_DATA and SDGS wrappers are still written and all three SDG helpers
            // are called inside them.
            if ((canCluster.ToolName != "") ||
                (canCluster.ToolVersion != "") ||
                (canCluster.Oem.HasValue) ||
                (canCluster.NmBaseAddress.HasValue) ||
                (canCluster.NmMessageCount.HasValue) ||
                (canCluster.NmMsgCycleTime.HasValue))
            {
                this.writeStartElementCR(ADMIN_DATA);
                this.writeStartElementCR(SDGS);
                this.writeSDG_Tool(canCluster);
                this.writeSDG_Company(canCluster);
                this.writeSDG_CanNm(canCluster);
                this.writeEndElementCR();
                this.writeEndElementCR();
            }

            // The max frame length sits between the admin data and the channels, and this call is
            // unconditional.
            this.writeMaxFrameLength(canCluster.MaxFrameLength);

            #region Write PhysicalChannels

            // PHYSICAL_CHANNELS is always opened, so a cluster without channels produces an empty
            // container.
            this.writeStartElementCR(PHYSICAL_CHANNELS);
            foreach (IPhysicalChannel physicalChannel in canCluster.PhysicalChannels)
            {
                // Each channel gets its own filter, and each nested section below restores it
                // after its loop, so the next section starts from the channel filter.
                this.setFilter(physicalChannel);
                this.writeStartElementCR("PHYSICAL-CHANNEL");    // physicalChannel
                this.writeShortName(physicalChannel.ShortName);
                this.writeLongName(physicalChannel.LongName);
                this.writeDesc(physicalChannel.Desc);

                #region Write CanFrameTriggerings

                // Frame triggerings are skipped entirely when the channel has none, so no empty
                // FRAME_TRIGGERINGSS container appears; the PDU, signal, TP address, TP channel
                // and TP node sections follow the same rule.
                if (0 < physicalChannel.CanFrameTriggerings.Count)
                {
                    this.writeStartElementCR(FRAME_TRIGGERINGSS);   // canFrameTriggerings
                    foreach (ICanFrameTriggering canFrameTriggering in physicalChannel.CanFrameTriggerings)
                    {
                        // The filter moves to the triggering, so its names, port refs and frame
                        // ref are written under it.
                        this.setFilter(canFrameTriggering);
                        this.writeStartElementCR(CAN_FRAME_TRIGGERING); // canFrameTriggering
                        this.writeShortName(canFrameTriggering.ShortName);
                        this.writeLongName(canFrameTriggering.LongName);
                        this.writeDesc(canFrameTriggering.Desc);

                        // Port refs are optional. Each port sets its own filter, and the
                        // triggering filter is restored before the refs container closes.
                        if (canFrameTriggering.FramePorts.Count > 0)
                        {
                            this.writeStartElementCR(FRAME_PORT_REFS);
                            foreach (IFramePort framePort in canFrameTriggering.FramePorts)
                            {
                                this.setFilter(framePort);
                                this.writeFramePortRef(framePort);
                            }
                            this.setFilter(canFrameTriggering);
                            this.writeEndElementCR();
                        }

                        // The frame ref comes after the port refs and before the PDU triggering
                        // refs. The filter here is the triggering's again because the port loop
                        // restored it.
                        this.writeFrameRef(canFrameTriggering.Frame);

                        // write the IPduTriggerings
                        if (canFrameTriggering.IPduTriggerings.Count > 0)
                        {
                            this.writeStartElementCR(I_PDU_TRIGGERING_REFS);
                            foreach (IIPduTriggering iPduTriggering in canFrameTriggering.IPduTriggerings)
                            {
                                // Unlike the port refs, each PDU triggering ref uses the (frame
                                // triggering, PDU triggering) pair.
                                this.setFilter(canFrameTriggering, iPduTriggering);
                                this.writeIPduTriggeringRef(iPduTriggering);
                            }
                            this.setFilter(canFrameTriggering);
                            this.writeEndElementCR();
                        }

                        // The addressing mode and identifier end the triggering's children in this
                        // order; both calls are unconditional.
                        this.writeCanAddressingMode(canFrameTriggering.AddressingMode);

                        this.writeElementValue(IDENTIFIER, canFrameTriggering.Identifier);

                        this.writeEndElementCR();
                    }
                    // After the last triggering the filter returns to the channel before
                    // FRAME_TRIGGERINGSS closes, so the next section's container opens under the
                    // channel.
                    this.setFilter(physicalChannel);
                    this.writeEndElementCR();
                }
                #endregion

                #region Write IPduTriggerings

                // Each channel-level PDU triggering writes its port refs, then the PDU ref, then
                // its signal triggering refs, mirroring the frame triggering layout.
                if (0 < physicalChannel.IPduTriggerings.Count)
                {
                    this.writeStartElementCR(I_PDU_TRIGGERINGS);    // iPduTriggerings
                    foreach (IIPduTriggering iPduTriggering in physicalChannel.IPduTriggerings)
                    {
                        this.setFilter(iPduTriggering);
                        this.writeStartElementCR("I-PDU-TRIGGERING"); // iPduTriggering
                        this.writeShortName(iPduTriggering.ShortName);
                        this.writeLongName(iPduTriggering.LongName);
                        this.writeDesc(iPduTriggering.Desc);

                        if (iPduTriggering.IPduPorts.Count > 0)
                        {
                            this.writeStartElementCR(I_PDU_PORT_REFS);
                            foreach (IIPduPort iPduPort in iPduTriggering.IPduPorts)
                            {
                                this.setFilter(iPduPort);
                                this.writeIPduPortRef(iPduPort);
                            }
                            this.setFilter(iPduTriggering);
                            this.writeEndElementCR();
                        }

                        this.writeIPduRef(iPduTriggering.IPdu);

                        // write the SignalTriggerings
                        if (iPduTriggering.ISignalTriggerings.Count > 0)
                        {
                            this.writeStartElementCR(I_SIGNAL_TRIGGERING_REFS);
                            foreach (IISignalTriggering iSignalTriggering in iPduTriggering.ISignalTriggerings)
                            {
                                // Signal triggering refs carry the (PDU triggering, signal
                                // triggering) pair, while the port refs above use the port alone.
                                this.setFilter(iPduTriggering, iSignalTriggering);
                                this.writeISignalTriggeringRef(iSignalTriggering);
                            }
                            this.setFilter(iPduTriggering);
                            this.writeEndElementCR();
                        }

                        this.writeEndElementCR();
                    }
                    this.setFilter(physicalChannel);
                    this.writeEndElementCR();
                }
                #endregion

                #region Write ISignalTriggerings

                // Each signal triggering lists its signal port refs and then the signal ref; there
                // are no nested triggering refs at this level.
                if (0 < physicalChannel.ISignalTriggerings.Count)
                {
                    this.writeStartElementCR(I_SIGNAL_TRIGGERINGS);    // iSignalTriggerings
                    foreach (IISignalTriggering iSignalTriggering in physicalChannel.ISignalTriggerings)
                    {
                        this.setFilter(iSignalTriggering);
                        this.writeStartElementCR("I-SIGNAL-TRIGGERING"); // iSignalTriggering
                        this.writeShortName(iSignalTriggering.ShortName);
                        this.writeLongName(iSignalTriggering.LongName);
                        this.writeDesc(iSignalTriggering.Desc);

                        if (iSignalTriggering.SignalPorts.Count > 0)
                        {
                            this.writeStartElementCR(I_SIGNAL_PORT_REFS);
                            foreach (ISignalPort signalPort in iSignalTriggering.SignalPorts)
                            {
                                this.setFilter(signalPort);
                                this.writeISignalPortRef(signalPort);
                            }
                            this.setFilter(iSignalTriggering);
                            this.writeEndElementCR();
                        }
                        this.writeSignalRef(iSignalTriggering.ISignal);

                        this.writeEndElementCR();
                    }
                    this.setFilter(physicalChannel);
                    this.writeEndElementCR();
                }

                #endregion

                #region Write TpAddressss

                // Each TP address writes its names and then its address value through
                // writeTpAddress.
                if (0 < physicalChannel.TpAddresss.Count)
                {
                    this.writeStartElementCR(TP_ADDRESSS);       // tpAddresss
                    foreach (ITpAddress tpAddress in physicalChannel.TpAddresss)
                    {
                        this.setFilter(tpAddress);
                        this.writeStartElementCR("TP-ADDRESS");               // tpAddress
                        this.writeShortName(tpAddress.ShortName);
                        this.writeLongName(tpAddress.LongName);
                        this.writeDesc(tpAddress.Desc);

                        this.writeTpAddress(tpAddress.TpAddress);

                        this.writeEndElementCR();
                    }
                    this.setFilter(physicalChannel);
                    this.writeEndElementCR();
                }

                #endregion

                #region Write TpChannels

                // TP connection channels get no short name child. Instead, an S attribute is
                // written whose content depends on ar31 and ar32.
                if (0 < physicalChannel.CanTpConnectionChannels.Count)
                {

                    this.writeStartElementCR(TP_CHANNELS);       // canTpConnectionChannels
                    foreach (ICanTpConnectionChannel canTpConnectionChannel in physicalChannel.CanTpConnectionChannels)
                    {
                        this.setFilter(canTpConnectionChannel);
                        this.writeStartElementCR(CAN_TP_CONNECTION_CHANNEL);     // canTpConnectionChannel

                        // With ar31 set, the attribute is built from the source TP address, a
                        // colon and the target TP address. A null side is left out but the colon
                        // stays, so two nulls give just ':' and a source alone gives the source
                        // value followed by ':'.
                        if (ar31)
                        {
                            this.writeStartAttribute("S");
                            if (canTpConnectionChannel.SourceTpAddress != null)
                                this.writeValue(canTpConnectionChannel.SourceTpAddress.Value);
                            this.writeString(":");
                            if (canTpConnectionChannel.TargetTpAddress != null)
                                this.writeValue(canTpConnectionChannel.TargetTpAddress.Value);
                            this.writeEndAttribute();
                        }

                        // With ar32 set, the attribute holds the short name instead, and it is
                        // left out when the short name is empty.
                        if ((ar32) && (canTpConnectionChannel.ShortName != ""))
                        {
                            this.writeStartAttribute("S");
                            this.writeString(canTpConnectionChannel.ShortName);
                            this.writeEndAttribute();
                        }

                        this.writeAddressingFormat(canTpConnectionChannel.AddressingFormat);
                        this.writeElementValue(BLOCK_SIZE, canTpConnectionChannel.BlockSize);
                        this.writeDataPduRef(canTpConnectionChannel.DataPdu);
                        this.writeFlowControlPduRef(canTpConnectionChannel.FlowControlPdu);
                        this.writeElementValue(MINIMUM_SEPARATION_TIME, canTpConnectionChannel.MinimumSeparationTime);
                        this.writeElementValue(MULTICAST_ADDRESSING, canTpConnectionChannel.MulticastAddressing);
                        if (ar32)
                            this.writeMulticastRef(canTpConnectionChannel.Multicast);
                        this.writeElementValue(PADDING_ACTIVATION, canTpConnectionChannel.PaddingActivation);

                        // Source and target refs are written under the filter of the referenced
                        // object's Parent, not the channel's. A null Source or Target skips both
                        // the ref and the filter change.
                        if (canTpConnectionChannel.Source != null)
                        {
                            this.setFilter(canTpConnectionChannel.Source.Parent);
                            this.writeSourceRef(canTpConnectionChannel.Source);
                        }
                        if (canTpConnectionChannel.Target != null)
                        {
                            this.setFilter(canTpConnectionChannel.Target.Parent);
                            this.writeTargetRef(canTpConnectionChannel.Target);
                        }
                        // Restores the channel's own filter after the possible switches to the
                        // source and target parents, so the ar32 refs and the TP SDU ref are not
                        // written under a parent's filter.
                        this.setFilter(canTpConnectionChannel);

                        // Only with ar32 set are the source TP node, TA type and target node refs
                        // written; TARGET_REFS is then written even when the list is empty.
                        if (ar32)
                        {
                            this.writeSourceRef(canTpConnectionChannel.SourceTpNode);
                            this.writeTaType(canTpConnectionChannel.TaType);

                            this.writeStartElementCR(TARGET_REFS);
                            foreach (ICanTpNode target in canTpConnectionChannel.TargetTpNodes)
                            {
                                // Each target node ref uses the (channel, node) pair, and the
                                // channel filter is restored before TARGET_REFS closes.
                                this.setFilter(canTpConnectionChannel, target);
                                this.writeTargetRef(target);
                            }
                            this.setFilter(canTpConnectionChannel);
                            this.writeEndElementCR();
                        }
                        // The TP SDU ref is the last child of each connection channel regardless
                        // of ar32.
                        this.writeTpSduRef(canTpConnectionChannel.TpSdu);

                        this.writeEndElementCR();
                    }
                    this.setFilter(physicalChannel);
                    this.writeEndElementCR();
                }

                #endregion


                #region Write TpNodes

                // Each TP node writes a CONNECTOR_REFS container that is present even with no
                // connectors, followed by the node's TP address ref.
                if (0 < physicalChannel.CanTpNodes.Count)
                {
                    this.writeStartElementCR(TP_NODES);    // tpNodes
                    foreach (ICanTpNode canTpNode in physicalChannel.CanTpNodes)
                    {
                        this.setFilter(canTpNode);
                        this.writeStartElementCR("CAN-TP-NODE");           // canTpNode
                        this.writeShortName(canTpNode.ShortName);
                        this.writeLongName(canTpNode.LongName);
                        this.writeDesc(canTpNode.Desc);

                        this.writeStartElementCR(CONNECTOR_REFS);        // connectors
                        foreach (ICommunicationConnector connector in canTpNode.Connectors)
                        {
                            // Connector refs pair the node with the connector's Parent rather than
                            // with the connector itself.
                            this.setFilter(canTpNode, connector.Parent);
                            this.writeConnectorRef(connector);
                        }
                        this.setFilter(canTpNode);
                        this.writeEndElementCR();

                        this.writeTpAddressRef(canTpNode.TpAddress);

                        this.writeEndElementCR();
                    }
                    this.setFilter(physicalChannel);
                    this.writeEndElementCR();
                }

                #endregion

                // Closes the PHYSICAL-CHANNEL opened at the top of this iteration.
                this.writeEndElementCR();
            }
            // Setting the cluster filter after the loop also covers a cluster with no channels. It
            // keeps the PHYSICAL_CHANNELS end and the trailing protocol and NM values under the
            // cluster rather than under the last channel.
            this.setFilter(canCluster);
            this.writeEndElementCR();
            #endregion

            // Protocol name and version, speed and the five NM ID and timing values follow the
            // channels in this fixed order before CAN-CLUSTER closes.
            this.writeElementString(PROTOCOL_NAME, canCluster.ProtocolName);
            this.writeElementString(PROTOCOL_VERSION, canCluster.ProtocolVersion);
            this.writeElementValue(SPEED, canCluster.Speed);
            this.writeElementValue(NM_LOWER_CAN_ID, canCluster.NmLowerCanID);
            this.writeElementValue(NM_REPEAT_MESSAGE_STATE_TIME, canCluster.NmRepeatMessageStateTime);
            this.writeElementValue(NM_TIMEOUT_TIME, canCluster.NmTimeoutTime);
            this.writeElementValue(NM_UPPER_CAN_ID, canCluster.NmUpperCanID);
            this.writeElementValue(NM_WAIT_BUS_SLEEP_TIME, canCluster.NmWaitBusSleepTime);

            this.writeEndElementCR();   // canCluster
        }
        #endregion

        #region	LinCluster

        /// <summary>
        /// Writes one LIN-CLUSTER in the same shape as the CAN writer, but with LIN frame
        /// triggerings that carry schedule timings, LIN TP channels and nodes, and a trailing list
        /// of schedule tables. Several containers that the CAN writer skips when empty are written
        /// here unconditionally.
        /// </summary>
        private void writeLinCluster(ILinCluster linCluster)
        {
            this.writeStartElementCR("LIN-CLUSTER");   // linCluster
            this.writeShortName(linCluster.ShortName);
            this.writeLongName(linCluster.LongName);
            this.writeDesc(linCluster.Desc);

            // Only tool name, tool version and Oem decide whether admin data is written. There is
            // no NM group, so only the tool and company SDG helpers run inside the wrappers.
            if ((linCluster.ToolName != "") ||
                (linCluster.ToolVersion != "") ||
                (linCluster.Oem.HasValue))
            {
                this.writeStartElementCR(ADMIN_DATA);
                this.writeStartElementCR(SDGS);
                this.writeSDG_Tool(linCluster);
                this.writeSDG_Company(linCluster);
                this.writeEndElementCR();
                this.writeEndElementCR();
            }

            this.writeMaxFrameLength(linCluster.MaxFrameLength);

            #region Write PhysicalChannels
            this.writeStartElementCR(PHYSICAL_CHANNELS);
            foreach (IPhysicalChannel physicalChannel in linCluster.PhysicalChannels)
            {
                // As in the CAN writer, each channel sets its own filter, and every section below
                // restores it afterward.
                this.setFilter(physicalChannel);
                this.writeStartElementCR("PHYSICAL-CHANNEL");    // physicalChannel
                this.writeShortName(physicalChannel.ShortName);
                this.writeLongName(physicalChannel.LongName);
                this.writeDesc(physicalChannel.Desc);

                #region Write LinFrameTriggerings

                // Unlike the CAN writer, FRAME_TRIGGERINGSS is opened without a count check, so a
                // channel with no LIN frame triggerings yields an empty container. The same holds
                // for the PDU and signal triggering containers further down.
                this.writeStartElementCR(FRAME_TRIGGERINGSS);   // linFrameTriggerings
                foreach (ILinFrameTriggering linFrameTriggering in physicalChannel.LinFrameTriggerings)
                {
                    this.setFilter(linFrameTriggering);
                    this.writeStartElementCR("LIN-FRAME-TRIGGERING"); // linFrameTriggering

                    this.writeShortName(linFrameTriggering.ShortName);
                    this.writeLongName(linFrameTriggering.LongName);
                    this.writeDesc(linFrameTriggering.Desc);

                    // Admin data for a frame triggering appears only when SlaveData has entries,
                    // and it is placed before the port refs.
                    if (linFrameTriggering.SlaveData.Count > 0)
                    {   // Special treatment: export AdminData in case of LIN ResponseError for Masters and Slaves
                        this.writeStartElementCR(ADMIN_DATA);
                        this.writeStartElementCR(SDGS);
                        this.writeSDG_Slave(linFrameTriggering);
                        this.writeEndElementCR();
                        this.writeEndElementCR();
                    }

                    if (linFrameTriggering.FramePorts.Count > 0)
                    {
                        this.writeStartElementCR(FRAME_PORT_REFS);
                        foreach (IFramePort framePort in linFrameTriggering.FramePorts)
                        {
                            this.setFilter(framePort);
                            this.writeFramePortRef(framePort);
                        }
                        this.setFilter(linFrameTriggering);
                        this.writeEndElementCR();
                    }

                    this.writeFrameRef(linFrameTriggering.Frame);

                    // write the IPduTriggerings
                    if (linFrameTriggering.IPduTriggerings.Count > 0)
                    {
                        this.writeStartElementCR(I_PDU_TRIGGERING_REFS);
                        foreach (IIPduTriggering iPduTriggering in linFrameTriggering.IPduTriggerings)
                        {
                            this.setFilter(linFrameTriggering, iPduTriggering);
                            this.writeIPduTriggeringRef(iPduTriggering);
                        }
                        this.setFilter(linFrameTriggering);
                        this.writeEndElementCR();
                    }

                    // The checksum type and identifier come before the timing elements; changing
                    // this order changes the element order inside LIN-FRAME-TRIGGERING.
                    this.writeLinChecksumType(linFrameTriggering.ChecksumType);
                    this.writeElementValue(IDENTIFIER, linFrameTriggering.Identifier);

                    // RELATIVELY_SCHEDULED_TIMINGS is opened once and stays open through all five
                    // timing loops below, so the assign, unassign, NAD and data timings are
                    // written inside it too. It is written even when there are no timings.
                    this.writeStartElementCR(RELATIVELY_SCHEDULED_TIMINGS);
                    // The timing loops set no filter per timing, so each timing's delay, position
                    // and schedule table ref are written under the frame triggering's filter.
                    foreach (IRelativelyScheduledTiming relativelyScheduledTiming in linFrameTriggering.RelativelyScheduledTimings)
                    {
                        this.writeStartElementCR(RELATIVELY_SCHEDULED_TIMING);          // relativelyScheduledTiming

                        this.writeElementValue(DELAY, relativelyScheduledTiming.Delay);
                        this.writeElementValue(POSITION_IN_TABLE, relativelyScheduledTiming.PositionInTable);
                        this.writeScheduleTableRef(relativelyScheduledTiming.ScheduleTable);

                        this.writeEndElementCR();                                       // relativelyScheduledTiming
                    }

                    foreach (IAssignFrameIdTiming assignFrameIdTiming in linFrameTriggering.AssignFrameIdTimings)
                    {
                        this.writeStartElementCR(ASSIGN_FRAME_ID_TIMING);               // assignFrameIdTiming

                        this.writeElementValue(DELAY, assignFrameIdTiming.Delay);
                        this.writeElementValue(POSITION_IN_TABLE, assignFrameIdTiming.PositionInTable);
                        this.writeScheduleTableRef(assignFrameIdTiming.ScheduleTable);
                        // A null AssignedController skips its ref. When one is present, its ref is
                        // written under the (triggering, controller parent) pair, and the
                        // triggering filter is restored right away.
                        if (assignFrameIdTiming.AssignedController != null)
                        {
                            this.setFilter(linFrameTriggering, assignFrameIdTiming.AssignedController.Parent);
                            this.writeAssignedControllerRef(assignFrameIdTiming.AssignedController);
                            this.setFilter(linFrameTriggering);
                        }
                        // The assigned frame triggering ref is written unconditionally under the
                        // (triggering, assigned triggering) pair, and then the triggering filter
                        // returns.
                        this.setFilter(linFrameTriggering, assignFrameIdTiming.AssignedFrameTriggering);
                        this.writeAssignedFrameTriggeringRef(assignFrameIdTiming.AssignedFrameTriggering);
                        this.setFilter(linFrameTriggering);

                        this.writeEndElementCR();                                       // assignFrameIdTiming
                    }

                    foreach (IUnassignFrameIdTiming unassignFrameIdTiming in linFrameTriggering.UnassignFrameIdTimings)
                    {
                        this.writeStartElementCR(UNASSIGN_FRAME_ID_TIMING);             // unassignFrameIdTiming

                        this.writeElementValue(DELAY, unassignFrameIdTiming.Delay);
                        this.writeElementValue(POSITION_IN_TABLE, unassignFrameIdTiming.PositionInTable);
                        this.writeScheduleTableRef(unassignFrameIdTiming.ScheduleTable);
                        // The controller is handled the same way as for assign timings, and the
                        // unassigned triggering ref follows unconditionally under its own pair.
                        if (unassignFrameIdTiming.AssignedController != null)
                        {
                            this.setFilter(linFrameTriggering, unassignFrameIdTiming.AssignedController.Parent);
                            this.writeAssignedControllerRef(unassignFrameIdTiming.AssignedController);
                            this.setFilter(linFrameTriggering);
                        }
                        this.setFilter(linFrameTriggering, unassignFrameIdTiming.UnassignedFrameTriggering);
                        this.writeUnassignedFrameTriggeringRef(unassignFrameIdTiming.UnassignedFrameTriggering);
                        this.setFilter(linFrameTriggering);

                        this.writeEndElementCR();                                       // unassignFrameIdTiming
                    }

                    // NAD timings begin with the same delay, table position and schedule table ref
                    // as the other timing kinds.
                    foreach (IAssignNadTiming assignNadTiming in linFrameTriggering.AssignNadTimings)
                    {
                        this.writeStartElementCR(ASSIGN_NAD_TIMING);             // assignNadTiming

                        this.writeElementValue(DELAY, assignNadTiming.Delay);
                        this.writeElementValue(POSITION_IN_TABLE, assignNadTiming.PositionInTable);
                        this.writeScheduleTableRef(assignNadTiming.ScheduleTable);
                        if (assignNadTiming.AssignedController != null)
                        {
                            this.setFilter(linFrameTriggering, assignNadTiming.AssignedController.Parent);
                            this.writeAssignedControllerRef(assignNadTiming.AssignedController);
                            this.setFilter(linFrameTriggering);
                        }
                        // NAD timings end with the new NAD value instead of a frame triggering
                        // ref.
                        this.writeElementValue(NEW_NAD, assignNadTiming.NewNad);

                        this.writeEndElementCR();                                       // assignNadTiming
                    }

                    foreach (IDataTiming dataTiming in linFrameTriggering.DataTimings)
                    {
                        this.writeStartElementCR(DATA_TIMING);                         // dataTiming

                        this.writeElementValue(DELAY, dataTiming.Delay);
                        this.writeElementValue(POSITION_IN_TABLE, dataTiming.PositionInTable);
                        this.writeScheduleTableRef(dataTiming.ScheduleTable);

                        // FREE_FORMAT wraps BYTE_VALUES, and each long in FreeFormat becomes one
                        // BYTE_VALUE child in list order. For example, three entries give three
                        // BYTE_VALUE elements, and an empty list gives empty wrappers.
                        this.writeStartElementCR(FREE_FORMAT);                          // freeFormat
                        this.writeStartElementCR(BYTE_VALUES);                          // byteValues
                        foreach (long byteValue in dataTiming.FreeFormat)
                        {
                            this.writeElementValue(BYTE_VALUE, byteValue);
                        }
                        this.writeEndElementCR();                                       // byteValues
                        this.writeEndElementCR();                                       // freeFormat

                        this.writeEndElementCR();                                       // dataTiming
                    }

                    // The first end closes the timings container opened before the timing loops;
                    // the second closes LIN-FRAME-TRIGGERING.
                    this.writeEndElementCR();
                    this.writeEndElementCR();
                }
                // Returns to the channel filter before FRAME_TRIGGERINGSS closes.
                this.setFilter(physicalChannel);
                this.writeEndElementCR();
                #endregion

                #region Write IPduTriggerings
                this.writeStartElementCR(I_PDU_TRIGGERINGS);    // iPduTriggerings
                foreach (IIPduTriggering iPduTriggering in physicalChannel.IPduTriggerings)
                {
                    this.setFilter(iPduTriggering);
                    this.writeStartElementCR("I-PDU-TRIGGERING"); // iPduTriggering
                    this.writeShortName(iPduTriggering.ShortName);
                    this.writeLongName(iPduTriggering.LongName);
                    this.writeDesc(iPduTriggering.Desc);

                    if (iPduTriggering.IPduPorts.Count > 0)
                    {
                        this.writeStartElementCR(I_PDU_PORT_REFS);
                        foreach (IIPduPort iPduPort in iPduTriggering.IPduPorts)
                        {
                            this.setFilter(iPduPort);
                            this.writeIPduPortRef(iPduPort);
                        }
                        this.setFilter(iPduTriggering);
                        this.writeEndElementCR();
                    }

                    this.writeIPduRef(iPduTriggering.IPdu);

                    // write the SignalTriggerings
                    if (iPduTriggering.ISignalTriggerings.Count > 0)
                    {
                        this.writeStartElementCR(I_SIGNAL_TRIGGERING_REFS);
                        foreach (IISignalTriggering iSignalTriggering in iPduTriggering.ISignalTriggerings)
                        {
                            this.setFilter(iPduTriggering, iSignalTriggering);
                            this.writeISignalTriggeringRef(iSignalTriggering);
                        }
                        this.setFilter(iPduTriggering);
                        this.writeEndElementCR();
                    }

                    // A timing requirement is written only when the PDU is a signal IPdu with at
                    // least one signal-to-PDU mapping. Any other PDU type, or a null IPdu, fails
                    // the type test and skips it.
                    if ((iPduTriggering.IPdu is ISignalIPdu) &&
                        ((iPduTriggering.IPdu as ISignalIPdu).ISignalToIPduMappings.Count > 0))
                    {
                        this.writeIPduTiming(TIMING_REQUIREMENT, iPduTriggering.TimingRequirement);
                    }

                    this.writeEndElementCR();
                }
                this.setFilter(physicalChannel);
                this.writeEndElementCR();
                #endregion

                #region Write ISignalTriggerings
                this.writeStartElementCR(I_SIGNAL_TRIGGERINGS);    // iSignalTriggerings
                foreach (IISignalTriggering iSignalTriggering in physicalChannel.ISignalTriggerings)
                {
                    this.setFilter(iSignalTriggering);
                    this.writeStartElementCR("I-SIGNAL-TRIGGERING"); // iSignalTriggering
                    this.writeShortName(iSignalTriggering.ShortName);
                    this.writeLongName(iSignalTriggering.LongName);
                    this.writeDesc(iSignalTriggering.Desc);

                    if (iSignalTriggering.SignalPorts.Count > 0)
                    {
                        this.writeStartElementCR(I_SIGNAL_PORT_REFS);
                        foreach (ISignalPort signalPort in iSignalTriggering.SignalPorts)
                        {
                            this.setFilter(signalPort);
                            this.writeISignalPortRef(signalPort);
                        }
                        this.setFilter(iSignalTriggering);
                        this.writeEndElementCR();
                    }
                    this.writeSignalRef(iSignalTriggering.ISignal);

                    this.writeEndElementCR();
                }
                this.setFilter(physicalChannel);
                this.writeEndElementCR();
                #endregion

                #region Write TpAddressss
                // TP addresses keep their count check here, so they are left out when empty, as in
                // the CAN writer.
                if (0 < physicalChannel.TpAddresss.Count)
                {
                    this.writeStartElementCR(TP_ADDRESSS);       // tpAddresss
                    foreach (ITpAddress tpAddress in physicalChannel.TpAddresss)
                    {
                        this.setFilter(tpAddress);
                        this.writeStartElementCR("TP-ADDRESS");               // tpAddress
                        this.writeShortName(tpAddress.ShortName);
                        this.writeLongName(tpAddress.LongName);
                        this.writeDesc(tpAddress.Desc);
                        this.writeTpAddress(tpAddress.TpAddress);

                        this.writeEndElementCR();
                    }
                    this.setFilter(physicalChannel);
                    this.writeEndElementCR();
                }
                #endregion

                #region Write TpChannels
                // LIN TP channels carry no names and no address attribute, only the optional ar32
                // short-name attribute; without ar32 the element has no S attribute at all.
                if (0 < physicalChannel.LinTpChannels.Count)
                {
                    this.writeStartElementCR(TP_CHANNELS);       // linTpChannels
                    foreach (ILinTpChannel linTpChannel in physicalChannel.LinTpChannels)
                    {
                        this.setFilter(linTpChannel);
                        this.writeStartElementCR(LIN_TP_CHANNEL);              // linTpChannel

                        if ((ar32) && (linTpChannel.ShortName != ""))
                        {
                            this.writeStartAttribute("S");
                            this.writeString(linTpChannel.ShortName);
                            this.writeEndAttribute();
                        }

                        // The child refs follow in a fixed order. Unlike the CAN connection
                        // channel, the multicast and source node refs are written regardless of
                        // ar32.
                        this.writeDataPduRef(linTpChannel.DataPdu);
                        this.writeElementValue(DROP_NOT_REQUESTED_NAD, linTpChannel.DropNotRequestedNad);
                        this.writeFlowControlRef(linTpChannel.FlowControlPdu);
                        this.writeLinTpNSduRef(linTpChannel.LinTpNSdu);
                        this.writeMulticastRef(linTpChannel.Multicast);
                        this.writeSourceRef(linTpChannel.SourceTpNode);
                        // TARGET_REFS is always opened, so a channel without target nodes has an
                        // empty container; each ref uses the (channel, node) pair.
                        this.writeStartElementCR(TARGET_REFS);  // targets
                        foreach (ILinTpNode target in linTpChannel.TargetTpNodes)
                        {
                            this.setFilter(linTpChannel, target);
                            this.writeTargetRef(target);
                        }
                        this.setFilter(linTpChannel);
                        this.writeEndElementCR();

                        this.writeEndElementCR();
                    }
                    this.setFilter(physicalChannel);
                    this.writeEndElementCR();
                }
                #endregion

                #region Write TpNodes
                // LIN TP nodes mirror the CAN TP nodes: connector refs paired with each
                // connector's Parent, then the TP address ref.
                if (0 < physicalChannel.LinTpNodes.Count)
                {
                    this.writeStartElementCR(TP_NODES);    // tpNodes
                    foreach (ILinTpNode linTpNode in physicalChannel.LinTpNodes)
                    {
                        this.setFilter(linTpNode);
                        this.writeStartElementCR("LIN-TP-NODE");           // linTpNode
                        this.writeShortName(linTpNode.ShortName);
                        this.writeLongName(linTpNode.LongName);
                        this.writeDesc(linTpNode.Desc);

                        this.writeStartElementCR(CONNECTOR_REFS);        // connectors
                        foreach (ICommunicationConnector connector in linTpNode.Connectors)
                        {
                            this.setFilter(linTpNode, connector.Parent);
                            this.writeConnectorRef(connector);
                        }
                        this.setFilter(linTpNode);
                        this.writeEndElementCR();

                        this.writeTpAddressRef(linTpNode.TpAddress);

                        this.writeEndElementCR();
                    }
                    this.setFilter(physicalChannel);
                    this.writeEndElementCR();
                }
                #endregion

                this.writeEndElementCR();
            }
            // The cluster filter is set after the channel loop, so the PHYSICAL_CHANNELS end, the
            // protocol values and the schedule tables are written under the cluster.
            this.setFilter(linCluster);
            this.writeEndElementCR();
            #endregion

            #region write ScheduleTables

            // Protocol name, version and speed come before SCHEDULE_TABLES within LIN-CLUSTER.
            this.writeElementString(PROTOCOL_NAME, linCluster.ProtocolName);
            this.writeElementString(PROTOCOL_VERSION, linCluster.ProtocolVersion);
            this.writeElementValue(SPEED, linCluster.Speed);

            // SCHEDULE_TABLES is always written. Each LIN-SCHEDULE-TABLE carries names, priority
            // and run mode and sets no filter, so all of them run under the cluster filter.
            this.writeStartElementCR(SCHEDULE_TABLES);
            foreach (ILinScheduleTable linScheduleTable in linCluster.LinScheduleTables)
            {
                this.writeStartElementCR("LIN-SCHEDULE-TABLE");
                this.writeShortName(linScheduleTable.ShortName);
                this.writeLongName(linScheduleTable.LongName);
                this.writeDesc(linScheduleTable.Desc);
                this.writeElementValue(PRIORITY, linScheduleTable.Priority);
                this.writeRunMode(linScheduleTable.RunMode);
                this.writeEndElementCR();
            }
            this.writeEndElementCR();
            #endregion

            this.writeEndElementCR();   // linCluster
        }
        #endregion
    }
}
