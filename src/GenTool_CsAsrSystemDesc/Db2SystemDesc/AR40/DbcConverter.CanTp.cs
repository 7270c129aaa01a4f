/*
 * Builds the CAN TP configuration of one CAN cluster from the diagnostic pdus on the first
 * physical channel of its first cluster variant. createCanTpConfig creates the TP config and one
 * channel, then walks every pdu triggering. A functional request becomes either one connection
 * shared by all receivers or one connection per receiver, depending on the functional addressing
 * format. A physical request becomes a request/response connection pair, but only once
 * getResponseDcmIPdu finds exactly one matching response pdu. getTxCanTpNode and getRxCanTpNode
 * resolve sender and receiver nodes and register ECUs on the way, and a second pass records
 * unsegmented physical responses as diagnostic connections without any TP connection.
 */
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    partial class DbcConverter : Converter
    {
        #region createCanTpConfig
        /// <summary>
        /// Collect CAN TP configuration from the diagnostic pdus of the database
        /// </summary>
        /// <param name="arCanCluster">CAN cluster configuration</param>
        /// <param name="arSystemManager">System manager</param>
        private void createCanTpConfig(IAbstractCanCluster arCanCluster, SystemManager arSystemManager)
        {
            // Cluster suffix made of "_o" plus the cluster short name, e.g. "_oCAN1" for a cluster
            // named CAN1; it is passed to every getDiagnosticConnection call below.
            string dataPduCluster = "_o" + arCanCluster.ShortName;
            // Only the first cluster variant and its first CAN physical channel are considered.
            IAbstractCanClusterContent arAbstractCanClusterContent = arCanCluster.AbstractCanClusterVariants[0];
            ICanPhysicalChannel arCanPhysicalChannel = arAbstractCanClusterContent.CanPhysicalChannels[0];

            // Read before CreateCanTpConfig is called, so it is the number of TP configs already
            // present, e.g. 0 when no config exists yet.
            long channelId = arSystemManager.CanTpConfigs.Count;
            string tpClusterName = makeValidCanTpClusterName(arCanCluster.ShortName);
            ICanTpConfig arCanTpConfig = arSystemManager.CreateCanTpConfig(PACKAGE_TP, tpClusterName, "", arCanCluster);
            if (arCanTpConfig == null)
                return;

            // A single channel named TPCH carries every connection built below; its mode comes
            // from getChannelMode.
            ICanTpChannel arCanTpChannel = arCanTpConfig.CreateCanTpChannel("TPCH", "", channelId, getChannelMode());
            if (arCanTpChannel == null)
                return;

            // This check comes after the config and channel are created, so it only decides
            // whether any connections are added to them.
            if (!isTpChannel(arCanPhysicalChannel))
                return;

            foreach (IPduTriggering arPduTriggering in arCanPhysicalChannel.PduTriggerings)
            {
                // Only triggerings whose pdu is a diagnostic pdu take part.
                if (arPduTriggering.IPdu == null || !(arPduTriggering.IPdu is IDcmIPdu))
                    continue;

                IDcmIPdu arDcmIPdu = (IDcmIPdu)arPduTriggering.IPdu;
                INPdu arNPdu = arDcmIPdu.TransmitPdu;
                // Only requests with a transmitting N-PDU start connections here; physical
                // responses are picked up through their request, and unsegmented responses in the
                // second pass.
                if (arDcmIPdu.PduType != DiagPduType.DiagRequest || arNPdu == null)
                    continue;

                // The suffix is the first part of every connection name built for this pdu, e.g.
                // "Req" + "_o" + node name.
                string name = arDcmIPdu.ShortNameSuffix;
                bool canFd = arPduTriggering.CanFD;

                if (arDcmIPdu.CommunicationType == TpCommunicationType.Functional)
                {
                    // The CAN FD target type is used only when the AR42_00043 flag is set and the
                    // triggering is CAN FD; otherwise the classic functional type is used.
                    NetworkTargetAddressType networkTargetAddressType = arSystemManager.AR42_00043 && canFd ? NetworkTargetAddressType.FunctionalCanFD : NetworkTargetAddressType.Functional;

                    foreach (ICommunicationConnector arTxCnt in arDcmIPdu.TxCommunicationConnectors)
                    {
                        // A sender whose connector is not on this channel, or that has no usable
                        // TP address, yields null and is skipped.
                        ICanTpNode arTxCanTpNode = getTxCanTpNode(arCanTpConfig, arCanCluster, arCanPhysicalChannel, arDcmIPdu, arTxCnt, canFd);
                        if (arTxCanTpNode == null)
                            continue;

                        // Target address from the pdu, or null when it has none; Standard format
                        // uses it for the single connection, Extended uses it as the fallback for
                        // each receiver.
                        ICanTpAddress arTargetAddress = (arDcmIPdu.TargetTpAddress != null) ? getCanTpAddress(arCanTpConfig, (long)arDcmIPdu.TargetTpAddress) : null;
                        CanTpAddressingFormat? addressingFormat = getFunctionalAddressingFormat();
                        // A null format is handled like Standard. A format other than null,
                        // Standard or Extended matches neither branch, so no connection is created
                        // for this sender.
                        if (addressingFormat == null || addressingFormat == CanTpAddressingFormat.Standard)
                        {
                            // One connection from the source with all targets as receivers
                            ICanTpConnection arCanTpConnection = arCanTpConfig.CreateCanTpConnection(name + "_o" + arTxCanTpNode.ShortName, addressingFormat, arCanTpChannel, arNPdu, null, arTargetAddress, null, networkTargetAddressType, arDcmIPdu, arTxCanTpNode);
                            if (arCanTpConnection == null)
                                continue;

                            setTpData(arCanTpConnection);
                            arCanTpConnection.RegisterEcu(arTxCnt.Parent);

                            foreach (ICommunicationConnector arRxCnt in arDcmIPdu.RxCommunicationConnectors)
                            {
                                ICanTpNode arRxCanTpNode = getRxCanTpNode(arCanTpConfig, arCanCluster, arCanPhysicalChannel, arDcmIPdu, arRxCnt, canFd);
                                if (arRxCanTpNode == null)
                                    continue;

                                // The ECUs are cross-registered, with the sender node taking the
                                // receiver's ECU and the receiver node the sender's, before the
                                // receiver joins the shared connection.
                                arTxCanTpNode.RegisterEcu(arRxCnt.Parent);
                                arRxCanTpNode.RegisterEcu(arTxCnt.Parent);
                                arCanTpConnection.AddReceiver(arRxCanTpNode);
                                arCanTpConnection.RegisterEcu(arRxCnt.Parent);

                                // A diagnostic connection is looked up per receiver ECU, so one
                                // functional TP connection can be attached to several diagnostic
                                // connections.
                                IDiagnosticConnection arDiagnosticConnection = getDiagnosticConnection(dataPduCluster, arDcmIPdu, canFd, arRxCnt.Parent, arSystemManager);
                                setDiagReqFunc(arDiagnosticConnection, arCanTpConnection);
                                setDiagEcu(arDiagnosticConnection, arTxCnt.Parent, arSystemManager);
                                setDiagEcu(arDiagnosticConnection, arRxCnt.Parent, arSystemManager);

                                if (arCanCluster.HasTpAddresses && arRxCnt.FunctionalTpAddress != null)
                                {
                                    ICanTpAddress arFunctionalCanTpAddress = getCanTpAddress(arCanTpConfig, (long)arRxCnt.FunctionalTpAddress);
                                    if (arFunctionalCanTpAddress != null)
                                    {
                                        // Only the first receiver with a resolvable functional
                                        // address sets Multicast; later receivers only register
                                        // their ECUs with their own address.
                                        if (arCanTpConnection.Multicast == null)
                                            arCanTpConnection.Multicast = arFunctionalCanTpAddress;
                                        arFunctionalCanTpAddress.RegisterEcu(arTxCnt.Parent);
                                        arFunctionalCanTpAddress.RegisterEcu(arRxCnt.Parent);
                                    }
                                }
                            }
                        }
                        else if (addressingFormat == CanTpAddressingFormat.Extended)
                        {
                            // One connection per target
                            foreach (ICommunicationConnector arRxCnt in arDcmIPdu.RxCommunicationConnectors)
                            {
                                ICanTpNode arRxCanTpNode = getRxCanTpNode(arCanTpConfig, arCanCluster, arCanPhysicalChannel, arDcmIPdu, arRxCnt, canFd);
                                if (arRxCanTpNode == null)
                                    continue;

                                arTxCanTpNode.RegisterEcu(arRxCnt.Parent);
                                arRxCanTpNode.RegisterEcu(arTxCnt.Parent);

                                // When the cluster uses TP addresses, the receiver connector's
                                // functional address takes precedence over the pdu's target
                                // address.
                                ICanTpAddress arRxTargetAddress = (arCanCluster.HasTpAddresses && arRxCnt.FunctionalTpAddress != null)
                                    ? getCanTpAddress(arCanTpConfig, (long)arRxCnt.FunctionalTpAddress) : arTargetAddress;

                                // Each receiver gets its own connection with its node as target,
                                // named e.g. "Req_oNodeB".
                                ICanTpConnection arCanTpConnection = arCanTpConfig.CreateCanTpConnection(name + "_o" + arRxCanTpNode.ShortName, addressingFormat, arCanTpChannel, arNPdu, null, arRxTargetAddress, arRxCanTpNode, networkTargetAddressType, arDcmIPdu, arTxCanTpNode);
                                if (arCanTpConnection == null)
                                    continue;

                                setTpData(arCanTpConnection);
                                arCanTpConnection.RegisterEcu(arTxCnt.Parent);
                                arCanTpConnection.RegisterEcu(arRxCnt.Parent);

                                IDiagnosticConnection arDiagnosticConnection = getDiagnosticConnection(dataPduCluster, arDcmIPdu, canFd, arRxCnt.Parent, arSystemManager);
                                setDiagReqFunc(arDiagnosticConnection, arCanTpConnection);
                                setDiagEcu(arDiagnosticConnection, arTxCnt.Parent, arSystemManager);
                                setDiagEcu(arDiagnosticConnection, arRxCnt.Parent, arSystemManager);
                            }
                        }
                    }
                }

                if (arDcmIPdu.CommunicationType == TpCommunicationType.Physical)
                {
                    NetworkTargetAddressType networkTargetAddressType = arSystemManager.AR42_00043 && canFd ? NetworkTargetAddressType.PhysicalCanFD : NetworkTargetAddressType.Physical;

                    foreach (ICommunicationConnector arTxCnt in arDcmIPdu.TxCommunicationConnectors)
                    {
                        ICanTpNode arTxCanTpNode = getTxCanTpNode(arCanTpConfig, arCanCluster, arCanPhysicalChannel, arDcmIPdu, arTxCnt, canFd);
                        if (arTxCanTpNode == null)
                            continue;

                        foreach (ICommunicationConnector arRxCnt in arDcmIPdu.RxCommunicationConnectors)
                        {
                            // A connector that both sends and receives the request is not paired
                            // with itself.
                            if (arRxCnt == arTxCnt)
                                continue;

                            ICanTpNode arRxCanTpNode = getRxCanTpNode(arCanTpConfig, arCanCluster, arCanPhysicalChannel, arDcmIPdu, arRxCnt, canFd);
                            if (arRxCanTpNode == null)
                                continue;

                            arTxCanTpNode.RegisterEcu(arRxCnt.Parent);
                            arRxCanTpNode.RegisterEcu(arTxCnt.Parent);

                            // A pair needs exactly one matching response; zero or several matches
                            // log a warning and skip the pair without creating anything.
                            List<IDcmIPdu> arResponseDcmIPdus = getResponseDcmIPdu(arDcmIPdu, canFd, arTxCnt, arRxCnt, arCanPhysicalChannel);
                            if (arResponseDcmIPdus.Count == 0)
                            {
                                VConsole.WriteWarning("DBC diagnostic request message {0} has no response message", arDcmIPdu.ShortName);
                                VConsole.AppndWarning("Cannot create CAN TP connection between ECUs {0} and {1}", arTxCnt.Parent.ShortName, arRxCnt.Parent.ShortName);
                                continue;
                            }
                            if (arResponseDcmIPdus.Count > 1)
                            {
                                VConsole.WriteWarning("DBC diagnostic request message {0} has {1:D} possible response messages", arDcmIPdu.ShortName, arResponseDcmIPdus.Count);
                                VConsole.AppndWarning("Cannot create CAN TP connection between ECUs {0} and {1}", arTxCnt.Parent.ShortName, arRxCnt.Parent.ShortName);
                                continue;
                            }

                            IDcmIPdu arResponseDcmIPdu = arResponseDcmIPdus[0];
                            // getRequestDcmIPdu is asked the reverse question with the connectors
                            // swapped; more than one result logs a warning and skips the pair.
                            if (getRequestDcmIPdu(arResponseDcmIPdu, canFd, arRxCnt, arTxCnt, arCanPhysicalChannel).Count > 1)
                            {
                                VConsole.WriteWarning("DBC diagnostic response message {0} has more than one possible request message", arResponseDcmIPdu.ShortName);
                                VConsole.AppndWarning("Cannot create CAN TP connection between ECUs {0} and {1}", arTxCnt.Parent.ShortName, arRxCnt.Parent.ShortName);
                                continue;
                            }

                            INPdu arResponseNPdu = arResponseDcmIPdu.TransmitPdu;
                            if (arResponseNPdu == null)
                                continue;

                            // The diagnostic connection is looked up for the receiving ECU, and
                            // both the request and the response connection are attached to it.
                            IDiagnosticConnection arDiagnosticConnection = getDiagnosticConnection(dataPduCluster, arDcmIPdu, canFd, arRxCnt.Parent, arSystemManager);

                            // request from the source to the target, the response carries its flow control
                            ICanTpConnection arRequestConnection = arCanTpConfig.CreateCanTpConnection(name + "_o" + arRxCanTpNode.ShortName, getPhysicalAddressingFormat(), arCanTpChannel, arNPdu, arResponseNPdu, null, arRxCanTpNode, networkTargetAddressType, arDcmIPdu, arTxCanTpNode);
                            // Each of the two connections is handled on its own; if one cannot be
                            // created, the other is still configured and both ECUs are still set
                            // on the diagnostic connection.
                            if (arRequestConnection != null)
                            {
                                setTpData(arRequestConnection);
                                arRequestConnection.RegisterEcu(arTxCnt.Parent);
                                arRequestConnection.RegisterEcu(arRxCnt.Parent);
                                setDiagReqPhys(arDiagnosticConnection, arRequestConnection);
                            }

                            // response from the target to the source
                            ICanTpConnection arResponseConnection = arCanTpConfig.CreateCanTpConnection(arResponseDcmIPdu.ShortNameSuffix + "_o" + arTxCanTpNode.ShortName, getPhysicalAddressingFormat(), arCanTpChannel, arResponseNPdu, arNPdu, null, arTxCanTpNode, networkTargetAddressType, arResponseDcmIPdu, arRxCanTpNode);
                            // The response connection swaps roles. The response N-PDU is the data
                            // and the request N-PDU carries flow control, and the name joins the
                            // response suffix with the sender node, e.g. "Rsp_oNodeA".
                            if (arResponseConnection != null)
                            {
                                setTpData(arResponseConnection);
                                arResponseConnection.RegisterEcu(arTxCnt.Parent);
                                arResponseConnection.RegisterEcu(arRxCnt.Parent);
                                setDiagRspPhys(arDiagnosticConnection, arResponseConnection);
                            }

                            setDiagEcu(arDiagnosticConnection, arTxCnt.Parent, arSystemManager);
                            setDiagEcu(arDiagnosticConnection, arRxCnt.Parent, arSystemManager);
                        }
                    }
                }
            }

            // Physical response diagnostic connections without transport protocol
            foreach (IPduTriggering arPduTriggering in arCanPhysicalChannel.PduTriggerings)
            {
                if (arPduTriggering.IPdu == null || !(arPduTriggering.IPdu is IDcmIPdu))
                    continue;

                IDcmIPdu arDcmIPdu = (IDcmIPdu)arPduTriggering.IPdu;
                // Only unsegmented physical responses (PhysicalUudt) are handled here; they get a
                // diagnostic connection but no TP connection.
                if (arDcmIPdu.PduType != DiagPduType.DiagResponse || arDcmIPdu.CommunicationType != TpCommunicationType.PhysicalUudt)
                    continue;

                foreach (ICommunicationConnector arTxCnt in arDcmIPdu.TxCommunicationConnectors)
                {
                    // The diagnostic connection is keyed to the responding ECU; receivers are set
                    // as ECUs only when their connector is on this channel.
                    if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(arTxCnt) == null)
                        continue;

                    IDiagnosticConnection arDiagnosticConnection = getDiagnosticConnection(dataPduCluster, arDcmIPdu, arPduTriggering.CanFD, arTxCnt.Parent, arSystemManager);
                    setDiagRspPhysUudt(arDiagnosticConnection, arPduTriggering);
                    setDiagEcu(arDiagnosticConnection, arTxCnt.Parent, arSystemManager);
                    foreach (ICommunicationConnector arRxCnt in arDcmIPdu.RxCommunicationConnectors)
                    {
                        if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(arRxCnt) != null)
                            setDiagEcu(arDiagnosticConnection, arRxCnt.Parent, arSystemManager);
                    }
                }
            }
        }

        /// <summary>
        /// CAN TP node of the sender of a diagnostic pdu, registered with its ECU
        /// </summary>
        private ICanTpNode getTxCanTpNode(ICanTpConfig arCanTpConfig, IAbstractCanCluster arCanCluster, ICanPhysicalChannel arCanPhysicalChannel, IDcmIPdu arDcmIPdu, ICommunicationConnector arTxCnt, bool canFd)
        {
            // A connector not referenced by this channel yields null before any ECU is registered.
            if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(arTxCnt) == null)
                return null;

            // The sender's ECU is registered in a fixed order: with the config, then the TP ECU,
            // then the node.
            arCanTpConfig.RegisterEcu(arTxCnt.Parent);
            ICanTpEcu arTxCanTpEcu = getCanTpEcu(arCanTpConfig, arTxCnt.Parent);
            if (arTxCanTpEcu == null)
                return null;
            arTxCanTpEcu.RegisterEcu(arTxCnt.Parent);

            ICanTpNode arTxCanTpNode;
            // Without TP addresses the node gets no address. Otherwise the pdu's source address is
            // tried first, then the connector's own TP address, and with neither the sender has no
            // node and null is returned.
            if (!arCanCluster.HasTpAddresses)
                arTxCanTpNode = getCanTpNode(arCanTpConfig, arTxCnt, canFd);
            else if (arDcmIPdu.SourceTpAddress != null)
                arTxCanTpNode = getCanTpNode(arCanTpConfig, arTxCnt, canFd, (long)arDcmIPdu.SourceTpAddress);
            else if (arTxCnt.TpAddress != null)
                arTxCanTpNode = getCanTpNode(arCanTpConfig, arTxCnt, canFd, (long)arTxCnt.TpAddress);
            else
                return null;

            if (arTxCanTpNode != null)
                arTxCanTpNode.RegisterEcu(arTxCnt.Parent);
            return arTxCanTpNode;
        }

        /// <summary>
        /// CAN TP node of a receiver of a diagnostic pdu, registered with its ECU
        /// </summary>
        private ICanTpNode getRxCanTpNode(ICanTpConfig arCanTpConfig, IAbstractCanCluster arCanCluster, ICanPhysicalChannel arCanPhysicalChannel, IDcmIPdu arDcmIPdu, ICommunicationConnector arRxCnt, bool canFd)
        {
            if (arCanPhysicalChannel.GetCommunicationConnectorRefConditional(arRxCnt) == null)
                return null;

            arCanTpConfig.RegisterEcu(arRxCnt.Parent);
            ICanTpEcu arRxCanTpEcu = getCanTpEcu(arCanTpConfig, arRxCnt.Parent);
            if (arRxCanTpEcu == null)
                return null;
            arRxCanTpEcu.RegisterEcu(arRxCnt.Parent);

            ICanTpNode arRxCanTpNode;
            // The order differs from the sender side. A physical pdu's target address comes first,
            // then the connector's TP address; a functional pdu with a target address but no
            // connector address gets a node without an address, and anything else returns null.
            if (!arCanCluster.HasTpAddresses)
                arRxCanTpNode = getCanTpNode(arCanTpConfig, arRxCnt, canFd);
            else if (arDcmIPdu.CommunicationType == TpCommunicationType.Physical && arDcmIPdu.TargetTpAddress != null)
                arRxCanTpNode = getCanTpNode(arCanTpConfig, arRxCnt, canFd, (long)arDcmIPdu.TargetTpAddress);
            else if (arRxCnt.TpAddress != null)
                arRxCanTpNode = getCanTpNode(arCanTpConfig, arRxCnt, canFd, (long)arRxCnt.TpAddress);
            else if (arDcmIPdu.CommunicationType == TpCommunicationType.Functional && arDcmIPdu.TargetTpAddress != null)
                arRxCanTpNode = getCanTpNode(arCanTpConfig, arRxCnt, canFd);
            else
                return null;

            if (arRxCanTpNode != null)
                arRxCanTpNode.RegisterEcu(arRxCnt.Parent);
            return arRxCanTpNode;
        }

        /// <summary>
        /// Physical response pdus that answer a physical request between two connectors
        /// </summary>
        private List<IDcmIPdu> getResponseDcmIPdu(IDcmIPdu arReqDcmIPdu, bool canFD, ICommunicationConnector arTxConnector, ICommunicationConnector arRxConnector, ICanPhysicalChannel arCanPhysicalChannel)
        {
            // Scans every triggering on the channel for physical responses with the same CAN FD
            // flag, connection id, connection name and protocol type as the request.
            List<IDcmIPdu> responseDcmIPdus = new List<IDcmIPdu>();
            foreach (IPduTriggering iPduTriggering in arCanPhysicalChannel.PduTriggerings)
            {
                if (null == iPduTriggering.IPdu) continue;
                if (!(iPduTriggering.IPdu is IDcmIPdu)) continue;
                if (iPduTriggering.CanFD != canFD) continue;
                IDcmIPdu iDcmIPdu = (IDcmIPdu)iPduTriggering.IPdu;
                if (iDcmIPdu.PduType != DiagPduType.DiagResponse) continue;
                if (iDcmIPdu.CommunicationType != TpCommunicationType.Physical) continue;
                if (iDcmIPdu.ConnectionID != arReqDcmIPdu.ConnectionID) continue;
                if (iDcmIPdu.ConnectionName != arReqDcmIPdu.ConnectionName) continue;
                if (iDcmIPdu.ProtocolType != arReqDcmIPdu.ProtocolType) continue;
                // Addresses must mirror each other, e.g. a request from 0x10 to 0x20 matches only
                // a response from 0x20 to 0x10.
                if (iDcmIPdu.TargetTpAddress != arReqDcmIPdu.SourceTpAddress) continue;
                if (iDcmIPdu.SourceTpAddress != arReqDcmIPdu.TargetTpAddress) continue;
                // The response must be sent by the request's receiver and received by the
                // request's sender.
                if (!iDcmIPdu.ContainsTxCommunicationConnector(arRxConnector)) continue;
                if (!iDcmIPdu.ContainsRxCommunicationConnector(arTxConnector)) continue;
                responseDcmIPdus.Add(iDcmIPdu);
            }
            // Every match is returned; the caller treats anything other than exactly one as
            // unusable.
            return responseDcmIPdus;
        }
        #endregion createCanTpConfig
    }
}
