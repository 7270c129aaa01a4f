/*
 * Builds gateway and CAN transport-protocol structures in the target system model from a parsed
 * FIBEX model. Gateways are created from FIBEX gateways whose ECU already has a matching ECU
 * instance. For CAN connections, the code walks each CAN cluster, its physical channels and their
 * diagnostic IPdu triggerings, pairs request PDUs with the communication connectors on that
 * channel and, for physical requests, with exactly one matching response. When AR31 is set, TP
 * addresses are written directly onto the connection channels; otherwise TP address and TP node
 * objects are looked up or created per channel by two helpers and attached to the connections.
 * Lookups go by short name, so the clusters, channels, ECU instances, connectors and PDU
 * triggerings must already exist in the target model before these methods run.
 */
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Model;
using GenTool_CsAsrSystemDesc.Logging;

using ArSystemManager = GenTool_CsAsrSystemDesc.Model.SystemManager;
using ArEcuInstance = GenTool_CsAsrSystemDesc.Model.IEcuInstance;
using ArGateway = GenTool_CsAsrSystemDesc.Model.IGateway;
using FxGateway = GenTool_CsAsrSystemDesc.FibexModel.IGateway;
using FxSystemManager = GenTool_CsAsrSystemDesc.FibexModel.SystemManager;
using ITpAddress = GenTool_CsAsrSystemDesc.Model.ITpAddress;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal partial class FibexConverter
    {
        #region public methods
        /// <summary>
        /// Creates one target gateway per FIBEX gateway and ties it to the ECU instance of the
        /// gateway's ECU. ECU instances must already exist in the target model, because the gateway
        /// is skipped when its ECU has no instance under PACKAGE_ECU.
        /// </summary>
        public void CreateGateways(FxSystemManager fxSystemManager, ArSystemManager arSystemManager)
        {
            foreach (FxGateway fxGateway in fxSystemManager.Gateways)
            {
                // A gateway that already exists under this short name is left untouched, so a
                // second call adds no duplicate and does not overwrite its long name or
                // description.
                ArGateway arGateway = arSystemManager.GetGateway(fxGateway.ShortName);
                if (arGateway == null)
                {
                    // A FIBEX gateway without an ECU cannot be bound to an ECU instance, so it is
                    // skipped without a warning.
                    IECU fxEcu = fxGateway.ECU;
                    if (fxEcu != null)
                    {
                        ArEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(PACKAGE_ECU, fxEcu.ShortName);
                        if (arEcuInstance != null)
                        {
                            // The gateway goes into PACKAGE_GATEWAY under the FIBEX short name. If
                            // creation yields null, the long name, description and ECU
                            // registration are skipped and the loop moves on silently.
                            arGateway = arSystemManager.CreateGateway(PACKAGE_GATEWAY, fxGateway.ShortName, "", arEcuInstance);
                            if(arGateway != null)
                            {
                                copyLongNameAndDesc(fxGateway, arGateway);
                                // The same ECU instance passed to CreateGateway is also registered
                                // on the gateway, so the gateway is listed under the ECU that
                                // hosts it.
                                arGateway.RegisterEcu(arEcuInstance);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing in this class. Being virtual, a derived converter can override it to set
        /// CAN network-management attributes from the same pair of models.
        /// </summary>
        public virtual void SetCanNmAttributes(FxSystemManager fxSystemManager, ArSystemManager arSystemManager)
        {
        }

        /// <summary>
        /// Creates CAN TP connection channels for diagnostic request PDUs on every CAN physical
        /// channel. Functional requests get one connection from each sending connector toward all
        /// receivers listening on the functional address. Physical requests get a request
        /// connection and a reversed response connection once exactly one response PDU is found.
        /// Failures in lookup lead to silent skips, except an ambiguous or missing response, which
        /// writes a warning.
        /// </summary>
        public void CreateCanTpConnectionChannels(FxSystemManager fxSystemManager, ArSystemManager arSystemManager)
        {
            // When AR31 is set, source and target TP addresses are stored as plain numbers on each
            // connection. Otherwise the second branch first builds TP nodes for every ECU
            // connector and then links connections to TP address and TP node objects.
            if (arSystemManager.AR31)
            {
                foreach (ICluster fxCluster in fxSystemManager.Clusters)
                {
                    // Only CAN clusters carry CAN TP connections; clusters of other bus types are
                    // passed over.
                    if (fxCluster.CAN)
                    {
                        // The FIBEX cluster and channel are matched to target objects by short
                        // name; a cluster or channel with no counterpart in the target model is
                        // skipped.
                        ICanCluster arCanCluster = arSystemManager.GetCanCluster(fxCluster.ShortName);
                        if (arCanCluster != null)
                        {
                            foreach (IChannel fxChannel in fxCluster.Channels)
                            {
                                IPhysicalChannel arPhysChannel = arCanCluster.GetPhysicalChannel(fxChannel.ShortName);
                                if (arPhysChannel != null)
                                {
                                    foreach (IIPduTriggering iPduTriggering in arPhysChannel.IPduTriggerings)
                                    {
                                        // Only diagnostic IPdus take part, and a triggering
                                        // without an IPdu is ignored.
                                        if ((iPduTriggering.IPdu != null) && (iPduTriggering.IPdu is IDcmIPdu))
                                        {
                                            IDcmIPdu reqDcmIPdu = (IDcmIPdu) iPduTriggering.IPdu;
                                            if (reqDcmIPdu != null)
                                            {
                                                // Connections are started from requests only; the
                                                // matching response PDU is looked up later by
                                                // getResponseDcmIPdu, so response triggerings are
                                                // not processed on their own here.
                                                if (reqDcmIPdu.Direction == DiagnosticDirection.Request)
                                                {
                                                    // A request without a transmit N-PDU has nothing to
                                                    // carry on the bus and produces no connection.
                                                    INPdu txNPdu = reqDcmIPdu.TransmitPdu;
                                                    if (txNPdu != null)
                                                    {
                                                        if (reqDcmIPdu.CommunicationType ==
                                                            TpCommunicationType.Functional)
                                                        {
                                                            // Each continue here leaves the current IPdu
                                                            // triggering and moves to the next one, so a
                                                            // functional request missing multicast addressing or
                                                            // either TP address produces no connection at all.
                                                            if (!reqDcmIPdu.MulticastAddressing)
                                                            {
                                                                continue;
                                                            }
                                                            if (!reqDcmIPdu.SourceTpAddress.HasValue)
                                                            {
                                                                continue;
                                                            }
                                                            if (!reqDcmIPdu.TargetTpAddress.HasValue)
                                                            {
                                                                continue;
                                                            }
                                                            long sourceTpAddress = reqDcmIPdu.SourceTpAddress.Value;
                                                            long targetTpAddress = reqDcmIPdu.TargetTpAddress.Value;
                                                            // A request can be sent by several ECUs; one
                                                            // connection is made per transmitting connector, but
                                                            // only for connectors that sit on the channel being
                                                            // processed.
                                                            foreach (ICommunicationConnector txArCommConnector in reqDcmIPdu.TxCommunicationConnectors)
                                                            {
                                                                if (txArCommConnector.Channel == arPhysChannel)
                                                                {
                                                                    // The functional connection has the request N-PDU
                                                                    // but no response N-PDU and no receiving connector,
                                                                    // and passes true in the position where the physical
                                                                    // connections below pass false.
                                                                    ICanTpConnectionChannel arCanTpConnection =
                                                                        arPhysChannel.CreateCanTpConnectionChannel(
                                                                            getAddressingFormat(), null, txNPdu,
                                                                            null, null, true, null,
                                                                            txArCommConnector, null,
                                                                            reqDcmIPdu);
                                                                    if (arCanTpConnection != null)
                                                                    {
                                                                        arCanTpConnection.SourceTpAddress = sourceTpAddress;
                                                                        arCanTpConnection.TargetTpAddress = targetTpAddress;
                                                                        // The sending ECU is registered first; listening
                                                                        // ECUs are added in the loop below.
                                                                        arCanTpConnection.RegisterEcu(txArCommConnector.Parent);
                                                                        foreach (ICommunicationConnector rxArConnector in reqDcmIPdu.RxCommunicationConnectors)
                                                                        {
                                                                            // A receiver joins when it is on this channel, has
                                                                            // its own TP address, and listens on a functional
                                                                            // address equal to the request target. Example:
                                                                            // request target 0x7DF, receiver with functional
                                                                            // address 0x7DF is registered, one with 0x7E0 or
                                                                            // none is not.
                                                                            if ((rxArConnector.Channel == arPhysChannel) && rxArConnector.TpAddress.HasValue && rxArConnector.FunctionalTpAddress.HasValue && rxArConnector.FunctionalTpAddress.Value == targetTpAddress)
                                                                            {
                                                                                arCanTpConnection.RegisterEcu(rxArConnector.Parent);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        // This check is not an else of the functional block,
                                                        // but both test CommunicationType, so at most one of
                                                        // the two blocks runs for a given request.
                                                        if ((reqDcmIPdu.CommunicationType == TpCommunicationType.Physical) && (!reqDcmIPdu.MulticastAddressing) && reqDcmIPdu.SourceTpAddress.HasValue && reqDcmIPdu.TargetTpAddress.HasValue)
                                                        {
                                                            long sourceTpAddress = reqDcmIPdu.SourceTpAddress.Value;
                                                            long targetTpAddress = reqDcmIPdu.TargetTpAddress.Value;
                                                            foreach (ICommunicationConnector txArCommConnector in reqDcmIPdu.TxCommunicationConnectors)
                                                            {
                                                                if (txArCommConnector.Channel == arPhysChannel)
                                                                {
                                                                    // find rx connector with matching TAs
                                                                    foreach (ICommunicationConnector rxArCommConnector in reqDcmIPdu.RxCommunicationConnectors)
                                                                    {
                                                                        // The receiving connector whose own TP address
                                                                        // equals the request target is the physically
                                                                        // addressed peer; only that connector can supply the
                                                                        // response.
                                                                        if ((rxArCommConnector.Channel == arPhysChannel) && (rxArCommConnector.TpAddress.HasValue) && (rxArCommConnector.TpAddress.Value == targetTpAddress))
                                                                        {
                                                                            // A connection pair is made only when exactly one
                                                                            // response is found; zero or several matches write a
                                                                            // warning and this pair of connectors gets no
                                                                            // connection.
                                                                            List<IDcmIPdu> respDcmIPdus = getResponseDcmIPdu(reqDcmIPdu, rxArCommConnector, arPhysChannel);
                                                                            if (respDcmIPdus.Count == 0)
                                                                            {
                                                                                VConsole.WriteWarning("Fibex diagnostic request frame {0} has no response frame", reqDcmIPdu.ShortName);
                                                                                VConsole.AppndWarning("Cannot create CAN TP connection");
                                                                            }
                                                                            else if (respDcmIPdus.Count > 1)
                                                                            {
                                                                                VConsole.WriteWarning("Fibex diagnostic request frame {0} has {1:D} possible response frame", reqDcmIPdu.ShortName, respDcmIPdus.Count);
                                                                                VConsole.AppndWarning("Cannot create CAN TP connection");
                                                                            }
                                                                            else
                                                                            {
                                                                                IDcmIPdu respDcmIPdu = respDcmIPdus[0];
                                                                                INPdu respTxPdu = respDcmIPdu.TransmitPdu;
                                                                                if (respTxPdu != null)
                                                                                {
                                                                                    // The request direction: request N-PDU sent from the
                                                                                    // transmitting connector to the receiving connector,
                                                                                    // with the response N-PDU as the second PDU.
                                                                                    ICanTpConnectionChannel arCanTpConnection = arPhysChannel.CreateCanTpConnectionChannel(getAddressingFormat(), null, txNPdu, respTxPdu, null, false, null, txArCommConnector, rxArCommConnector, reqDcmIPdu);
                                                                                    if (arCanTpConnection != null)
                                                                                    {
                                                                                        arCanTpConnection.SourceTpAddress = sourceTpAddress;
                                                                                        arCanTpConnection.TargetTpAddress = targetTpAddress;
                                                                                        arCanTpConnection.RegisterEcu(txArCommConnector.Parent);
                                                                                        arCanTpConnection.RegisterEcu(rxArCommConnector.Parent);
                                                                                        // The response direction mirrors the request one:
                                                                                        // the PDUs and connectors are swapped and the
                                                                                        // response IPdu is passed as the last argument.
                                                                                        ICanTpConnectionChannel arCanTpConnection2 = arPhysChannel.CreateCanTpConnectionChannel(getAddressingFormat(), null, respTxPdu, txNPdu, null, false, null, rxArCommConnector, txArCommConnector, respDcmIPdu);
                                                                                        if (arCanTpConnection2 != null)
                                                                                        {
                                                                                            // Addresses are swapped for the reverse direction.
                                                                                            // Example: request source 0xF1, target 0x10 gives
                                                                                            // request connection 0xF1 to 0x10 and response
                                                                                            // connection 0x10 to 0xF1.
                                                                                            arCanTpConnection2.SourceTpAddress = targetTpAddress;
                                                                                            arCanTpConnection2.TargetTpAddress = sourceTpAddress;
                                                                                            // Both ECUs are registered on both directions, so
                                                                                            // each ECU sees the request and the response
                                                                                            // connection.
                                                                                            arCanTpConnection2.RegisterEcu(txArCommConnector.Parent);
                                                                                            arCanTpConnection2.RegisterEcu(rxArCommConnector.Parent);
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
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // create tp address and tp nodes
                foreach (IECU fxECU in fxSystemManager.ECUs)
                {
                    // First pass: create a TP node for every ECU CAN connector that has a TP
                    // address, so nodes exist before connections refer to them. ECUs without an
                    // instance under PACKAGE_ECU are skipped.
                    ArEcuInstance arEcu = arSystemManager.GetEcuInstance(PACKAGE_ECU, fxECU.ShortName);
                    if (arEcu == null)
                    {
                        continue;
                    }
                    foreach (IConnector connector in fxECU.Connectors)
                    {
                        // A connector not attached to a channel cannot be placed on a cluster and
                        // is skipped.
                        IChannel fxChannel = connector.Channel;
                        if (fxChannel == null)
                        {
                            continue;
                        }
                        // The channel must belong to exactly one cluster; a channel found in none
                        // or in several clusters is skipped, since its cluster name is needed for
                        // the connector ID.
                        List<ICluster> fxClusters = fxSystemManager.GetClusters(fxChannel);
                        if (fxClusters.Count == 0 || fxClusters.Count > 1)
                        {
                            continue;
                        }
                        ICluster fxCluster = fxClusters[0];
                        if (!fxCluster.CAN)
                        {
                            continue;
                        }
                        // The target connector ID is built from cluster and channel names.
                        // Example: cluster "Can1" and channel "Ch1" give "CN_Can1__Ch1".
                        string arCommConnectorID = "CN_" + fxCluster.ShortName + "__" + fxChannel.ShortName;
                        ICanCommunicationConnector arCommConnector = arEcu.GetCanCommunicationConnector(arCommConnectorID);
                        if(arCommConnector == null)
                        {
                            continue;
                        }
                        // A connector without a TP address has no node to create; so does one not
                        // linked to a target physical channel.
                        if (!arCommConnector.TpAddress.HasValue)
                        {
                            continue;
                        }
                        if(arCommConnector.Channel == null)
                        {
                            continue;
                        }
                        IPhysicalChannel arPhysChannel = arCommConnector.Channel;
                        // getCanTpNode returns an existing node for this address and ECU or
                        // creates it with its TP address, so a rerun or a later call for the same
                        // connector reuses the node.
                        ICanTpNode arCanTpNode = getCanTpNode(arPhysChannel, arCommConnector, arCommConnector.TpAddress.Value);
                        if(arCanTpNode != null)
                        {
                            arCanTpNode.RegisterEcu(arEcu);
                        }
                    }
                }

                // Second pass: walk the CAN diagnostic requests as in the AR31 branch, but connect
                // them through TP address and TP node objects instead of plain numbers.
                foreach (ICluster fxCluster in fxSystemManager.Clusters)
                {
                    if (fxCluster.CAN)
                    {
                        ICanCluster arCanCluster = arSystemManager.GetCanCluster(fxCluster.ShortName);
                        if (arCanCluster != null)
                        {
                            foreach (IChannel fxChannel in fxCluster.Channels)
                            {
                                IPhysicalChannel arPhysChannel = arCanCluster.GetPhysicalChannel(fxChannel.ShortName);
                                if (arPhysChannel != null)
                                {
                                    foreach (IIPduTriggering iPduTriggering in arPhysChannel.IPduTriggerings)
                                    {
                                        if ((iPduTriggering.IPdu != null) && (iPduTriggering.IPdu is IDcmIPdu))
                                        {
                                            IDcmIPdu reqDcmIPdu = (IDcmIPdu) iPduTriggering.IPdu;
                                            if (reqDcmIPdu != null)
                                            {
                                                if (reqDcmIPdu.Direction == DiagnosticDirection.Request)
                                                {
                                                    INPdu txNPdu = reqDcmIPdu.TransmitPdu;
                                                    if (txNPdu != null)
                                                    {
                                                        if (reqDcmIPdu.CommunicationType ==
                                                            TpCommunicationType.Functional)
                                                        {
                                                            if (!reqDcmIPdu.MulticastAddressing)
                                                            {
                                                                continue;
                                                            }
                                                            if (!reqDcmIPdu.SourceTpAddress.HasValue)
                                                            {
                                                                continue;
                                                            }
                                                            if (!reqDcmIPdu.TargetTpAddress.HasValue)
                                                            {
                                                                continue;
                                                            }
                                                            long sourceTpAddress = reqDcmIPdu.SourceTpAddress.Value;
                                                            long targetTpAddress = reqDcmIPdu.TargetTpAddress.Value;

                                                            // create tp nodes
                                                            ITpAddress arTpAddress =
                                                                getTpAddress(arPhysChannel, targetTpAddress);
                                                            // The functional target address object is shared by
                                                            // all receivers on the channel; if it cannot be
                                                            // found or created, the whole request is skipped.
                                                            if (arTpAddress == null)
                                                            {
                                                                continue;
                                                            }

                                                            foreach (ICommunicationConnector txArCommConnector in reqDcmIPdu.TxCommunicationConnectors)
                                                            {
                                                                if (txArCommConnector.Channel == arPhysChannel)
                                                                {
                                                                    // The sender's TP node is keyed by the request
                                                                    // source address and the sending ECU name, so it
                                                                    // matches the node made in the first pass when the
                                                                    // connector's address equals the request source.
                                                                    ICanTpNode srcTpNode = getCanTpNode(arPhysChannel, txArCommConnector, sourceTpAddress);
                                                                    if (srcTpNode != null)
                                                                    {
                                                                        srcTpNode.RegisterEcu(txArCommConnector.Parent);

                                                                        // The addressing format decides the shape: standard
                                                                        // format gives one connection with many target
                                                                        // nodes, other formats give one connection per
                                                                        // receiver.
                                                                        if (getAddressingFormat() == CanTpAddressingFormat.Standard)
                                                                        {
                                                                            // _NORMAL: FUNCTIONAL: tp connection has target tpnode
                                                                            ICanTpConnectionChannel arCanTpConnection = arPhysChannel.CreateCanTpConnectionChannel("", getAddressingFormat(), null, txNPdu, null, null, true, arTpAddress, null, srcTpNode, NetworkTargetAddressType.Functional, null, reqDcmIPdu);
                                                                            // The single functional connection is created with
                                                                            // the target address and source node but no target
                                                                            // node; target nodes are added one by one as
                                                                            // matching receivers are found.
                                                                            if (arCanTpConnection != null)
                                                                            {
                                                                                arCanTpConnection.RegisterEcu(txArCommConnector.Parent);

                                                                                foreach (ICommunicationConnector rxArConnector in reqDcmIPdu.RxCommunicationConnectors)
                                                                                {
                                                                                    // Same receiver rule as in the AR31 branch: on this
                                                                                    // channel, with its own TP address, and a functional
                                                                                    // address equal to the request target.
                                                                                    if ((rxArConnector.Channel == arPhysChannel) && (rxArConnector.TpAddress.HasValue) && (rxArConnector.FunctionalTpAddress.HasValue) && rxArConnector.FunctionalTpAddress.Value == targetTpAddress)
                                                                                    {
                                                                                        // The receiver's node is keyed by its own physical
                                                                                        // TP address, not by the functional target address.
                                                                                        ICanTpNode tgtTpNode = getCanTpNode(arPhysChannel, rxArConnector, rxArConnector.TpAddress.Value);
                                                                                        if (tgtTpNode != null)
                                                                                        {
                                                                                            // Sender and receiver ECUs are registered on both
                                                                                            // nodes, so each node knows both ends of the
                                                                                            // functional link.
                                                                                            srcTpNode.RegisterEcu(rxArConnector.Parent);
                                                                                            tgtTpNode.RegisterEcu(txArCommConnector.Parent);
                                                                                            tgtTpNode.RegisterEcu(rxArConnector.Parent);
                                                                                            arCanTpConnection.AddTargetTpNode(
                                                                                                tgtTpNode);
                                                                                            arCanTpConnection
                                                                                                .RegisterEcu(rxArConnector
                                                                                                                 .Parent);
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            // For the other formats no shared connection exists;
                                                                            // each matching receiver gets its own connection,
                                                                            // with its TP node passed as the target.
                                                                            foreach (ICommunicationConnector rxArConnector in reqDcmIPdu.RxCommunicationConnectors)
                                                                            {
                                                                                if ((rxArConnector.Channel == arPhysChannel) && (rxArConnector.TpAddress.HasValue) && (rxArConnector.FunctionalTpAddress.HasValue) && rxArConnector.FunctionalTpAddress.Value == targetTpAddress)
                                                                                {
                                                                                    ICanTpNode tgtTpNode = getCanTpNode(arPhysChannel, rxArConnector, rxArConnector.TpAddress.Value);
                                                                                    if (tgtTpNode != null)
                                                                                    {
                                                                                        srcTpNode.RegisterEcu(rxArConnector.Parent);
                                                                                        tgtTpNode.RegisterEcu(txArCommConnector.Parent);
                                                                                        tgtTpNode.RegisterEcu(rxArConnector.Parent);
                                                                                        // _MIXED28, _MIXED29: FUNCTIONAL: tp connection even though has no target tpnode
                                                                                        ICanTpConnectionChannel
                                                                                            arCanTpConnection =
                                                                                                arPhysChannel
                                                                                                    .
                                                                                                    CreateCanTpConnectionChannel
                                                                                                    (
                                                                                                        "",
                                                                                                        getAddressingFormat
                                                                                                            (), null,
                                                                                                        txNPdu,
                                                                                                        null, null,
                                                                                                        true, arTpAddress,

                                                                                                        null,
                                                                                                        srcTpNode,
                                                                                                        NetworkTargetAddressType
                                                                                                            .Functional,
                                                                                                        tgtTpNode,
                                                                                                        reqDcmIPdu);
                                                                                        // The connection is registered to both the sending
                                                                                        // and this receiving ECU only, unlike the standard
                                                                                        // format, where one connection collects all
                                                                                        // receivers.
                                                                                        if (arCanTpConnection != null)
                                                                                        {
                                                                                            arCanTpConnection.RegisterEcu(txArCommConnector.Parent);
                                                                                            arCanTpConnection.RegisterEcu(rxArConnector.Parent);
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // Physical requests in this branch need the same
                                                        // conditions as in the AR31 branch: not multicast
                                                        // and both TP addresses present.
                                                        if ((reqDcmIPdu.CommunicationType == TpCommunicationType.Physical) && (!reqDcmIPdu.MulticastAddressing) && reqDcmIPdu.SourceTpAddress.HasValue && reqDcmIPdu.TargetTpAddress.HasValue)
                                                        {
                                                            long sourceTpAddress = reqDcmIPdu.SourceTpAddress.Value;
                                                            long targetTpAddress = reqDcmIPdu.TargetTpAddress.Value;
                                                            foreach (ICommunicationConnector txArCommConnector in reqDcmIPdu.TxCommunicationConnectors)
                                                            {
                                                                if (txArCommConnector.Channel == arPhysChannel)
                                                                {
                                                                    // The source node is created or reused once per
                                                                    // transmitting connector and then shared by every
                                                                    // matching receiver below.
                                                                    ICanTpNode srcTpNode = getCanTpNode(arPhysChannel, txArCommConnector, sourceTpAddress);
                                                                    if (srcTpNode != null)
                                                                    {
                                                                        srcTpNode.RegisterEcu(txArCommConnector.Parent);
                                                                        // find rx connector with matching TAs
                                                                        foreach (ICommunicationConnector rxArCommConnector in reqDcmIPdu.RxCommunicationConnectors)
                                                                        {
                                                                            if ((rxArCommConnector.Channel == arPhysChannel) && (rxArCommConnector.TpAddress.HasValue) && ((rxArCommConnector.TpAddress.Value == targetTpAddress)))
                                                                            {
                                                                                // The target node uses targetTpAddress, which here
                                                                                // equals the receiver's own TP address, so it is the
                                                                                // node keyed by that address and the receiving ECU.
                                                                                ICanTpNode tgtTpNode = getCanTpNode(arPhysChannel, rxArCommConnector, targetTpAddress);
                                                                                if (tgtTpNode != null)
                                                                                {
                                                                                    // Nodes are cross-registered before the response
                                                                                    // lookup, so they keep both ECUs even when no
                                                                                    // connection is created because of a missing or
                                                                                    // ambiguous response.
                                                                                    srcTpNode.RegisterEcu(rxArCommConnector.Parent);
                                                                                    tgtTpNode.RegisterEcu(txArCommConnector.Parent);
                                                                                    tgtTpNode.RegisterEcu(rxArCommConnector.Parent);

                                                                                    List<IDcmIPdu> respDcmIPdus = getResponseDcmIPdu(reqDcmIPdu, rxArCommConnector, arPhysChannel);
                                                                                    if (respDcmIPdus.Count == 0)
                                                                                    {
                                                                                        VConsole.WriteWarning("Fibex diagnostic request frame {0} has no response frame", reqDcmIPdu.ShortName);
                                                                                        VConsole.AppndWarning("Cannot create CAN TP connection");
                                                                                    }
                                                                                    else if (respDcmIPdus.Count > 1)
                                                                                    {
                                                                                        VConsole.WriteWarning("Fibex diagnostic request frame {0} has {1:D} possible response frame", reqDcmIPdu.ShortName, respDcmIPdus.Count);
                                                                                        VConsole.AppndWarning("Cannot create CAN TP connection");
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        IDcmIPdu respDcmIPdu = respDcmIPdus[0];
                                                                                        INPdu respTxPdu = respDcmIPdu.TransmitPdu;
                                                                                        if (respTxPdu != null)
                                                                                        {
                                                                                            // Request direction: from the source node to the
                                                                                            // target node with physical target addressing,
                                                                                            // carrying the request N-PDU and naming the response
                                                                                            // N-PDU.
                                                                                            ICanTpConnectionChannel arCanTpConnection = arPhysChannel.CreateCanTpConnectionChannel("", getAddressingFormat(), null, txNPdu, respTxPdu, null, false, null, null, srcTpNode, NetworkTargetAddressType.Physical, tgtTpNode, reqDcmIPdu);
                                                                                            if (arCanTpConnection != null)
                                                                                            {
                                                                                                arCanTpConnection.RegisterEcu(txArCommConnector.Parent);
                                                                                                arCanTpConnection.RegisterEcu(rxArCommConnector.Parent);

                                                                                                // Response direction: nodes and PDUs are swapped,
                                                                                                // and the response IPdu is passed last, mirroring
                                                                                                // the request connection.
                                                                                                ICanTpConnectionChannel arCanTpConnection2 = arPhysChannel.CreateCanTpConnectionChannel("", getAddressingFormat(), null, respTxPdu, txNPdu, null, false, null, null, tgtTpNode, NetworkTargetAddressType.Physical, srcTpNode, respDcmIPdu);
                                                                                                if (arCanTpConnection2 != null)
                                                                                                {
                                                                                                    arCanTpConnection2.RegisterEcu(txArCommConnector.Parent);
                                                                                                    arCanTpConnection2.RegisterEcu(rxArCommConnector.Parent);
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
        }
        #endregion

        #region Supporting methods

        /// <summary>
        /// Collects the response IPdus on a channel that answer a given request through a given
        /// receiving connector. The result is never null; callers treat an empty list as no
        /// response and more than one entry as ambiguous.
        /// </summary>
        private List<IDcmIPdu> getResponseDcmIPdu(IDcmIPdu arReqDcmIPdu, ICommunicationConnector arRxConnector, IPhysicalChannel arPhysicalChannel)
        {
            List<IDcmIPdu> respDcmIPdus = new List<IDcmIPdu>();
            foreach (IIPduTriggering iPduTriggering in arPhysicalChannel.IPduTriggerings)
            {
                if ((iPduTriggering.IPdu != null) && (iPduTriggering.IPdu is IDcmIPdu))
                {
                    IDcmIPdu dcmIPdu = (IDcmIPdu)iPduTriggering.IPdu;
                    // A response must be physical and carry the request's addresses swapped.
                    // Example: request source 0xF1, target 0x10 matches a response with source
                    // 0x10 and target 0xF1. The comparisons are on nullable values, so a response
                    // with no address never matches a request that has one.
                    if (dcmIPdu.Direction == DiagnosticDirection.Response && dcmIPdu.CommunicationType == TpCommunicationType.Physical && dcmIPdu.TargetTpAddress == arReqDcmIPdu.SourceTpAddress && dcmIPdu.SourceTpAddress == arReqDcmIPdu.TargetTpAddress)
                    {
                        // The response must be sent by the connector that receives the request, so
                        // responses from other ECUs using the same addresses are excluded.
                        if(dcmIPdu.ContainsTxCommunicationConnector(arRxConnector))
                        {
                            respDcmIPdus.Add(dcmIPdu);
                        }
                    }
                }
            }
            return respDcmIPdus;
        }

        /// <summary>
        /// Returns the channel's TP address object for a numeric address, creating it on first use
        /// so that all nodes and connections with the same address share one object.
        /// </summary>
        private ITpAddress getTpAddress(IPhysicalChannel arPhysicalChannel, long tpAddress)
        {
            // The ID uses at least four upper-case hex digits. Example: 0x7DF gives "TA_0x07DF",
            // and 0x12345 gives "TA_0x12345".
            string tpAddressID = "TA_0x" + tpAddress.ToString("X4");
            ITpAddress addr = arPhysicalChannel.GetTpAddress(tpAddressID);
            if (addr != null)
            {
                return addr;
            }
            // Callers check for a null result and skip their node or connection when creation
            // fails.
            addr = arPhysicalChannel.CreateTpAddress(tpAddressID, "", tpAddress);
            return addr;
        }

        /// <summary>
        /// Returns the channel's TP node for an address and a connector's ECU, creating the node
        /// and its TP address on first use. Returns null when the address or the node cannot be
        /// created.
        /// </summary>
        private ICanTpNode getCanTpNode(IPhysicalChannel arPhysicalChannel, ICommunicationConnector arConnector, long tpAddress)
        {
            // The ID joins address and ECU name. Example: address 0x10 on ECU "Ecu1" gives
            // "TN_0x0010_Ecu1", so two ECUs with the same address get separate nodes.
            string tpnID = "TN_0x" + tpAddress.ToString("X4") + "_" + arConnector.Parent.ShortName;
            ICanTpNode tpNode = arPhysicalChannel.GetCanTpNode(tpnID);
            if (tpNode != null)
            {
                return tpNode;
            }
            // The address object is made before the node because the node is created with it.
            ITpAddress addr = getTpAddress(arPhysicalChannel, tpAddress);
            if (addr == null)
            {
                return null;
            }
            tpNode = arPhysicalChannel.CreateCanTpNode(tpnID, "", addr, null);
            if (tpNode == null)
            {
                return null;
            }
            // The connector is attached only when the node is first created; a later call that
            // finds the node by ID returns it without adding the connector passed in.
            tpNode.AddConnector(arConnector);
            return tpNode;
        }

        #endregion
    }
}
