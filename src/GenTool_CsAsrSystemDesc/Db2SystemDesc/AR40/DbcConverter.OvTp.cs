/*
 * Builds the CAN transport-protocol configuration for one CAN cluster from its OvTp diagnostic
 * PDUs and transport-capable signal PDUs. It fetches or creates a CanTp config and a single "TPCH"
 * channel, then registers a CanTp ECU and node for each ECU connected to the cluster. Three passes
 * then run over the PDU triggerings of the cluster's first physical channel. The first builds
 * functional and physical request/response connections from diagnostic requests and push PDUs. The
 * second attaches physical response triggerings to diagnostic connections, and the third builds
 * physical connections for signal IPdus. All passes share the config, the channel and the nodes
 * returned by getCanTpNode, and registering ECUs on each element ties it to the ECUs that use it.
 */
using System;
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model40;


namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    internal partial class DbcConverter : Converter
    {

        /// <summary>
        /// Create CanTpConfig for OvTp
        /// </summary>
        private void createCanTpConfigOvTp(IAbstractCanCluster arCanCluster, SystemManager arSystemManager)
        {
            // -----------------------------------------------------------------
            // Create system elements for OVTP PDU Triggering
            // -----------------------------------------------------------------

            string iOvTpNameExt = "_o" + arCanCluster.ShortName;

            // Only the first cluster variant and its first physical channel are read; every later
            // pass takes its PDU triggerings and connector checks from this one channel.
            IAbstractCanClusterContent arContent = arCanCluster.AbstractCanClusterVariants[0];

            ICanPhysicalChannel arCanChannel = arContent.CanPhysicalChannels[0];

            // The channel id is read before any config is created here, so it equals the number of
            // configs that already exist. For example, two existing configs give id 2. It is only
            // used when the "TPCH" channel has to be created.
            long nextChannelId = arSystemManager.CanTpConfigs.Count;

            // The config is looked up by the cleaned cluster name first, so a second call for the
            // same cluster reuses the config instead of creating a duplicate. If it can be neither
            // found nor created, nothing else is built.
            string clusterName = makeValidCanTpClusterName(arCanCluster.ShortName);

            ICanTpConfig arCanTp = arSystemManager.GetCanTpConfig(clusterName);
            if (arCanTp == null)
                arCanTp = arSystemManager.CreateCanTpConfig(PACKAGE_TP, clusterName, "", arCanCluster);
            if (arCanTp == null)
                return;

            // Create CanTp channel
            ICanTpChannel arCanTpChannel = arCanTp.GetCanTpChannel("TPCH");
            // The channel name is fixed, so each config holds at most one channel created by this
            // method, and a repeat call finds the existing one.
            if (arCanTpChannel == null)
                arCanTpChannel = arCanTp.CreateCanTpChannel("TPCH", "", nextChannelId, getChannelMode());
            if (arCanTpChannel == null)
                return;

            // This check runs after the config and channel were fetched or created, so both exist
            // even when the method stops here for a channel that is not a TP channel.
            if (!isTpChannel(arCanChannel))
                return;

            // Create ECU as CanTp node
            foreach (IEcuInstance arEcu in arSystemManager.EcuInstances)
            {
                // The connector is found by "CN_" plus the cluster short name; ECUs without such a
                // connector are treated as not attached to this cluster and are skipped.
                string refId = "CN_" + arCanCluster.ShortName;
                ICanCommunicationConnector arCommunicationConnector = arEcu.GetCanCommunicationConnector(refId);
                if (arCommunicationConnector == null)
                    continue;

                // When the cluster uses TP addresses, an ECU whose connector has no TpAddress is
                // skipped entirely and gets no CanTp ECU or node in this loop.
                if (arCanCluster.HasTpAddresses)
                {
                    if (!arCommunicationConnector.TpAddress.HasValue)
                        continue;
                }

                // The ECU is registered on the config before getCanTpEcu is asked for its CanTp
                // ECU; every later pass keeps this order.
                arCanTp.RegisterEcu(arEcu);

                ICanTpEcu arCanTpEcu = getCanTpEcu(arCanTp, arEcu);
                if (arCanTpEcu != null)
                {
                    arCanTpEcu.RegisterEcu(arEcu);

                    ICanTpNode arCanTpNode;

                    // Nodes built here always pass canFd as false; the passes below ask
                    // getCanTpNode again with each triggering's CAN FD flag.
                    if (!arCanCluster.HasTpAddresses)
                    {
                        arCanTpNode = getCanTpNode(arCanTp, arCommunicationConnector, false);
                    }
                    else
                    {
                        arCanTpNode = getCanTpNode(arCanTp, arCommunicationConnector, false, arCommunicationConnector.TpAddress.Value);
                    }

                    if (arCanTpNode != null)
                    {
                        arCanTpNode.RegisterEcu(arEcu);
                    }
                }
            }


            // First pass: the only triggerings used are OvTp IPdus that are diagnostic requests or
            // push-application PDUs and have a transmit N-PDU. Responses are reached through their
            // requests in the physical branch and again in the second pass.
            foreach (IPduTriggering arPduTrig in arCanChannel.PduTriggerings)
            {
                if (arPduTrig.IPdu != null)
                {
                    if (arPduTrig.IPdu is IOvTpIPdu)
                    {
                        IOvTpIPdu ovTpIPdu = (IOvTpIPdu)arPduTrig.IPdu;

                        // The PDU's ShortNameSuffix is the base name for every connection built
                        // from it; the second copy is never read below.
                        String name = ovTpIPdu.ShortNameSuffix;
                        String systemSignalName = ovTpIPdu.ShortNameSuffix;
                        DiagPduType pduType = ovTpIPdu.PduType;
                        INPdu txNPdu = ovTpIPdu.TransmitPdu;
                        TpCommunicationType tpCommunicationType = ovTpIPdu.CommunicationType;
                        List<ICommunicationConnector> arTxCntList = ovTpIPdu.TxCommunicationConnectors;
                        List<ICommunicationConnector> arRxCntList = ovTpIPdu.RxCommunicationConnectors;
                        long? ovtpSourceAddress = ovTpIPdu.OvtpSourceAddress;
                        long? ovtpTargetAddress = ovTpIPdu.OvtpTargetAddress;

                        IIPdu arIPdu = ovTpIPdu;
                        // A null OvtpPushApplication counts as false.
                        bool ovtpPushApplication = ovTpIPdu.OvtpPushApplication != null && (bool)ovTpIPdu.OvtpPushApplication;

                        if ((pduType.Equals(DiagPduType.DiagRequest)) || (ovtpPushApplication))
                        {
                            if (txNPdu != null)
                            {
                                // The CAN FD flag comes from the triggering, not the PDU. It
                                // selects the CAN FD network target address types only when the
                                // AR42_00043 option is on, and it also picks the node variant from
                                // getCanTpNode.
                                bool canFd = arPduTrig.CanFD;

                                // Functional and physical are two separate ifs; since the PDU has
                                // one communication type, at most one of them runs.
                                if (tpCommunicationType.Equals(TpCommunicationType.Functional))
                                {
                                    // Request method
                                    NetworkTargetAddressType networkTargetAddressType = arSystemManager.AR42_00043 && canFd ? NetworkTargetAddressType.FunctionalCanFD : NetworkTargetAddressType.Functional;

                                    // Each sending connector becomes the source of functional
                                    // connections; connectors not referenced on this channel are
                                    // ignored.
                                    foreach (ICommunicationConnector arSignalServiceCnt in arTxCntList)
                                    {
                                        if (arCanChannel.GetCommunicationConnectorRefConditional(arSignalServiceCnt) == null)
                                            continue;

                                        arCanTp.RegisterEcu(arSignalServiceCnt.Parent);
                                        ICanTpEcu arCanTpEcu = getCanTpEcu(arCanTp, arSignalServiceCnt.Parent);
                                        if (arCanTpEcu == null)
                                            continue;
                                        arCanTpEcu.RegisterEcu(arSignalServiceCnt.Parent);

                                        ICanTpNode arTxCanTpNode = null;
                                        // Source node address priority: no address when the
                                        // cluster has no TP addresses, else the PDU's OvTp source
                                        // address, else the connector's own TpAddress. If none is
                                        // present, this sender is skipped.
                                        if (!arCanCluster.HasTpAddresses)
                                        {
                                            arTxCanTpNode = getCanTpNode(arCanTp, arSignalServiceCnt, canFd);
                                        }
                                        else if (ovtpSourceAddress != null)
                                        {
                                            arTxCanTpNode = getCanTpNode(arCanTp, arSignalServiceCnt, canFd, (long)ovtpSourceAddress);
                                        }
                                        else
                                        {
                                            if (arSignalServiceCnt.TpAddress == null)
                                                continue;

                                            arTxCanTpNode = getCanTpNode(arCanTp, arSignalServiceCnt, canFd, arSignalServiceCnt.TpAddress.Value);
                                        }
                                        if (arTxCanTpNode == null)
                                            continue;

                                        arTxCanTpNode.RegisterEcu(arSignalServiceCnt.Parent);

                                        // The PDU-level target address, when present, is resolved
                                        // once per sender into a CanTp address. It is the default
                                        // address for the connections below.
                                        ICanTpAddress arTxAddress = (ovtpTargetAddress != null) ? getCanTpAddress(arCanTp, (long)ovtpTargetAddress) : null;
                                        // A null or Standard functional format builds one
                                        // connection per sender with all targets as receivers.
                                        // Extended builds one connection per target. Any other
                                        // format builds no functional connection.
                                        if (getFunctionalAddressingFormat() == null || getFunctionalAddressingFormat() == CanTpAddressingFormat.Standard)
                                        {
                                            // One connection from the source with all targets as receivers
                                            string txRefShortName = name + (canFd ? "_FD_o" : "_o") + arTxCanTpNode.ShortName;
                                            // Name example: suffix "Req", CAN FD, source node "N1"
                                            // gives "Req_FD_oN1". The receiver argument is null
                                            // here because receivers are added one by one in the
                                            // loop below.
                                            ICanTpConnection arConnector = arCanTp.CreateCanTpConnection(txRefShortName, getFunctionalAddressingFormat(), arCanTpChannel, txNPdu, null, arTxAddress, null, networkTargetAddressType, arIPdu, arTxCanTpNode);
                                            if (arConnector == null)
                                                continue;

                                            setTpData(arConnector);
                                            arConnector.RegisterEcu(arSignalServiceCnt.Parent);

                                            // Every receiving connector on this channel is added
                                            // as a receiver of the single connection, together
                                            // with its own CanTp ECU and node.
                                            foreach (ICommunicationConnector arSignalTargetCnt in arRxCntList)
                                            {
                                                if (arCanChannel.GetCommunicationConnectorRefConditional(arSignalTargetCnt) == null)
                                                    continue;

                                                arCanTp.RegisterEcu(arSignalTargetCnt.Parent);
                                                ICanTpEcu arRxCanTpEcu = getCanTpEcu(arCanTp, arSignalTargetCnt.Parent);
                                                if (arRxCanTpEcu == null)
                                                    continue;
                                                arRxCanTpEcu.RegisterEcu(arSignalTargetCnt.Parent);

                                                ICanTpNode arRxCanTpNode = null;
                                                // Target node choice: no address when the cluster
                                                // has no TP addresses, else the connector's
                                                // TpAddress. If the connector has none but the PDU
                                                // has a target address, a node without an address is
                                                // used. With neither, the target is skipped.
                                                if (!arCanCluster.HasTpAddresses)
                                                {
                                                    arRxCanTpNode = getCanTpNode(arCanTp, arSignalTargetCnt, canFd);
                                                }
                                                else if (arSignalTargetCnt.TpAddress != null)
                                                {
                                                    arRxCanTpNode = getCanTpNode(arCanTp, arSignalTargetCnt, canFd, (long)arSignalTargetCnt.TpAddress);
                                                }
                                                else
                                                {
                                                    if (ovtpTargetAddress == null)
                                                        continue;

                                                    arRxCanTpNode = getCanTpNode(arCanTp, arSignalTargetCnt, canFd);
                                                }
                                                if (arRxCanTpNode == null)
                                                    continue;

                                                // Both nodes get both ECUs registered, so each node
                                                // is tied to either end of the link.
                                                arTxCanTpNode.RegisterEcu(arSignalTargetCnt.Parent);
                                                arRxCanTpNode.RegisterEcu(arSignalServiceCnt.Parent);
                                                arRxCanTpNode.RegisterEcu(arSignalTargetCnt.Parent);
                                                arConnector.AddReceiver(arRxCanTpNode);
                                                arConnector.RegisterEcu(arSignalTargetCnt.Parent);

                                                // A diagnostic connection is fetched per target ECU.
                                                // It gets this shared connection as its functional
                                                // request, and both ECUs are registered on it.
                                                IDiagnosticConnection arConn = getDiagnosticConnection(iOvTpNameExt, ovTpIPdu, canFd, arSignalTargetCnt.Parent, arSystemManager);
                                                setDiagReqFunc(arConn, arConnector);
                                                setDiagEcu(arConn, arSignalServiceCnt.Parent, arSystemManager);
                                                setDiagEcu(arConn, arSignalTargetCnt.Parent, arSystemManager);

                                                // With TP addresses, a target's functional address
                                                // fills the connection's multicast address only
                                                // while it is still empty. For example, targets A
                                                // (functional 0x10) then B (0x20) leave multicast at
                                                // A's address; B's address only gets the two ECUs
                                                // registered.
                                                if (arCanCluster.HasTpAddresses)
                                                {
                                                    if (arSignalTargetCnt.FunctionalTpAddress != null)
                                                    {
                                                        arTxAddress = getCanTpAddress(arCanTp, (long)arSignalTargetCnt.FunctionalTpAddress);
                                                        if (arTxAddress != null)
                                                        {
                                                            if (arConnector.Multicast == null)
                                                                arConnector.Multicast = arTxAddress;
                                                            arTxAddress.RegisterEcu(arSignalServiceCnt.Parent);
                                                            arTxAddress.RegisterEcu(arSignalTargetCnt.Parent);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (getFunctionalAddressingFormat() == CanTpAddressingFormat.Extended)
                                        {
                                            // Extended format: a separate connection is created
                                            // for each target, because every target may need its
                                            // own address.
                                            foreach (ICommunicationConnector arSignalTargetCnt in arRxCntList)
                                            {
                                                if (arCanChannel.GetCommunicationConnectorRefConditional(arSignalTargetCnt) == null)
                                                    continue;

                                                arCanTp.RegisterEcu(arSignalTargetCnt.Parent);
                                                ICanTpEcu arRxCanTpEcu = getCanTpEcu(arCanTp, arSignalTargetCnt.Parent);
                                                if (arRxCanTpEcu == null)
                                                    continue;
                                                arRxCanTpEcu.RegisterEcu(arSignalTargetCnt.Parent);

                                                ICanTpNode arRxCanTpNode = null;
                                                if (!arCanCluster.HasTpAddresses)
                                                {
                                                    arRxCanTpNode = getCanTpNode(arCanTp, arSignalTargetCnt, canFd);
                                                }
                                                else if (arSignalTargetCnt.TpAddress != null)
                                                {
                                                    arRxCanTpNode = getCanTpNode(arCanTp, arSignalTargetCnt, canFd, (long)arSignalTargetCnt.TpAddress);
                                                }
                                                else
                                                {
                                                    if (ovtpTargetAddress == null)
                                                        continue;

                                                    arRxCanTpNode = getCanTpNode(arCanTp, arSignalTargetCnt, canFd);
                                                }
                                                if (arRxCanTpNode == null)
                                                    continue;

                                                arTxCanTpNode.RegisterEcu(arSignalTargetCnt.Parent);
                                                arRxCanTpNode.RegisterEcu(arSignalServiceCnt.Parent);
                                                arRxCanTpNode.RegisterEcu(arSignalTargetCnt.Parent);

                                                // The PDU-level target address is the default; with
                                                // TP addresses, a target's functional address
                                                // replaces it for this target's connection only.
                                                ICanTpAddress arRxTxAddress = arTxAddress;
                                                if (arCanCluster.HasTpAddresses)
                                                {
                                                    if (arSignalTargetCnt.FunctionalTpAddress != null)
                                                    {
                                                        arRxTxAddress = getCanTpAddress(arCanTp, (long)arSignalTargetCnt.FunctionalTpAddress);
                                                    }
                                                }

                                                // Unlike the Standard case, the name carries no
                                                // "_FD" part and ends with the receiving node. For
                                                // example, "Req" and target node "N2" give
                                                // "Req_oN2".
                                                string txRefShortName = name + "_o" + arRxCanTpNode.ShortName;
                                                // Here the receiver node is passed directly when the
                                                // connection is created instead of being added
                                                // afterwards.
                                                ICanTpConnection arConnector = arCanTp.CreateCanTpConnection(txRefShortName, getFunctionalAddressingFormat(), arCanTpChannel, txNPdu, null, arRxTxAddress, arRxCanTpNode, networkTargetAddressType, arIPdu, arTxCanTpNode);
                                                if (arConnector == null)
                                                    continue;

                                                setTpData(arConnector);
                                                arConnector.RegisterEcu(arSignalServiceCnt.Parent);
                                                arConnector.RegisterEcu(arSignalTargetCnt.Parent);

                                                IDiagnosticConnection arConn = getDiagnosticConnection(iOvTpNameExt, ovTpIPdu, canFd, arSignalTargetCnt.Parent, arSystemManager);
                                                setDiagReqFunc(arConn, arConnector);
                                                setDiagEcu(arConn, arSignalServiceCnt.Parent, arSystemManager);
                                                setDiagEcu(arConn, arSignalTargetCnt.Parent, arSystemManager);
                                            }
                                        }
                                    }
                                }


                                // Physical branch: every source and target pair gets a request
                                // connection, plus one response connection per matching response
                                // PDU.
                                if (tpCommunicationType.Equals(TpCommunicationType.Physical))
                                {
                                    NetworkTargetAddressType networkTargetAddressType = arSystemManager.AR42_00043 && canFd ? NetworkTargetAddressType.PhysicalCanFD : NetworkTargetAddressType.Physical;

                                    // Create CanTp connection (Request Channel) for NODE-TO-NODE communication
                                    foreach (ICommunicationConnector arSignalServiceCnt in arTxCntList)
                                    {
                                        if (arCanChannel.GetCommunicationConnectorRefConditional(arSignalServiceCnt) == null)
                                            continue;

                                        arCanTp.RegisterEcu(arSignalServiceCnt.Parent);
                                        ICanTpEcu arCanTpEcu = getCanTpEcu(arCanTp, arSignalServiceCnt.Parent);
                                        if (arCanTpEcu == null)
                                            continue;
                                        arCanTpEcu.RegisterEcu(arSignalServiceCnt.Parent);

                                        ICanTpNode arTxCanTpNode = null;
                                        if (!arCanCluster.HasTpAddresses)
                                        {
                                            arTxCanTpNode = getCanTpNode(arCanTp, arSignalServiceCnt, canFd);
                                        }
                                        else if (ovtpSourceAddress != null)
                                        {
                                            arTxCanTpNode = getCanTpNode(arCanTp, arSignalServiceCnt, canFd, (long)ovtpSourceAddress);
                                        }
                                        else
                                        {
                                            if (arSignalServiceCnt.TpAddress == null)
                                                continue;

                                            arTxCanTpNode = getCanTpNode(arCanTp, arSignalServiceCnt, canFd, arSignalServiceCnt.TpAddress.Value);
                                        }
                                        if (arTxCanTpNode == null)
                                            continue;

                                        arTxCanTpNode.RegisterEcu(arSignalServiceCnt.Parent);

                                        foreach (ICommunicationConnector arSignalTargetCnt in arRxCntList)
                                        {
                                            if (arCanChannel.GetCommunicationConnectorRefConditional(arSignalTargetCnt) == null)
                                                continue;

                                            arCanTp.RegisterEcu(arSignalTargetCnt.Parent);
                                            ICanTpEcu arRxCanTpEcu = getCanTpEcu(arCanTp, arSignalTargetCnt.Parent);
                                            if (arRxCanTpEcu == null)
                                                continue;
                                            arRxCanTpEcu.RegisterEcu(arSignalTargetCnt.Parent);

                                            ICanTpNode arRxCanTpNode = null;
                                            // The target node priority differs from the functional
                                            // branch. The PDU's OvTp target address comes before
                                            // the connector's TpAddress, and a target with neither
                                            // is skipped.
                                            if (!arCanCluster.HasTpAddresses)
                                            {
                                                arRxCanTpNode = getCanTpNode(arCanTp, arSignalTargetCnt, canFd);
                                            }
                                            else if (ovtpTargetAddress != null)
                                            {
                                                arRxCanTpNode = getCanTpNode(arCanTp, arSignalTargetCnt, canFd, (long)ovtpTargetAddress);
                                            }
                                            else
                                            {
                                                if (arSignalTargetCnt.TpAddress == null)
                                                    continue;

                                                arRxCanTpNode = getCanTpNode(arCanTp, arSignalTargetCnt, canFd, arSignalTargetCnt.TpAddress.Value);
                                            }
                                            if (arRxCanTpNode == null)
                                                continue;

                                            arTxCanTpNode.RegisterEcu(arSignalTargetCnt.Parent);
                                            arRxCanTpNode.RegisterEcu(arSignalServiceCnt.Parent);
                                            arRxCanTpNode.RegisterEcu(arSignalTargetCnt.Parent);

                                            List<IOvTpIPdu> arResponseIPdu = null;
                                            // Response OvTp PDUs are looked up for this request,
                                            // sender, target and channel. The count decides
                                            // whether the pair is built at all.
                                            arResponseIPdu = getResponseOvTpIPdu(ovTpIPdu, canFd, arSignalServiceCnt, arSignalTargetCnt, arCanChannel);
                                            // An empty result skips the pair with a warning unless
                                            // the request is a push PDU, which may have no
                                            // response.
                                            if ((arResponseIPdu.Count == 0) && ((ovTpIPdu.OvtpPushApplication == null) || (ovTpIPdu.OvtpPushApplication == false)))
                                            {
                                                VConsole.WriteWarning("DBC diagnostic request message {0} has no response message", name);
                                                VConsole.AppndWarning("Cannot create CAN TP connection between ECUs {0} and {1}", arSignalServiceCnt.Parent.ShortName, arSignalTargetCnt.Parent.ShortName);
                                                continue;
                                            }
                                            // More than two candidates skip the pair, so only zero
                                            // (push only), one or two responses go on.
                                            if (arResponseIPdu.Count > 2)
                                            {
                                                VConsole.WriteWarning("DBC diagnostic request message {0} has {1:D} possible response message", name, arResponseIPdu.Count);
                                                VConsole.AppndWarning("Cannot create CAN TP connection between ECUs {0} and {1}", arSignalServiceCnt.Parent.ShortName, arSignalTargetCnt.Parent.ShortName);
                                                continue;
                                            }
                                            INPdu arResponseNPdu = null;
                                            IDiagnosticConnection arTpDiagCnt = null;

                                            foreach (IOvTpIPdu arResponseTpIPdu in arResponseIPdu)
                                            {
                                                //Create Diag connection
                                                arTpDiagCnt = getDiagnosticConnection(iOvTpNameExt, ovTpIPdu, canFd, arSignalTargetCnt.Parent, arSystemManager);

                                                if (arResponseTpIPdu != null)
                                                {
                                                    //Get the part of the response connection from the target to the source
                                                    List<IOvTpIPdu> arRequestTpIPdu = null;
                                                    // Reverse check: if the response maps back to more
                                                    // than one request, only this response is skipped
                                                    // with a warning and the loop goes on with the next.
                                                    arRequestTpIPdu = getRequestOvTpIPdu(arResponseTpIPdu, canFd, arSignalServiceCnt, arSignalTargetCnt, arCanChannel);
                                                    if (arRequestTpIPdu.Count > 1)
                                                    {
                                                        VConsole.WriteWarning("DBC diagnostic response message {0} has {1:D} possible request messages", arResponseTpIPdu.ShortName, arRequestTpIPdu.Count);
                                                        VConsole.AppndWarning("Cannot create CAN TP connection between ECUs {0} and {1}", arSignalServiceCnt.Parent.ShortName, arSignalTargetCnt.Parent.ShortName);
                                                        continue;
                                                    }
                                                    // The variable is overwritten for every response
                                                    // that passes the reverse check. After the loop it
                                                    // holds the last one's transmit N-PDU, which can be
                                                    // null, and the request connection uses it as its
                                                    // paired N-PDU.
                                                    arResponseNPdu = arResponseTpIPdu.TransmitPdu;
                                                    if (arResponseNPdu != null)
                                                    {
                                                        // The response name uses the response PDU's suffix
                                                        // and the target node, for example "Rsp_oN2".
                                                        String txRefShortName = arResponseTpIPdu.ShortNameSuffix + "_o" + arRxCanTpNode.ShortName;
                                                        //Create part of the response connection from the target to the source
                                                        if (!ovTpIPdu.IsInternal)
                                                        {
                                                            // Roles are swapped for the response: the target
                                                            // node transmits, the source node is the receiver,
                                                            // and the request's N-PDU fills the second N-PDU
                                                            // slot. An internal request gets no response
                                                            // connection, but its response N-PDU is still kept
                                                            // for the request connection.
                                                            ICanTpConnection arConnector = arCanTp.CreateCanTpConnection(txRefShortName, getPhysicalAddressingFormat(), arCanTpChannel, arResponseNPdu, txNPdu, null, arTxCanTpNode, networkTargetAddressType, arResponseTpIPdu, arRxCanTpNode);
                                                            if (arConnector != null)
                                                            {
                                                                setTpData(arConnector);
                                                                arConnector.RegisterEcu(arSignalServiceCnt.Parent);
                                                                arConnector.RegisterEcu(arSignalTargetCnt.Parent);

                                                                //Set Physical responce method
                                                                setDiagRspPhys(arTpDiagCnt, arConnector);
                                                            }
                                                        }
                                                    }
                                                }
                                            }


                                            // Fallback when no response OvTp PDU supplied an
                                            // N-PDU: the response N-PDU is searched directly from
                                            // the request's transmit N-PDU and the two connectors.
                                            if (arResponseNPdu == null)
                                                arResponseNPdu = getResponseNPdu(ovTpIPdu.TransmitPdu, arSignalServiceCnt, arSignalTargetCnt, arCanChannel);
                                            {
                                                // This block is not part of the if above and always
                                                // runs, so a request connection is attempted even
                                                // when no response N-PDU was found.
                                                String txRefShortName = name + "_o" + arRxCanTpNode.ShortName;
                                                //Create the request connection from the source to the target
                                                ICanTpConnection arConnector = arCanTp.CreateCanTpConnection(txRefShortName, getPhysicalAddressingFormat(), arCanTpChannel, txNPdu, arResponseNPdu, null, arRxCanTpNode, networkTargetAddressType, arIPdu, arTxCanTpNode);
                                                // The request goes from source node to target node
                                                // with the response N-PDU as its paired N-PDU, the
                                                // mirror of the response connection.
                                                if (arConnector != null)
                                                {
                                                    setTpData(arConnector);
                                                    arConnector.RegisterEcu(arSignalServiceCnt.Parent);
                                                    arConnector.RegisterEcu(arSignalTargetCnt.Parent);

                                                    //Set Physical request method
                                                    if (arTpDiagCnt != null)
                                                    {
                                                        // The physical request and both ECUs are set on the
                                                        // diagnostic connection only when a response loop
                                                        // fetched one. A push request with no responses gets
                                                        // its CanTp connection but no diagnostic entry.
                                                        setDiagReqPhys(arTpDiagCnt, arConnector);
                                                        setDiagEcu(arTpDiagCnt, arSignalServiceCnt.Parent, arSystemManager);
                                                        setDiagEcu(arTpDiagCnt, arSignalTargetCnt.Parent, arSystemManager);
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

            // Physical response diagnostic connections
            foreach (IPduTriggering arPduTrig in arCanChannel.PduTriggerings)
            {
                // Second pass: physical response triggerings are attached to diagnostic
                // connections, separately from the CanTp connections built above.
                if (arPduTrig.IPdu != null && arPduTrig.IPdu is IOvTpIPdu)
                {
                    IPdu arPdu = arPduTrig.IPdu;
                    IOvTpIPdu ovTpIPdu = (IOvTpIPdu)arPduTrig.IPdu;
                    DiagPduType pduType = ovTpIPdu.PduType;
                    TpCommunicationType tpCommunicationType = ovTpIPdu.CommunicationType;
                    List<ICommunicationConnector> arTxCntList = ovTpIPdu.TxCommunicationConnectors;
                    List<ICommunicationConnector> arRxCntList = ovTpIPdu.RxCommunicationConnectors;

                    if (pduType == DiagPduType.DiagResponse)
                    {
                        // Unlike the request pass, PhysicalUudt responses are accepted too.
                        if (tpCommunicationType == TpCommunicationType.PhysicalUudt || tpCommunicationType == TpCommunicationType.Physical)
                        {
                            foreach (ICommunicationConnector arTxCnt in arTxCntList)
                            {
                                // Besides being on this channel, the PDU must also be an IDcmIPdu;
                                // otherwise no diagnostic connection is touched.
                                if (arCanChannel.GetCommunicationConnectorRefConditional(arTxCnt) == null || !(arPdu is IDcmIPdu))
                                    continue;

                                IDcmIPdu dcmIPdu = (IDcmIPdu)arPduTrig.IPdu;
                                // The diagnostic connection is keyed by the sending ECU. It
                                // receives the triggering itself, not a CanTp connection, as its
                                // physical response.
                                IDiagnosticConnection arConn = getDiagnosticConnection(iOvTpNameExt, dcmIPdu, arPduTrig.CanFD, arTxCnt.Parent, arSystemManager);
                                setDiagRspPhysUudt(arConn, arPduTrig);
                                setDiagEcu(arConn, arTxCnt.Parent, arSystemManager);
                                foreach (ICommunicationConnector arRxCnt in arRxCntList)
                                {
                                    // Every receiving ECU on this channel is registered on the
                                    // same diagnostic connection.
                                    if (arCanChannel.GetCommunicationConnectorRefConditional(arRxCnt) != null)
                                        setDiagEcu(arConn, arRxCnt.Parent, arSystemManager);
                                }
                            }
                        }
                    }
                }
            }

            // Physical CanTp connections for signal IPdus
            foreach (IPduTriggering arPduTrig in arCanChannel.PduTriggerings)
            {
                // Third pass: physical CanTp connections are built for signal IPdus with a
                // transmit N-PDU, using the same node, response and naming steps as the OvTp
                // physical branch.
                if (arPduTrig.IPdu != null && arPduTrig.IPdu is IISignalIPdu)
                {
                    IISignalIPdu arSignalIPdu = (IISignalIPdu)arPduTrig.IPdu;
                    INPdu txNPdu = arSignalIPdu.TransmitPdu;
                    if (txNPdu == null)
                        continue;

                    bool canFd = arPduTrig.CanFD;
                    NetworkTargetAddressType networkTargetAddressType = arSystemManager.AR42_00043 && canFd ? NetworkTargetAddressType.PhysicalCanFD : NetworkTargetAddressType.Physical;

                    foreach (ICommunicationConnector arTxCnt in arSignalIPdu.TxCommunicationConnectors)
                    {
                        if (arCanChannel.GetCommunicationConnectorRefConditional(arTxCnt) == null)
                            continue;

                        arCanTp.RegisterEcu(arTxCnt.Parent);
                        ICanTpEcu arTxCanTpEcu = getCanTpEcu(arCanTp, arTxCnt.Parent);
                        if (arTxCanTpEcu == null)
                            continue;
                        arTxCanTpEcu.RegisterEcu(arTxCnt.Parent);

                        ICanTpNode arTxCanTpNode;
                        // Nodes here are addressed by the connector's SigTpAddress. The cluster's
                        // TP-address setting is not consulted: a connector without SigTpAddress
                        // gets a node without an address.
                        if (arTxCnt.SigTpAddress == null)
                            arTxCanTpNode = getCanTpNode(arCanTp, arTxCnt, canFd);
                        else
                            arTxCanTpNode = getCanTpNode(arCanTp, arTxCnt, canFd, arTxCnt.SigTpAddress.Value);
                        if (arTxCanTpNode == null)
                            continue;

                        arTxCanTpNode.RegisterEcu(arTxCnt.Parent);

                        foreach (ICommunicationConnector arRxCnt in arSignalIPdu.RxCommunicationConnectors)
                        {
                            if (arCanChannel.GetCommunicationConnectorRefConditional(arRxCnt) == null)
                                continue;

                            arCanTp.RegisterEcu(arRxCnt.Parent);
                            ICanTpEcu arRxCanTpEcu = getCanTpEcu(arCanTp, arRxCnt.Parent);
                            if (arRxCanTpEcu == null)
                                continue;
                            arRxCanTpEcu.RegisterEcu(arRxCnt.Parent);

                            ICanTpNode arRxCanTpNode;
                            if (arRxCnt.SigTpAddress == null)
                                arRxCanTpNode = getCanTpNode(arCanTp, arRxCnt, canFd);
                            else
                                arRxCanTpNode = getCanTpNode(arCanTp, arRxCnt, canFd, arRxCnt.SigTpAddress.Value);
                            if (arRxCanTpNode == null)
                                continue;

                            arTxCanTpNode.RegisterEcu(arRxCnt.Parent);
                            arRxCanTpNode.RegisterEcu(arTxCnt.Parent);
                            arRxCanTpNode.RegisterEcu(arRxCnt.Parent);

                            // A response N-PDU is required here; without it the pair is skipped
                            // with a warning, as there is no push exception in this pass.
                            INPdu arResponseNPdu = getResponseNPdu(txNPdu, arTxCnt, arRxCnt, arCanChannel);
                            if (arResponseNPdu == null)
                            {
                                VConsole.WriteWarning("DBC diagnostic request message {0} has no response message", arSignalIPdu.ShortName);
                                VConsole.AppndWarning("Cannot create CAN TP connection between ECUs {0} and {1}", arTxCnt.Parent.ShortName, arRxCnt.Parent.ShortName);
                                continue;
                            }

                            // The name uses the signal PDU's short name, not a suffix, for example
                            // "Sig_oN2".
                            String txRefShortName = arSignalIPdu.ShortName + "_o" + arRxCanTpNode.ShortName;
                            ICanTpConnection arConnector = arCanTp.CreateCanTpConnection(txRefShortName, getPhysicalAddressingFormat(), arCanTpChannel, txNPdu, arResponseNPdu, null, arRxCanTpNode, networkTargetAddressType, arSignalIPdu, arTxCanTpNode);
                            // No diagnostic connection is created or updated for signal IPdu
                            // connections.
                            if (arConnector != null)
                            {
                                setTpData(arConnector);
                                arConnector.RegisterEcu(arTxCnt.Parent);
                                arConnector.RegisterEcu(arRxCnt.Parent);
                            }
                        }
                    }
                }
            }
        }

    }
}
