/*
 * Serializes three parts of an AUTOSAR system description as nested XML: system signals with
 * signal groups, a network-management configuration, and a CAN transport-protocol configuration,
 * with PNC mappings written through their own helper. Each element is opened with
 * writeStartElementCR and closed by a later writeEndElementCR with no name, so every open call
 * must be matched by exactly one close on the same path, or every later element lands under the
 * wrong parent. Before an object's element is written, setFilter is called with that object.
 * Around each written reference it is called with an (owner, target) pair and then put back to the
 * owner alone. WriteSystemSignals also sets the shared LineBreak and ends with resetFilter.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
    internal partial class XmlSystemDescWriter : XmlArWriter // Write a system description
    {
        /// <summary>
        /// Writes every system signal and then every signal group inside one shared ELEMENTS
        /// wrapper. Nothing at all is written, not even the wrapper, when both lists are empty.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "PduR", Justification = "Autosar ID")]
        public void WriteSystemSignals(string lineBreak, List<ISystemSignal> systemSignals, List<ISystemSignalGroup> systemSignalGroups)
        {
            // Returns only when both lists are empty. For example, zero signals and one group
            // still writes ELEMENTS holding a single SYSTEM-SIGNAL-GROUP.
            if ((systemSignals.Count == 0) && (systemSignalGroups.Count == 0))
            {
                return;
            }

            // This is set only after the empty check, so a call that returns early leaves the
            // previous LineBreak value in place.
            LineBreak = lineBreak;

            // This wrapper stays open across both loops and is closed by the final
            // writeEndElementCR after resetFilter.
            writeStartElementCR(ELEMENTS);
            foreach (ISystemSignal systemSignal in systemSignals)
            {
                // The filter is switched to each signal before its element is opened, so the
                // signal's name, description and property references are written under it.
                setFilter(systemSignal);
                writeStartElementCR("SYSTEM-SIGNAL");
                writeShortName(systemSignal.ShortName);
                writeLongName(systemSignal.LongName);
                writeDesc(systemSignal.Desc);
                writeElementValue(DYNAMIC_LENGTH, systemSignal.DynamicLength);
                // PHYSICAL_PROPS is written only when the signal has physical props. It nests
                // three levels deep, and each variant in the list gets its own conditional element
                // with compu-method, data-constraint and unit references.
                if (systemSignal.PhysicalProps != null)
                {
                    writeStartElementCR(PHYSICAL_PROPS);
                    writeStartElementCR(SW_DATA_DEF_PROPS_VARIANTS);
                    foreach (ISwDataDefPropsConditional swDataDefProps in systemSignal.PhysicalProps.SwDataDefPropsVariants)
                    {
                        writeStartElementCR(SW_DATA_DEF_PROPS_CONDITIONAL);
                        writeCompuMethodRef(swDataDefProps.CompuMethod);
                        writeDataConstrRef(swDataDefProps.DataConstr);
                        writeUnitRef(swDataDefProps.Unit);
                        // Closes one SW_DATA_DEF_PROPS_CONDITIONAL per variant, so an empty
                        // variant list still yields an empty variants element.
                        writeEndElementCR();
                    }

                    // These two closes end SW_DATA_DEF_PROPS_VARIANTS and then PHYSICAL_PROPS, in
                    // reverse order of opening.
                    writeEndElementCR();
                    writeEndElementCR();
                }

                // Closes SYSTEM-SIGNAL whether or not physical props were written.
                writeEndElementCR();
            }

            foreach (ISystemSignalGroup systemSignalGroup in systemSignalGroups)
            {
                setFilter(systemSignalGroup);
                writeStartElementCR("SYSTEM-SIGNAL-GROUP");
                writeShortName(systemSignalGroup.ShortName);
                writeLongName(systemSignalGroup.LongName);
                writeDesc(systemSignalGroup.Desc);
                // The refs container is written for every group, even one with no member signals.
                writeStartElementCR(SYSTEM_SIGNAL_REFS);
                foreach (ISystemSignal signal in systemSignalGroup.SystemSignals)
                {
                    // Each member reference is written under a (group, signal) filter pair, so the
                    // filter names both the group and the referenced signal.
                    setFilter(systemSignalGroup, signal);
                    writeSystemSignalRef(signal);
                }
                // Restores the group-only filter after the member loop, so the closing elements
                // are written under the group alone.
                setFilter(systemSignalGroup);
                writeEndElementCR();
                writeEndElementCR();
            }

            // Clears the filter after the last group, before ELEMENTS is closed, so later output
            // is not written under the final group's filter.
            resetFilter();
            writeEndElementCR();
        }

        /// <summary>
        /// Writes one PNC mapping: optional requester admin data first, then the PNC group
        /// references, then the identifier, all inside PNC_MAPPING.
        /// </summary>
        private void writePncMapping(IPncMapping pncMapping)
        {
            writeStartElementCR(PNC_MAPPING);
            // The ADMIN_DATA/SDGS pair is emitted only when there is at least one requester. With
            // zero requesters the mapping starts directly with PNC_GROUP_REFS.
            if (pncMapping.PncRequesters.Count > 0)
            {
                // ADMIN-DATA --------------------------------
                writeStartElementCR(ADMIN_DATA);
                // writeSDG_PncRequesters fills the SDGS element, and the two following closes end
                // SDGS and then ADMIN_DATA.
                writeStartElementCR(SDGS);
                writeSDG_PncRequesters(pncMapping);
                writeEndElementCR();
                writeEndElementCR();
            }

            // PNC_GROUP_REFS is always written, so a mapping without groups still gets an empty
            // refs element.
            writeStartElementCR(PNC_GROUP_REFS);
            foreach (IISignalIPduGroup pncGroup in pncMapping.PncGroups)
            {
                // Each group reference uses a (mapping, group) filter pair. The mapping-only
                // filter is restored after the loop.
                setFilter(pncMapping, pncGroup);
                writePncGroupRef(pncGroup);
            }
            setFilter(pncMapping);
            writeEndElementCR();

            // Written after the group refs are closed, so the identifier is a direct child of
            // PNC_MAPPING.
            writeElementValue(PNC_IDENTIFIER, pncMapping.PncIdentifier);
            writeEndElementCR();
        }

        /// <summary>
        /// Writes NM-CONFIG with three fixed sections in order: NM_CLUSTERS (CAN, then J1939, then
        /// FlexRay clusters), NM_CLUSTER_COUPLINGS (CAN, then FlexRay), and NM_IF_ECUS. Every
        /// reference to an outside object is wrapped in setFilter(nmConfig, target) and followed by
        /// setFilter(nmConfig).
        /// </summary>
        private void writeNmConfig(INmConfig nmConfig)
        {
            writeStartElementCR("NM-CONFIG");
            writeShortName(nmConfig.ShortName);
            writeLongName(nmConfig.LongName);
            writeDesc(nmConfig.Desc);

            // One NM_CLUSTERS element holds all three cluster kinds and stays open until the
            // FlexRay loop has finished.
            writeStartElementCR(NM_CLUSTERS);
            foreach (ICanNmCluster cluster in nmConfig.CanNmClusters)
            {
                writeStartElementCR("CAN-NM-CLUSTER");
                writeShortName(cluster.ShortName);
                writeLongName(cluster.LongName);
                writeDesc(cluster.Desc);
                // The communication-cluster reference is optional. When it is present, the filter
                // is narrowed to (config, cluster) only for that one reference.
                if (cluster.CommunicationCluster != null)
                {
                    setFilter(nmConfig, cluster.CommunicationCluster);
                    writeCommunicationClusterRef(cluster.CommunicationCluster);
                    setFilter(nmConfig);
                }

                writeElementValue(NM_CHANNEL_ID, cluster.NmChannelID);
                writeElementValue(NM_CHANNEL_SLEEP_MASTER, cluster.NmChannelSleepMaster);
                // NM_NODES is omitted entirely for a CAN cluster with no nodes, not written empty.
                if (cluster.CanNmNodes.Count > 0)
                {
                    writeStartElementCR(NM_NODES);
                    foreach (ICanNmNode node in cluster.CanNmNodes)
                    {
                        writeStartElementCR("CAN-NM-NODE");
                        writeShortName(node.ShortName);
                        writeLongName(node.LongName);
                        writeDesc(node.Desc);
                        // The J1939 admin data is written when at least one of these nine J1939
                        // properties is set. For example, a CAN node with only J1939NmFunction set
                        // still gets ADMIN_DATA/SDGS filled by writeSDG_J1939Nm.
                        if ((node.J1939NmArbitraryAddressCapable != null) ||
                            (node.J1939NmECUInstance != null) ||
                            (node.J1939NmFunction != null) ||
                            (node.J1939NmFunctionInstance != null) ||
                            (node.J1939NmIdentityNumber != null) ||
                            (node.J1939NmIndustryGroup != null) ||
                            (node.J1939NmManufacturerCode != null) ||
                            (node.J1939NmVehicleSystem != null) ||
                            (node.J1939NmVehicleSystemInstance != null))
                        {
                            writeStartElementCR(ADMIN_DATA);
                            writeStartElementCR(SDGS);
                            writeSDG_J1939Nm(node);
                            writeEndElementCR();
                            writeEndElementCR();
                        }

                        if (node.Controller != null)
                        {
                            // The filter pair uses the controller's Parent rather than the
                            // controller itself, while the reference written is to the controller.
                            setFilter(nmConfig, node.Controller.Parent);
                            writeControllerRef(node.Controller);
                            setFilter(nmConfig);
                        }

                        // The NM interface ECU reference is written unconditionally, unlike the
                        // controller reference, which is null-checked.
                        writeNmIfEcuRef(node.NmIfEcu);
                        writeElementValue(NM_NODE_ID, node.NmNodeID);
                        writeElementValue(NM_PASSIVE_MODE_ENABLED, node.NmPassiveModeEnabled);
                        // Rx and Tx PDU reference lists are each written only when non-empty. Each
                        // PDU gets a (config, pdu) filter, and the config-only filter is restored
                        // before the list closes.
                        if (node.RxNmPdus.Count > 0)
                        {
                            writeStartElementCR(RX_NM_PDU_REFS);
                            foreach (INmPdu pdu in node.RxNmPdus)
                            {
                                setFilter(nmConfig, pdu);
                                writeRxNmPduRef(pdu);
                            }
                            setFilter(nmConfig);
                            writeEndElementCR();
                        }

                        if (node.TxNmPdus.Count > 0)
                        {
                            writeStartElementCR(TX_NM_PDU_REFS);
                            foreach (INmPdu pdu in node.TxNmPdus)
                            {
                                setFilter(nmConfig, pdu);
                                writeTxNmPduRef(pdu);
                            }
                            setFilter(nmConfig);
                            writeEndElementCR();
                        }

                        writeElementValue(NM_MSG_CYCLE_OFFSET, node.NmMsgCycleOffset);
                        writeElementValue(NM_MSG_REDUCED_TIME, node.NmMsgReducedTime);
                        // NM_RANGE_CONFIG is written when either CAN ID bound is set, and both
                        // bounds are then passed to writeElementValue. With LowerCanID set and
                        // UpperCanID null, both calls still run inside the range element.
                        if ((node.LowerCanID != null) || (node.UpperCanID != null))
                        {
                            writeStartElementCR(NM_RANGE_CONFIG);
                            writeElementValue(LOWER_CAN_ID, node.LowerCanID);
                            writeElementValue(UPPER_CAN_ID, node.UpperCanID);
                            writeEndElementCR();
                        }

                        // Closes CAN-NM-NODE. The next close, after the loop, ends NM_NODES.
                        writeEndElementCR();
                    }
                    writeEndElementCR();
                }

                // These cluster-wide timing and feature values follow the node list, so they sit
                // after NM_NODES inside CAN-NM-CLUSTER.
                writeElementValue(NM_SYNCHRONIZING_NETWORK, cluster.NmSynchronizingNetwork);
                writeElementValue(NM_BUSLOAD_REDUCTION_ACTIVE, cluster.NmBusloadReductionActive);
                writeElementValue(NM_CBV_POSITION, cluster.NmCbvPosition);
                writeElementValue(NM_CHANNEL_ACTIVE, cluster.NmChannelActive);
                writeElementValue(NM_MESSAGE_TIMEOUT_TIME, cluster.NmMessageTimeoutTime);
                writeElementValue(NM_MSG_CYCLE_TIME, cluster.NmMsgCycleTime);
                writeElementValue(NM_NETWORK_TIMEOUT, cluster.NmNetworkTimeout);
                writeElementValue(NM_NID_POSITION, cluster.NmNidPosition);
                writeElementValue(NM_REMOTE_SLEEP_INDICATION_TIME, cluster.NmRemoteSleepIndicationTime);
                writeElementValue(NM_REPEAT_MESSAGE_TIME, cluster.NmRepeatMessageTime);
                writeElementValue(NM_USER_DATA_LENGTH, cluster.NmUserDataLength);
                writeElementValue(NM_WAIT_BUS_SLEEP_TIME, cluster.NmWaitBusSleepTime);
                writeEndElementCR();
            }

            // J1939 clusters share NM_CLUSTERS with the CAN clusters. They carry no sleep-master
            // value, no PDU refs and no trailing cluster timing values.
            foreach (IJ1939NmCluster cluster in nmConfig.J1939NmClusters)
            {
                writeStartElementCR(J_1939_NM_CLUSTER);
                writeShortName(cluster.ShortName);
                writeLongName(cluster.LongName);
                writeDesc(cluster.Desc);
                if (cluster.CommunicationCluster != null)
                {
                    setFilter(nmConfig, cluster.CommunicationCluster);
                    writeCommunicationClusterRef(cluster.CommunicationCluster);
                    setFilter(nmConfig);
                }

                writeElementValue(NM_CHANNEL_ID, cluster.NmChannelID);
                if (cluster.J1939NmNodes.Count > 0)
                {
                    writeStartElementCR(NM_NODES);
                    foreach (IJ1939NmNode node in cluster.J1939NmNodes)
                    {
                        writeStartElementCR(J_1939_NM_NODE);
                        writeShortName(node.ShortName);
                        writeLongName(node.LongName);
                        writeDesc(node.Desc);
                        // Same rule as for CAN nodes, with AcceptsCommandedName as a tenth
                        // property that can trigger the admin data.
                        if ((node.AcceptsCommandedName != null) ||
                            (node.J1939NmArbitraryAddressCapable != null) ||
                            (node.J1939NmECUInstance != null) ||
                            (node.J1939NmFunction != null) ||
                            (node.J1939NmFunctionInstance != null) ||
                            (node.J1939NmIdentityNumber != null) ||
                            (node.J1939NmIndustryGroup != null) ||
                            (node.J1939NmManufacturerCode != null) ||
                            (node.J1939NmVehicleSystem != null) ||
                            (node.J1939NmVehicleSystemInstance != null))
                        {
                            writeStartElementCR(ADMIN_DATA);
                            writeStartElementCR(SDGS);
                            writeSDG_J1939Nm(node);
                            writeEndElementCR();
                            writeEndElementCR();
                        }

                        if (node.Controller != null)
                        {
                            setFilter(nmConfig, node.Controller.Parent);
                            writeControllerRef(node.Controller);
                            setFilter(nmConfig);
                        }

                        writeNmIfEcuRef(node.NmIfEcu);
                        writeElementValue(NM_NODE_ID, node.NmNodeID);
                        writeElementValue(NM_PASSIVE_MODE_ENABLED, node.NmPassiveModeEnabled);
                        // NODE_NAME is written only when the node has a NodeName object, and then
                        // all nine name fields are passed to writeElementValue.
                        if (node.NodeName != null)
                        {
                            writeStartElementCR(NODE_NAME);
                            writeElementValue(ARBITRARY_ADDRESS_CAPABLE, node.NodeName.ArbitraryAddressCapable);
                            writeElementValue("ECU-INSTANCE", node.NodeName.ECUInstance);
                            writeElementValue(FUNCTION, node.NodeName.Function);
                            writeElementValue(FUNCTION_INSTANCE, node.NodeName.FunctionInstance);
                            writeElementValue(IDENTITIY_NUMBER, node.NodeName.IdentityNumber);
                            writeElementValue(INDUSTRY_GROUP, node.NodeName.IndustryGroup);
                            writeElementValue(MANUFACTURER_CODE, node.NodeName.ManufacturerCode);
                            writeElementValue(VEHICLE_SYSTEM, node.NodeName.VehicleSystem);
                            writeElementValue(VEHICLE_SYSTEM_INSTANCE, node.NodeName.VehicleSystemInstance);
                            writeEndElementCR();
                        }

                        writeEndElementCR();
                    }
                    writeEndElementCR();
                }

                writeEndElementCR();
            }

            // FlexRay clusters are the last kind inside NM_CLUSTERS.
            foreach (IFlexrayNmCluster cluster in nmConfig.FlexrayNmClusters)
            {
                writeStartElementCR("FLEXRAY-NM-CLUSTER");
                writeShortName(cluster.ShortName);
                writeLongName(cluster.LongName);
                writeDesc(cluster.Desc);
                if (cluster.CommunicationCluster != null)
                {
                    setFilter(nmConfig, cluster.CommunicationCluster);
                    writeCommunicationClusterRef(cluster.CommunicationCluster);
                    setFilter(nmConfig);
                }

                writeElementValue(NM_CHANNEL_ID, cluster.NmChannelID);
                writeElementValue(NM_CHANNEL_SLEEP_MASTER, cluster.NmChannelSleepMaster);
                if (cluster.FlexrayNmNodes.Count > 0)
                {
                    writeStartElementCR(NM_NODES);
                    foreach (IFlexrayNmNode node in cluster.FlexrayNmNodes)
                    {
                        writeStartElementCR("FLEXRAY-NM-NODE");
                        writeShortName(node.ShortName);
                        writeLongName(node.LongName);
                        writeDesc(node.Desc);
                        // FlexRay nodes have no J1939 admin-data block. They go straight from the
                        // description to the controller reference.
                        if (node.Controller != null)
                        {
                            setFilter(nmConfig, node.Controller.Parent);
                            writeControllerRef(node.Controller);
                            setFilter(nmConfig);
                        }

                        writeNmIfEcuRef(node.NmIfEcu);
                        writeElementValue(NM_NODE_ID, node.NmNodeID);
                        writeElementValue(NM_PASSIVE_MODE_ENABLED, node.NmPassiveModeEnabled);
                        // The Rx/Tx PDU reference handling is the same as for CAN nodes: each list
                        // is emitted only when non-empty, with a per-PDU filter pair.
                        if (node.RxNmPdus.Count > 0)
                        {
                            writeStartElementCR(RX_NM_PDU_REFS);
                            foreach (INmPdu pdu in node.RxNmPdus)
                            {
                                setFilter(nmConfig, pdu);
                                writeRxNmPduRef(pdu);
                            }
                            setFilter(nmConfig);
                            writeEndElementCR();
                        }

                        if (node.TxNmPdus.Count > 0)
                        {
                            writeStartElementCR(TX_NM_PDU_REFS);
                            foreach (INmPdu pdu in node.TxNmPdus)
                            {
                                setFilter(nmConfig, pdu);
                                writeTxNmPduRef(pdu);
                            }
                            setFilter(nmConfig);
                            writeEndElementCR();
                        }

                        writeEndElementCR();
                    }
                    writeEndElementCR();
                }

                // The FlexRay cluster-wide values come after the node list, before
                // FLEXRAY-NM-CLUSTER closes.
                writeElementValue(NM_SYNCHRONIZING_NETWORK, cluster.NmSynchronizingNetwork);
                writeElementValue(NM_CONTROL_BIT_VECTOR_ACTIVE, cluster.NmControlBitVectorActive);
                writeElementValue(NM_DATA_CYCLE, cluster.NmDataCycle);
                writeElementValue(NM_VOTING_CYCLE, cluster.NmVotingCycle);
                writeEndElementCR();
            }

            // Ends NM_CLUSTERS after all three cluster loops.
            writeEndElementCR();

            // The couplings container is always written, even when both coupling lists are empty.
            writeStartElementCR(NM_CLUSTER_COUPLINGS);
            foreach (ICanNmClusterCoupling clusterCoupling in nmConfig.CanNmClusterCouplings)
            {
                writeStartElementCR(CAN_NM_CLUSTER_COUPLING);
                writeStartElementCR(COUPLED_CLUSTER_REFS);
                // Coupled-cluster references are written without any setFilter call, so they go
                // under the filter left by the last setFilter(nmConfig).
                foreach (ICanNmCluster cluster in clusterCoupling.CoupledClusters)
                {
                    writeCoupledClusterRef(cluster);
                }
                writeEndElementCR();
                writeElementValue(NM_BUSLOAD_REDUCTION_ENABLED, clusterCoupling.NmBusloadReductionEnabled);
                writeElementValue(NM_IMMEDIATE_RESTART_ENABLED, clusterCoupling.NmImmediateRestartEnabled);
                writeEndElementCR();
            }

            foreach (IFlexrayNmClusterCoupling clusterCoupling in nmConfig.FlexrayNmClusterCouplings)
            {
                writeStartElementCR(FLEXRAY_NM_CLUSTER_COUPLING);
                writeStartElementCR(COUPLED_CLUSTER_REFS);
                foreach (IFlexrayNmCluster cluster in clusterCoupling.CoupledClusters)
                {
                    writeCoupledClusterRef(cluster);
                }
                writeEndElementCR();
                writeElementValue(NM_CONTROL_BIT_VECTOR_ENABLED, clusterCoupling.NmControlBitVectorEnabled);
                // The FlexRay coupling writes a schedule variant where the CAN coupling writes
                // bus-load and immediate-restart flags.
                writeNmScheduleVariant(clusterCoupling.NmScheduleVariant);
                writeEndElementCR();
            }

            // Ends NM_CLUSTER_COUPLINGS before the ECU section opens.
            writeEndElementCR();

            // NM_IF_ECUS is always written, even when the config has no NM ECUs.
            writeStartElementCR(NM_IF_ECUS);
            foreach (INmEcu nmEcu in nmConfig.NmEcus)
            {
                writeStartElementCR("NM-ECU");
                writeShortName(nmEcu.ShortName);
                writeLongName(nmEcu.LongName);
                writeDesc(nmEcu.Desc);
                if (nmEcu.BusSpecificNmEcu != null)
                {
                    writeStartElementCR(BUS_SPECIFIC_NM_ECU);
                    // The bus-specific ECU is tested against CAN, then J1939, then FlexRay. Only
                    // the CAN variant writes a value. J1939 and FlexRay produce empty elements,
                    // and an object of none of these types leaves BUS_SPECIFIC_NM_ECU empty.
                    if (nmEcu.BusSpecificNmEcu is ICanNmEcu)
                    {
                        writeStartElementCR(CAN_NM_ECU);
                        writeElementValue(NM_REPEAT_MSG_INDICATION_ENABLED, ((ICanNmEcu)nmEcu.BusSpecificNmEcu).NmRepeatMsgIndicationEnabled);
                        writeEndElementCR();
                    }
                    else if (nmEcu.BusSpecificNmEcu is IJ1939NmEcu)
                    {
                        writeStartElementCR(J_1939_NM_ECU);
                        writeEndElementCR();
                    }
                    else if (nmEcu.BusSpecificNmEcu is IFlexrayNmEcu)
                    {
                        writeStartElementCR(FLEXRAY_NM_ECU);
                        writeEndElementCR();
                    }

                    // Closes BUS_SPECIFIC_NM_ECU, which was opened before the type test.
                    writeEndElementCR();
                }

                // The ECU instance reference is optional and written under a (config, instance)
                // filter pair.
                if (nmEcu.EcuInstance != null)
                {
                    setFilter(nmConfig, nmEcu.EcuInstance);
                    writeEcuInstanceRef(nmEcu.EcuInstance);
                    setFilter(nmConfig);
                }

                writeElementValue(NM_BUS_SYNCHRONIZATION_ENABLED, nmEcu.NmBusSynchronizationEnabled);
                // The coordinator block is written only when a coordinator exists. Inside it,
                // NM_NODE_REFS is always present, even with no nodes, and its node references are
                // written without filter changes.
                if (nmEcu.NmCoordinator != null)
                {
                    writeStartElementCR(NM_COORDINATOR);
                    writeElementValue(INDEX, nmEcu.NmCoordinator.Index);
                    writeStartElementCR(NM_NODE_REFS);
                    foreach (INmNode node in nmEcu.NmCoordinator.NmNodes)
                    {
                        writeNmNodeRef(node);
                    }

                    writeEndElementCR();
                    writeEndElementCR();
                }

                writeElementValue(NM_MULTIPLE_CHANNELS_ENABLED, nmEcu.NmMultipleChannelsEnabled);
                writeElementValue(NM_NODE_DETECTION_ENABLED, nmEcu.NmNodeDetectionEnabled);
                writeElementValue(NM_NODE_ID_ENABLED, nmEcu.NmNodeIdEnabled);
                writeElementValue(NM_PASSIVE_MODE_ENABLED, nmEcu.NmPassiveModeEnabled);
                writeElementValue(NM_PDU_RX_INDICATION_ENABLED, nmEcu.NmPduRxIndicationEnabled);
                writeElementValue(NM_REPEAT_MSG_IND_ENABLED, nmEcu.NmRepeatMsgIndEnabled);
                writeElementValue(NM_USER_DATA_ENABLED, nmEcu.NmUserDataEnabled);
                writeEndElementCR();
            }
            writeEndElementCR();

            writeEndElementCR();
        }

        /// <summary>
        /// Writes CAN-TP-CONFIG with five optional sections in a fixed order: addresses, channels,
        /// connections, ECUs and nodes. A section is skipped when its list is empty. Each item is
        /// written under its own filter, and setFilter(canTpConfig) is restored after each
        /// section's loop.
        /// </summary>
        private void writeCanTpConfig(ICanTpConfig canTpConfig)
        {
            writeStartElementCR("CAN-TP-CONFIG");
            writeShortName(canTpConfig.ShortName);
            writeLongName(canTpConfig.LongName);
            writeDesc(canTpConfig.Desc);
            // Unlike the NM cluster references, the communication cluster reference here is
            // written with no null check and no filter change.
            writeCommunicationClusterRef(canTpConfig.CommunicationCluster);

            // The container name TP_ADDRESSS matches the CanTpAddresss property. Each address is
            // written under its own filter.
            if (canTpConfig.CanTpAddresss.Count > 0)
            {
                writeStartElementCR(TP_ADDRESSS);
                foreach (ICanTpAddress canTpAddress in canTpConfig.CanTpAddresss)
                {
                    setFilter(canTpAddress);
                    writeStartElementCR("CAN-TP-ADDRESS");
                    writeShortName(canTpAddress.ShortName);
                    writeLongName(canTpAddress.LongName);
                    writeDesc(canTpAddress.Desc);
                    writeTpAddress(canTpAddress.TpAddress);
                    writeEndElementCR();
                }
                // Puts the filter back to the config before closing the section, so the section
                // close and the next section start under the config.
                setFilter(canTpConfig);
                writeEndElementCR();
            }

            if (canTpConfig.CanTpChannels.Count > 0)
            {
                writeStartElementCR(TP_CHANNELS);
                foreach (ICanTpChannel canTpChannel in canTpConfig.CanTpChannels)
                {
                    setFilter(canTpChannel);
                    writeStartElementCR("CAN-TP-CHANNEL");
                    writeShortName(canTpChannel.ShortName);
                    writeLongName(canTpChannel.LongName);
                    writeDesc(canTpChannel.Desc);
                    writeElementValue(CHANNEL_ID, canTpChannel.ChannelID);
                    // The channel mode is written through its own helper after the channel ID.
                    writeChannelMode(canTpChannel.ChannelMode);
                    writeEndElementCR();
                }
                setFilter(canTpConfig);
                writeEndElementCR();
            }

            if (canTpConfig.CanTpConnections.Count > 0)
            {
                writeStartElementCR(TP_CONNECTIONS);
                foreach (ICanTpConnection canTpConnection in canTpConfig.CanTpConnections)
                {
                    setFilter(canTpConnection);
                    writeStartElementCR(CAN_TP_CONNECTION);
                    // How the connection is named depends on the version flags. With ar40 or ar41,
                    // the short name becomes an "S" attribute on CAN_TP_CONNECTION. With ar42,
                    // ar00042 or ar00043, writeIdent writes it. If flags from both groups are set,
                    // both run, and if none is set, the connection has no name written.
                    if (ar40 || ar41)
                    {
                        writeAttributeValue("S", canTpConnection.ShortName);
                    }

                    if (ar42 || ar00042 || ar00043)
                    {
                        writeIdent(canTpConnection);
                    }

                    writeAddressingFormat(canTpConnection.AddressingFormat);
                    writeCanTpChannelRef(canTpConnection.CanTpChannel);
                    writeDataPduRef(canTpConnection.DataPdu);
                    writeFlowControlPduRef(canTpConnection.FlowControlPdu);
                    writeElementValue(MAX_BLOCK_SIZE, canTpConnection.MaxBlockSize);
                    writeMulticastRef(canTpConnection.Multicast);
                    writeElementValue(PADDING_ACTIVATION, canTpConnection.PaddingActivation);
                    // RECEIVER_REFS is always written, even with no receivers. Each receiver
                    // reference uses a (connection, node) filter pair, and the connection-only
                    // filter is restored before closing.
                    writeStartElementCR(RECEIVER_REFS);
                    foreach (ICanTpNode node in canTpConnection.Receivers)
                    {
                        setFilter(canTpConnection, node);
                        writeReceiverRef(node);
                    }
                    setFilter(canTpConnection);
                    writeEndElementCR();
                    // The target-address type and the four timeouts follow the receiver refs. The
                    // SDU, cancellation flag and transmitter reference come last, in this element
                    // order.
                    writeTaType(canTpConnection.TaType);
                    writeElementValue(TIMEOUT_BR, canTpConnection.TimeoutBr);
                    writeElementValue(TIMEOUT_BS, canTpConnection.TimeoutBs);
                    writeElementValue(TIMEOUT_CR, canTpConnection.TimeoutCr);
                    writeElementValue(TIMEOUT_CS, canTpConnection.TimeoutCs);
                    writeTpSduRef(canTpConnection.TpSdu);
                    writeElementValue(TRANSMIT_CANCELLATION, canTpConnection.TransmitCancellation);
                    writeTransmitterRef(canTpConnection.Transmitter);
                    writeEndElementCR();
                }
                setFilter(canTpConfig);
                writeEndElementCR();
            }

            if (canTpConfig.CanTpEcus.Count > 0)
            {
                writeStartElementCR(TP_ECUS);
                foreach (ICanTpEcu canTpEcu in canTpConfig.CanTpEcus)
                {
                    // ECU entries have no name elements. Each one holds only the main-function
                    // cycle time and an optional ECU instance reference.
                    setFilter(canTpEcu);
                    writeStartElementCR(CAN_TP_ECU);
                    writeElementValue(CYCLE_TIME_MAIN_FUNCTION, canTpEcu.CycleTimeMainFunction);
                    if (canTpEcu.EcuInstance != null)
                    {
                        // The instance reference is written under a (tp-ecu, instance) pair, and
                        // then the filter goes back to the tp-ecu.
                        setFilter(canTpEcu, canTpEcu.EcuInstance);
                        writeEcuInstanceRef(canTpEcu.EcuInstance);
                        setFilter(canTpEcu);
                    }

                    writeEndElementCR();
                }
                setFilter(canTpConfig);
                writeEndElementCR();
            }

            if (canTpConfig.CanTpNodes.Count > 0)
            {
                writeStartElementCR(TP_NODES);
                foreach (ICanTpNode node in canTpConfig.CanTpNodes)
                {
                    setFilter(node);
                    writeStartElementCR("CAN-TP-NODE");
                    writeShortName(node.ShortName);
                    writeLongName(node.LongName);
                    writeDesc(node.Desc);
                    if (node.Connector != null)
                    {
                        // As with NM controllers, the filter pair uses the connector's Parent,
                        // while the reference points to the connector.
                        setFilter(node, node.Connector.Parent);
                        writeConnectorRef(node.Connector);
                        setFilter(node);
                    }

                    writeElementValue(MAX_FC_WAIT, node.MaxFcWait);
                    writeElementValue(ST_MIN, node.StMin);
                    writeElementValue(TIMEOUT_AR, node.TimeoutAr);
                    writeElementValue(TIMEOUT_AS, node.TimeoutAs);
                    // The TP address reference is written last in each node, after the
                    // flow-control and timeout values.
                    writeTpAddressRef(node.TpAddress);
                    writeEndElementCR();
                }
                setFilter(canTpConfig);
                writeEndElementCR();
            }

            // Closes CAN-TP-CONFIG after all present sections.
            writeEndElementCR();
        }
    }
}
