/*
 * Turns the transport-protocol configurations (J1939, LIN, FlexRay AR and FlexRay) and the CAN and
 * J1939 clusters of the Model40 interfaces into nested XML elements. Each method opens its root
 * element, writes the name, description and cluster reference, then writes one wrapper element per
 * child collection, with one nested element for each item. Every writeStartElementCR is matched by
 * a writeEndElementCR in the same method, so the order of these calls sets the nesting. Before an
 * item's element, setFilter is called with that item, or with the owner plus a referenced object.
 * After a loop, setFilter is called again with the owner before the wrapper closes.
 */
namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
    partial class XmlSystemDescWriter:XmlArWriter
    {

        /// <summary>
        /// Writes the sections in a fixed order: addresses, connections, then nodes. Each section
        /// is left out completely when its collection has no items, so no empty wrapper element is
        /// written.
        /// </summary>
        private void writeJ1939TpConfig(GenTool_CsAsrSystemDesc.Model40.IJ1939TpConfig j1939TpConfig)
        {
            writeStartElementCR("J-1939-TP-CONFIG");
            writeShortName(j1939TpConfig.ShortName);
            writeLongName(j1939TpConfig.LongName);
            writeDesc(j1939TpConfig.Desc);
            writeCommunicationClusterRef(j1939TpConfig.CommunicationCluster);

            // Testing the count before opening the wrapper is what keeps an empty TP_ADDRESSS
            // element out of the output.
            if (j1939TpConfig.TpAddresss.Count > 0)
            {
                writeStartElementCR(TP_ADDRESSS);
                foreach (GenTool_CsAsrSystemDesc.Model40.ITpAddress tpAddress in j1939TpConfig.TpAddresss)
                {
                    // setFilter is called with each address before its TP-ADDRESS element opens.
                    // The call with the config after the loop ensures the wrapper's end tag, and
                    // the sections that follow, are not written under the last address.
                    setFilter(tpAddress);
                    writeStartElementCR("TP-ADDRESS");
                    writeShortName(tpAddress.ShortName);
                    writeLongName(tpAddress.LongName);
                    writeDesc(tpAddress.Desc);
                    // The plain TpAddress value is wrapped as a nullable long to match
                    // writeTpAddress's parameter, so the argument passed here is never null.
                    writeTpAddress(new long?(tpAddress.TpAddress));
                    writeEndElementCR();
                }
                setFilter(j1939TpConfig);
                writeEndElementCR();
            }

            if (j1939TpConfig.J1939TpConnections.Count > 0)
            {
                writeStartElementCR(TP_CONNECTIONS);
                // Within each connection the children follow a fixed order: broadcast flag, data
                // and direct PDU refs, flow-control refs, receiver refs, the optional PG and SDU
                // sections, and finally the transmitter ref.
                foreach (GenTool_CsAsrSystemDesc.Model40.IJ1939TpConnection j1939TpConnection in j1939TpConfig.J1939TpConnections)
                {
                    setFilter(j1939TpConnection);

                    writeStartElementCR(J_1939_TP_CONNECTION);

                    writeElementValue(BROADCAST, j1939TpConnection.Broadcast);
                    writeDataPduRef(j1939TpConnection.DataPdu);
                    writeDirectPduRef(j1939TpConnection.DirectPdu);
                    // FLOW_CONTROL_PDU_REFS is opened whether or not FlowControlPdus has items, so
                    // a connection with none still gets an empty wrapper. TP_PGS and TP_SDU_REFS
                    // below are skipped when empty. No setFilter call is made per flow-control
                    // PDU, unlike the receiver and SDU loops.
                    writeStartElementCR(FLOW_CONTROL_PDU_REFS);
                    foreach (GenTool_CsAsrSystemDesc.Model40.INPdu nPdu in j1939TpConnection.FlowControlPdus)
                    {
                        writeFlowControlPduRef(nPdu);
                    }
                    writeEndElementCR();
                    writeStartElementCR(RECEIVER_REFS);
                    foreach (GenTool_CsAsrSystemDesc.Model40.IJ1939TpNode receiverNode in j1939TpConnection.Receivers)
                    {
                        setFilter(j1939TpConnection, receiverNode);
                        writeReceiverRef(receiverNode);
                    }
                    setFilter(j1939TpConnection);
                    writeEndElementCR();
                    // Each PG gets its own setFilter call and its own J_1939_TP_PG element holding
                    // the direct PDU ref, the PGN value and the SDU ref. After the loop the filter
                    // goes back to the connection, so the TP_SDU_REFS and transmitter ref that
                    // follow are written with the connection as context.
                    if (j1939TpConnection.J1939TpPgs.Count > 0)
                    {
                        writeStartElementCR(TP_PGS);
                        foreach (GenTool_CsAsrSystemDesc.Model40.IJ1939TpPg j1939TpPg in j1939TpConnection.J1939TpPgs)
                        {
                            setFilter(j1939TpPg);
                            writeStartElementCR(J_1939_TP_PG);
                            writeDirectPduRef(j1939TpPg.DirectPdu);
                            writeElementValue(PGN, j1939TpPg.PGN);
                            writeTpSduRef(j1939TpPg.TpSdu);
                            writeEndElementCR();
                        }
                        setFilter(j1939TpConnection);
                        writeEndElementCR();
                    }

                    if (j1939TpConnection.TpSdus.Count > 0)
                    {
                        writeStartElementCR(TP_SDU_REFS);
                        foreach (GenTool_CsAsrSystemDesc.Model40.IIPdu tpSdu in j1939TpConnection.TpSdus)
                        {
                            // The (connection, SDU) pair is passed for each reference. This
                            // matches the receiver loop and differs from the PG loop, which passes
                            // only the PG.
                            setFilter(j1939TpConnection, tpSdu);
                            writeTpSduRef(tpSdu);
                        }
                        setFilter(j1939TpConnection);
                        writeEndElementCR();
                    }
                    // The transmitter ref comes after the optional PG and SDU sections, so it
                    // always ends the connection element regardless of which sections were
                    // emitted.
                    writeTransmitterRef(j1939TpConnection.Transmitter);
                    writeEndElementCR();
                }
                setFilter(j1939TpConfig);
                writeEndElementCR();
            }

            if (j1939TpConfig.J1939TpNodes.Count > 0)
            {
                writeStartElementCR(TP_NODES);
                foreach (GenTool_CsAsrSystemDesc.Model40.IJ1939TpNode j1939TpNode in j1939TpConfig.J1939TpNodes)
                {
                    setFilter(j1939TpNode);

                    writeStartElementCR("J-1939-TP-NODE");
                    writeShortName(j1939TpNode.ShortName);
                    writeLongName(j1939TpNode.LongName);
                    writeDesc(j1939TpNode.Desc);
                    // The connector ref is written only when a connector is set. The check also
                    // guards the Connector.Parent access passed to setFilter. Afterwards the
                    // filter is reset to the node, so the TP address ref below is written with the
                    // node alone.
                    if (j1939TpNode.Connector != null)
                    {
                        setFilter(j1939TpNode, j1939TpNode.Connector.Parent);
                        writeConnectorRef(j1939TpNode.Connector);
                        setFilter(j1939TpNode);
                    }
                    writeTpAddressRef(j1939TpNode.TpAddress);

                    writeEndElementCR();
                }
                setFilter(j1939TpConfig);
                writeEndElementCR();
            }
            writeEndElementCR();
        }


        /// <summary>
        /// Has the same address, connection and node structure as the J1939 writer. The
        /// connections, however, carry a short-name attribute and data, flow-control, N-SDU and
        /// multicast refs instead of PGs and SDU lists.
        /// </summary>
        private void writeLinTpConfig(GenTool_CsAsrSystemDesc.Model40.ILinTpConfig linTpConfig)
        {
            writeStartElementCR("LIN-TP-CONFIG");
            writeShortName(linTpConfig.ShortName);
            writeLongName(linTpConfig.LongName);
            writeDesc(linTpConfig.Desc);
            writeCommunicationClusterRef(linTpConfig.CommunicationCluster);

            if (linTpConfig.TpAddresss.Count > 0)
            {
                writeStartElementCR(TP_ADDRESSS);
                foreach (GenTool_CsAsrSystemDesc.Model40.ITpAddress tpAddress in linTpConfig.TpAddresss)
                {
                    setFilter(tpAddress);
                    writeStartElementCR("TP-ADDRESS");
                    writeShortName(tpAddress.ShortName);
                    writeLongName(tpAddress.LongName);
                    writeDesc(tpAddress.Desc);
                    writeTpAddress(new long?(tpAddress.TpAddress));
                    writeEndElementCR();
                }
                setFilter(linTpConfig);
                writeEndElementCR();
            }

            if (linTpConfig.LinTpConnections.Count > 0)
            {
                writeStartElementCR(TP_CONNECTIONS);
                foreach (GenTool_CsAsrSystemDesc.Model40.ILinTpConnection linTpConnection in linTpConfig.LinTpConnections)
                {
                    // setFilter is called with the connection first, so that its attribute and
                    // children are written in the connection's context.
                    setFilter(linTpConnection);

                    writeStartElementCR(LIN_TP_CONNECTION);

                    // The short name goes into an attribute named S on LIN_TP_CONNECTION, written
                    // before any child element. This connection has no SHORT-NAME child element.
                    writeAttributeValue("S", linTpConnection.ShortName);

                    writeDataPduRef(linTpConnection.DataPdu);
                    writeFlowControlRef(linTpConnection.FlowControl);
                    writeLinTpNSduRef(linTpConnection.LinTpNSdu);
                    writeMulticastRef(linTpConnection.Multicast);
                    // RECEIVER_REFS is always opened, even if Receivers has no items, and each
                    // reference uses the (connection, receiver) pair as its filter.
                    writeStartElementCR(RECEIVER_REFS);
                    foreach (GenTool_CsAsrSystemDesc.Model40.ILinTpNode receiverNode in linTpConnection.Receivers)
                    {
                        setFilter(linTpConnection, receiverNode);
                        writeReceiverRef(receiverNode);
                    }
                    setFilter(linTpConnection);
                    writeEndElementCR();
                    writeTransmitterRef(linTpConnection.Transmitter);

                    writeEndElementCR();
                }
                setFilter(linTpConfig);
                writeEndElementCR();
            }

            // LIN nodes have at most one connector. As in the J1939 writer, the connector ref is
            // written only when the connector is non-null, and the node's TP address ref always
            // follows.
            if (linTpConfig.LinTpNodes.Count > 0)
            {
                writeStartElementCR(TP_NODES);
                foreach (GenTool_CsAsrSystemDesc.Model40.ILinTpNode linTpNode in linTpConfig.LinTpNodes)
                {
                    setFilter(linTpNode);


                    writeStartElementCR("LIN-TP-NODE");
                    writeShortName(linTpNode.ShortName);
                    writeLongName(linTpNode.LongName);
                    writeDesc(linTpNode.Desc);
                    if (linTpNode.Connector != null)
                    {
                        setFilter(linTpNode, linTpNode.Connector.Parent);
                        writeConnectorRef(linTpNode.Connector);
                        setFilter(linTpNode);
                    }
                    writeTpAddressRef(linTpNode.TpAddress);
                    writeEndElementCR();
                }
                setFilter(linTpConfig);
                writeEndElementCR();
            }
            writeEndElementCR();
        }


        /// <summary>
        /// Writes addresses, then channels, then nodes. Each channel holds its timing and limit
        /// parameters, optional N-PDU refs and nested connections, so the filter is restored at two
        /// levels: to the channel after connection loops, and to the config after the channel loop.
        /// </summary>
        private void writeFlexrayArTpConfig(GenTool_CsAsrSystemDesc.Model40.IFlexrayArTpConfig flexrayArTpConfig)
        {
            writeStartElementCR("FLEXRAY-AR-TP-CONFIG");
            writeShortName(flexrayArTpConfig.ShortName);
            writeLongName(flexrayArTpConfig.LongName);
            writeDesc(flexrayArTpConfig.Desc);
            writeCommunicationClusterRef(flexrayArTpConfig.CommunicationCluster);

            if (flexrayArTpConfig.TpAddresss.Count > 0)
            {
                writeStartElementCR(TP_ADDRESSS);
                foreach (GenTool_CsAsrSystemDesc.Model40.ITpAddress tpAddress in flexrayArTpConfig.TpAddresss)
                {
                    setFilter(tpAddress);
                    writeStartElementCR("TP-ADDRESS");
                    writeShortName(tpAddress.ShortName);
                    writeLongName(tpAddress.LongName);
                    writeDesc(tpAddress.Desc);
                    writeTpAddress(new long?(tpAddress.TpAddress));
                    writeEndElementCR();
                }
                setFilter(flexrayArTpConfig);
                writeEndElementCR();
            }

            if (flexrayArTpConfig.FlexrayArTpChannels.Count > 0)
            {
                writeStartElementCR(TP_CHANNELS);
                foreach (GenTool_CsAsrSystemDesc.Model40.IFlexrayArTpChannel flexrayArTpChannel in flexrayArTpConfig.FlexrayArTpChannels)
                {
                    // The channel is the filter context for every scalar parameter written below.
                    // Only the N-PDU and connection loops change it, and both restore it before
                    // continuing.
                    setFilter(flexrayArTpChannel);

                    writeStartElementCR(FLEXRAY_AR_TP_CHANNEL);

                    // The S attribute joins the short name and channel ID with a colon. For
                    // example, ShortName "Ch1" with ChannelID 3 gives "Ch1:3", and a null
                    // ChannelID gives "Ch1:". The colon is therefore always present, and the ID
                    // part may be empty.
                    writeAttributeValue("S", flexrayArTpChannel.ShortName + (flexrayArTpChannel.ChannelID!=null ? ":" + flexrayArTpChannel.ChannelID.Value.ToString() : ":" ));

                    // The parameters are written one element each, in the order listed here, and
                    // the N-PDU refs sit between MULTICAST_SEGMENTATION and the TIME_ values.
                    // Moving a call changes where that element appears inside the channel.
                    writeAckType(flexrayArTpChannel.AckType);
                    writeElementValue(EXTENDED_ADDRESSING, flexrayArTpChannel.ExtendedAddressing);
                    writeElementValue(MAX_AR, flexrayArTpChannel.MaxAr);
                    writeElementValue(MAX_AS, flexrayArTpChannel.MaxAs);
                    writeElementValue(MAX_BS, flexrayArTpChannel.MaxBs);
                    writeElementValue(MAX_FC_WAIT, flexrayArTpChannel.MaxFcWait);
                    writeElementValue(MAX_FR_IF, flexrayArTpChannel.MaxFrIf);
                    writeElementValue(MAX_RETRIES, flexrayArTpChannel.MaxRetries);
                    writeMaximumMessageLength(flexrayArTpChannel.MaximumMessageLength);
                    writeElementValue(MINIMUM_MULTICAST_SEPERATION_TIME, flexrayArTpChannel.MinimumMulticastSeparationTime);
                    writeElementValue(MINIMUM_SEPARATION_TIME, flexrayArTpChannel.MinimumSeparationTime);
                    writeElementValue(MULTICAST_SEGMENTATION, flexrayArTpChannel.MulticastSegmentation);

                    // N_PDU_REFS is written only when the channel has N-PDUs, and each reference
                    // uses the (channel, N-PDU) pair as its filter.
                    if (flexrayArTpChannel.NPdus.Count > 0)
                    {
                        writeStartElementCR(N_PDU_REFS);
                        foreach (GenTool_CsAsrSystemDesc.Model40.INPdu nPdu in flexrayArTpChannel.NPdus)
                        {
                            setFilter(flexrayArTpChannel, nPdu);
                            writeNPduRef(nPdu);
                        }
                        setFilter(flexrayArTpChannel);
                        writeEndElementCR();
                    }
                    // These timing and timeout values are written after the N-PDU refs and before
                    // the nested connections. TRANSMIT_CANCELLATION is deferred until after the
                    // connections.
                    writeElementValue(TIME_BR, flexrayArTpChannel.TimeBr);
                    writeElementValue(TIME_BUFFER, flexrayArTpChannel.TimeBuffer);
                    writeElementValue(TIME_CS, flexrayArTpChannel.TimeCs);
                    writeElementValue(TIME_FR_IF, flexrayArTpChannel.TimeFrIf);
                    writeElementValue(TIMEOUT_AR, flexrayArTpChannel.TimeoutAr);
                    writeElementValue(TIMEOUT_AS, flexrayArTpChannel.TimeoutAs);
                    writeElementValue(TIMEOUT_BS, flexrayArTpChannel.TimeoutBs);
                    writeElementValue(TIMEOUT_CR, flexrayArTpChannel.TimeoutCr);
                    if (flexrayArTpChannel.FlexrayArTpConnections.Count > 0)
                    {
                        writeStartElementCR(TP_CONNECTIONS);
                        foreach (GenTool_CsAsrSystemDesc.Model40.IFlexrayArTpConnection flexrayArTpConnection in flexrayArTpChannel.FlexrayArTpConnections)
                        {
                            setFilter(flexrayArTpConnection);

                            writeStartElementCR(FLEXRAY_AR_TP_CONNECTION);

                            // The connection's identity depends on the version flags. ar40 or ar41
                            // puts the short name in the S attribute, and ar42, ar00042 or ar00043
                            // calls writeIdent instead. The two checks are independent, so both
                            // forms are written if flags from both groups are set, and neither if
                            // none is set.
                            if (ar40 || ar41)
                            {
                                writeAttributeValue("S", flexrayArTpConnection.ShortName);
                            }
                            if (ar42 || ar00042 || ar00043)
                            {
                                writeIdent(flexrayArTpConnection);
                            }

                            // Direct SDU, multicast, reversed SDU and source refs are written in
                            // this order, before the target list.
                            writeDirectTpSduRef(flexrayArTpConnection.DirectTpSdu);
                            writeMulticastRef(flexrayArTpConnection.Multicast);
                            writeReversedTpSduRef(flexrayArTpConnection.ReversedTpSdu);
                            writeSourceRef(flexrayArTpConnection.Source);

                            // TARGET_REFS is always opened, even with no targets, while
                            // TRANSMIT_PDU_REFS below is written only when TransmitPdus has items.
                            // Both loops pass the (connection, item) pair and reset to the
                            // connection afterwards.
                            writeStartElementCR(TARGET_REFS);
                            foreach (GenTool_CsAsrSystemDesc.Model40.IFlexrayArTpNode flexrayArTpTarget in flexrayArTpConnection.Targets)
                            {
                                setFilter(flexrayArTpConnection, flexrayArTpTarget);
                                writeTargetRef(flexrayArTpTarget);
                            }
                            setFilter(flexrayArTpConnection);
                            writeEndElementCR();
                            if (flexrayArTpConnection.TransmitPdus.Count > 0)
                            {
                                writeStartElementCR(TRANSMIT_PDU_REFS);
                                foreach (GenTool_CsAsrSystemDesc.Model40.INPdu transmitPdu in flexrayArTpConnection.TransmitPdus)
                                {
                                    setFilter(flexrayArTpConnection, transmitPdu);
                                    writeTransmitPduRef(transmitPdu);
                                }
                                setFilter(flexrayArTpConnection);
                                writeEndElementCR();
                            }

                            writeEndElementCR();
                        }
                        setFilter(flexrayArTpChannel);
                        writeEndElementCR();
                    }
                    // TRANSMIT_CANCELLATION is the last child of the channel and comes after the
                    // nested connections. The end element on the next line closes
                    // FLEXRAY_AR_TP_CHANNEL.
                    writeElementValue(TRANSMIT_CANCELLATION, flexrayArTpChannel.TransmitCancellation);
                    writeEndElementCR();
                }

                setFilter(flexrayArTpConfig);
                writeEndElementCR();
            }


            if (flexrayArTpConfig.FlexrayArTpNodes.Count > 0)
            {
                writeStartElementCR(TP_NODES);
                foreach (GenTool_CsAsrSystemDesc.Model40.IFlexrayArTpNode flexrayArTpNode in flexrayArTpConfig.FlexrayArTpNodes)
                {
                    // Each node writes its names, optional admin data, connector list and TP
                    // address ref, in that order.
                    setFilter(flexrayArTpNode);

                    writeStartElementCR("FLEXRAY-AR-TP-NODE");
                    writeShortName(flexrayArTpNode.ShortName);
                    writeLongName(flexrayArTpNode.LongName);
                    writeDesc(flexrayArTpNode.Desc);
                    // ADMIN_DATA with an SDGS child is written only when CycleTimeMainFunction is
                    // set, and writeSDG_FrArTp fills in the content. The two end calls close SDGS
                    // first and then ADMIN_DATA.
                    if (flexrayArTpNode.CycleTimeMainFunction != null)
                    {
                        writeStartElementCR(ADMIN_DATA);
                        writeStartElementCR(SDGS);
                        writeSDG_FrArTp(flexrayArTpNode);
                        writeEndElementCR();
                        writeEndElementCR();
                    }
                    // Unlike LIN and J1939 nodes, FlexRay AR nodes have a connector list.
                    // CONNECTOR_REFS is always opened, and each connector's filter uses the node
                    // together with that connector's Parent.
                    writeStartElementCR(CONNECTOR_REFS);
                    foreach (GenTool_CsAsrSystemDesc.Model40.ICommunicationConnector connector in flexrayArTpNode.Connectors)
                    {
                        setFilter(flexrayArTpNode, connector.Parent);
                        writeConnectorRef(connector);
                    }
                    setFilter(flexrayArTpNode);
                    writeEndElementCR();
                    writeTpAddressRef(flexrayArTpNode.TpAddress);

                    writeEndElementCR();
                }
                setFilter(flexrayArTpConfig);
                writeEndElementCR();
            }

            writeEndElementCR();
        }


        /// <summary>
        /// Writes six optional sections in this order: PDU pools, addresses, connections,
        /// connection controls, ECUs and nodes. Each is skipped when its collection has no items,
        /// and after each loop the filter is restored to the config.
        /// </summary>
        private void writeFlexrayTpConfig(GenTool_CsAsrSystemDesc.Model40.IFlexrayTpConfig flexrayTpConfig)
        {
            writeStartElementCR("FLEXRAY-TP-CONFIG");
            writeShortName(flexrayTpConfig.ShortName);
            writeLongName(flexrayTpConfig.LongName);
            writeDesc(flexrayTpConfig.Desc);
            writeCommunicationClusterRef(flexrayTpConfig.CommunicationCluster);

            if (flexrayTpConfig.FlexrayTpPduPools.Count > 0)
            {
                writeStartElementCR(PDU_POOLS);
                foreach (GenTool_CsAsrSystemDesc.Model40.IFlexrayTpPduPool flexrayTpPduPool in flexrayTpConfig.FlexrayTpPduPools)
                {
                    setFilter(flexrayTpPduPool);

                    // A pool has names and an N_PDU_REFS list. That list is opened even when the
                    // pool has no N-PDUs, and each reference uses the (pool, N-PDU) pair as its
                    // filter.
                    writeStartElementCR("FLEXRAY-TP-PDU-POOL");
                    writeShortName(flexrayTpPduPool.ShortName);
                    writeLongName(flexrayTpPduPool.LongName);
                    writeDesc(flexrayTpPduPool.Desc);
                    writeStartElementCR(N_PDU_REFS);
                    foreach (GenTool_CsAsrSystemDesc.Model40.INPdu nPdu in flexrayTpPduPool.NPdus)
                    {
                        setFilter(flexrayTpPduPool, nPdu);
                        writeNPduRef(nPdu);
                    }
                    setFilter(flexrayTpPduPool);
                    // The first end call closes N_PDU_REFS and the second closes
                    // FLEXRAY-TP-PDU-POOL. The filter was already reset to the pool by the
                    // preceding setFilter call.
                    writeEndElementCR();
                    writeEndElementCR();
                }
                setFilter(flexrayTpConfig);
                writeEndElementCR();
            }

            if (flexrayTpConfig.TpAddresss.Count > 0)
            {
                writeStartElementCR(TP_ADDRESSS);
                foreach (GenTool_CsAsrSystemDesc.Model40.ITpAddress tpAddress in flexrayTpConfig.TpAddresss)
                {
                    setFilter(tpAddress);
                    writeStartElementCR("TP-ADDRESS");
                    writeShortName(tpAddress.ShortName);
                    writeLongName(tpAddress.LongName);
                    writeDesc(tpAddress.Desc);
                    writeTpAddress(new long?(tpAddress.TpAddress));
                    writeEndElementCR();
                }
                setFilter(flexrayTpConfig);
                writeEndElementCR();
            }

            if (flexrayTpConfig.FlexrayTpConnections.Count > 0)
            {
                writeStartElementCR(TP_CONNECTIONS);
                foreach (GenTool_CsAsrSystemDesc.Model40.IFlexrayTpConnection flexrayTpConnection in flexrayTpConfig.FlexrayTpConnections)
                {
                    setFilter(flexrayTpConnection);

                    // Connections carry no name here; only the bandwidth flag and references are
                    // written. The receiver list sits between the multicast ref and the reversed
                    // SDU ref.
                    writeStartElementCR(FLEXRAY_TP_CONNECTION);

                    writeElementValue(BANDWIDTH_LIMITATION, flexrayTpConnection.BandwidthLimitation);
                    writeDirectTpSduRef(flexrayTpConnection.DirectTpSdu);
                    writeMulticastRef(flexrayTpConnection.Multicast);
                    // RECEIVER_REFS is always opened, even with no receivers, and each receiver
                    // uses the (connection, receiver) pair as its filter.
                    writeStartElementCR(RECEIVER_REFS);
                    foreach (GenTool_CsAsrSystemDesc.Model40.IFlexrayTpNode receiverNode in flexrayTpConnection.Receivers)
                    {
                        setFilter(flexrayTpConnection, receiverNode);
                        writeReceiverRef(receiverNode);
                    }
                    setFilter(flexrayTpConnection);
                    writeEndElementCR();
                    // These references follow the receiver list, in the order written. The
                    // connection-control ref points to an element of the TP_CONNECTION_CONTROLS
                    // section written by this same method.
                    writeReversedTpSduRef(flexrayTpConnection.ReversedTpSdu);
                    writeRxPduPoolRef(flexrayTpConnection.RxPduPool);
                    writeTpConnectionControlRef(flexrayTpConnection.TpConnectionControl);
                    writeTransmitterRef(flexrayTpConnection.Transmitter);
                    writeTxPduPoolRef(flexrayTpConnection.TxPduPool);
                    writeEndElementCR();
                }
                setFilter(flexrayTpConfig);
                writeEndElementCR();
            }

            if (flexrayTpConfig.FlexrayTpConnectionControls.Count > 0)
            {
                writeStartElementCR(TP_CONNECTION_CONTROLS);
                // Each control writes its names, then its ack type and the MAX_, separation, TIME_
                // and TIMEOUT_ values, one element each in the order shown. No nested lists are
                // written, so the filter changes only once per control.
                foreach (GenTool_CsAsrSystemDesc.Model40.IFlexrayTpConnectionControl flexrayTpConnectionControl in flexrayTpConfig.FlexrayTpConnectionControls)
                {
                    setFilter(flexrayTpConnectionControl);

                    writeStartElementCR("FLEXRAY-TP-CONNECTION-CONTROL");
                    writeShortName(flexrayTpConnectionControl.ShortName);
                    writeLongName(flexrayTpConnectionControl.LongName);
                    writeDesc(flexrayTpConnectionControl.Desc);
                    writeAckType(flexrayTpConnectionControl.AckType);
                    writeElementValue(MAX_AR, flexrayTpConnectionControl.MaxAr);
                    writeElementValue(MAX_AS, flexrayTpConnectionControl.MaxAs);
                    writeElementValue(MAX_BUFFER_SIZE, flexrayTpConnectionControl.MaxBufferSize);
                    writeElementValue(MAX_FC_WAIT, flexrayTpConnectionControl.MaxFcWait);
                    writeElementValue(MAX_FR_IF, flexrayTpConnectionControl.MaxFrIf);
                    writeElementValue(MAX_NUMBER_OF_NPDU_PER_CYCLE, flexrayTpConnectionControl.MaxNumberOfNPduPerCycle);
                    writeElementValue(MAX_RETRIES, flexrayTpConnectionControl.MaxRetries);
                    writeElementValue(SEPARATION_CYCLE_EXPONENT, flexrayTpConnectionControl.SeparationCycleExponent);
                    writeElementValue(TIME_BR, flexrayTpConnectionControl.TimeBr);
                    writeElementValue(TIME_BUFFER, flexrayTpConnectionControl.TimeBuffer);
                    writeElementValue(TIME_FR_IF, flexrayTpConnectionControl.TimeFrIf);
                    writeElementValue(TIMEOUT_AR, flexrayTpConnectionControl.TimeoutAr);
                    writeElementValue(TIMEOUT_AS, flexrayTpConnectionControl.TimeoutAs);
                    writeElementValue(TIMEOUT_BS, flexrayTpConnectionControl.TimeoutBs);
                    writeElementValue(TIMEOUT_CR, flexrayTpConnectionControl.TimeoutCr);
                    writeEndElementCR();
                }
                setFilter(flexrayTpConfig);
                writeEndElementCR();
            }

            if (flexrayTpConfig.FlexrayTpEcus.Count > 0)
            {
                writeStartElementCR(TP_ECUS);
                foreach (GenTool_CsAsrSystemDesc.Model40.IFlexrayTpEcu flexrayTpEcu in flexrayTpConfig.FlexrayTpEcus)
                {
                    setFilter(flexrayTpEcu);

                    writeStartElementCR(FLEXRAY_TP_ECU);
                    writeElementValue(CYCLE_TIME_MAIN_FUNCTION, flexrayTpEcu.CycleTimeMainFunction);
                    // The ECU instance ref is written only when an ECU instance is set. Its filter
                    // pair uses the ECU instance itself, unlike the connector loops, which use the
                    // connector's Parent. The filter is then reset so FULL_DUPLEX_ENABLED is
                    // written with the ECU alone.
                    if (flexrayTpEcu.EcuInstance != null)
                    {
                        setFilter(flexrayTpEcu, flexrayTpEcu.EcuInstance);
                        writeEcuInstanceRef(flexrayTpEcu.EcuInstance);
                        setFilter(flexrayTpEcu);
                    }
                    writeElementValue(FULL_DUPLEX_ENABLED, flexrayTpEcu.FullDuplexEnabled);
                    writeEndElementCR();
                }
                setFilter(flexrayTpConfig);
                writeEndElementCR();
            }

            // Nodes are written like FlexRay AR nodes but without the admin-data block: names, an
            // always-present CONNECTOR_REFS list, then the TP address ref.
            if (flexrayTpConfig.FlexrayTpNodes.Count > 0)
            {
                writeStartElementCR(TP_NODES);
                foreach (GenTool_CsAsrSystemDesc.Model40.IFlexrayTpNode flexrayTpNode in flexrayTpConfig.FlexrayTpNodes)
                {
                    setFilter(flexrayTpNode);


                    writeStartElementCR("FLEXRAY-TP-NODE");
                    writeShortName(flexrayTpNode.ShortName);
                    writeLongName(flexrayTpNode.LongName);
                    writeDesc(flexrayTpNode.Desc);
                    writeStartElementCR(CONNECTOR_REFS);
                    foreach (GenTool_CsAsrSystemDesc.Model40.ICommunicationConnector connector in flexrayTpNode.Connectors)
                    {
                        setFilter(flexrayTpNode, connector.Parent);
                        writeConnectorRef(connector);
                    }
                    setFilter(flexrayTpNode);
                    writeEndElementCR();
                    writeTpAddressRef(flexrayTpNode.TpAddress);

                    writeEndElementCR();
                }
                setFilter(flexrayTpConfig);
                writeEndElementCR();
            }

            writeEndElementCR();
        }

        /// <summary>
        /// No setFilter calls are made while writing a cluster or its variants. Each variant's body
        /// is delegated to writeAbstractCanClusterContent, inside a CAN_CLUSTER_CONDITIONAL
        /// element.
        /// </summary>
        private void writeCanCluster(GenTool_CsAsrSystemDesc.Model40.ICanCluster canCluster)
        {
            writeStartElementCR("CAN-CLUSTER");
            writeShortName(canCluster.ShortName);
            writeLongName(canCluster.LongName);
            writeDesc(canCluster.Desc);
            // ADMIN_DATA and SDGS are written when either tool string differs from empty or an Oem
            // is set. A null ToolName or ToolVersion also counts as different, because null != ""
            // is true for C# strings. Both the tool and company SDGs are then written, even if
            // only one condition held.
            if (canCluster.ToolName != "" || canCluster.ToolVersion != "" || canCluster.Oem != null)
            {
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                writeSDG_Tool(canCluster);
                writeSDG_Company(canCluster);
                writeEndElementCR();
                writeEndElementCR();
            }
            // CAN_CLUSTER_VARIANTS is opened even when there are no variants, so the output then
            // holds an empty wrapper.
            writeStartElementCR(CAN_CLUSTER_VARIANTS);
            foreach (GenTool_CsAsrSystemDesc.Model40.ICanClusterConditional canClusterVariant in canCluster.CanClusterVariants)
            {
                writeStartElementCR(CAN_CLUSTER_CONDITIONAL);
                writeAbstractCanClusterContent(canClusterVariant);
                writeEndElementCR();
            }
            // The first end call closes the variants wrapper and the second closes CAN-CLUSTER.
            writeEndElementCR();
            writeEndElementCR();
        }

        /// <summary>
        /// Mirrors writeCanCluster with J1939 element names. Each variant is passed to the same
        /// writeAbstractCanClusterContent used for CAN variants, so changes to that method affect
        /// both cluster kinds.
        /// </summary>
        private void writeJ1939Cluster(GenTool_CsAsrSystemDesc.Model40.IJ1939Cluster j1939Cluster)
        {
            writeStartElementCR("J-1939-CLUSTER");
            writeShortName(j1939Cluster.ShortName);
            writeLongName(j1939Cluster.LongName);
            writeDesc(j1939Cluster.Desc);
            // Uses the same admin-data condition as the CAN cluster, including the treatment of
            // null tool strings as non-empty.
            if (j1939Cluster.ToolName != "" || j1939Cluster.ToolVersion != "" || j1939Cluster.Oem != null)
            {
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                writeSDG_Tool(j1939Cluster);
                writeSDG_Company(j1939Cluster);
                writeEndElementCR();
                writeEndElementCR();
            }
            // The variants wrapper is always written, with one J_1939_CLUSTER_CONDITIONAL element
            // per variant, and no filter is set for them.
            writeStartElementCR(J_1939_CLUSTER_VARIANTS);
            foreach (GenTool_CsAsrSystemDesc.Model40.IJ1939ClusterConditional j1939ClusterVariant in j1939Cluster.J1939ClusterVariants)
            {
                writeStartElementCR(J_1939_CLUSTER_CONDITIONAL);
                writeAbstractCanClusterContent(j1939ClusterVariant);
                writeEndElementCR();
            }
            // The first end call closes J_1939_CLUSTER_VARIANTS and the second closes
            // J-1939-CLUSTER.
            writeEndElementCR();
            writeEndElementCR();
        }

    }
}
