/*
 * Builds the CAN TP configuration of one CAN cluster from the TP connections listed in a system
 * manager extension, falling back to the database-driven builders when that list is empty. First,
 * each ECU with a connector named "CN_" plus the cluster name gets its TP ECU and node, so nodes
 * exist even for ECUs no listed connection mentions. Each listed connection for this cluster is
 * then resolved to its data pdu. Functional pdus produce one shared connection or one per
 * receiver, and physical pdus produce one connection per sender/receiver pair using the listed
 * flow control pdu. A final pass adds diagnostic connections for unsegmented physical responses.
 */
using System;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Model40;
using GenTool_CsAsrSystemDesc.Logging;
using ICanTpConnection = GenTool_CsAsrSystemDesc.Model40.ICanTpConnection;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model40.IDcmIPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model40.IEcuInstance;
using INPdu = GenTool_CsAsrSystemDesc.Model40.INPdu;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    partial class DbcConverter : Converter
    {
        #region createCanTpConfig
        /// <summary>
        /// Collect CAN TP configuration
        /// </summary>
        /// <param name="arCanCluster">CAN cluster configuration</param>
        /// <param name="xtSystemManager">System manager extension</param>
        /// <param name="arSystemManager">System manager</param>
        private void createCanTpConfig(IAbstractCanCluster arCanCluster, ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // Without listed connections, both database-driven builders run (the diagnostic-pdu
            // one and createCanTpConfigOvTp), and nothing below is executed.
            if (xtSystemManager.CanTpConnections.Count == 0)
            {
                createCanTpConfig(arCanCluster, arSystemManager);
                createCanTpConfigOvTp(arCanCluster, arSystemManager);
                return;
            }

            // The "_o" plus cluster name suffix, e.g. "_oCAN1"; here it also scopes the GetDcmIPdu
            // name lookups below to this cluster.
            string dataPduCluster = "_o" + arCanCluster.ShortName;
            IAbstractCanClusterContent arAbstractCanClusterContent = arCanCluster.AbstractCanClusterVariants[0];
            ICanPhysicalChannel arCanPhysicalChannel = arAbstractCanClusterContent.CanPhysicalChannels[0];

            // Read before the config is created, so it counts the TP configs already present.
            long channelId = arSystemManager.CanTpConfigs.Count;
            string tpClusterName = makeValidCanTpClusterName(arCanCluster.ShortName);
            ICanTpConfig arCanTpConfig = arSystemManager.CreateCanTpConfig(PACKAGE_TP, tpClusterName, "", arCanCluster);
            if (arCanTpConfig == null)
            {
                return;
            }

            ICanTpChannel arCanTpChannel = arCanTpConfig.CreateCanTpChannel("TPCH", "", channelId, getChannelMode());
            if (arCanTpChannel == null)
            {
                return;
            }

            if (!isTpChannel(arCanPhysicalChannel))
            {
                return;
            }

            // Passed as the CAN FD flag to every node and diagnostic lookup below; it is never
            // assigned after this line, so all of them receive false.
            bool isRxTxConfigured = false;
            foreach (IEcuInstance arEcuInstance in arSystemManager.EcuInstances)
            {
                // The connector is found by the fixed name "CN_" plus the cluster name, e.g.
                // "CN_CAN1"; ECUs without it are skipped.
                string commConnectorName = "CN_" + arCanCluster.ShortName;
                ICanCommunicationConnector arCommunicationConnector = arEcuInstance.GetCanCommunicationConnector(commConnectorName);
                if (arCommunicationConnector == null)
                {
                    continue;
                }

                // When the cluster uses TP addresses, an ECU needs its own TP address on the
                // connector to get a node in this pass.
                if (arCanCluster.HasTpAddresses)
                {
                    if (arCommunicationConnector.TpAddress == null)
                    {
                        continue;
                    }
                }

                // The ECU is registered with the config before getCanTpEcu is called, then with
                // the TP ECU and finally with the node; senders and receivers below follow the
                // same order.
                arCanTpConfig.RegisterEcu(arEcuInstance);

                ICanTpEcu arCanTpEcu = getCanTpEcu(arCanTpConfig, arEcuInstance);
                if (arCanTpEcu == null)
                {
                    continue;
                }

                arCanTpEcu.RegisterEcu(arEcuInstance);

                ICanTpNode arCanTpNode;
                // Nodes from this pass are always classic CAN and use the connector's TP address
                // only when the cluster has TP addresses.
                if (!arCanCluster.HasTpAddresses)
                {
                    arCanTpNode = getCanTpNode(arCanTpConfig, arCommunicationConnector, false);
                }
                else
                {
                    arCanTpNode = getCanTpNode(arCanTpConfig, arCommunicationConnector, false, (long)arCommunicationConnector.TpAddress);
                }
                if (arCanTpNode == null)
                {
                    continue;
                }

                arCanTpNode.RegisterEcu(arEcuInstance);
            }

            foreach (DbExtension.ICanTpConnection arCanTpConnection in xtSystemManager.CanTpConnections)
            {
                // Listed connections of other clusters, or without a data pdu, are ignored without
                // a message.
                if (arCanTpConnection.CanCluster == null || arCanTpConnection.CanCluster.ShortName != arCanCluster.ShortName || arCanTpConnection.DataPdu == null)
                {
                    continue;
                }

                // The data pdu is found by its short name within this cluster; a miss is reported
                // as an error and the listed connection is skipped.
                IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(arCanTpConnection.DataPdu.ShortName, dataPduCluster);
                if (arDcmIPdu == null)
                {
                    VConsole.WriteError("Data pdu {0} not found", arCanTpConnection.DataPdu.ShortName);
                    VConsole.AppndError("Cannot configure CAN TP connection {0}", arCanTpConnection.ShortName);
                    continue;
                }

                INPdu arNPdu = arDcmIPdu.TransmitPdu;
                // A pdu without a transmit N-PDU is skipped without a message.
                if (arNPdu == null)
                {
                    continue;
                }

                if (arDcmIPdu.CommunicationType == TpCommunicationType.Functional)
                {
                    // A functional connection must not list a flow control pdu; one that does is
                    // rejected with an error.
                    if (arCanTpConnection.FlowControlPdu != null)
                    {
                        VConsole.WriteError("Flow control pdu defined");
                        VConsole.AppndError("Cannot configure functional CAN TP connection {0}", arCanTpConnection.ShortName);
                        continue;
                    }

                    foreach (ICommunicationConnector arCommunicationConnector in arDcmIPdu.TxCommunicationConnectors)
                    {
                        // Senders whose connector is not on this channel are skipped; the same
                        // channel test guards every receiver below.
                        if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(arCommunicationConnector) == null)
                        {
                            continue;
                        }

                        arCanTpConfig.RegisterEcu(arCommunicationConnector.Parent);

                        ICanTpEcu arCanTpEcu = getCanTpEcu(arCanTpConfig, arCommunicationConnector.Parent);
                        if (arCanTpEcu == null)
                        {
                            continue;
                        }

                        arCanTpEcu.RegisterEcu(arCommunicationConnector.Parent);

                        ICanTpNode arTxCanTpNode = null;
                        if (!arCanCluster.HasTpAddresses)
                        {
                            arTxCanTpNode = getCanTpNode(arCanTpConfig, arCommunicationConnector, isRxTxConfigured);
                        }
                        else
                        {
                            // The pdu's source address is tried first, then the connector's TP
                            // address; with neither, the sender is skipped.
                            if (arDcmIPdu.SourceTpAddress != null)
                            {
                                arTxCanTpNode = getCanTpNode(arCanTpConfig, arCommunicationConnector, isRxTxConfigured, (long)arDcmIPdu.SourceTpAddress);
                            }
                            else
                            {
                                if (arCommunicationConnector.TpAddress == null)
                                {
                                    continue;
                                }
                                arTxCanTpNode = getCanTpNode(arCanTpConfig, arCommunicationConnector, isRxTxConfigured, (long)arCommunicationConnector.TpAddress);
                            }
                        }
                        if (arTxCanTpNode == null)
                        {
                            continue;
                        }

                        arTxCanTpNode.RegisterEcu(arCommunicationConnector.Parent);

                        ICanTpAddress arSourceCanTpAddress = null;
                        // The pdu's target address, if any, is the shared target in Standard
                        // format and each receiver's fallback in Extended format.
                        if (arDcmIPdu.TargetTpAddress != null)
                        {
                            arSourceCanTpAddress = getCanTpAddress(arCanTpConfig, (long)arDcmIPdu.TargetTpAddress);
                        }

                        CanTpAddressingFormat? arAddressingMode = getFunctionalAddressingFormat();
                        // A null format is handled as Standard: one connection named exactly like
                        // the listed connection, with every resolvable receiver added to it.
                        if (arAddressingMode == null || arAddressingMode == CanTpAddressingFormat.Standard)
                        {
                            // The network target type is always Functional here, never a CAN FD
                            // variant.
                            ICanTpConnection arCanTpConnection2 = arCanTpConfig.CreateCanTpConnection(arCanTpConnection.ShortName, getFunctionalAddressingFormat(), arCanTpChannel, arNPdu, null, arSourceCanTpAddress, null, NetworkTargetAddressType.Functional, arDcmIPdu, arTxCanTpNode);
                            if (arCanTpConnection2 == null)
                            {
                                continue;
                            }

                            setTpData(arCanTpConnection2);
                            arCanTpConnection2.RegisterEcu(arCommunicationConnector.Parent);

                            foreach (ICommunicationConnector rxCC in arDcmIPdu.RxCommunicationConnectors)
                            {
                                if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(rxCC) == null)
                                {
                                    continue;
                                }

                                arCanTpConfig.RegisterEcu(rxCC.Parent);

                                ICanTpEcu arCanTpEcu2 = getCanTpEcu(arCanTpConfig, rxCC.Parent);
                                if (arCanTpEcu2 == null)
                                {
                                    continue;
                                }

                                arCanTpEcu2.RegisterEcu(rxCC.Parent);

                                ICanTpNode arRxCanTpNode = null;
                                if (!arCanCluster.HasTpAddresses)
                                {
                                    arRxCanTpNode = getCanTpNode(arCanTpConfig, rxCC, isRxTxConfigured);
                                }
                                else
                                {
                                    // The connector's TP address is tried first; without it, the
                                    // receiver gets a node without an address only if the pdu has
                                    // a target address, and is skipped otherwise.
                                    if (rxCC.TpAddress != null)
                                    {
                                        arRxCanTpNode = getCanTpNode(arCanTpConfig, rxCC, isRxTxConfigured, (long)rxCC.TpAddress);
                                    }
                                    else
                                    {
                                        if (arDcmIPdu.TargetTpAddress == null)
                                        {
                                            continue;
                                        }
                                        arRxCanTpNode = getCanTpNode(arCanTpConfig, rxCC, isRxTxConfigured);
                                    }
                                }
                                if (arRxCanTpNode == null)
                                {
                                    continue;
                                }

                                // The sender node takes the receiver's ECU and the receiver node
                                // takes both ECUs before the receiver joins the shared connection.
                                arTxCanTpNode.RegisterEcu(rxCC.Parent);
                                arRxCanTpNode.RegisterEcu(arCommunicationConnector.Parent);
                                arRxCanTpNode.RegisterEcu(rxCC.Parent);
                                arCanTpConnection2.AddReceiver(arRxCanTpNode);
                                arCanTpConnection2.RegisterEcu(rxCC.Parent);

                                // One diagnostic connection per receiver ECU references the shared
                                // functional connection.
                                IDiagnosticConnection arDiagnosticConnection = getDiagnosticConnection(dataPduCluster, arDcmIPdu, isRxTxConfigured, rxCC.Parent, arSystemManager);
                                setDiagReqFunc(arDiagnosticConnection, arCanTpConnection2);
                                setDiagEcu(arDiagnosticConnection, arCommunicationConnector.Parent, arSystemManager);
                                setDiagEcu(arDiagnosticConnection, rxCC.Parent, arSystemManager);

                                if (arCanCluster.HasTpAddresses)
                                {
                                    if (rxCC.FunctionalTpAddress != null)
                                    {
                                        ICanTpAddress arFunctionalCanTpAddress = getCanTpAddress(arCanTpConfig, (long)rxCC.FunctionalTpAddress);
                                        if (arFunctionalCanTpAddress != null)
                                        {
                                            // Only the first receiver with a resolvable functional
                                            // address becomes the Multicast address; later ones
                                            // only register their ECUs with their own address.
                                            if (arCanTpConnection2.Multicast == null)
                                            {
                                                arCanTpConnection2.Multicast = arFunctionalCanTpAddress;
                                            }

                                            arFunctionalCanTpAddress.RegisterEcu(arCommunicationConnector.Parent);
                                            arFunctionalCanTpAddress.RegisterEcu(rxCC.Parent);
                                        }
                                    }
                                }
                            }
                            // Ends this sender after the shared connection, so the Extended branch
                            // below is not reached for it.
                            continue;
                        }

                        // arAddressingMode cannot be null here because the null case continued
                        // above; formats other than Extended create nothing.
                        if (arAddressingMode.Value == CanTpAddressingFormat.Extended)
                        {
                            foreach (ICommunicationConnector rxCC in arDcmIPdu.RxCommunicationConnectors)
                            {
                                if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(rxCC) == null)
                                {
                                    continue;
                                }

                                arCanTpConfig.RegisterEcu(rxCC.Parent);

                                ICanTpEcu arCanTpEcu2 = getCanTpEcu(arCanTpConfig, rxCC.Parent);
                                if (arCanTpEcu2 == null)
                                {
                                    continue;
                                }

                                arCanTpEcu2.RegisterEcu(rxCC.Parent);

                                ICanTpNode arRxCanTpNode = null;
                                if (!arCanCluster.HasTpAddresses)
                                {
                                    arRxCanTpNode = getCanTpNode(arCanTpConfig, rxCC, isRxTxConfigured);
                                }
                                else
                                {
                                    if (rxCC.TpAddress != null)
                                    {
                                        arRxCanTpNode = getCanTpNode(arCanTpConfig, rxCC, isRxTxConfigured, (long)rxCC.TpAddress);
                                    }
                                    else
                                    {
                                        if (arDcmIPdu.TargetTpAddress == null)
                                        {
                                            continue;
                                        }
                                        arRxCanTpNode = getCanTpNode(arCanTpConfig, rxCC, isRxTxConfigured);
                                    }
                                }
                                if (arRxCanTpNode == null)
                                {
                                    continue;
                                }

                                arTxCanTpNode.RegisterEcu(rxCC.Parent);
                                arRxCanTpNode.RegisterEcu(arCommunicationConnector.Parent);
                                arRxCanTpNode.RegisterEcu(rxCC.Parent);

                                // When the cluster has TP addresses, the receiver's functional
                                // address replaces the pdu's target address.
                                ICanTpAddress arRxSourceCanTpAddress = arSourceCanTpAddress;
                                if (arCanCluster.HasTpAddresses)
                                {
                                    if (rxCC.FunctionalTpAddress != null)
                                    {
                                        arRxSourceCanTpAddress = getCanTpAddress(arCanTpConfig, (long)rxCC.FunctionalTpAddress);
                                    }
                                }

                                // Per-receiver name, e.g. "Conn1_oNodeB" for listed connection
                                // Conn1 and receiver node NodeB.
                                string pdu2CanTpConnectionName = arCanTpConnection.ShortName + "_o" + arRxCanTpNode.ShortName;
                                ICanTpConnection arCanTpConnection2 = arCanTpConfig.CreateCanTpConnection(pdu2CanTpConnectionName, getFunctionalAddressingFormat(), arCanTpChannel, arNPdu, null, arRxSourceCanTpAddress, arRxCanTpNode, NetworkTargetAddressType.Functional, arDcmIPdu, arTxCanTpNode);
                                // If the per-receiver connection cannot be created, no diagnostic
                                // connection is set up for that receiver.
                                if (arCanTpConnection2 != null)
                                {
                                    setTpData(arCanTpConnection2);
                                    arCanTpConnection2.RegisterEcu(arCommunicationConnector.Parent);
                                    arCanTpConnection2.RegisterEcu(rxCC.Parent);

                                    IDiagnosticConnection arDiagnosticConnection = getDiagnosticConnection(dataPduCluster, arDcmIPdu, isRxTxConfigured, rxCC.Parent, arSystemManager);
                                    setDiagReqFunc(arDiagnosticConnection, arCanTpConnection2);
                                    setDiagEcu(arDiagnosticConnection, arCommunicationConnector.Parent, arSystemManager);
                                    setDiagEcu(arDiagnosticConnection, rxCC.Parent, arSystemManager);
                                }
                            }
                        }
                    }
                }

                if (arDcmIPdu.CommunicationType == TpCommunicationType.Physical)
                {
                    // A physical connection needs a flow control pdu that exists in this cluster
                    // and has a transmit N-PDU; the first two failures log errors, and the last is
                    // skipped without a message.
                    if (arCanTpConnection.FlowControlPdu == null)
                    {
                        VConsole.WriteError("Flow control pdu not defined");
                        VConsole.AppndError("Cannot configure physical CAN TP connection {0}", arCanTpConnection.ShortName);
                        continue;
                    }

                    // The flow control pdu is looked up by name in this cluster, the same way as
                    // the data pdu.
                    IDcmIPdu arDcmIPdu2 = arSystemManager.GetDcmIPdu(arCanTpConnection.FlowControlPdu.ShortName, dataPduCluster);
                    if (arDcmIPdu2 == null)
                    {
                        VConsole.WriteError("Flow control pdu {0} not found", arCanTpConnection.FlowControlPdu.ShortName);
                        VConsole.AppndError("Cannot configure physical CAN TP connection {0}", arCanTpConnection.ShortName);
                        continue;
                    }

                    INPdu arNPdu2 = arDcmIPdu2.TransmitPdu;
                    if (arNPdu2 == null)
                    {
                        continue;
                    }

                    // Each sender/receiver pair gets a single connection carrying the data N-PDU
                    // with the listed flow control N-PDU, and the data pdu may be a request or a
                    // response.
                    foreach (ICommunicationConnector arCommunicationConnector in arDcmIPdu.TxCommunicationConnectors)
                    {
                        if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(arCommunicationConnector) == null)
                        {
                            continue;
                        }

                        arCanTpConfig.RegisterEcu(arCommunicationConnector.Parent);

                        ICanTpEcu arTxCanTpEcu;
                        arTxCanTpEcu = getCanTpEcu(arCanTpConfig, arCommunicationConnector.Parent);
                        if (arTxCanTpEcu == null)
                        {
                            continue;
                        }

                        arTxCanTpEcu.RegisterEcu(arCommunicationConnector.Parent);

                        ICanTpNode arTxCanTpNode = null;
                        if (!arCanCluster.HasTpAddresses)
                        {
                            arTxCanTpNode = getCanTpNode(arCanTpConfig, arCommunicationConnector, isRxTxConfigured);
                        }
                        else
                        {
                            if (arDcmIPdu.SourceTpAddress != null)
                            {
                                arTxCanTpNode = getCanTpNode(arCanTpConfig, arCommunicationConnector, isRxTxConfigured, (long)arDcmIPdu.SourceTpAddress);
                            }
                            else
                            {
                                if (arCommunicationConnector.TpAddress == null)
                                {
                                    continue;
                                }
                                arTxCanTpNode = getCanTpNode(arCanTpConfig, arCommunicationConnector, isRxTxConfigured, (long)arCommunicationConnector.TpAddress);
                            }
                        }
                        if (arTxCanTpNode == null)
                        {
                            continue;
                        }

                        arTxCanTpNode.RegisterEcu(arCommunicationConnector.Parent);

                        foreach (ICommunicationConnector rxCC in arDcmIPdu.RxCommunicationConnectors)
                        {
                            if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(rxCC) == null)
                            {
                                continue;
                            }

                            arCanTpConfig.RegisterEcu(rxCC.Parent);

                            ICanTpEcu arRxCanTpEcu = getCanTpEcu(arCanTpConfig, rxCC.Parent);
                            if (arRxCanTpEcu == null)
                            {
                                continue;
                            }

                            arRxCanTpEcu.RegisterEcu(rxCC.Parent);

                            ICanTpNode arRxCanTpNode = null;
                            if (!arCanCluster.HasTpAddresses)
                            {
                                arRxCanTpNode = getCanTpNode(arCanTpConfig, rxCC, isRxTxConfigured);
                            }
                            else
                            {
                                // The order is reversed from the functional path: the pdu's target
                                // address comes first, then the connector's TP address.
                                if (arDcmIPdu.TargetTpAddress != null)
                                {
                                    arRxCanTpNode = getCanTpNode(arCanTpConfig, rxCC, isRxTxConfigured, (long)arDcmIPdu.TargetTpAddress);
                                }
                                else
                                {
                                    if (rxCC.TpAddress == null)
                                    {
                                        continue;
                                    }
                                    arRxCanTpNode = getCanTpNode(arCanTpConfig, rxCC, isRxTxConfigured, (long)rxCC.TpAddress);
                                }
                            }
                            if (arRxCanTpNode == null)
                            {
                                continue;
                            }

                            arTxCanTpNode.RegisterEcu(rxCC.Parent);
                            arRxCanTpNode.RegisterEcu(arCommunicationConnector.Parent);
                            arRxCanTpNode.RegisterEcu(rxCC.Parent);

                            // The suffix is the receiving node for a request and the sending node
                            // for a response, i.e. the side that receives requests and sends
                            // responses. For example, request Conn1 to NodeB gives "Conn1_oNodeB",
                            // and response Conn2 sent by NodeB gives "Conn2_oNodeB".
                            string pdu2CanTpConnectionName = arCanTpConnection.ShortName + "_o" + (arDcmIPdu.PduType == DiagPduType.DiagRequest ? arRxCanTpNode.ShortName : arTxCanTpNode.ShortName);
                            ICanTpConnection arCanTpConnection2 = arCanTpConfig.CreateCanTpConnection(pdu2CanTpConnectionName, getPhysicalAddressingFormat(), arCanTpChannel, arNPdu, arNPdu2, null, arRxCanTpNode, NetworkTargetAddressType.Physical, arDcmIPdu, arTxCanTpNode);
                            if (arCanTpConnection2 != null)
                            {
                                setTpData(arCanTpConnection2);
                                arCanTpConnection2.RegisterEcu(arCommunicationConnector.Parent);
                                arCanTpConnection2.RegisterEcu(rxCC.Parent);

                                // The diagnostic connection follows the same rule, keyed to the
                                // receiving ECU of a request or the sending ECU of a response, and
                                // gets the connection as a physical request or a physical
                                // response.
                                IDiagnosticConnection arDiagnosticConnection = getDiagnosticConnection(dataPduCluster, arDcmIPdu, isRxTxConfigured, (arDcmIPdu.PduType == DiagPduType.DiagRequest ? rxCC.Parent : arCommunicationConnector.Parent), arSystemManager);
                                if (arDcmIPdu.PduType == DiagPduType.DiagRequest)
                                {
                                    setDiagReqPhys(arDiagnosticConnection, arCanTpConnection2);
                                }
                                else
                                {
                                    setDiagRspPhys(arDiagnosticConnection, arCanTpConnection2);
                                }
                                setDiagEcu(arDiagnosticConnection, arCommunicationConnector.Parent, arSystemManager);
                                setDiagEcu(arDiagnosticConnection, rxCC.Parent, arSystemManager);
                            }
                        }
                    }
                }
            }

            // Same unsegmented physical response pass as the database-driven builder, but with the
            // CAN FD flag passed as false.
            foreach (IPduTriggering arPduTriggering in arCanPhysicalChannel.PduTriggerings)
            {
                if (arPduTriggering.IPdu != null && arPduTriggering.IPdu is IDcmIPdu)
                {
                    IDcmIPdu arDcmIPdu = (IDcmIPdu)arPduTriggering.IPdu;
                    if (arDcmIPdu.PduType == DiagPduType.DiagResponse && arDcmIPdu.CommunicationType == TpCommunicationType.PhysicalUudt)
                    {
                        foreach (ICommunicationConnector arCommunicationConnector in arDcmIPdu.TxCommunicationConnectors)
                        {
                            if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(arCommunicationConnector) != null)
                            {
                                IDiagnosticConnection arDiagnosticConnection = getDiagnosticConnection(dataPduCluster, arDcmIPdu, isRxTxConfigured, arCommunicationConnector.Parent, arSystemManager);
                                setDiagRspPhysUudt(arDiagnosticConnection, arPduTriggering);
                                setDiagEcu(arDiagnosticConnection, arCommunicationConnector.Parent, arSystemManager);

                                foreach (ICommunicationConnector rxCC in arDcmIPdu.RxCommunicationConnectors)
                                {
                                    if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(rxCC) != null)
                                    {
                                        setDiagEcu(arDiagnosticConnection, rxCC.Parent, arSystemManager);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion createCanTpConfig
    }
}
