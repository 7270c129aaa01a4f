/*
 * Writes FlexRay and Ethernet cluster model objects as nested XML elements for the
 * system-description writer. Each method walks from the cluster through its variants
 * (conditionals) and physical channels down to triggerings, ports and endpoints.
 * writeStartElementCR opens an element and writeEndElementCR closes the most recently opened one,
 * so every start needs a matching end at the same nesting depth. A filter is shared through
 * setFilter: triggerings, ports, conditionals and endpoints set it to themselves before their
 * element is written, and it is set back to the enclosing object after each loop. Some wrapper
 * elements are skipped when their collection is empty, while others are always written.
 */
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
    partial class XmlSystemDescWriter : XmlArWriter
    {
        #region Client interface

        /// <summary>
        /// Writes one FlexRay cluster element: names and description, optional admin data, then one
        /// conditional per variant holding its physical channels, protocol values and timing
        /// parameters. The last filter reset inside a channel goes to the cluster. So when the
        /// cluster has at least one physical channel, the filter is left on flexrayCluster when the
        /// method returns.
        /// </summary>
        private void writeFlexrayCluster(GenTool_CsAsrSystemDesc.Model40.IFlexrayCluster flexrayCluster)
        {
            writeStartElementCR("FLEXRAY-CLUSTER");
            writeShortName(flexrayCluster.ShortName);
            writeLongName(flexrayCluster.LongName);
            writeDesc(flexrayCluster.Desc);

            // Admin data is written when ToolName or ToolVersion differs from the empty string, or
            // when an Oem is set. SDGS contains both the tool and company groups, so the two end
            // calls close SDGS first and then ADMIN_DATA.
            if ("" != flexrayCluster.ToolName || "" != flexrayCluster.ToolVersion || null != flexrayCluster.Oem)
            {
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                writeSDG_Tool(flexrayCluster);
                writeSDG_Company(flexrayCluster);
                writeEndElementCR();
                writeEndElementCR();
            }

            // The variants wrapper is opened even when FlexrayClusterVariants is empty, which
            // gives an empty element. Each variant becomes one conditional element.
            writeStartElementCR(FLEXRAY_CLUSTER_VARIANTS);
            foreach (GenTool_CsAsrSystemDesc.Model40.IFlexrayClusterConditional flexrayClusterConditional in flexrayCluster.FlexrayClusterVariants)
            {
                writeStartElementCR(FLEXRAY_CLUSTER_CONDITIONAL);
                // Baudrate comes before the physical channels, and the protocol and timing values
                // come after them; the order of these calls is the order of the child elements.
                base.writeElementValue(BAUDRATE, flexrayClusterConditional.Baudrate);
                writeStartElementCR(PHYSICAL_CHANNELS);
                foreach (GenTool_CsAsrSystemDesc.Model40.IFlexrayPhysicalChannel flexrayPhysicalChannel in flexrayClusterConditional.FlexrayPhysicalChannels)
                {
                    writeStartElementCR(FLEXRAY_PHYSICAL_CHANNEL);
                    writeShortName(flexrayPhysicalChannel.ShortName);
                    writeLongName(flexrayPhysicalChannel.LongName);
                    writeDesc(flexrayPhysicalChannel.Desc);

					// Here the connectors wrapper is always opened, so a channel without
					// connectors still gets an empty COMM_CONNECTORS element; the Ethernet writer
					// below skips it in that case.
					writeStartElementCR(COMM_CONNECTORS);
					foreach (GenTool_CsAsrSystemDesc.Model40.ICommunicationConnectorRefConditional communicationConnectorRefConditional in flexrayPhysicalChannel.CommunicationConnectorRefConditionals)
					{
						// The filter follows each connector conditional while its reference is
						// written.
						setFilter(communicationConnectorRefConditional);

						writeStartElementCR(COMMUNICATION_CONNECTOR_REF_CONDITIONAL);
						writeCommunicationConnectorRef(communicationConnectorRefConditional.CommunicationConnector);
						writeEndElementCR();
					}
					// Sets the filter back to the cluster so the frame triggerings start from the
					// cluster's filter; this runs even when there were no connectors.
					setFilter(flexrayCluster);
					writeEndElementCR();

                    writeStartElementCR(FRAME_TRIGGERINGS);
                    foreach (GenTool_CsAsrSystemDesc.Model40.IFlexrayFrameTriggering flexrayFrameTriggering in flexrayPhysicalChannel.FlexrayFrameTriggerings)
                    {
                        // Nested port and PDU loops switch the filter to their own items and then
                        // restore it to this triggering, not to the cluster, because more of this
                        // triggering's content follows.
                        setFilter(flexrayFrameTriggering);

                        writeStartElementCR(FLEXRAY_FRAME_TRIGGERING);
                        writeShortName(flexrayFrameTriggering.ShortName);
                        writeLongName(flexrayFrameTriggering.LongName);
                        writeDesc(flexrayFrameTriggering.Desc);

                        // FRAME_PORT_REFS is written only when there is at least one port; a
                        // triggering without ports has no such element.
                        if (flexrayFrameTriggering.FramePorts.Count > 0)
                        {
                            writeStartElementCR(FRAME_PORT_REFS);
                            foreach (GenTool_CsAsrSystemDesc.Model40.IFramePort port in flexrayFrameTriggering.FramePorts)
                            {
                                setFilter(port);

                                writeFramePortRef(port);
                            }
							// Restored so the frame reference and the values below are written
							// under the triggering's filter and not the last port's.
							setFilter(flexrayFrameTriggering);
                            writeEndElementCR();
                        }
                        // The frame reference always sits between the port refs and the PDU
                        // triggering refs, whatever the port count.
                        writeFrameRef(flexrayFrameTriggering.Frame);

                        if (flexrayFrameTriggering.PduTriggeringRefConditionals.Count > 0
                        )
                        {
                            writeStartElementCR(PDU_TRIGGERINGS);
                            foreach (GenTool_CsAsrSystemDesc.Model40.IPduTriggeringRefConditional pduTriggeringRefCondition in flexrayFrameTriggering.PduTriggeringRefConditionals)
                            {
                                setFilter(pduTriggeringRefCondition);

                                writeStartElementCR(PDU_TRIGGERING_REF_CONDITIONAL);
                                writePduTriggeringRef(pduTriggeringRefCondition.PduTriggering);
                                writeEndElementCR();
                            }
							setFilter(flexrayFrameTriggering);
                            writeEndElementCR();
                        }

                        // The timings wrapper is always written, even when there are no timings.
                        // Within each timing, CYCLE_REPETITION nests inside COMMUNICATION_CYCLE,
                        // and the two end calls close them in reverse order. That places SLOT_ID
                        // as a sibling of COMMUNICATION_CYCLE, for example timing > cycle >
                        // repetition > base cycle and repetition, then slot id.
                        writeStartElementCR(ABSOLUTELY_SCHEDULED_TIMINGS);
                        foreach (GenTool_CsAsrSystemDesc.Model40.IFlexrayAbsolutelyScheduledTiming flexrayAbsolutelyScheduledTiming in flexrayFrameTriggering.AbsolutelyScheduledTimings)
                        {
                            writeStartElementCR(FLEXRAY_ABSOLUTELY_SCHEDULED_TIMING);
                            writeStartElementCR(COMMUNICATION_CYCLE);
                            writeStartElementCR(CYCLE_REPETITION);
                            base.writeElementValue(BASE_CYCLE, flexrayAbsolutelyScheduledTiming.BaseCycle);
                            writeCycleRepetition(flexrayAbsolutelyScheduledTiming.CycleRepetition);
                            writeEndElementCR();
                            writeEndElementCR();
                            base.writeElementValue(SLOT_ID, flexrayAbsolutelyScheduledTiming.SlotID);
                            writeEndElementCR();
                        }
                        writeEndElementCR();

                        // These three values close out the triggering after its timings, in this
                        // fixed order.
                        base.writeElementValue(ALLOW_DYNAMIC_L_SDU_LENGTH, flexrayFrameTriggering.AllowDynamicLSduLength);
                        base.writeElementValue(MESSAGE_ID, flexrayFrameTriggering.MessageID);
                        base.writeElementValue(PAYLOAD_PREAMBLE_INDICATOR, flexrayFrameTriggering.PayloadPreambleIndicator);

                        writeEndElementCR();
                    }
					// Reset to the cluster after all frame triggerings so the I-signal triggerings
					// begin from the cluster's filter.
					setFilter(flexrayCluster);
                    writeEndElementCR();


                    // Each I-signal triggering writes its signal group reference, then optional
                    // port refs, then its signal reference.
                    writeStartElementCR(I_SIGNAL_TRIGGERINGS);
                    foreach (GenTool_CsAsrSystemDesc.Model40.IISignalTriggering iSignalTriggering in flexrayPhysicalChannel.ISignalTriggerings)
                    {
                        setFilter(iSignalTriggering);

                        writeStartElementCR("I-SIGNAL-TRIGGERING");
                        writeShortName(iSignalTriggering.ShortName);
                        writeLongName(iSignalTriggering.LongName);
                        writeDesc(iSignalTriggering.Desc);

                        writeISignalGroupRef(iSignalTriggering.ISignalGroup);

                        if (iSignalTriggering.ISignalPorts.Count > 0)
                        {
                            writeStartElementCR(I_SIGNAL_PORT_REFS);
                            foreach (GenTool_CsAsrSystemDesc.Model40.IISignalPort port in iSignalTriggering.ISignalPorts)
                            {
                                setFilter(port);

                                writeISignalPortRef(port);
                            }
							// Restored so the signal reference is written under the triggering's
							// filter rather than the last port's.
							setFilter(iSignalTriggering);
                            writeEndElementCR();
                        }
                        writeISignalRef(iSignalTriggering.ISignal);
                        writeEndElementCR();
                    }
					setFilter(flexrayCluster);
                    writeEndElementCR();


                    // The PDU triggerings wrapper is always written. Each item holds optional IPdu
                    // port refs, the IPdu reference, and optional I-signal triggering refs.
                    writeStartElementCR(PDU_TRIGGERINGS);
                    foreach (GenTool_CsAsrSystemDesc.Model40.IPduTriggering pduTriggering in flexrayPhysicalChannel.PduTriggerings)
                    {
                        setFilter(pduTriggering);

                        writeStartElementCR("PDU-TRIGGERING");
                        writeShortName(pduTriggering.ShortName);
                        writeLongName(pduTriggering.LongName);
                        writeDesc(pduTriggering.Desc);

                        if (pduTriggering.IPduPorts.Count > 0)
                        {
                            writeStartElementCR(I_PDU_PORT_REFS);
                            foreach (GenTool_CsAsrSystemDesc.Model40.IIPduPort port in pduTriggering.IPduPorts)
                            {
                                setFilter(port);

                                writeIPduPortRef(port);
                            }
							// Restored before the IPdu reference for the same reason as with the
							// other port lists.
							setFilter(pduTriggering);
                            writeEndElementCR();
                        }

                        writeIPduRef(pduTriggering.IPdu);

                        if (pduTriggering.ISignalTriggeringRefConditionals.Count > 0)
                        {
                            writeStartElementCR(I_SIGNAL_TRIGGERINGS);
                            foreach (GenTool_CsAsrSystemDesc.Model40.IISignalTriggeringRefConditional iSignalTriggeringRefConditional in pduTriggering.ISignalTriggeringRefConditionals)
                            {
                                setFilter(iSignalTriggeringRefConditional);

                                writeStartElementCR(I_SIGNAL_TRIGGERING_REF_CONDITIONAL);
                                writeISignalTriggeringRef(iSignalTriggeringRefConditional.ISignalTriggering);
                                writeEndElementCR();
                            }
							// Puts the filter back on the PDU triggering after the nested
							// references, before its element closes.
							setFilter(pduTriggering);
                            writeEndElementCR();
                        }
                        writeEndElementCR();
                    }
					// The last reset inside a channel, so the next channel and the variant values
					// after the loop use the cluster's filter.
					setFilter(flexrayCluster);
                    writeEndElementCR();

                    // The channel name is the last child of the channel, after all three
                    // triggering lists.
                    writeChannelName(flexrayPhysicalChannel.ChannelName);
                    writeEndElementCR();
                }
                // Closes PHYSICAL_CHANNELS for this variant.
                writeEndElementCR();

                writeElementString(PROTOCOL_NAME, flexrayClusterConditional.ProtocolName);
                writeElementString(PROTOCOL_VERSION, flexrayClusterConditional.ProtocolVersion);

                base.writeElementValue(SPEED, flexrayClusterConditional.Speed);
                
                // The FlexRay parameters run in alphabetical order of their element constants. A
                // new parameter placed out of that sequence changes the element order in the
                // output.
                base.writeElementValue(ACTION_POINT_OFFSET, flexrayClusterConditional.ActionPointOffset);
                base.writeElementValue(BIT, flexrayClusterConditional.Bit);
                base.writeElementValue(CAS_RX_LOW_MAX, flexrayClusterConditional.CasRxLowMax);
                base.writeElementValue(COLD_START_ATTEMPTS, flexrayClusterConditional.ColdStartAttempts);
                base.writeElementValue(CYCLE, flexrayClusterConditional.Cycle);
                base.writeElementValue(CYCLE_COUNT_MAX, flexrayClusterConditional.CycleCountMax);
                base.writeElementValue(DETECT_NIT_ERROR, flexrayClusterConditional.DetectNitError);
                base.writeElementValue(DYNAMIC_SLOT_IDLE_PHASE, flexrayClusterConditional.DynamicSlotIdlePhase);
                base.writeElementValue(IGNORE_AFTER_TX, flexrayClusterConditional.IgnoreAfterTx);
                base.writeElementValue(LISTEN_NOISE, flexrayClusterConditional.ListenNoise);
                base.writeElementValue(MACRO_PER_CYCLE, flexrayClusterConditional.MacroPerCycle);

				base.writeElementValue(MACROTICK_DURATION, flexrayClusterConditional.MacrotickDuration);
				base.writeElementValue(MAX_WITHOUT_CLOCK_CORRECTION_FATAL, flexrayClusterConditional.MaxWithoutClockCorrectionFatal);
				base.writeElementValue(MAX_WITHOUT_CLOCK_CORRECTION_PASSIVE, flexrayClusterConditional.MaxWithoutClockCorrectionPassive);
				base.writeElementValue(MINISLOT_ACTION_POINT_OFFSET, flexrayClusterConditional.MinislotActionPointOffset);
				base.writeElementValue(MINISLOT_DURATION, flexrayClusterConditional.MinislotDuration);
				base.writeElementValue(NETWORK_IDLE_TIME, flexrayClusterConditional.NetworkIdleTime);
				base.writeElementValue(NETWORK_MANAGEMENT_VECTOR_LENGTH, flexrayClusterConditional.NetworkManagementVectorLength);
				base.writeElementValue(NUMBER_OF_MINISLOTS, flexrayClusterConditional.NumberOfMinislots);
				base.writeElementValue(NUMBER_OF_STATIC_SLOTS, flexrayClusterConditional.NumberOfStaticSlots);
				base.writeElementValue(OFFSET_CORRECTION_START, flexrayClusterConditional.OffsetCorrectionStart);
                base.writeElementValue(PAYLOAD_LENGTH_STATIC, flexrayClusterConditional.PayloadLengthStatic);
                base.writeElementValue(SAFETY_MARGIN, flexrayClusterConditional.SafetyMargin);
                base.writeElementValue(SAMPLE_CLOCK_PERIOD, flexrayClusterConditional.SampleClockPeriod);
				base.writeElementValue(STATIC_SLOT_DURATION, flexrayClusterConditional.StaticSlotDuration);
                base.writeElementValue(SYMBOL_WINDOW, flexrayClusterConditional.SymbolWindow);
                base.writeElementValue(SYMBOL_WINDOW_ACTION_POINT_OFFSET, flexrayClusterConditional.SymbolWindowActionPointOffset);
				base.writeElementValue(SYNC_FRAME_ID_COUNT_MAX, flexrayClusterConditional.SyncFrameIDCountMax);
				base.writeElementValue(TRANSMISSION_START_SEQUENCE_DURATION, flexrayClusterConditional.TransmissionStartSequenceDuration);
                base.writeElementValue(WAKEUP_RX_IDLE, flexrayClusterConditional.WakeupRxIdle);
                base.writeElementValue(WAKEUP_RX_LOW, flexrayClusterConditional.WakeupRxLow);
                base.writeElementValue(WAKEUP_RX_WINDOW, flexrayClusterConditional.WakeupRxWindow);
                base.writeElementValue(WAKEUP_TX_ACTIVE, flexrayClusterConditional.WakeupTxActive);
                base.writeElementValue(WAKEUP_TX_IDLE, flexrayClusterConditional.WakeupTxIdle);

                // Closes the conditional; the two following ends close the variants wrapper and
                // then the cluster element.
                writeEndElementCR();
            }

            writeEndElementCR();

            writeEndElementCR();
        }

        /// <summary>
        /// Follows the same shape as the FlexRay writer, except that connectors and endpoints are
        /// optional and each variant ends with MAC multicast groups instead of timing parameters.
        /// The filter is reset to the cluster only inside the non-empty connector and endpoint
        /// branches.
        /// </summary>
        private void writeEthernetCluster(GenTool_CsAsrSystemDesc.Model40.IEthernetCluster ethernetCluster)
        {
            writeStartElementCR("ETHERNET-CLUSTER");
            writeShortName(ethernetCluster.ShortName);
            writeLongName(ethernetCluster.LongName);
            writeDesc(ethernetCluster.Desc);

            if ("" != ethernetCluster.ToolName || "" != ethernetCluster.ToolVersion || null != ethernetCluster.Oem)
            {
                writeStartElementCR(ADMIN_DATA);
                writeStartElementCR(SDGS);
                writeSDG_Tool(ethernetCluster);
                writeSDG_Company(ethernetCluster);
                writeEndElementCR();
                writeEndElementCR();
            }

            writeStartElementCR(ETHERNET_CLUSTER_VARIANTS);
            foreach (GenTool_CsAsrSystemDesc.Model40.IEthernetClusterConditional EthernetClusterConditional in ethernetCluster.EthernetClusterVariants)
            {
                writeStartElementCR(ETHERNET_CLUSTER_CONDITIONAL);
                base.writeElementValue(BAUDRATE, EthernetClusterConditional.Baudrate);
                writeStartElementCR(PHYSICAL_CHANNELS);
                foreach (GenTool_CsAsrSystemDesc.Model40.IEthernetPhysicalChannel ethernetPhysicalChannel in EthernetClusterConditional.EthernetPhysicalChannels)
                {
                    writeStartElementCR(ETHERNET_PHYSICAL_CHANNEL);
                    writeShortName(ethernetPhysicalChannel.ShortName);
                    writeLongName(ethernetPhysicalChannel.LongName);
                    writeDesc(ethernetPhysicalChannel.Desc);

                    // Written only for a non-empty list. With no connectors the filter is not
                    // touched here.
                    if (ethernetPhysicalChannel.CommunicationConnectorRefConditionals.Count > 0)
                    {
                        writeStartElementCR(COMM_CONNECTORS);
                        foreach (GenTool_CsAsrSystemDesc.Model40.ICommunicationConnectorRefConditional communicationConnectorRefConditional in ethernetPhysicalChannel.CommunicationConnectorRefConditionals)
                        {
                            setFilter(communicationConnectorRefConditional);

                            writeStartElementCR(COMMUNICATION_CONNECTOR_REF_CONDITIONAL);
                            writeCommunicationConnectorRef(communicationConnectorRefConditional.CommunicationConnector);
                            writeEndElementCR();
                        }
                        setFilter(ethernetCluster);
                        writeEndElementCR();
                    }
                    if (ethernetPhysicalChannel.NetworkEndpoints.Count > 0)
                    {
                        // Each endpoint sets the filter to itself, and it goes back to the cluster
                        // after the loop.
                        writeStartElementCR(NETWORK_ENDPOINTS);
                        foreach (GenTool_CsAsrSystemDesc.Model40.INetworkEndpoint networkEndpoint in ethernetPhysicalChannel.NetworkEndpoints)
                        {
							setFilter(networkEndpoint);
							writeStartElementCR("NETWORK-ENDPOINT");
							writeShortName(networkEndpoint.ShortName);
							writeLongName(networkEndpoint.LongName);
							writeDesc(networkEndpoint.Desc);

							// The address block is skipped only when all six fields are absent,
							// with the three string fields tested against the empty string and the
							// other three against null.
							if ("" == networkEndpoint.Ipv4Address
								&& null == networkEndpoint.Ipv4AddressSource
								&& "" == networkEndpoint.NetworkMask
								&& null == networkEndpoint.IpAddressPrefixLength
								&& "" == networkEndpoint.Ipv6Address
								&& null == networkEndpoint.Ipv6AddressSource)
							{
								// ignore this, nothing is written
							}
                            else
                            {
								writeStartElementCR(NETWORK_ENDPOINT_ADDRESSES);

								// IPv4 configuration is written when any of its three fields is
								// set, and IPv6 configuration when any of its three fields is set.
								// For example, an endpoint with only Ipv6Address set gets an
								// addresses element that holds only IPV_6_CONFIGURATION. Inside a
								// written block, every field is passed to its writer, including
								// the empty ones.
								if ("" != networkEndpoint.Ipv4Address
									|| null != networkEndpoint.Ipv4AddressSource
									|| "" != networkEndpoint.NetworkMask)
								{
									writeStartElementCR(IPV_4_CONFIGURATION);
									base.writeElementValue(IPV_4_ADDRESS, networkEndpoint.Ipv4Address);

									writeIpv4AddressSource(networkEndpoint.Ipv4AddressSource);

									base.writeElementValue(NETWORK_MASK, networkEndpoint.NetworkMask);
									writeEndElementCR();
								}
								// The prefix length belongs to the IPv6 group, so an endpoint with
								// only IpAddressPrefixLength set still gets an IPv6 configuration.
								if (null != networkEndpoint.IpAddressPrefixLength
									|| "" != networkEndpoint.Ipv6Address
									|| null != networkEndpoint.Ipv6AddressSource)
								{
									writeStartElementCR(IPV_6_CONFIGURATION);
									base.writeElementValue(IP_ADDRESS_PREFIX_LENGTH, networkEndpoint.IpAddressPrefixLength);
									base.writeElementValue(IPV_6_ADDRESS, networkEndpoint.Ipv6Address);
									writeIpv6AddressSource(networkEndpoint.Ipv6AddressSource);

									writeEndElementCR();
								}

								writeEndElementCR();
							}
							// Closes NETWORK-ENDPOINT whether or not any addresses were written.
							writeEndElementCR();
                        }
                        setFilter(ethernetCluster);
                        writeEndElementCR();
                    }
                    writeEndElementCR();
                }
                writeEndElementCR();

                // Protocol name, version and speed follow the physical channels, in the same order
                // as in the FlexRay variant.
                writeElementString(PROTOCOL_NAME, EthernetClusterConditional.ProtocolName);
                writeElementString(PROTOCOL_VERSION, EthernetClusterConditional.ProtocolVersion);

                base.writeElementValue(SPEED, EthernetClusterConditional.Speed);

                // The groups element is written only when there is at least one group, and
                // setFilter is not called for it. The groups are therefore written under whatever
                // filter the channel loop left, which is the cluster's if any channel had
                // connectors or endpoints.
                if (EthernetClusterConditional.MacMulticastGroups.Count > 0)
                {
                    writeStartElementCR(MAC_MULTICAST_GROUPS);
                    foreach (GenTool_CsAsrSystemDesc.Model40.IMacMulticastGroup macMulticastGroup in EthernetClusterConditional.MacMulticastGroups)
                    {
                        writeStartElementCR(MAC_MULTICAST_GROUP);
                        writeShortName(macMulticastGroup.ShortName);
                        writeLongName(macMulticastGroup.LongName);
                        writeDesc(macMulticastGroup.Desc);
                        base.writeElementValue(MAC_MULTICAST_ADDRESS, macMulticastGroup.MacMulticastAddress);
                        writeEndElementCR();
                    }
                    writeEndElementCR();
                }

                // Closes the conditional; the two following ends close ETHERNET_CLUSTER_VARIANTS
                // and then the cluster element.
                writeEndElementCR();
            }
            writeEndElementCR();

            writeEndElementCR();
        }
        #endregion
    }
}
