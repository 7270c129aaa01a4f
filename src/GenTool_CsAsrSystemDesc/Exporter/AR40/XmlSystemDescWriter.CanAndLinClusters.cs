/*
 * Serializes the CAN and LIN cluster parts of a system description into AUTOSAR XML, one nested
 * element at a time, through the shared writer helpers of this partial class. Both methods walk
 * the model from the top down: cluster, then physical channels, then for each channel its
 * communication connectors, frame triggerings, signal triggerings and PDU triggerings, with LIN
 * adding schedule tables. Each model object is passed to setFilter before it is written, and after
 * each inner loop the enclosing owner is passed back, so the filter state shared across the class
 * follows the object being written. Every writeStartElementCR is paired with a writeEndElementCR,
 * and the flags ar40, ar41, ar42, ar00042 and ar00043 decide which optional children appear.
 */
using System;
using System.Collections.Generic;

using GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
    /// <summary>
    /// Writes AR System Description into a XML file compliant with the AUTOSAR schema 4.0.
    /// </summary>
    partial class XmlSystemDescWriter : XmlArWriter
    {
        /// <summary>
        /// Writes only the child content of a CAN cluster and opens no element of its own, so the
        /// caller must open the enclosing element before the call and close it afterwards. The
        /// start and end calls inside are balanced: each channel element and its four collection
        /// wrappers are closed before the next channel begins, and PHYSICAL-CHANNELS is closed
        /// before the protocol fields. Call order sets element order in the output, so moving a
        /// write call changes the document layout.
        /// </summary>
        private void writeAbstractCanClusterContent(IAbstractCanClusterContent canClusterContent)
        {
            // Baudrate is written before PHYSICAL-CHANNELS, and the protocol name, version and
            // speed come after it, so a cluster with no channels still gets an empty
            // PHYSICAL-CHANNELS wrapper between them.
            writeElementValue(BAUDRATE, canClusterContent.Baudrate);
            writeStartElementCR(PHYSICAL_CHANNELS);
            foreach (ICanPhysicalChannel canPhysicalChannel in canClusterContent.CanPhysicalChannels)
            {
                writeStartElementCR(CAN_PHYSICAL_CHANNEL);
                writeShortName(canPhysicalChannel.ShortName);
                writeLongName(canPhysicalChannel.LongName);
                writeDesc(canPhysicalChannel.Desc);

                // The COMM-CONNECTORS wrapper is opened without any check, so a channel with no
                // connector references still gets an empty element. The frame, signal and PDU port
                // lists below use a Count check instead and are left out when empty.
                writeStartElementCR(COMM_CONNECTORS);
                foreach (ICommunicationConnectorRefConditional commConnConditional
                    in canPhysicalChannel.CommunicationConnectorRefConditionals)
                {
                    // Each connector reference is handed to setFilter before its element is
                    // written. After the loop, the filter is set back to the cluster content's
                    // Parent, so the closing tag and the next section are written under the
                    // cluster's filter and not the last connector's.
                    setFilter(commConnConditional);
                    writeStartElementCR(COMMUNICATION_CONNECTOR_REF_CONDITIONAL);
                    writeCommunicationConnectorRef(commConnConditional.CommunicationConnector);
                    writeEndElementCR();
                }
                setFilter(canClusterContent.Parent);
                writeEndElementCR();

                writeStartElementCR(FRAME_TRIGGERINGS);
                foreach (ICanFrameTriggering canFrameTriggering in canPhysicalChannel.CanFrameTriggerings)
                {
                    // The frame triggering becomes the filter target for its whole element. The
                    // nested loops below switch to their own items and then restore this
                    // triggering before closing their wrapper.
                    setFilter(canFrameTriggering);
                    writeStartElementCR(CAN_FRAME_TRIGGERING);
                    writeShortName(canFrameTriggering.ShortName);
                    writeLongName(canFrameTriggering.LongName);
                    writeDesc(canFrameTriggering.Desc);

                    // AR4.0: conversion of rxMasks and txMasks
                    if (ar40)
                    {
                        // Under the ar40 flag the RX and TX masks go into special data. The
                        // ADMIN-DATA/SDGS pair is written only when at least one mask is non-null,
                        // and writeSDG_CanIf is called between the two opens and the two closes.
                        // For example, RxMask set and TxMask null still produces the block.
                        if (canFrameTriggering.RxMask != null || canFrameTriggering.TxMask != null)
                        {
                            writeStartElementCR(ADMIN_DATA);
                            writeStartElementCR(SDGS);
                            writeSDG_CanIf(canFrameTriggering);
                            writeEndElementCR();
                            writeEndElementCR();
                        }
                    }

                    // Unlike COMM-CONNECTORS, FRAME-PORT-REFS is skipped entirely when the
                    // triggering has no frame ports, so no empty wrapper appears.
                    if (canFrameTriggering.FramePorts.Count > 0)
                    {
                        writeStartElementCR(FRAME_PORT_REFS);
                        foreach (IFramePort framePort in canFrameTriggering.FramePorts)
                        {
                            setFilter(framePort);
                            writeFramePortRef(framePort);
                        }
                        // Restores the frame triggering as the filter target after the last port,
                        // so the closing tag and the frame reference below are not written under
                        // the last port's filter.
                        setFilter(canFrameTriggering);
                        writeEndElementCR();
                    }

                    writeFrameRef(canFrameTriggering.Frame);

                    // PDU-TRIGGERINGS inside a frame triggering holds only references, each
                    // wrapped in its own conditional element. Like the port list, it is left out
                    // when there are none. The channel-level PDU-TRIGGERINGS further down holds
                    // the full PDU triggering elements.
                    if (canFrameTriggering.PduTriggeringRefConditionals.Count > 0)
                    {
                        writeStartElementCR(PDU_TRIGGERINGS);
                        foreach (IPduTriggeringRefConditional pduTriggeringRefConditional
                            in canFrameTriggering.PduTriggeringRefConditionals)
                        {
                            setFilter(pduTriggeringRefConditional);
                            writeStartElementCR(PDU_TRIGGERING_REF_CONDITIONAL);
                            writePduTriggeringRef(pduTriggeringRefConditional.PduTriggering);
                            writeEndElementCR();
                        }
                        setFilter(canFrameTriggering);
                        writeEndElementCR();
                    }
                    // The addressing mode follows the PDU references and comes before every
                    // version-dependent field.
                    writeCanAddressingMode(canFrameTriggering.AddressingMode);

                    // IA AUTOSAR 4.1 extensions
                    if (this.ar41)
                    {
                        // CAN-FD-FRAME-SUPPORT depends on ar41 alone. With ar42 set and ar41
                        // clear, a triggering gets the receive and transmit behaviour elements
                        // below but no CAN-FD-FRAME-SUPPORT.
                        writeElementValue(CAN_FD_FRAME_SUPPORT, canFrameTriggering.CanFDFrameSupport);                        
                    }

                    // IA AUTOSAR 4.2 extensions
                    if (ar42 || ar00042 || ar00043)
                    {
                        // The receive and transmit behaviour elements are written only for ar42,
                        // ar00042 or ar00043, and sit between the CAN-FD flag and IDENTIFIER.
                        writeCanFrameRxBehavior(canFrameTriggering.CanFrameRxBehavior);

                        writeCanFrameTxBehavior(canFrameTriggering.CanFrameTxBehavior);
                    }

                    // IDENTIFIER is written for every flag combination, after the optional
                    // behaviour elements and before the optional masks.
                    writeElementValue(IDENTIFIER, canFrameTriggering.Identifier);                    

                    // IA AUTOSAR 4.1 extensions
                    if (this.ar41 || ar42 || ar00042 || ar00043)
                    {
                        // Here the masks are written as plain RX-MASK and TX-MASK elements instead
                        // of the ar40 special-data block near the top of the triggering. The two
                        // branches test different flags, so which form appears depends only on the
                        // flags set on this writer.
                        writeElementValue(RX_MASK, canFrameTriggering.RxMask);
                        writeElementValue(TX_MASK, canFrameTriggering.TxMask);
                    }

                    writeEndElementCR();
                }
                setFilter(canClusterContent.Parent);
                writeEndElementCR();

                writeStartElementCR(I_SIGNAL_TRIGGERINGS);
                foreach (IISignalTriggering iSignalTriggering in canPhysicalChannel.ISignalTriggerings)
                {
                    // Signal triggerings follow the same scheme as frame triggerings. The item is
                    // the filter target while its element is written, its signal ports switch the
                    // filter for each port, and the triggering is restored before the port wrapper
                    // closes.
                    setFilter(iSignalTriggering);
                    writeStartElementCR("I-SIGNAL-TRIGGERING");
                    writeShortName(iSignalTriggering.ShortName);
                    writeLongName(iSignalTriggering.LongName);
                    writeDesc(iSignalTriggering.Desc);

                    // The signal group reference comes before the port list and the signal
                    // reference comes after it, which fixes their positions inside the element.
                    writeISignalGroupRef(iSignalTriggering.ISignalGroup);

                    if (iSignalTriggering.ISignalPorts.Count > 0)
                    {
                        writeStartElementCR(I_SIGNAL_PORT_REFS);
                        foreach (IISignalPort iSignalPort in iSignalTriggering.ISignalPorts)
                        {
                            setFilter(iSignalPort);
                            writeISignalPortRef(iSignalPort);
                        }
                        setFilter(iSignalTriggering);
                        writeEndElementCR();
                    }
                    writeISignalRef(iSignalTriggering.ISignal);
                    writeEndElementCR();
                }
                // The channel-level wrapper is closed under the cluster's filter, as in the
                // connector and frame sections.
                setFilter(canClusterContent.Parent);
                writeEndElementCR();

                writeStartElementCR(PDU_TRIGGERINGS);
                foreach (IPduTriggering pduTrigging in canPhysicalChannel.PduTriggerings)
                {
                    // PDU triggerings whose IPdu is an IOvTpIPdu flagged IsInternal are skipped,
                    // with no element written and no change to the filter. Any other IPdu passes
                    // the test and is written, including one that is not an IOvTpIPdu or is null.
                    // For example, a channel with three triggerings, one of which carries an
                    // internal IOvTpIPdu, yields two PDU-TRIGGERING elements.
                    if (!(pduTrigging.IPdu is IOvTpIPdu) || !((IOvTpIPdu)pduTrigging.IPdu).IsInternal)
                    {
                        setFilter(pduTrigging);
                        writeStartElementCR("PDU-TRIGGERING");
                        writeShortName(pduTrigging.ShortName);
                        writeLongName(pduTrigging.LongName);
                        writeDesc(pduTrigging.Desc);

                        if (pduTrigging.IPduPorts.Count > 0)
                        {
                            writeStartElementCR(I_PDU_PORT_REFS);
                            foreach (IIPduPort iPduPort in pduTrigging.IPduPorts)
                            {
                                setFilter(iPduPort);
                                writeIPduPortRef(iPduPort);
                            }
                            setFilter(pduTrigging);
                            writeEndElementCR();
                        }

                        // The IPdu reference sits between the port list and the signal triggering
                        // references.
                        writeIPduRef(pduTrigging.IPdu);

                        // Only references to signal triggerings are written here, each in its own
                        // conditional element, and the wrapper is left out when the list is empty.
                        if (pduTrigging.ISignalTriggeringRefConditionals.Count > 0)
                        {
                            writeStartElementCR(I_SIGNAL_TRIGGERINGS);
                            foreach (IISignalTriggeringRefConditional iSignalTriggeringRefConditional 
                                in pduTrigging.ISignalTriggeringRefConditionals)
                            {
                                setFilter(iSignalTriggeringRefConditional);
                                writeStartElementCR(I_SIGNAL_TRIGGERING_REF_CONDITIONAL);
                                writeISignalTriggeringRef(iSignalTriggeringRefConditional.ISignalTriggering);
                                writeEndElementCR();
                            }
                            setFilter(pduTrigging);
                            writeEndElementCR();
                        }
                        writeEndElementCR();
                    }
                }
                // The PDU-TRIGGERINGS wrapper is closed even when every entry was skipped as
                // internal, which leaves an empty element.
                setFilter(canClusterContent.Parent);
                writeEndElementCR();

                // Closes CAN-PHYSICAL-CHANNEL, so the next iteration opens a fresh one.
                writeEndElementCR();
            }
            writeEndElementCR();

            // Protocol name and version are written through writeElementString and speed through
            // writeElementValue, after all channels are closed.
            writeElementString(PROTOCOL_NAME, canClusterContent.ProtocolName);
            writeElementString(PROTOCOL_VERSION, canClusterContent.ProtocolVersion);
            writeElementValue(SPEED, canClusterContent.Speed);

            // IA AUTOSAR 4.1 extensions
            if (this.ar41 || ar42 || ar00042 || ar00043)
            {                
                // CAN-FD-BAUDRATE uses the same wider flag set as the masks, not the ar41-only
                // test applied to CAN-FD-FRAME-SUPPORT, and it is the last child written.
                writeElementValue(CAN_FD_BAUDRATE, canClusterContent.CanFDBaudrate);
            }
        }
        /// <summary>
        /// Writes a complete LIN-CLUSTER element and opens and closes it itself, unlike the CAN
        /// method, which writes content only. Short name, long name and description come first,
        /// then optional special data, then one LIN-CLUSTER-CONDITIONAL per variant, each with its
        /// own baudrate, channels and protocol fields. The cluster object is the filter target that
        /// every inner loop restores. Schedule-table references use a two-argument setFilter call
        /// that pairs the cluster with the referenced object.
        /// </summary>
        private void writeLinCluster(ILinCluster linCluster)
        {
            writeStartElementCR("LIN-CLUSTER");
            writeShortName(linCluster.ShortName);
            writeLongName(linCluster.LongName);
            writeDesc(linCluster.Desc);

            // LIN: ADMIN DATA
            if (linCluster.ToolName != "" ||
                linCluster.ToolVersion != "" ||
                linCluster.Oem != null ||
                linCluster.BaudRate != null ||
                linCluster.J2602HeaderTolerance != null ||
                linCluster.J2602ResponseTolerance != null)
            {

                // ADMIN-DATA is written only when the tool name or tool version is not empty, or
                // when any of the OEM, baud rate and two J2602 tolerance properties is non-null.
                // The four SDG writers are then called in a fixed order inside a single SDGS
                // element, so a cluster with only a tool name still gets all four calls.
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                writeSDG_Tool(linCluster);
                writeSDG_Company(linCluster);
                writeSDG_Lin(linCluster);
                writeSDG_LinIf(linCluster);
                writeEndElementCR();
                writeEndElementCR();
            }

            // LIN-CLUSTER-VARIANTS is written even for an empty variant list. Each variant carries
            // its own baudrate, channels, protocol name, version and speed.
            writeStartElementCR(LIN_CLUSTER_VARIANTS);
            foreach (ILinClusterConditional linClusterConditional in linCluster.LinClusterVariants)
            {
                writeStartElementCR(LIN_CLUSTER_CONDITIONAL);
                writeElementValue(BAUDRATE, linClusterConditional.Baudrate);

                writeStartElementCR(PHYSICAL_CHANNELS);
                foreach (ILinPhysicalChannel linPhysicalChannel in linClusterConditional.LinPhysicalChannels)
                {
                    writeStartElementCR(LIN_PHYSICAL_CHANNEL);
                    writeShortName(linPhysicalChannel.ShortName);
                    writeLongName(linPhysicalChannel.LongName);
                    writeDesc(linPhysicalChannel.Desc);

                    // As in the CAN method, COMM-CONNECTORS is written even when a channel has no
                    // connector references.
                    writeStartElementCR(COMM_CONNECTORS);
                    foreach (ICommunicationConnectorRefConditional commConnectorRefCond
                        in linPhysicalChannel.CommunicationConnectorRefConditionals)
                    {
                        setFilter(commConnectorRefCond);
                        writeStartElementCR(COMMUNICATION_CONNECTOR_REF_CONDITIONAL);
                        writeCommunicationConnectorRef(commConnectorRefCond.CommunicationConnector);
                        writeEndElementCR();
                    }
                    // The filter is reset to the LIN cluster itself rather than to a Parent,
                    // because writeLinCluster receives the cluster directly.
                    setFilter(linCluster);
                    writeEndElementCR();

                    writeStartElementCR(FRAME_TRIGGERINGS);
                    foreach (ILinFrameTriggering linFrameTrigging in linPhysicalChannel.LinFrameTriggerings)
                    {
                        // Each LIN frame triggering is the filter target for its element. The port
                        // and PDU reference loops switch away from it and restore it before
                        // closing their wrappers, and both wrappers are left out when their list
                        // is empty.
                        setFilter(linFrameTrigging);
                        writeStartElementCR("LIN-FRAME-TRIGGERING");
                        writeShortName(linFrameTrigging.ShortName);
                        writeLongName(linFrameTrigging.LongName);
                        writeDesc(linFrameTrigging.Desc);

                        if (linFrameTrigging.FramePorts.Count > 0)
                        {
                            writeStartElementCR(FRAME_PORT_REFS);
                            foreach (IFramePort framePort in linFrameTrigging.FramePorts)
                            {
                                setFilter(framePort);
                                writeFramePortRef(framePort);
                            }
                            setFilter(linFrameTrigging);
                            writeEndElementCR();
                        }
                        writeFrameRef(linFrameTrigging.Frame);

                        if (linFrameTrigging.PduTriggeringRefConditionals.Count > 0)
                        {
                            writeStartElementCR(PDU_TRIGGERINGS);
                            foreach (IPduTriggeringRefConditional pduTriggeringRefConditional
                                in linFrameTrigging.PduTriggeringRefConditionals)
                            {
                                setFilter(pduTriggeringRefConditional);
                                writeStartElementCR(PDU_TRIGGERING_REF_CONDITIONAL);
                                writePduTriggeringRef(pduTriggeringRefConditional.PduTriggering);
                                writeEndElementCR();
                            }
                            setFilter(linFrameTrigging);
                            writeEndElementCR();
                        }
                        // IDENTIFIER and the checksum follow the PDU references. There are no
                        // version-dependent fields here, unlike in the CAN frame triggering.
                        writeElementValue(IDENTIFIER, linFrameTrigging.Identifier);

                        writeLinChecksum(linFrameTrigging.LinChecksum);
                        writeEndElementCR();
                    }
                    setFilter(linCluster);
                    writeEndElementCR();

                    writeStartElementCR(I_SIGNAL_TRIGGERINGS);
                    foreach (IISignalTriggering iSignalTriggering in linPhysicalChannel.ISignalTriggerings)
                    {
                        // Signal triggerings are written as in the CAN method, with the same
                        // per-port filtering and restore.
                        setFilter(iSignalTriggering);
                        writeStartElementCR("I-SIGNAL-TRIGGERING");
                        writeShortName(iSignalTriggering.ShortName);
                        writeLongName(iSignalTriggering.LongName);
                        writeDesc(iSignalTriggering.Desc);

                        writeISignalGroupRef(iSignalTriggering.ISignalGroup);

                        if (iSignalTriggering.ISignalPorts.Count > 0)
                        {
                            writeStartElementCR(I_SIGNAL_PORT_REFS);
                            foreach (IISignalPort iSignalPort in iSignalTriggering.ISignalPorts)
                            {
                                setFilter(iSignalPort);
                                writeISignalPortRef(iSignalPort);
                            }
                            setFilter(iSignalTriggering);
                            writeEndElementCR();
                        }
                        writeISignalRef(iSignalTriggering.ISignal);
                        writeEndElementCR();
                    }
                    setFilter(linCluster);
                    writeEndElementCR();

                    writeStartElementCR(PDU_TRIGGERINGS);
                    // Unlike on the CAN channel, LIN PDU triggerings are not tested for internal
                    // IOvTpIPdu values, so every entry in PduTriggerings produces a PDU-TRIGGERING
                    // element.
                    foreach (IPduTriggering pduTriggering in linPhysicalChannel.PduTriggerings)
                    {
                        setFilter(pduTriggering);
                        writeStartElementCR("PDU-TRIGGERING");
                        writeShortName(pduTriggering.ShortName);
                        writeLongName(pduTriggering.LongName);
                        writeDesc(pduTriggering.Desc);

                        if (pduTriggering.IPduPorts.Count > 0)
                        {
                            writeStartElementCR(I_PDU_PORT_REFS);
                            foreach (IIPduPort iPduPort in pduTriggering.IPduPorts)
                            {
                                setFilter(iPduPort);
                                writeIPduPortRef(iPduPort);
                            }
                            setFilter(pduTriggering);
                            writeEndElementCR();
                        }

                        writeIPduRef(pduTriggering.IPdu);

                        if (pduTriggering.ISignalTriggeringRefConditionals.Count > 0)
                        {
                            writeStartElementCR(I_SIGNAL_TRIGGERINGS);
                            foreach (IISignalTriggeringRefConditional iSignalTriggeringRefConditional
                                in pduTriggering.ISignalTriggeringRefConditionals)
                            {
                                setFilter(iSignalTriggeringRefConditional);
                                writeStartElementCR(I_SIGNAL_TRIGGERING_REF_CONDITIONAL);
                                writeISignalTriggeringRef(iSignalTriggeringRefConditional.ISignalTriggering);
                                writeEndElementCR();
                            }
                            setFilter(pduTriggering);
                            writeEndElementCR();
                        }
                        writeEndElementCR();
                    }
                    setFilter(linCluster);
                    writeEndElementCR();

                    // Schedule tables make no setFilter call of their own. The filter stays on the
                    // cluster while table names and entries are written, except around individual
                    // references.
                    writeStartElementCR(SCHEDULE_TABLES);
                    foreach (ILinScheduleTable linScheduleTable in linPhysicalChannel.LinScheduleTables)
                    {
                        // LIN-SCHEDULE-TABLE
                        writeStartElementCR("LIN-SCHEDULE-TABLE");
                        writeShortName(linScheduleTable.ShortName);
                        writeLongName(linScheduleTable.LongName);
                        writeDesc(linScheduleTable.Desc);
                        // LIN-SCHEDULE-TABLE, ADMIN DATA
                        if (linScheduleTable.SlaveData.Count != 0)
                        {
                            // The schedule table's ADMIN-DATA appears only when SlaveData has
                            // entries, and writeSDG_Slave is called between the two opens and the
                            // two closes.
                            writeStartElementCR(ADMIN_DATA);
                            writeStartElementCR(SDGS);

                            writeSDG_Slave(linScheduleTable);                            

                            writeEndElementCR();
                            writeEndElementCR();
                        }

                        // The run mode comes before TABLE-ENTRYS, which is written even for a
                        // table with no entries.
                        writeRunMode(linScheduleTable.RunMode);
                        writeStartElementCR(TABLE_ENTRYS);
                        foreach (IScheduleTableEntry scheduleTableEntry in linScheduleTable.TableEntrys)
                        {
                            // Entries are dispatched by type through an if/else chain tested in
                            // this order. An entry implementing more than one of these interfaces
                            // is written only as its first match, and an entry matching none
                            // produces no element. Every branch writes DELAY and POSITION-IN-TABLE
                            // first.
                            if (scheduleTableEntry is IApplicationEntry)
                            {
                                IApplicationEntry scheduleTableEntry2 = (IApplicationEntry)scheduleTableEntry;
                                writeStartElementCR(APPLICATION_ENTRY);
                                writeElementValue(DELAY, scheduleTableEntry2.Delay);
                                writeElementValue(POSITION_IN_TABLE, scheduleTableEntry2.PositionInTable);
                                if (scheduleTableEntry2.FrameTriggering != null)
                                {
                                    // A two-argument setFilter pairs the cluster with the
                                    // referenced frame triggering for this reference only, and the
                                    // single-argument call right after returns to the cluster
                                    // before the entry closes. A null FrameTriggering leaves the
                                    // filter untouched and writes no reference.
                                    setFilter(linCluster, scheduleTableEntry2.FrameTriggering);
                                    writeFrameTriggeringRef(scheduleTableEntry2.FrameTriggering);
                                    setFilter(linCluster);
                                }
                                writeEndElementCR();
                            }
                            else if (scheduleTableEntry is IAssignFrameID)
                            {
                                IAssignFrameID scheduleTableEntry2 = (IAssignFrameID)scheduleTableEntry;
                                writeStartElementCR(ASSIGN_FRAME_ID);
                                writeElementValue(DELAY, scheduleTableEntry2.Delay);
                                writeElementValue(POSITION_IN_TABLE, scheduleTableEntry2.PositionInTable);
                                if (scheduleTableEntry2.AssignedController != null)
                                {
                                    // Controller references are filtered against the controller's
                                    // Parent, not the controller itself, paired with the cluster.
                                    // The filter is set back to the cluster right afterwards,
                                    // before any further reference is written.
                                    setFilter(linCluster, scheduleTableEntry2.AssignedController.Parent);
                                    writeAssignedControllerRef(scheduleTableEntry2.AssignedController);
                                    setFilter(linCluster);
                                }
                                if (scheduleTableEntry2.AssignedFrameTriggering != null)
                                {
                                    setFilter(linCluster, scheduleTableEntry2.AssignedFrameTriggering);
                                    writeAssignedFrameTriggeringRef(scheduleTableEntry2.AssignedFrameTriggering);
                                    setFilter(linCluster);
                                }
                                writeEndElementCR();
                            }
                            else if (scheduleTableEntry is IAssignFrameIDRange)
                            {
                                IAssignFrameIDRange scheduleTableEntry2 = (IAssignFrameIDRange)scheduleTableEntry;
                                writeStartElementCR(ASSIGN_FRAME_ID_RANGE);
                                writeElementValue(DELAY, scheduleTableEntry2.Delay);
                                writeElementValue(POSITION_IN_TABLE, scheduleTableEntry2.PositionInTable);
                                if (scheduleTableEntry2.AssignedController != null)
                                {
                                    setFilter(linCluster, scheduleTableEntry2.AssignedController.Parent);
                                    writeAssignedControllerRef(scheduleTableEntry2.AssignedController);
                                    setFilter(linCluster);
                                }
                                writeStartElementCR(FRAME_PIDS);
                                // Each FramePIDs pair becomes one FRAME-PID, with the key as INDEX
                                // and the value as PID, in the enumeration order of FramePIDs. For
                                // example, pairs 0→5 and 1→6 followed by StartIndex 0 give two
                                // FRAME-PID elements and then START-INDEX 0. FRAME-PIDS is written
                                // even when the collection is empty.
                                foreach (KeyValuePair<long, long> keyValuePair in scheduleTableEntry2.FramePIDs)
                                {
                                    writeStartElementCR(FRAME_PID);
                                    writeElementValue(INDEX, keyValuePair.Key);
                                    writeElementValue(PID, keyValuePair.Value);
                                    writeEndElementCR();
                                }
                                writeEndElementCR();
                                writeElementValue(START_INDEX, scheduleTableEntry2.StartIndex);
                                writeEndElementCR();
                            }
                            else if (scheduleTableEntry is IAssignNAD)
                            {
                                IAssignNAD scheduleTableEntry2 = (IAssignNAD)scheduleTableEntry;
                                writeStartElementCR(ASSIGN_NAD);
                                writeElementValue(DELAY, scheduleTableEntry2.Delay);
                                writeElementValue(POSITION_IN_TABLE, scheduleTableEntry2.PositionInTable);
                                if (scheduleTableEntry2.AssignedController != null)
                                {
                                    setFilter(linCluster, scheduleTableEntry2.AssignedController.Parent);
                                    writeAssignedControllerRef(scheduleTableEntry2.AssignedController);
                                    setFilter(linCluster);
                                }
                                // NEW-NAD follows the optional controller reference.
                                writeElementValue(NEW_NAD, scheduleTableEntry2.NewNAD);
                                writeEndElementCR();
                            }
                            else if (scheduleTableEntry is IConditionalChangeNAD)
                            {
                                IConditionalChangeNAD scheduleTableEntry2 = (IConditionalChangeNAD)scheduleTableEntry;
                                writeStartElementCR(CONDITIONAL_CHANGE_NAD);
                                writeElementValue(DELAY, scheduleTableEntry2.Delay);
                                writeElementValue(POSITION_IN_TABLE, scheduleTableEntry2.PositionInTable);
                                if (scheduleTableEntry2.AssignedController != null)
                                {
                                    setFilter(linCluster, scheduleTableEntry2.AssignedController.Parent);
                                    writeAssignedControllerRef(scheduleTableEntry2.AssignedController);
                                    setFilter(linCluster);
                                }
                                // The five value fields are written in the fixed order BYTE, ID,
                                // INVERT, MASK, NEW-NAD, after the optional controller reference.
                                writeElementValue(BYTE, scheduleTableEntry2.Byte);
                                writeElementValue(ID, scheduleTableEntry2.ID);
                                writeElementValue(INVERT, scheduleTableEntry2.Invert);
                                writeElementValue(MASK, scheduleTableEntry2.Mask);
                                writeElementValue(NEW_NAD, scheduleTableEntry2.NewNAD);
                                writeEndElementCR();
                            }
                            else if (scheduleTableEntry is IDataDumpEntry)
                            {
                                IDataDumpEntry scheduleTableEntry2 = (IDataDumpEntry)scheduleTableEntry;
                                writeStartElementCR(DATA_DUMP_ENTRY);
                                writeElementValue(DELAY, scheduleTableEntry2.Delay);
                                writeElementValue(POSITION_IN_TABLE, scheduleTableEntry2.PositionInTable);
                                if (scheduleTableEntry2.AssignedController != null)
                                {
                                    setFilter(linCluster, scheduleTableEntry2.AssignedController.Parent);
                                    writeAssignedControllerRef(scheduleTableEntry2.AssignedController);
                                    setFilter(linCluster);
                                }
                                writeStartElementCR(BYTE_VALUES);
                                // Each long in ByteValues becomes one BYTE-VALUE, so three values
                                // give three elements and an empty list gives an empty BYTE-VALUES
                                // wrapper.
                                foreach (long num in scheduleTableEntry2.ByteValues)
                                    writeElementValue(BYTE_VALUE, num);
                                writeEndElementCR();
                                writeEndElementCR();
                            }
                            else if (scheduleTableEntry is IFreeFormat)
                            {
                                IFreeFormat scheduleTableEntry2 = (IFreeFormat)scheduleTableEntry;
                                // Unlike the data dump entry, FREE-FORMAT writes no controller
                                // reference and goes straight from the position to its byte
                                // values.
                                writeStartElementCR(FREE_FORMAT);
                                writeElementValue(DELAY, scheduleTableEntry2.Delay);
                                writeElementValue(POSITION_IN_TABLE, scheduleTableEntry2.PositionInTable);
                                writeStartElementCR(BYTE_VALUES);
                                foreach (long num in scheduleTableEntry2.ByteValues)
                                    writeElementValue(BYTE_VALUE, num);
                                writeEndElementCR();
                                writeEndElementCR();
                            }
                            else if (scheduleTableEntry is ISaveConfigurationEntry)
                            {
                                ISaveConfigurationEntry scheduleTableEntry2 = (ISaveConfigurationEntry)scheduleTableEntry;
                                writeStartElementCR(SAVE_CONFIGURATION_ENTRY);
                                writeElementValue(DELAY, scheduleTableEntry2.Delay);
                                writeElementValue(POSITION_IN_TABLE, scheduleTableEntry2.PositionInTable);
                                if (scheduleTableEntry2.AssignedController != null)
                                {
                                    setFilter(linCluster, scheduleTableEntry2.AssignedController.Parent);
                                    writeAssignedControllerRef(scheduleTableEntry2.AssignedController);
                                    setFilter(linCluster);
                                }
                                writeEndElementCR();
                            }
                            else if (scheduleTableEntry is IUnassignFrameID)
                            {
                                IUnassignFrameID scheduleTableEntry2 = (IUnassignFrameID)scheduleTableEntry;
                                writeStartElementCR(UNASSIGN_FRAME_ID);
                                writeElementValue(DELAY, scheduleTableEntry2.Delay);
                                writeElementValue(POSITION_IN_TABLE, scheduleTableEntry2.PositionInTable);
                                if (scheduleTableEntry2.AssignedController != null)
                                {
                                    setFilter(linCluster, scheduleTableEntry2.AssignedController.Parent);
                                    writeAssignedControllerRef(scheduleTableEntry2.AssignedController);
                                    setFilter(linCluster);
                                }
                                // The unassigned frame triggering reference is filtered like the
                                // assigned one in ASSIGN-FRAME-ID: it is paired with the cluster
                                // and the filter is reset afterwards.
                                if (scheduleTableEntry2.UnassignedFrameTriggering != null)
                                {
                                    setFilter(linCluster, scheduleTableEntry2.UnassignedFrameTriggering);
                                    writeUnassignedFrameTriggeringRef(scheduleTableEntry2.UnassignedFrameTriggering);
                                    setFilter(linCluster);
                                }
                                writeEndElementCR();
                            }
                        }
                        // Closes TABLE-ENTRYS and then LIN-SCHEDULE-TABLE.
                        writeEndElementCR();
                        writeEndElementCR();
                    }
                    // Closes SCHEDULE-TABLES and then the LIN-PHYSICAL-CHANNEL opened at the top
                    // of the channel loop.
                    writeEndElementCR();
                    writeEndElementCR();
                }
                // PHYSICAL-CHANNELS is closed before the variant's protocol name, version and
                // speed, which are read from the variant and not from the cluster.
                writeEndElementCR();
                writeElementString(PROTOCOL_NAME, linClusterConditional.ProtocolName);
                writeElementString(PROTOCOL_VERSION, linClusterConditional.ProtocolVersion);
                writeElementValue(SPEED, linClusterConditional.Speed);
                writeEndElementCR();
            }
            // Closes LIN-CLUSTER-VARIANTS and then LIN-CLUSTER itself.
            writeEndElementCR();
            writeEndElementCR();
        }
    }
}
