/*
 * Converts the transport-protocol configurations of the source model (fxSystemManager) into
 * FlexRay TP configurations in the target model (arSystemManager). Clusters, ECUs, communication
 * connectors, N-PDUs and physical channels are only looked up by name in the target, so they must
 * already exist there. For each config, CreateFlexrayArTpConfigs runs its passes in a fixed order,
 * because each pass finds by name what an earlier one created: addresses first, then nodes that
 * refer to them, then channels whose connections refer to those nodes. Each connection also gets
 * diagnostic request/response PDUs, their triggerings and per-ECU PDU ports. getCluster and
 * getChannel pick the first usable cluster or channel reached through the nodes' connectors, and
 * anything that cannot be resolved is skipped without being reported.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    internal partial class FibexConverter30
    {
        /// <summary>
        /// Builds one FlexRay TP config in arSystemManager for each source TP config and returns
        /// nothing. Each item that cannot be resolved or created is skipped with continue at the
        /// innermost level. A bad address, node, channel or connection therefore drops only that
        /// item and whatever depends on it, not the whole config. Shared per-channel parameters are
        /// filled on a first-non-null basis, so the order of nodes in the source collections
        /// decides which values win.
        /// </summary>
        public void CreateFlexrayArTpConfigs(FibexModel.SystemManager fxSystemManager, GenTool_CsAsrSystemDesc.Model40.SystemManager arSystemManager)
        {
            // When the target manager's AR40 flag is set, the method creates nothing at all.
            if (arSystemManager.AR40)
            {
                return;
            }

            foreach (ITpConfig fxTpConfig in fxSystemManager.TpConfigs)
            {
                // The cluster is found through the TP nodes' connectors, not from the config
                // itself; a config whose connectors reach no single cluster is skipped.
                ICluster cluster = getCluster(fxTpConfig, fxSystemManager);
                if (cluster == null)
                {
                    continue;
                }

                // Matching is by short name only, so the FlexRay cluster must already exist in the
                // target under the same name as the source cluster.
                GenTool_CsAsrSystemDesc.Model40.IFlexrayCluster arFrCluster = arSystemManager.GetFlexrayCluster(cluster.ShortName);
                if (arFrCluster == null)
                {
                    continue;
                }

                // The config is created in the PACKAGE_TP package under the source config's short
                // name; a null result skips the whole config and everything below it.
                GenTool_CsAsrSystemDesc.Model40.IFlexrayArTpConfig arFrTpConfig = arSystemManager.CreateFlexrayArTpConfig(FibexConverter30.PACKAGE_TP, fxTpConfig.ShortName, "", arFrCluster);
                if (arFrTpConfig == null)
                {
                    continue;
                }

                copyLongNameAndDesc(fxTpConfig, arFrTpConfig);

                // Addresses are created before any node so the node loop below can find them by
                // name; addresses without a value are skipped.
                foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpAddress fxTpAddress in fxTpConfig.TpAddresses)
                {
                    if (fxTpAddress.Value != null)
                    {
                        // The name holds the value as at least four upper-case hex digits, e.g. 26
                        // gives TA_0x001A; the node loop rebuilds the same string to look it up,
                        // so both places must keep the same format.
                        string arShortName = "TA_0x" + fxTpAddress.Value.Value.ToString("X4");
                        arFrTpConfig.CreateTpAddress(arShortName, "", fxTpAddress.Value.Value);
                    }
                }

                // Nodes are created per config; their connectors then tie each node to ECUs and
                // FlexRay connectors, which the connection pass later uses to place PDU ports.
                foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpNode fxTpNode in fxTpConfig.TpNodes)
                {
                    // A node without a source address is still created, with a null address, while
                    // a node whose address is present but has no value or no created counterpart
                    // is dropped.
                    GenTool_CsAsrSystemDesc.Model40.ITpAddress arTpAddress = null;
                    if (fxTpNode.TpAddress != null)
                    {
                        if (fxTpNode.TpAddress.Value == null)
                        {
                            continue;
                        }

                        string arTpAddressName = "TA_0x" + fxTpNode.TpAddress.Value.Value.ToString("X4");
                        arTpAddress = arFrTpConfig.GetTpAddress(arTpAddressName);
                        if (arTpAddress == null)
                        {
                            continue;
                        }
                    }

                    GenTool_CsAsrSystemDesc.Model40.IFlexrayArTpNode arFrTpNode = arFrTpConfig.CreateFlexrayArTpNode(fxTpNode.ShortName, "", arTpAddress);
                    if (arFrTpNode == null)
                    {
                        continue;
                    }

                    copyLongNameAndDesc(fxTpNode, arFrTpNode);

                    foreach (GenTool_CsAsrSystemDesc.FibexModel.IConnector fxConnector in fxTpNode.Connectors)
                    {
                        if (fxConnector.Parent == null)
                        {
                            continue;
                        }

                        // The ECU is resolved by the short name of the connector's parent;
                        // connectors whose parent or ECU cannot be resolved contribute nothing.
                        GenTool_CsAsrSystemDesc.Model40.IEcuInstance arEcu = arSystemManager.GetEcuInstance(fxConnector.Parent.ShortName);
                        if (arEcu == null)
                        {
                            continue;
                        }

                        // The ECU is registered on the config before the channel check, so it
                        // counts for the config even when no communication connector can be
                        // attached to the node.
                        arFrTpConfig.RegisterEcu(arEcu);

                        if (fxConnector.Channel == null)
                        {
                            continue;
                        }

                        // Must match the name under which the ECU's FlexRay connector exists in
                        // the target, e.g. cluster FR1 and channel A give CN_FR1_oA.
                        string connectorName = "CN_" + cluster.ShortName + "_o" + fxConnector.Channel.ShortName;
                        GenTool_CsAsrSystemDesc.Model40.IFlexrayCommunicationConnector arFrCon = arEcu.GetFlexrayCommunicationConnector(connectorName);
                        if (arFrCon == null)
                        {
                            continue;
                        }

                        // The connector is attached and the ECU registered on the node only when
                        // the whole chain of parent, ECU, channel and connector resolves.
                        arFrTpNode.AddConnector(arFrCon);
                        arFrTpNode.RegisterEcu(arEcu);

                        // Only the first TP ECU entry whose ECU matches this connector's parent
                        // sets the cycle time; later matches, on this or any other connector of
                        // the node, leave it unchanged.
                        foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpEcu fxTpEcu in fxTpConfig.TpEcus)
                        {
                            if (fxTpEcu.ECU != fxConnector.Parent)
                            {
                                continue;
                            }

                            if (arFrTpNode.CycleTimeMainFunction == null)
                            {
                                arFrTpNode.CycleTimeMainFunction = getSeconds(fxTpEcu.CycleTimeMainFunction);
                            }
                        }
                    }
                }

                // Channels are converted after all nodes exist, because their connections look
                // nodes up by short name.
                foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpChannel fxTpChannel in fxTpConfig.TpChannels)
                {
                    // The addressing flag is true only when the addressing type is present and
                    // equal to FrtpTb; a missing addressing type counts as false.
                    GenTool_CsAsrSystemDesc.Model40.IFlexrayArTpChannel arFrTpChannel = arFrTpConfig.CreateFlexrayArTpChannel(fxTpChannel.ShortName,
                                                                                                                        fxTpChannel.ChannelID,
                                                                                                                        getAckType(fxTpChannel.AckType),
                                                                                                                        fxTpChannel.AddressingType != null && fxTpChannel.AddressingType.Value == FrtpAddressingType.FrtpTb,
                                                                                                                        fxTpChannel.MaxBlockSize,
                                                                                                                        fxTpChannel.MaxRetries,
                                                                                                                        getMaximumMessageLength(fxTpChannel.MaximumMessageLength),
                                                                                                                        fxTpChannel.GroupSegmentation,
                                                                                                                        getSeconds(fxTpChannel.TimeoutBs),
                                                                                                                        getSeconds(fxTpChannel.TimeoutCr),
                                                                                                                        fxTpChannel.TransmitCancellation);

                    if (arFrTpChannel == null)
                    {
                        continue;
                    }

                    // Each N-PDU is looked up as the source PDU's short name plus _Tp; usages with
                    // no triggering, no PDU or no matching N-PDU are ignored.
                    foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpPduUsage fxTpPduUsage in fxTpChannel.TpPduUsages)
                    {
                        if (fxTpPduUsage.PduTriggering == null || fxTpPduUsage.PduTriggering.Pdu == null)
                        {
                            continue;
                        }

                        string pduName = fxTpPduUsage.PduTriggering.Pdu.ShortName + "_Tp";
                        GenTool_CsAsrSystemDesc.Model40.INPdu arPdu = arSystemManager.GetNPdu(pduName, "");
                        if (arPdu == null)
                        {
                            continue;
                        }

                        arFrTpChannel.AddNPdu(arPdu);
                    }
                    // This value and pciLength depend only on channel settings and are shared by
                    // all connections of the channel; with FrtpL4g the limit is 0xFFFFFFFF,
                    // otherwise 0xFFF.
                    long maxMessageLength = (fxTpChannel.MaximumMessageLength == FrtpMaximumMessageLength.FrtpL4g) ? 0xFFFFFFFF : 0xFFF;
                    // Sum of two parts: 2 with FrtpL4g or 1 otherwise, plus 4 with FrtpTb
                    // addressing or 2 otherwise. For example, FrtpL4g with FrtpTb gives 6, and
                    // neither gives 3. The result is subtracted from the N-PDU length when sizing
                    // multicast request PDUs below.
                    long pciLength = ((fxTpChannel.MaximumMessageLength == FrtpMaximumMessageLength.FrtpL4g) ? 2 : 1)
                                     + ((fxTpChannel.AddressingType != null && fxTpChannel.AddressingType.Value == FrtpAddressingType.FrtpTb) ? 4 : 2);

                    // Each TP connection becomes a FlexRay TP connection on this channel, with its
                    // own PDUs, triggerings and ports.
                    foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpConnection fxTpConnection in fxTpChannel.TpConnections)
                    {
                        // The physical channel is taken from the first connector channel found on
                        // the receiving nodes, and only then from the sending nodes.
                        GenTool_CsAsrSystemDesc.FibexModel.IChannel fxPduChannel = getChannel(fxTpConnection);
                        if (fxPduChannel == null)
                        {
                            continue;
                        }

                        // A physical channel is picked only from a cluster with exactly one
                        // variant; with zero or several variants the connection is skipped.
                        if (arFrCluster.FlexrayClusterVariants.Count != 1)
                        {
                            continue;
                        }

                        GenTool_CsAsrSystemDesc.Model40.IFlexrayPhysicalChannel arFrPduCluster = arFrCluster.FlexrayClusterVariants[0].GetFlexrayPhysicalChannel(fxPduChannel.ShortName);
                        if (arFrPduCluster == null)
                        {
                            continue;
                        }

                        // The addressing of every receiving and sending node is merged into these
                        // two flags; nodes without an addressing value are ignored.
                        bool multicast = false;
                        bool phyisical = false;

                        foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpNode fxTpNodeRx in fxTpConnection.TpNodeRxs)
                        {
                            if (fxTpNodeRx.Addressing == null)
                            {
                                continue;
                            }

                            if (fxTpNodeRx.Addressing.Value == GenTool_CsAsrSystemDesc.FibexModel.AddressingType.Functional)
                            {
                                multicast = true;
                            }

                            if (fxTpNodeRx.Addressing.Value == GenTool_CsAsrSystemDesc.FibexModel.AddressingType.Physical)
                            {
                                phyisical = true;
                            }
                        }

                        foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpNode fxTpNodeTx in fxTpConnection.TpNodeTxs)
                        {
                            if (fxTpNodeTx.Addressing == null)
                            {
                                continue;
                            }

                            if (fxTpNodeTx.Addressing.Value == GenTool_CsAsrSystemDesc.FibexModel.AddressingType.Functional)
                            {
                                multicast = true;
                            }

                            if (fxTpNodeTx.Addressing.Value == GenTool_CsAsrSystemDesc.FibexModel.AddressingType.Physical)
                            {
                                phyisical = true;
                            }
                        }

                        // The connection is converted only when the addressed nodes agree:
                        // functional only means multicast, physical only means a physical
                        // connection, and mixed or absent addressing skips it.
                        if (multicast == phyisical)
                        {
                            continue;
                        }

                        // Names derive from the connection's short name, e.g. C1 gives C1_Rq,
                        // C1_Rs and the triggerings PT_C1_Rq and PT_C1_Rs.
                        string arPduNameRq = fxTpConnection.ShortName + "_Rq";
                        string arPduNameRs = fxTpConnection.ShortName + "_Rs";
                        GenTool_CsAsrSystemDesc.Model40.IDcmIPdu arPduRq = null;
                        GenTool_CsAsrSystemDesc.Model40.IDcmIPdu arPduRs = null;

                        string arPduTriggeringNameRq = "PT_" + arPduNameRq;
                        string arPduTriggeringNameRs = "PT_" + arPduNameRs;

                        GenTool_CsAsrSystemDesc.Model40.IPduTriggering arPduTriggeringRq = null;
                        GenTool_CsAsrSystemDesc.Model40.IPduTriggering arPduTriggeringRs = null;

                        // A multicast connection gets only a functional request PDU. The response
                        // PDU and its triggering stay null for the rest of this iteration, and
                        // every later use of them is guarded by !multicast.
                        if (multicast)
                        {
                            long? arNPduLength = null;

                            // The length comes from the first TP PDU usage whose _Tp N-PDU exists;
                            // later usages are not checked.
                            foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpPduUsage fxTpPduUsage in fxTpConnection.TpPduUsages)
                            {
                                if (fxTpPduUsage.PduTriggering == null || fxTpPduUsage.PduTriggering.Pdu == null)
                                {
                                    continue;
                                }

                                string pduName = fxTpPduUsage.PduTriggering.Pdu.ShortName + "_Tp";
                                GenTool_CsAsrSystemDesc.Model40.INPdu arPdu = arSystemManager.GetNPdu(pduName, "");
                                if (arPdu == null)
                                {
                                    continue;
                                }

                                if (arNPduLength == null)
                                {
                                    arNPduLength = arPdu.Length;
                                }
                            }

                            // The length is the N-PDU length minus pciLength, e.g. 32 minus 3
                            // gives 29; without any resolvable N-PDU it falls back to 7.
                            arPduRq = arSystemManager.CreateDcmIPdu(FibexConverter30.PACKAGE_PDU, arPduNameRq, "", "", ((arNPduLength != null) ? arNPduLength.Value - pciLength : 7), GenTool_CsAsrSystemDesc.Model40.DiagPduType.DiagRequest, GenTool_CsAsrSystemDesc.Model40.TpCommunicationType.Functional);
                            if (arPduRq == null)
                            {
                                continue;
                            }

                            arPduTriggeringRq = arFrPduCluster.CreatePduTriggering(arPduTriggeringNameRq, "", arPduRq);
                            if (arPduTriggeringRq == null)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            // A physical connection gets both a request and a response PDU sized
                            // to maxMessageLength; both PDUs and both triggerings must be created
                            // or the connection is skipped.
                            arPduRq = arSystemManager.CreateDcmIPdu(FibexConverter30.PACKAGE_PDU, arPduNameRq, "", "", maxMessageLength, GenTool_CsAsrSystemDesc.Model40.DiagPduType.DiagRequest, GenTool_CsAsrSystemDesc.Model40.TpCommunicationType.Physical);
                            arPduRs = arSystemManager.CreateDcmIPdu(FibexConverter30.PACKAGE_PDU, arPduNameRs, "", "", maxMessageLength, GenTool_CsAsrSystemDesc.Model40.DiagPduType.DiagResponse, GenTool_CsAsrSystemDesc.Model40.TpCommunicationType.Physical);
                            if (arPduRq == null || arPduRs == null)
                            {
                                continue;
                            }

                            arPduTriggeringRq = arFrPduCluster.CreatePduTriggering(arPduTriggeringNameRq, "", arPduRq);
                            arPduTriggeringRs = arFrPduCluster.CreatePduTriggering(arPduTriggeringNameRs, "", arPduRs);
                            if (arPduTriggeringRq == null || arPduTriggeringRs == null)
                            {
                                continue;
                            }
                        }

                        // Created only after the PDUs and triggerings are in place, so every
                        // connection that exists has at least its request PDU and triggering.
                        GenTool_CsAsrSystemDesc.Model40.IFlexrayArTpConnection arFrTpCon = arFrTpChannel.CreateFlexrayArTpConnection(fxTpConnection.ShortName);
                        if (arFrTpCon == null)
                        {
                            continue;
                        }

                        // ReversedTpSdu stays null for multicast connections.
                        arFrTpCon.DirectTpSdu = arPduRq;
                        arFrTpCon.ReversedTpSdu = arPduRs;

                        // Collects each ECU that received ports for this connection, so an ECU
                        // reached again through another connector or node gets ports only once. An
                        // ECU on both a receiving and a sending node gets only the receiving-side
                        // ports, because receivers are processed first.
                        System.Collections.Generic.List<GenTool_CsAsrSystemDesc.Model40.IEcuInstance> ecuList = new System.Collections.Generic.List<GenTool_CsAsrSystemDesc.Model40.IEcuInstance>();

                        foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpNode fxTpNodeRx in fxTpConnection.TpNodeRxs)
                        {
                            GenTool_CsAsrSystemDesc.Model40.IFlexrayArTpNode arFrTpNode = arFrTpConfig.GetFlexrayArTpNode(fxTpNodeRx.ShortName);
                            if (arFrTpNode == null)
                            {
                                continue;
                            }

                            // Every resolved receiving node becomes a target, but the multicast
                            // address is set only while still null, so it comes from the first
                            // target that has an address.
                            arFrTpCon.AddTarget(arFrTpNode);

                            if (multicast)
                            {
                                if (arFrTpCon.Multicast == null)
                                {
                                    arFrTpCon.Multicast = arFrTpNode.TpAddress;
                                }
                            }

                            // Channel parameters are filled first-non-null, with receiving nodes
                            // consulted before sending nodes. A node whose value is null leaves
                            // the field open for the next node or the next connection of the same
                            // channel.
                            if (arFrTpChannel.MaxAr == null)
                            {
                                arFrTpChannel.MaxAr = fxTpNodeRx.MaxAr;
                            }

                            if (arFrTpChannel.MaxAs == null)
                            {
                                arFrTpChannel.MaxAs = fxTpNodeRx.MaxAs;
                            }

                            if (arFrTpChannel.MaxFcWait == null)
                            {
                                arFrTpChannel.MaxFcWait = fxTpNodeRx.BufferRequest;
                            }

                            if (arFrTpChannel.MaxFrIf == null)
                            {
                                arFrTpChannel.MaxFrIf = fxTpNodeRx.MaxFrif;
                            }

                            // The separation time goes to the multicast field for multicast
                            // connections and to the ordinary field otherwise; both sit on the
                            // channel, so all its connections share them.
                            double? separationTime = (fxTpNodeRx.StMin != null) ? getMinimumSeparationTime(fxTpNodeRx.StMin.Value) : (double?)null;
                            if (multicast)
                            {
                                if (arFrTpChannel.MinimumMulticastSeparationTime == null)
                                {
                                    arFrTpChannel.MinimumMulticastSeparationTime = separationTime;
                                }
                            }
                            else if (arFrTpChannel.MinimumSeparationTime == null)
                            {
                                arFrTpChannel.MinimumSeparationTime = separationTime;
                            }

                            if (arFrTpChannel.TimeBuffer == null)
                            {
                                arFrTpChannel.TimeBuffer = getSeconds(fxTpNodeRx.TimeBuffer);
                            }

                            if (arFrTpChannel.TimeFrIf == null)
                            {
                                arFrTpChannel.TimeFrIf = getSeconds(fxTpNodeRx.TimeFrif);
                            }

                            if (arFrTpChannel.TimeoutAr == null)
                            {
                                arFrTpChannel.TimeoutAr = getSeconds(fxTpNodeRx.TimeoutAr);
                            }

                            if (arFrTpChannel.TimeoutAs == null)
                            {
                                arFrTpChannel.TimeoutAs = getSeconds(fxTpNodeRx.TimeoutAs);
                            }

                            // Ports are placed on the connectors attached in the node pass; a node
                            // that got no connectors there yields no ports here.
                            foreach (GenTool_CsAsrSystemDesc.Model40.ICommunicationConnector arCommunicationConnector in arFrTpNode.Connectors)
                            {
                                if (ecuList.Contains(arCommunicationConnector.Parent))
                                {
                                    continue;
                                }

                                // The ECU is recorded before its port is created, so if creation
                                // fails the same ECU is not retried through another connector.
                                ecuList.Add(arCommunicationConnector.Parent);

                                // A receiving ECU gets an In port on the request triggering and,
                                // for physical connections, an Out port on the response
                                // triggering, e.g. PP_C1_Rq_Rx and PP_C1_Rs_Tx.
                                string arIpduPortNameRx = "PP_" + arPduRq.ShortName + "_Rx";
                                GenTool_CsAsrSystemDesc.Model40.IIPduPort arIpduPortRx = arCommunicationConnector.CreateIPduPort(arIpduPortNameRx, "", GenTool_CsAsrSystemDesc.Model40.CommunicationDirection.In);
                                if (arIpduPortRx == null)
                                {
                                    continue;
                                }

                                arIpduPortRx.RegisterEcu(arCommunicationConnector.Parent);
                                arPduTriggeringRq.AddIPduPort(arIpduPortRx);
                                arPduTriggeringRq.RegisterEcu(arCommunicationConnector.Parent);

                                if (!multicast)
                                {
                                    string arIpduPortNameTx = "PP_" + arPduRs.ShortName + "_Tx";
                                    GenTool_CsAsrSystemDesc.Model40.IIPduPort arIpduPortTx = arCommunicationConnector.CreateIPduPort(arIpduPortNameTx, "", GenTool_CsAsrSystemDesc.Model40.CommunicationDirection.Out);
                                    if (arIpduPortTx == null)
                                    {
                                        continue;
                                    }

                                    arIpduPortTx.RegisterEcu(arCommunicationConnector.Parent);
                                    arPduTriggeringRs.AddIPduPort(arIpduPortTx);
                                    arPduTriggeringRs.RegisterEcu(arCommunicationConnector.Parent);
                                }
                            }
                        }

                        // Only the first sending node that resolves becomes the source. Once
                        // Source is set, the remaining sending nodes are skipped entirely, so
                        // their parameters and ports are not used.
                        foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpNode fxTpNodeTx in fxTpConnection.TpNodeTxs)
                        {
                            if (arFrTpCon.Source != null)
                            {
                                continue;
                            }

                            GenTool_CsAsrSystemDesc.Model40.IFlexrayArTpNode arFrTpNode = arFrTpConfig.GetFlexrayArTpNode(fxTpNodeTx.ShortName);
                            if (arFrTpNode == null)
                            {
                                continue;
                            }

                            arFrTpCon.Source = arFrTpNode;

                            if (arFrTpChannel.MaxAr == null)
                            {
                                arFrTpChannel.MaxAr = fxTpNodeTx.MaxAr;
                            }

                            if (arFrTpChannel.MaxAs == null)
                            {
                                arFrTpChannel.MaxAs = fxTpNodeTx.MaxAs;
                            }

                            if (arFrTpChannel.MaxFcWait == null)
                            {
                                arFrTpChannel.MaxFcWait = fxTpNodeTx.BufferRequest;
                            }

                            if (arFrTpChannel.MaxFrIf == null)
                            {
                                arFrTpChannel.MaxFrIf = fxTpNodeTx.MaxFrif;
                            }

                            double? separationTime = (fxTpNodeTx.StMin != null) ? getMinimumSeparationTime(fxTpNodeTx.StMin.Value) : (double?)null;
                            if (multicast)
                            {
                                if (arFrTpChannel.MinimumMulticastSeparationTime == null)
                                {
                                    arFrTpChannel.MinimumMulticastSeparationTime = separationTime;
                                }
                            }
                            else if (arFrTpChannel.MinimumSeparationTime == null)
                            {
                                arFrTpChannel.MinimumSeparationTime = separationTime;
                            }

                            if (arFrTpChannel.TimeBuffer == null)
                            {
                                arFrTpChannel.TimeBuffer = getSeconds(fxTpNodeTx.TimeBuffer);
                            }

                            if (arFrTpChannel.TimeFrIf == null)
                            {
                                arFrTpChannel.TimeFrIf = getSeconds(fxTpNodeTx.TimeFrif);
                            }

                            if (arFrTpChannel.TimeoutAr == null)
                            {
                                arFrTpChannel.TimeoutAr = getSeconds(fxTpNodeTx.TimeoutAr);
                            }

                            if (arFrTpChannel.TimeoutAs == null)
                            {
                                arFrTpChannel.TimeoutAs = getSeconds(fxTpNodeTx.TimeoutAs);
                            }

                            foreach (GenTool_CsAsrSystemDesc.Model40.ICommunicationConnector arCommunicationConnector in arFrTpNode.Connectors)
                            {
                                if (ecuList.Contains(arCommunicationConnector.Parent))
                                {
                                    continue;
                                }

                                ecuList.Add(arCommunicationConnector.Parent);

                                // A sending ECU mirrors the receiver: an Out port on the request
                                // triggering and, for physical connections, an In port on the
                                // response triggering.
                                string arIpduPortNameTx = "PP_" + arPduRq.ShortName + "_Tx";
                                GenTool_CsAsrSystemDesc.Model40.IIPduPort arIpduPortTx = arCommunicationConnector.CreateIPduPort(arIpduPortNameTx, "", GenTool_CsAsrSystemDesc.Model40.CommunicationDirection.Out);
                                if (arIpduPortTx == null)
                                {
                                    continue;
                                }

                                arIpduPortTx.RegisterEcu(arCommunicationConnector.Parent);
                                arPduTriggeringRq.AddIPduPort(arIpduPortTx);
                                arPduTriggeringRq.RegisterEcu(arCommunicationConnector.Parent);

                                if (!multicast)
                                {
                                    string arIpduPortNameRx = "PP_" + arPduRs.ShortName + "_Rx";
                                    GenTool_CsAsrSystemDesc.Model40.IIPduPort arIpduPortRx = arCommunicationConnector.CreateIPduPort(arIpduPortNameRx, "", GenTool_CsAsrSystemDesc.Model40.CommunicationDirection.In);
                                    if (arIpduPortRx == null)
                                    {
                                        continue;
                                    }

                                    arIpduPortRx.RegisterEcu(arCommunicationConnector.Parent);
                                    arPduTriggeringRs.AddIPduPort(arIpduPortRx);
                                    arPduTriggeringRs.RegisterEcu(arCommunicationConnector.Parent);
                                }
                            }
                        }

                        // Registration runs after both node loops so the list is complete; each
                        // listed ECU goes on the channel, the connection, its source and all its
                        // targets.
                        foreach (GenTool_CsAsrSystemDesc.Model40.IEcuInstance arEcu in ecuList)
                        {
                            arFrTpChannel.RegisterEcu(arEcu);
                            arFrTpCon.RegisterEcu(arEcu);

                            if (arFrTpCon.Source != null)
                            {
                                arFrTpCon.Source.RegisterEcu(arEcu);
                            }

                            foreach (GenTool_CsAsrSystemDesc.Model40.IFlexrayArTpNode arFrTpNode in arFrTpCon.Targets)
                            {
                                arFrTpNode.RegisterEcu(arEcu);
                            }
                        }

                        // Transmit PDUs are resolved with the same _Tp naming rule as the channel
                        // N-PDUs above, skipping usages that do not resolve.
                        foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpPduUsage fxTpPduUsage in fxTpConnection.TpPduUsages)
                        {
                            if (fxTpPduUsage.PduTriggering == null || fxTpPduUsage.PduTriggering.Pdu == null)
                            {
                                continue;
                            }

                            string pduName = fxTpPduUsage.PduTriggering.Pdu.ShortName + "_Tp";
                            GenTool_CsAsrSystemDesc.Model40.INPdu arPdu = arSystemManager.GetNPdu(pduName, "");
                            if (arPdu == null)
                            {
                                continue;
                            }

                            arFrTpCon.AddTransmitPdu(arPdu);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cluster of the first connector, across all nodes of the config, whose
        /// channel belongs to exactly one cluster. Channels in zero or several clusters are passed
        /// over, and null is returned if none qualifies. Later connectors on other clusters do not
        /// change the result.
        /// </summary>
        private ICluster getCluster(FibexModel.ITpConfig fxTpConfig, FibexModel.SystemManager fxSystemManager)
        {
            ICluster cluster = null;

            foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpNode fxTpNode in fxTpConfig.TpNodes)
            {
                foreach (GenTool_CsAsrSystemDesc.FibexModel.IConnector fxConnector in fxTpNode.Connectors)
                {
                    System.Collections.Generic.List<GenTool_CsAsrSystemDesc.FibexModel.ICluster> fxClusters = fxSystemManager.GetClusters(fxConnector.Channel);
                    if (fxClusters.Count != 1)
                    {
                        continue;
                    }

                    if (cluster == null)
                    {
                        cluster = fxClusters[0];
                    }
                }
            }

            return cluster;
        }

        /// <summary>
        /// Returns the first non-null connector channel found on the connection's receiving nodes,
        /// then on its sending nodes, or null when no connector has a channel.
        /// </summary>
        private GenTool_CsAsrSystemDesc.FibexModel.IChannel getChannel(GenTool_CsAsrSystemDesc.FibexModel.ITpConnection fxTpConnection)
        {
            GenTool_CsAsrSystemDesc.FibexModel.IChannel channel = null;

            foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpNode fxTpNode in fxTpConnection.TpNodeRxs)
            {
                foreach (GenTool_CsAsrSystemDesc.FibexModel.IConnector fxConnector in fxTpNode.Connectors)
                {
                    if (channel == null)
                    {
                        channel = fxConnector.Channel;
                    }
                }
            }

            foreach (GenTool_CsAsrSystemDesc.FibexModel.ITpNode fxTpNode in fxTpConnection.TpNodeTxs)
            {
                foreach (GenTool_CsAsrSystemDesc.FibexModel.IConnector fxConnector in fxTpNode.Connectors)
                {
                    if (channel == null)
                    {
                        channel = fxConnector.Channel;
                    }
                }
            }

            return channel;
        }
    }
}
