/*
 * Writes one FlexRay cluster from the model as nested XML. It walks the cluster, then each
 * physical channel, then that channel's triggerings, TP objects, PDU pools, connection controls
 * and ECUs, and ends with the cluster-wide protocol and timing values. Elements are closed by
 * writeEndElementCR calls in reverse order of opening, so the order of calls alone decides nesting
 * and child order in the output. Alongside the element writes, setFilter is moved to each model
 * object just before that object or its reference is written, and moved back to the enclosing
 * object before the enclosing wrapper closes. The flags ar31 and ar32 choose between alternative
 * element names and drop or include single fields.
 */
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Exporter
{
    internal partial class XmlSystemDescWriter : XmlArWriter
    {
        /// <summary>
        /// Writes the whole cluster element in one pass and returns nothing; all output goes
        /// through the inherited writer helpers. Children come in a fixed sequence: names, optional
        /// admin data, maximum frame length, the PHYSICAL-CHANNELS wrapper with all channel
        /// content, then the cluster-wide values. The closing call at the very end matches the
        /// FLEXRAY-CLUSTER start tag.
        /// </summary>
        private void writeFlexRayCluster(IFlexRayCluster flexRayCluster)
        {
            writeStartElementCR("FLEXRAY-CLUSTER");
            writeShortName(flexRayCluster.ShortName);
            writeLongName(flexRayCluster.LongName);
            writeDesc(flexRayCluster.Desc);
            // The ADMIN-DATA block is written only when there is tool or company data for it: a
            // non-empty ToolName or ToolVersion, or a non-null Oem. With both strings empty and
            // Oem null, the whole ADMIN-DATA/SDGS pair is skipped. If any one of the three is set,
            // both the tool and the company SDG writers run.
            if (flexRayCluster.ToolName != "" || flexRayCluster.ToolVersion != "" || flexRayCluster.Oem != null)
            {
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                writeSDG_Tool(flexRayCluster);
                writeSDG_Company(flexRayCluster);
                // Two closing calls: the first ends SDGS and the second ends ADMIN-DATA, in
                // reverse order of opening.
                writeEndElementCR();
                writeEndElementCR();
            }
            // MaxFrameLength sits between the admin data and the physical channels, so moving this
            // call changes the element order inside the cluster.
            writeMaxFrameLength(flexRayCluster.MaxFrameLength);
            // PHYSICAL-CHANNELS is always written; a cluster with no physical channels gets an
            // empty wrapper.
            writeStartElementCR(PHYSICAL_CHANNELS);
            foreach (IFlexRayPhysicalChannel flexRayPhysicalChannel in flexRayCluster.FlexRayPhysicalChannels)
            {
                // The filter is set to the channel before any of its content is written. Nested
                // loops move it to child objects, and each section sets it back to the channel
                // before closing its wrapper, so the channel's own closing tags are written under
                // the channel.
                setFilter(flexRayPhysicalChannel);
                writeStartElementCR("FLEXRAY-PHYSICAL-CHANNEL");
                writeShortName(flexRayPhysicalChannel.ShortName);
                writeLongName(flexRayPhysicalChannel.LongName);
                writeDesc(flexRayPhysicalChannel.Desc);
                {   // This section writes the XML for FlexRayFrameTriggerings.
                    // The frame triggerings wrapper is written even when the list is empty. The TP
                    // address, TP node, PDU pool, connection control and ECU wrappers further down
                    // differ: they are skipped entirely when their lists are empty.
                    writeStartElementCR(FRAME_TRIGGERINGSS);
                    foreach (IFlexRayFrameTriggering flexRayFrameTriggering in flexRayPhysicalChannel.FlexRayFrameTriggerings)
                    {
                        // The filter switches to each frame triggering before its start tag, so
                        // the tag and the names are written under that triggering.
                        setFilter(flexRayFrameTriggering);
                        writeStartElementCR(FLEXRAY_FRAME_TRIGGERING);
                        writeShortName(flexRayFrameTriggering.ShortName);
                        writeLongName(flexRayFrameTriggering.LongName);
                        writeDesc(flexRayFrameTriggering.Desc);
                        {
                            // FRAME-PORT-REFS appears only when the triggering has at least one
                            // frame port. With zero ports nothing is written, not even an empty
                            // wrapper.
                            if (flexRayFrameTriggering.FramePorts.Count > 0)
                            {
                                writeStartElementCR(FRAME_PORT_REFS);
                                foreach (IFramePort framePort in flexRayFrameTriggering.FramePorts)
                                {
                                    // Each port reference is written under its own filter. After
                                    // the loop the filter goes back to the triggering, so the
                                    // wrapper's end tag and the frame reference that follows are
                                    // not left under the last port.
                                    setFilter(framePort);
                                    writeFramePortRef(framePort);
                                }
                                setFilter(flexRayFrameTriggering);
                                writeEndElementCR();
                            }
                        }
                        // The frame reference goes between the port refs and the PDU triggering
                        // refs. It has no count or null check here, so any handling of a missing
                        // frame is left to writeFrameRef.
                        writeFrameRef(flexRayFrameTriggering.Frame);
                        {
                            if (flexRayFrameTriggering.IPduTriggerings.Count > 0)
                            {
                                writeStartElementCR(I_PDU_TRIGGERING_REFS);
                                foreach (IIPduTriggering iPduTriggering in flexRayFrameTriggering.IPduTriggerings)
                                {
                                    // The two-argument form pairs the frame triggering with each
                                    // referenced PDU triggering. The port loop above differs: it
                                    // passes only the port.
                                    setFilter(flexRayFrameTriggering, iPduTriggering);
                                    writeIPduTriggeringRef(iPduTriggering);
                                }
                                setFilter(flexRayFrameTriggering);
                                writeEndElementCR();
                            }
                        }
                        {   // This section writes the XML for FlexRayFrameTriggering - AbsolutelyScheduledTimings.
                            // ABSOLUTELY-SCHEDULED-TIMINGS is opened even when there are no
                            // timings. The loop makes no setFilter call, so every timing is
                            // written under the frame triggering's filter.
                            writeStartElementCR(ABSOLUTELY_SCHEDULED_TIMINGS);
                            foreach (IAbsolutelyScheduledTiming absolutelyScheduledTiming in flexRayFrameTriggering.AbsolutelyScheduledTimings)
                            {
                                writeStartElementCR(ABSOLUTELY_SCHEDULED_TIMING);
                                {
                                    // Each timing nests as COMMUNICATION-CYCLE containing
                                    // CYCLE-REPETITION, which holds the base cycle and the
                                    // repetition value. SLOT-ID follows at the timing level once
                                    // both of those are closed.
                                    writeStartElementCR(COMMUNICATION_CYCLE);
                                    {
                                        writeStartElementCR(CYCLE_REPETITION);
                                        // The base. prefix binds this call to the XmlArWriter
                                        // implementation of writeElementValue, bypassing any
                                        // same-signature method declared in this class.
                                        base.writeElementValue(BASE_CYCLE, absolutelyScheduledTiming.BaseCycle);
                                        writeCycleRepetition(absolutelyScheduledTiming.CycleRepetition);
                                        writeEndElementCR();
                                    }
                                    writeEndElementCR();
                                }
                                base.writeElementValue(SLOT_ID, absolutelyScheduledTiming.SlotID);
                                writeEndElementCR();
                            }
                            writeEndElementCR();
                        }
                        // Closes the FLEXRAY-FRAME-TRIGGERING element opened at the start of this
                        // iteration.
                        writeEndElementCR();
                    }
                    // After the loop the filter still points at the last frame triggering, so it
                    // is reset to the channel before the wrapper closes. With no triggerings it
                    // was already the channel.
                    setFilter(flexRayPhysicalChannel);
                    writeEndElementCR();
                }
                {   // This section writes the XML for IPduTriggerings.
                    writeStartElementCR(I_PDU_TRIGGERINGS);
                    foreach (IIPduTriggering iPduTriggering in flexRayPhysicalChannel.IPduTriggerings)
                    {
                        // Each PDU triggering gets its own filter while its names, port refs and
                        // PDU ref are written.
                        setFilter(iPduTriggering);
                        writeStartElementCR("I-PDU-TRIGGERING");
                        writeShortName(iPduTriggering.ShortName);
                        writeLongName(iPduTriggering.LongName);
                        writeDesc(iPduTriggering.Desc);
                        {
                            // I-PDU-PORT-REFS appears only when there are ports. The filter
                            // returns to the PDU triggering before the wrapper closes, the same
                            // pattern used for frame ports.
                            if (iPduTriggering.IPduPorts.Count > 0)
                            {
                                writeStartElementCR(I_PDU_PORT_REFS);
                                foreach (IIPduPort iPduPort in iPduTriggering.IPduPorts)
                                {
                                    setFilter(iPduPort);
                                    writeIPduPortRef(iPduPort);
                                }
                                setFilter(iPduTriggering);
                                writeEndElementCR();
                            }
                        }
                        writeIPduRef(iPduTriggering.IPdu);
                        {
                            // Signal triggering refs use the two-argument filter form, pairing
                            // this PDU triggering with each signal triggering. The filter returns
                            // to the PDU triggering before the wrapper closes.
                            if (iPduTriggering.ISignalTriggerings.Count > 0)
                            {
                                writeStartElementCR(I_SIGNAL_TRIGGERING_REFS);
                                foreach (IISignalTriggering iSignalTriggering in iPduTriggering.ISignalTriggerings)
                                {
                                    setFilter(iPduTriggering, iSignalTriggering);
                                    writeISignalTriggeringRef(iSignalTriggering);
                                }
                                setFilter(iPduTriggering);
                                writeEndElementCR();
                            }
                        }
                        // The timing requirement is written only for a PDU that is an ISignalIPdu
                        // with at least one signal-to-PDU mapping. Any other PDU type produces no
                        // timing element, and so does a null IPdu, because the is test is false
                        // for null. An ISignalIPdu with zero mappings is skipped too.
                        if ((iPduTriggering.IPdu is ISignalIPdu) && ((iPduTriggering.IPdu as ISignalIPdu).ISignalToIPduMappings.Count > 0))
                        {
                            writeIPduTiming(TIMING_REQUIREMENT, iPduTriggering.TimingRequirement);
                        }
                        writeEndElementCR();
                    }
                    setFilter(flexRayPhysicalChannel);
                    writeEndElementCR();
                }
                {   // This section writes the XML for ISignalTriggerings.
                    // Like the frame and PDU triggering wrappers, the signal triggerings wrapper
                    // is written even when the channel lists none.
                    writeStartElementCR(I_SIGNAL_TRIGGERINGS);
                    foreach (IISignalTriggering iSignalTriggering in flexRayPhysicalChannel.ISignalTriggerings)
                    {
                        setFilter(iSignalTriggering);
                        writeStartElementCR("I-SIGNAL-TRIGGERING");
                        writeShortName(iSignalTriggering.ShortName);
                        writeLongName(iSignalTriggering.LongName);
                        writeDesc(iSignalTriggering.Desc);
                        {
                            // Signal port refs follow the same pattern: the wrapper is written
                            // only for a non-empty list, each port is filtered on its own, and the
                            // signal triggering filter is restored before the close.
                            if (iSignalTriggering.SignalPorts.Count > 0)
                            {
                                writeStartElementCR(I_SIGNAL_PORT_REFS);
                                foreach (ISignalPort signalPort in iSignalTriggering.SignalPorts)
                                {
                                    setFilter(signalPort);
                                    writeISignalPortRef(signalPort);
                                }
                                setFilter(iSignalTriggering);
                                writeEndElementCR();
                            }
                        }
                        // The signal reference follows the port refs; after it, the
                        // I-SIGNAL-TRIGGERING element is closed.
                        writeSignalRef(iSignalTriggering.ISignal);
                        writeEndElementCR();
                    }
                    setFilter(flexRayPhysicalChannel);
                    writeEndElementCR();
                }
                {   // This section writes the XML for TpAddresses.
                    // This is the first channel section guarded by a count: with an empty
                    // TpAddresss list no TP-ADDRESSS wrapper is written at all.
                    if (flexRayPhysicalChannel.TpAddresss.Count > 0)
                    {
                        writeStartElementCR(TP_ADDRESSS);
                        foreach (ITpAddress tpAddress in flexRayPhysicalChannel.TpAddresss)
                        {
                            setFilter(tpAddress);
                            writeStartElementCR("TP-ADDRESS");
                            writeShortName(tpAddress.ShortName);
                            writeLongName(tpAddress.LongName);
                            writeDesc(tpAddress.Desc);
                            // writeTpAddress receives the address value itself, which is written
                            // as a child of TP-ADDRESS after the names.
                            writeTpAddress(tpAddress.TpAddress);
                            writeEndElementCR();
                        }
                        setFilter(flexRayPhysicalChannel);
                        writeEndElementCR();
                    }
                }
                {   // This section writes the XML for TpChannels.
                    // A single TP-CHANNELS wrapper holds two kinds of children: all ISO TP
                    // connections first, then all TP channels. The wrapper is written even when
                    // both lists are empty.
                    writeStartElementCR(TP_CHANNELS);
                    foreach (IFlexRayIsoTpConnection flexRayIsoTpConnection in flexRayPhysicalChannel.FlexRayIsoTpConnections)
                    {
                        // An ISO TP connection writes no names of its own. It starts directly with
                        // its values and references, under its own filter.
                        setFilter(flexRayIsoTpConnection);
                        writeStartElementCR(FLEXRAY_ISO_TP_CONNECTION);
                        // The connection's children come in this order: bandwidth limitation,
                        // direct SDU ref, multicast ref, the receiver refs wrapper, reversed SDU
                        // ref, RX pool, connection control, transmitter and TX pool. Reordering
                        // these calls reorders the output.
                        writeElementValue(BANDWIDTH_LIMITATION, flexRayIsoTpConnection.BandwidthLimitation);
                        writeDirectTpSduRef(flexRayIsoTpConnection.DirectTpSdu);
                        writeMulticastRef(flexRayIsoTpConnection.Multicast);
                        // RECEIVER-REFS is opened even when there are no receivers. Each receiver
                        // ref is written under the connection-receiver filter pair, and the filter
                        // goes back to the connection before the wrapper closes.
                        writeStartElementCR(RECEIVER_REFS);
                        foreach (IFlexRayIsoTpNode receiver in flexRayIsoTpConnection.Receivers)
                        {
                            setFilter(flexRayIsoTpConnection, receiver);
                            writeReceiverRef(receiver);
                        }
                        setFilter(flexRayIsoTpConnection);
                        writeEndElementCR();
                        writeReversedTpSduRef(flexRayIsoTpConnection.ReversedTpSdu);
                        writeRxPduPoolRef(flexRayIsoTpConnection.RxPduPool);
                        writeTpConnectionControlRef(flexRayIsoTpConnection.TpConnectionControl);
                        writeTransmitterRef(flexRayIsoTpConnection.Transmitter);
                        writeTxPduPoolRef(flexRayIsoTpConnection.TxPduPool);
                        writeEndElementCR();
                    }
                    foreach (IFlexRayTpChannel flexRayTpChannel in flexRayPhysicalChannel.FlexRayTpChannels)
                    {
                        setFilter(flexRayTpChannel);
                        // The flags pick the start tag constant: FLEX_RAY_TP_CHANNEL under ar31
                        // and FLEXRAY_TP_CHANNEL under ar32.
                        if (ar31)
                        {
                            writeStartElementCR(FLEX_RAY_TP_CHANNEL);
                        }
                        if (ar32)
                        {
                            writeStartElementCR(FLEXRAY_TP_CHANNEL);
                        }
                        // Under ar32, a non-empty ShortName is carried as an S attribute of the
                        // channel element; no SHORT-NAME child is written for TP channels. The
                        // attribute is written right after the start tag, before any child
                        // element. An empty ShortName writes no attribute.
                        if (ar32 && (flexRayTpChannel.ShortName != ""))
                        {
                            writeStartAttribute("S");
                            writeString(flexRayTpChannel.ShortName);
                            writeEndAttribute();
                        }
                        // These values are written under either flag: AckType, extended
                        // addressing, maximum message length, minimum separation time, multicast
                        // segmentation, TIME-CS and transmit cancellation. The MAX-*, TIME-BUFFER,
                        // TIME-FR-IF and TIMEOUT-* values appear only under ar32, each at a fixed
                        // position among the others.
                        writeAckType(flexRayTpChannel.AckType);
                        writeElementValue(EXTENDED_ADDRESSING, flexRayTpChannel.ExtendedAddressing);
                        if (ar32)
                        {
                            writeElementValue(MAX_AR, flexRayTpChannel.MaxAr);
                        }
                        if (ar32)
                        {
                            writeElementValue(MAX_AS, flexRayTpChannel.MaxAs);
                        }
                        if (ar32)
                        {
                            writeElementValue(MAX_BS, flexRayTpChannel.MaxBs);
                        }
                        if (ar32)
                        {
                            writeElementValue(MAX_BUFFER_REQUEST, flexRayTpChannel.MaxBufferRequest);
                        }
                        if (ar32)
                        {
                            writeElementValue(MAX_FR_IF, flexRayTpChannel.MaxFrIf);
                        }
                        if (ar32)
                        {
                            writeElementValue(MAX_RETRIES, flexRayTpChannel.MaxRetries);
                        }
                        writeMaximumMessageLength(flexRayTpChannel.MaximumMessageLength);
                        writeElementValue(MINIMUM_SEPARATION_TIME, flexRayTpChannel.MinimumSeparationTime);
                        writeElementValue(MULTICAST_SEGMENTATION, flexRayTpChannel.MulticastSegmentation);
                        if (ar32)
                        {
                            writeElementValue(TIME_BUFFER, flexRayTpChannel.TimeBuffer);
                        }
                        {
                            // TIME-CS sits in a bare block with no flag test, so it is written in
                            // both variants, between TIME-BUFFER and TIME-FR-IF.
                            writeElementValue(TIME_CS, flexRayTpChannel.TimeCs);
                        }
                        if (ar32)
                        {
                            writeElementValue(TIME_FR_IF, flexRayTpChannel.TimeFrIf);
                        }
                        if (ar32)
                        {
                            writeElementValue(TIMEOUT_AR, flexRayTpChannel.TimeoutAr);
                        }
                        if (ar32)
                        {
                            writeElementValue(TIMEOUT_AS, flexRayTpChannel.TimeoutAs);
                        }
                        if (ar32)
                        {
                            writeElementValue(TIMEOUT_BS, flexRayTpChannel.TimeoutBs);
                        }
                        if (ar32)
                        {
                            writeElementValue(TIMEOUT_CR, flexRayTpChannel.TimeoutCr);
                        }
                        {   // This section writes the XML for TpConnections.
                            // TP-CONNECTIONS is always opened inside the channel, even without
                            // connections. It closes after the filter is reset to the TP channel.
                            writeStartElementCR(TP_CONNECTIONS);
                            foreach (IFlexRayTpConnection flexRayTpConnection in flexRayTpChannel.FlexRayTpConnections)
                            {
                                // Each connection's filter is set before its start tag. The ref
                                // blocks below move it away for a moment and always set it back to
                                // this connection.
                                setFilter(flexRayTpConnection);
                                writeStartElementCR(FLEX_RAY_TP_CONNECTION);
                                // Under ar31 the connection has no short name. Its S attribute is
                                // built from three colon-separated parts: the multicast addressing
                                // value, the source TP address and the target TP address. A null
                                // address leaves its part empty but keeps the colons, so with
                                // source 5 and target null the attribute ends in ':5:'.
                                if (ar31)
                                {
                                    writeStartAttribute("S");
                                    writeValue(flexRayTpConnection.MulticastAddressing);
                                    writeString(":");
                                    if (flexRayTpConnection.SourceTpAddress != null)
                                    {
                                        // The explicit cast unwraps the nullable address and is
                                        // reached only when the address holds a value.
                                        writeValue((long)flexRayTpConnection.SourceTpAddress);
                                    }
                                    writeString(":");
                                    if (flexRayTpConnection.TargetTpAddress != null)
                                    {
                                        writeValue((long)flexRayTpConnection.TargetTpAddress);
                                    }
                                    writeEndAttribute();
                                }
                                // Under ar32 the S attribute carries the short name instead, and
                                // it is written only when that name is non-empty.
                                if (ar32 && (flexRayTpConnection.ShortName != ""))
                                {
                                    writeStartAttribute("S");
                                    writeString(flexRayTpConnection.ShortName);
                                    writeEndAttribute();
                                }
                                writeDirectTpSduRef(flexRayTpConnection.DirectTpSdu);
                                // The flow control PDU ref is optional, and a null FlowControlPdu
                                // writes nothing. Otherwise the ref is written under the
                                // connection-PDU filter pair, and the filter then returns to the
                                // connection.
                                if (flexRayTpConnection.FlowControlPdu != null)
                                {
                                    setFilter(flexRayTpConnection, flexRayTpConnection.FlowControlPdu);
                                    writeFlowControlPduRef(flexRayTpConnection.FlowControlPdu);
                                    setFilter(flexRayTpConnection);
                                }
                                if (ar32)
                                {
                                    writeMulticastRef(flexRayTpConnection.Multicast);
                                }
                                writeReversedTpSduRef(flexRayTpConnection.ReversedTpSdu);
                                // Source and Target refs are filtered by the referenced node's
                                // Parent rather than by the connection, and each is skipped when
                                // null. Both blocks restore the connection filter so the refs that
                                // follow are not written under the node's parent.
                                if (flexRayTpConnection.Source != null)
                                {
                                    setFilter(flexRayTpConnection.Source.Parent);
                                    writeSourceRef(flexRayTpConnection.Source);
                                    setFilter(flexRayTpConnection);
                                }
                                if (flexRayTpConnection.Target != null)
                                {
                                    setFilter(flexRayTpConnection.Target.Parent);
                                    writeTargetRef(flexRayTpConnection.Target);
                                    setFilter(flexRayTpConnection);
                                }
                                // Under ar32, the source TP node and a TARGET-REFS list of target
                                // TP nodes follow. They use the same ref writers as Source and
                                // Target and make no filter change. TARGET-REFS is opened even
                                // when the list is empty.
                                if (ar32)
                                {
                                    writeSourceRef(flexRayTpConnection.SourceTpNode);
                                    writeStartElementCR(TARGET_REFS);
                                    foreach (IFlexRayTpNode targetTpNode in flexRayTpConnection.TargetTpNodes)
                                    {
                                        writeTargetRef(targetTpNode);
                                    }
                                    writeEndElementCR();
                                }
                                // TRANSMIT-PDU-REFS is always written. Of the two closing calls
                                // after the loop, the first ends this wrapper and the second ends
                                // the connection element.
                                writeStartElementCR(TRANSMIT_PDU_REFS);
                                foreach (INPdu transmitPdu in flexRayTpConnection.TransmitPdus)
                                {
                                    setFilter(flexRayTpConnection, transmitPdu);
                                    writeTransmitPduRef(transmitPdu);
                                }
                                setFilter(flexRayTpConnection);
                                writeEndElementCR();
                                writeEndElementCR();
                            }
                            setFilter(flexRayTpChannel);
                            writeEndElementCR();
                        }
                        // Transmit cancellation is the channel's last child, written after the TP
                        // connections wrapper closes.
                        writeElementValue(TRANSMIT_CANCELLATION, flexRayTpChannel.TransmitCancellation);
                        writeEndElementCR();
                    }
                    // Reset after both loops, because the last TP channel or ISO TP connection
                    // left its own filter in place.
                    setFilter(flexRayPhysicalChannel);
                    writeEndElementCR();
                }
                {   // This section writes the XML for TpNodes.
                    // TP-NODES appears when either node list has entries. FlexRay TP nodes are
                    // written before FlexRay ISO TP nodes, and the two loops have the same shape.
                    if (flexRayPhysicalChannel.FlexRayTpNodes.Count > 0 || flexRayPhysicalChannel.FlexRayIsoTpNodes.Count > 0)
                    {
                        writeStartElementCR(TP_NODES);
                        foreach (IFlexRayTpNode flexRayTpNode in flexRayPhysicalChannel.FlexRayTpNodes)
                        {
                            setFilter(flexRayTpNode);
                            writeStartElementCR("FLEXRAY-TP-NODE");
                            writeShortName(flexRayTpNode.ShortName);
                            writeLongName(flexRayTpNode.LongName);
                            writeDesc(flexRayTpNode.Desc);
                            // CONNECTOR-REFS is written even for a node with no connectors. Each
                            // connector ref is written under the node paired with the connector's
                            // Parent, then the node filter is restored.
                            writeStartElementCR(CONNECTOR_REFS);
                            foreach (ICommunicationConnector connector in flexRayTpNode.Connectors)
                            {
                                setFilter(flexRayTpNode, connector.Parent);
                                writeConnectorRef(connector);
                            }
                            setFilter(flexRayTpNode);
                            writeEndElementCR();
                            {
                                // The TP address ref follows the connector refs and is the node's
                                // last child.
                                writeTpAddressRef(flexRayTpNode.TpAddress);
                            }
                            writeEndElementCR();
                        }
                        foreach (IFlexRayIsoTpNode flexRayIsoTpNode in flexRayPhysicalChannel.FlexRayIsoTpNodes)
                        {
                            setFilter(flexRayIsoTpNode);
                            writeStartElementCR("FLEXRAY-ISO-TP-NODE");
                            writeShortName(flexRayIsoTpNode.ShortName);
                            writeLongName(flexRayIsoTpNode.LongName);
                            writeDesc(flexRayIsoTpNode.Desc);
                            writeStartElementCR(CONNECTOR_REFS);
                            foreach (ICommunicationConnector connector in flexRayIsoTpNode.Connectors)
                            {
                                setFilter(flexRayIsoTpNode, connector.Parent);
                                writeConnectorRef(connector);
                            }
                            setFilter(flexRayIsoTpNode);
                            writeEndElementCR();
                            {
                                writeTpAddressRef(flexRayIsoTpNode.TpAddress);
                            }
                            writeEndElementCR();
                        }
                        setFilter(flexRayPhysicalChannel);
                        writeEndElementCR();
                    }
                }
                // The channel name is written after the TP nodes and before the PDU pools, in the
                // middle of the channel's children and not next to its names at the top.
                writeChannelName(flexRayPhysicalChannel.ChannelName);
                {   // This section writes the XML for PduPools.
                    // PDU pools appear only when the channel has at least one. Each pool's
                    // N-PDU-REFS wrapper is written even if the pool holds no N-PDUs.
                    if (flexRayPhysicalChannel.FlexRayIsoTpPduPools.Count > 0)
                    {
                        writeStartElementCR(PDU_POOLS);
                        foreach (IFlexRayIsoTpPduPool flexRayIsoTpPduPool in flexRayPhysicalChannel.FlexRayIsoTpPduPools)
                        {
                            setFilter(flexRayIsoTpPduPool);
                            writeStartElementCR("FLEXRAY-ISO-TP-PDU-POOL");
                            writeShortName(flexRayIsoTpPduPool.ShortName);
                            writeLongName(flexRayIsoTpPduPool.LongName);
                            writeDesc(flexRayIsoTpPduPool.Desc);
                            writeStartElementCR(N_PDU_REFS);
                            foreach (INPdu nPdu in flexRayIsoTpPduPool.NPdus)
                            {
                                setFilter(flexRayIsoTpPduPool, nPdu);
                                writeNPduRef(nPdu);
                            }
                            setFilter(flexRayIsoTpPduPool);
                            writeEndElementCR();
                            writeEndElementCR();
                        }
                        setFilter(flexRayPhysicalChannel);
                        writeEndElementCR();
                    }
                }
                {   // This section writes the XML for TpConnectionControls.
                    // Connection controls are written only for a non-empty list. Unlike the TP
                    // channel above, a connection control writes every limit and timing value
                    // without any ar31 or ar32 test.
                    if (flexRayPhysicalChannel.FlexRayIsoTpConnectionControls.Count > 0)
                    {
                        writeStartElementCR(TP_CONNECTION_CONTROLS);
                        foreach (IFlexRayIsoTpConnectionControl flexRayIsoTpConnectionControl in flexRayPhysicalChannel.FlexRayIsoTpConnectionControls)
                        {
                            setFilter(flexRayIsoTpConnectionControl);
                            writeStartElementCR("FLEXRAY-ISO-TP-CONNECTION-CONTROL");
                            writeShortName(flexRayIsoTpConnectionControl.ShortName);
                            writeLongName(flexRayIsoTpConnectionControl.LongName);
                            writeDesc(flexRayIsoTpConnectionControl.Desc);
                            writeAckType(flexRayIsoTpConnectionControl.AckType);
                            writeElementValue(MAX_AR, flexRayIsoTpConnectionControl.MaxAr);
                            writeElementValue(MAX_AS, flexRayIsoTpConnectionControl.MaxAs);
                            writeElementValue(MAX_BUFFER_SIZE, flexRayIsoTpConnectionControl.MaxBufferSize);
                            writeElementValue(MAX_FC_WAIT, flexRayIsoTpConnectionControl.MaxFcWait);
                            writeElementValue(MAX_FR_IF, flexRayIsoTpConnectionControl.MaxFrIf);
                            writeElementValue(MAX_NUMBER_OF_NPDU_PER_CYCLE, flexRayIsoTpConnectionControl.MaxNumberOfNPduPerCycle);
                            writeElementValue(MAX_RETRIES, flexRayIsoTpConnectionControl.MaxRetries);
                            writeElementValue(SEPARATION_CYCLE_EXPONENT, flexRayIsoTpConnectionControl.SeparationCycleExponent);
                            writeElementValue(TIME_BR, flexRayIsoTpConnectionControl.TimeBr);
                            writeElementValue(TIME_BUFFER, flexRayIsoTpConnectionControl.TimeBuffer);
                            writeElementValue(TIME_FR_IF, flexRayIsoTpConnectionControl.TimeFrIf);
                            writeElementValue(TIMEOUT_AR, flexRayIsoTpConnectionControl.TimeoutAr);
                            writeElementValue(TIMEOUT_AS, flexRayIsoTpConnectionControl.TimeoutAs);
                            writeElementValue(TIMEOUT_BS, flexRayIsoTpConnectionControl.TimeoutBs);
                            writeElementValue(TIMEOUT_CR, flexRayIsoTpConnectionControl.TimeoutCr);
                            writeEndElementCR();
                        }
                        setFilter(flexRayPhysicalChannel);
                        writeEndElementCR();
                    }
                }
                {   // This section writes the XML for TpEcus.
                    // The TP ECU wrapper is written only for a non-empty list.
                    if (flexRayPhysicalChannel.FlexRayIsoTpEcus.Count > 0)
                    {
                        writeStartElementCR(TP_ECUSS);
                        foreach (IFlexRayIsoTpEcu flexRayIsoTpEcu in flexRayPhysicalChannel.FlexRayIsoTpEcus)
                        {
                            // Each ECU is written under its own filter. CYCLE-TIME-MAIN-FUNCTION
                            // and FULL-DUPLEX-ENABLED are written unconditionally on either side
                            // of the optional ECU instance ref, which is skipped when null and
                            // otherwise filtered under the ECU-instance pair.
                            setFilter(flexRayIsoTpEcu);
                            writeStartElementCR(FLEXRAY_ISO_TP_ECU);
                            writeElementValue(CYCLE_TIME_MAIN_FUNCTION, flexRayIsoTpEcu.CycleTimeMainFunction);
                            if (flexRayIsoTpEcu.EcuInstance != null)
                            {
                                setFilter(flexRayIsoTpEcu, flexRayIsoTpEcu.EcuInstance);
                                writeEcuInstanceRef(flexRayIsoTpEcu.EcuInstance);
                                setFilter(flexRayIsoTpEcu);
                            }
                            writeElementValue(FULL_DUPLEX_ENABLED, flexRayIsoTpEcu.FullDuplexEnabled);
                            writeEndElementCR();
                        }
                        setFilter(flexRayPhysicalChannel);
                        writeEndElementCR();
                    }
                }
                // Closes FLEXRAY-PHYSICAL-CHANNEL for this iteration.
                writeEndElementCR();
            }
            // The filter goes back to the cluster before PHYSICAL-CHANNELS closes. It stays there
            // for all remaining cluster-level values, which make no further setFilter calls.
            setFilter(flexRayCluster);
            writeEndElementCR();
            // Protocol name and version are written as strings and the remaining values through
            // writeElementValue. All of them are direct children of FLEXRAY-CLUSTER placed after
            // the channels.
            writeElementString(PROTOCOL_NAME, flexRayCluster.ProtocolName);
            writeElementString(PROTOCOL_VERSION, flexRayCluster.ProtocolVersion);
            writeElementValue(SPEED, flexRayCluster.Speed);
            writeElementValue(ACTION_POINT_OFFSET, flexRayCluster.ActionPointOffset);
            writeElementValue(BIT, flexRayCluster.Bit);
            writeElementValue(CAS_RX_LOW_MAX, flexRayCluster.CasRxLowMax);
            writeElementValue(CAS_RX_LOW_MIN, flexRayCluster.CasRxLowMin);
            writeElementValue(COLD_START_ATTEMPTS, flexRayCluster.ColdStartAttempts);
            writeElementValue(CYCLE, flexRayCluster.Cycle);
            writeElementValue(DYNAMIC_SLOT_IDLE_PHASE, flexRayCluster.DynamicSlotIdlePhase);
            writeElementValue(LISTEN_NOISE, flexRayCluster.ListenNoise);
            writeElementValue(MACRO_PER_CYCLE, flexRayCluster.MacroPerCycle);
            writeElementValue(MACROTICK_DURATION, flexRayCluster.MacrotickDuration);
            writeElementValue(MAX_INITIALISATION_ERROR, flexRayCluster.MaxInitialisationError);
            writeElementValue(MAX_WITHOUT_CLOCK_CORRECTION_FATAL, flexRayCluster.MaxWithoutClockCorrectionFatal);
            writeElementValue(MAX_WITHOUT_CLOCK_CORRECTION_PASSIVE, flexRayCluster.MaxWithoutClockCorrectionPassive);
            writeElementValue(MINISLOT_ACTION_POINT_OFFSET, flexRayCluster.MinislotActionPointOffset);
            writeElementValue(MINISLOT_DURATION, flexRayCluster.MinislotDuration);
            writeElementValue(NETWORK_IDLE_TIME, flexRayCluster.NetworkIdleTime);
            writeElementValue(NETWORK_MANAGEMENT_VECTOR_LENGTH, flexRayCluster.NetworkManagementVectorLength);
            // The NM data cycle and NM voting cycle are written only in the ar32 output.
            if (ar32)
            {
                writeElementValue(NM_DATA_CYCLE, flexRayCluster.NmDataCycle);
            }
            if (ar32)
            {
                writeElementValue(NM_VOTING_CYCLE, flexRayCluster.NmVotingCycle);
            }
            writeElementValue(NUMBER_OF_CYCLES, flexRayCluster.NumberOfCycles);
            writeElementValue(NUMBER_OF_MINISLOTS, flexRayCluster.NumberOfMinislots);
            writeElementValue(NUMBER_OF_STATIC_SLOTS, flexRayCluster.NumberOfStaticSlots);
            writeElementValue(OFFSET_CORRECTION_MAX, flexRayCluster.OffsetCorrectionMax);
            writeElementValue(OFFSET_CORRECTION_START, flexRayCluster.OffsetCorrectionStart);
            writeElementValue(PAYLOAD_LENGTH_STATIC, flexRayCluster.PayloadLengthStatic);
            writeElementValue(SAMPLE_CLOCK_PERIOD, flexRayCluster.SampleClockPeriod);
            writeElementValue(STATIC_SLOT_DURATION, flexRayCluster.StaticSlotDuration);
            writeElementValue(SYMBOL_WINDOW, flexRayCluster.SymbolWindow);
            // The sync limit uses a different element per flag: SYNC_NODE_MAX with SyncNodeMax
            // under ar31, and SYNC_FRAME_ID_COUNT_MAX with SyncFrameIDCountMax under ar32. Both
            // sit at the same position, before the transmission start sequence duration.
            if (ar31)
            {
                writeElementValue(SYNC_NODE_MAX, flexRayCluster.SyncNodeMax);
            }
            if (ar32)
            {
                writeElementValue(SYNC_FRAME_ID_COUNT_MAX, flexRayCluster.SyncFrameIDCountMax);
            }
            writeElementValue(TRANSMISSION_START_SEQUENCE_DURATION, flexRayCluster.TransmissionStartSequenceDuration);
            // The ar31 branch writes five wake-up symbol values: RX idle, RX low, RX window, TX
            // idle and TX low. The ar32 branch below also writes five wake-up values under other
            // element names, with TX active in place of TX low.
            if (ar31)
            {
                writeElementValue(WAKE_UP_SYMBOL_RX_IDLE, flexRayCluster.WakeUpSymbolRxIdle);
            }
            if (ar31)
            {
                writeElementValue(WAKE_UP_SYMBOL_RX_LOW, flexRayCluster.WakeUpSymbolRxLow);
            }
            if (ar31)
            {
                writeElementValue(WAKE_UP_SYMBOL_RX_WINDOW, flexRayCluster.WakeUpSymbolRxWindow);
            }
            if (ar31)
            {
                writeElementValue(WAKE_UP_SYMBOL_TX_IDLE, flexRayCluster.WakeUpSymbolTxIdle);
            }
            if (ar31)
            {
                writeElementValue(WAKE_UP_SYMBOL_TX_LOW, flexRayCluster.WakeUpSymbolTxLow);
            }
            if (ar32)
            {
                writeElementValue(WAKEUP_RX_IDLE, flexRayCluster.WakeupRxIdle);
            }
            if (ar32)
            {
                writeElementValue(WAKEUP_RX_LOW, flexRayCluster.WakeupRxLow);
            }
            if (ar32)
            {
                writeElementValue(WAKEUP_RX_WINDOW, flexRayCluster.WakeupRxWindow);
            }
            if (ar32)
            {
                writeElementValue(WAKEUP_TX_ACTIVE, flexRayCluster.WakeupTxActive);
            }
            if (ar32)
            {
                writeElementValue(WAKEUP_TX_IDLE, flexRayCluster.WakeupTxIdle);
            }
            // Closes FLEXRAY-CLUSTER, the first element opened in this method.
            writeEndElementCR();
        }
    }
}
