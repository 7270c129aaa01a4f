/*
 * Builds CAN transport-protocol connection channels on a cluster's first physical channel from the
 * connection list of a source system manager. Each connection's data PDU and flow-control PDU are
 * looked up by short name plus a cluster suffix in the target system manager. When the source list
 * is empty, the work goes to a two-argument overload instead. Under AR31, channels are built
 * straight from communication connectors and take numeric source and target addresses. Under AR32,
 * TP nodes are first prepared for every ECU, and channels are then linked to those nodes and to
 * address objects. Connections that cannot be resolved are reported or skipped one by one, without
 * stopping the run.
 */
using System;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model;
using ICanCluster = GenTool_CsAsrSystemDesc.Model.ICanCluster;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model.IDcmIPdu;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model.IEcuInstance;
using INPdu = GenTool_CsAsrSystemDesc.Model.INPdu;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal partial class DbcConverter : Converter
    {
        #region methods
        /// <summary>
        /// Nothing is returned. All results are channels, nodes and ECU registrations added under
        /// the cluster's first physical channel. Each source connection is handled on its own, so a
        /// connection that fails only skips itself.
        /// </summary>
        public void CreateCanTpConnectionChannels(ICanCluster arCanCluster,
            ISystemManager xtSystemManager, SystemManager arSystemManager)
        {
            // An empty source connection list hands the whole job to the overload that takes only
            // the cluster and the target manager. The rest of this method then does nothing.
            if (xtSystemManager.CanTpConnections.Count == 0)
            {
                this.CreateCanTpConnectionChannels(arCanCluster, arSystemManager);
            }
            else
            {
                // Suffix passed with every PDU short name to GetDcmIPdu. For a cluster named CAN1
                // it is "__CAN1".
                string suffix = "__" + arCanCluster.ShortName;
                // All channels and nodes are created on the first physical channel only, so the
                // cluster must have at least one.
                IPhysicalChannel channel = arCanCluster.PhysicalChannels[0];

                // The AR31 and AR32 blocks are two separate ifs, not else-if. A manager with both
                // flags set gets both sets of channels built, AR31 first.
                if (arSystemManager.AR31)
                {
                    // Only connections whose cluster short name equals this cluster's and that
                    // name a data PDU are converted. The others are passed over without a message.
                    foreach (ICanTpConnection connection in xtSystemManager.CanTpConnections)
                    {
                        if ((connection.CanCluster == null)
                            || (connection.CanCluster.ShortName != arCanCluster.ShortName)
                            || (connection.DataPdu == null))
                        {
                            continue;
                        }

                        // The data PDU must exist in the target model. If it does not, an error
                        // names the missing PDU and then the connection that is dropped.
                        IDcmIPdu dataPdu = arSystemManager.GetDcmIPdu(connection.DataPdu.ShortName,
                            suffix);
                        if (dataPdu == null)
                        {
                            VConsole.WriteError("Data pdu {0} not found", connection.DataPdu.ShortName);
                            VConsole.AppndError("Cannot configure CAN TP connection {0}", connection.ShortName);
                            continue;
                        }

                        // A data PDU without a transmitting N-PDU is skipped silently. That N-PDU
                        // supplies the block size and STmin for every channel built from it.
                        INPdu transmitPdu = dataPdu.TransmitPdu;
                        if (transmitPdu == null)
                        {
                            continue;
                        }

                        // Functional transfer uses no flow control, so a functional data PDU whose
                        // connection still names a flow-control PDU is rejected with an error.
                        if (dataPdu.CommunicationType == TpCommunicationType.Functional)
                        {
                            if (connection.FlowControlPdu != null)
                            {
                                VConsole.WriteError("Flow control pdu defined");
                                VConsole.AppndError("Cannot configure functional CAN TP connection {0}", connection.ShortName);
                                continue;
                            }

                            // One channel per sending connector. It uses the functional addressing
                            // format, no flow-control N-PDU and no receiving connector, and passes
                            // true where the physical call below passes false.
                            foreach (ICommunicationConnector communicationConnector
                                in dataPdu.TxCommunicationConnectors)
                            {
                                ICanTpConnectionChannel canTpConnectionChannel = channel.CreateCanTpConnectionChannel(
                                    getFunctionalAddressingFormat(), transmitPdu.TpBs,
                                    transmitPdu, null, transmitPdu.TpSTmin, true, getPaddingActivation(),
                                    communicationConnector, null, dataPdu);
                                // Creation may return null. In that case no addresses or ECUs are
                                // set for this sender.
                                if (canTpConnectionChannel != null)
                                {
                                    // An address on the PDU overrides the sender connector's TP
                                    // address. For example, PDU source 0x10 beats connector 0x20,
                                    // and with no PDU source the channel gets 0x20.
                                    canTpConnectionChannel.SourceTpAddress = dataPdu.SourceTpAddress.HasValue
                                        ? dataPdu.SourceTpAddress : communicationConnector.TpAddress;
                                    canTpConnectionChannel.TargetTpAddress = dataPdu.TargetTpAddress;
                                    canTpConnectionChannel.RegisterEcu(communicationConnector.Parent);

                                    // Every receiver's ECU is registered on the channel. The
                                    // target address is filled only while it is still empty. With
                                    // no PDU target, receivers with functional addresses null,
                                    // 0x7F and 0x55 leave it at 0x7F, the first one present.
                                    foreach (ICommunicationConnector connector
                                        in dataPdu.RxCommunicationConnectors)
                                    {
                                        if (!canTpConnectionChannel.TargetTpAddress.HasValue)
                                        {
                                            canTpConnectionChannel.TargetTpAddress =
                                                connector.FunctionalTpAddress;
                                        }

                                        canTpConnectionChannel.RegisterEcu(connector.Parent);
                                    }
                                }
                            }
                        }

                        // Physical transfer needs a flow-control PDU. A connection without one, or
                        // whose flow-control PDU is missing from the target model, is reported and
                        // dropped.
                        if (dataPdu.CommunicationType == TpCommunicationType.Physical)
                        {
                            if (connection.FlowControlPdu == null)
                            {
                                VConsole.WriteError("Flow control pdu not defined");
                                VConsole.AppndError("Cannot configure physical CAN TP connection {0}",
                                    connection.ShortName);
                                continue;
                            }

                            IDcmIPdu fcPdu = arSystemManager.GetDcmIPdu(
                                connection.FlowControlPdu.ShortName, suffix);
                            if (fcPdu == null)
                            {
                                VConsole.WriteError("Flow control pdu {0} not found",
                                    connection.FlowControlPdu.ShortName);
                                VConsole.AppndError("Cannot configure physical CAN TP connection {0}",
                                    connection.ShortName);
                                continue;
                            }

                            // A flow-control PDU without a transmitting N-PDU ends the connection
                            // silently, like the data PDU check above.
                            INPdu fcNPdu = fcPdu.TransmitPdu;
                            if (fcNPdu == null)
                            {
                                continue;
                            }

                            // Searches for a pair of connectors: a data sender that also receives
                            // the flow control, and a data receiver that also sends it.
                            ICommunicationConnector txCommunicationConnector = null;
                            ICommunicationConnector rxCommunicationConnector = null;

                            foreach (ICommunicationConnector connector in dataPdu.TxCommunicationConnectors)
                            {
                                if (!fcPdu.ContainsRxCommunicationConnector(connector))
                                {
                                    continue;
                                }

                                foreach (ICommunicationConnector connector2 in dataPdu.RxCommunicationConnectors)
                                {
                                    // Once a pair is stored, this guard skips every later
                                    // candidate, so the first match in list order wins. With
                                    // senders A, B that both receive the flow control and
                                    // receivers X, Y that both send it, only A with X is used.
                                    if (!fcPdu.ContainsTxCommunicationConnector(connector2)
                                        || (txCommunicationConnector != null))
                                    {
                                        continue;
                                    }

                                    txCommunicationConnector = connector;
                                    rxCommunicationConnector = connector2;
                                }
                            }

                            // Only the sender is tested because both connectors are always
                            // assigned together.
                            if (txCommunicationConnector == null)
                            {
                                VConsole.WriteError("No mutual ECUs for data pdu {0} and flow control pdu {1} found",
                                    connection.DataPdu.ShortName, connection.FlowControlPdu.ShortName);
                                VConsole.AppndError("Cannot configure physical CAN TP connection {0}",
                                    connection.ShortName);

                                continue;
                            }

                            // A single channel for the matched pair, using the physical addressing
                            // format and the flow-control N-PDU. Block size and STmin still come
                            // from the data N-PDU, not the flow-control one.
                            ICanTpConnectionChannel canTpConnectionChannel = channel.CreateCanTpConnectionChannel(
                                getPhysicalAddressingFormat(), transmitPdu.TpBs, transmitPdu, fcNPdu,
                                transmitPdu.TpSTmin, false, getPaddingActivation(), txCommunicationConnector,
                                rxCommunicationConnector, dataPdu);
                            if (canTpConnectionChannel != null)
                            {
                                // Addresses on the data PDU take precedence. A missing one falls
                                // back to the TP address of the matched sending or receiving
                                // connector.
                                canTpConnectionChannel.SourceTpAddress = dataPdu.SourceTpAddress.HasValue
                                    ? dataPdu.SourceTpAddress : txCommunicationConnector.TpAddress;
                                canTpConnectionChannel.TargetTpAddress = dataPdu.TargetTpAddress.HasValue
                                    ? dataPdu.TargetTpAddress : rxCommunicationConnector.TpAddress;

                                // The ECUs at both ends of the pair are registered on the channel.
                                canTpConnectionChannel.RegisterEcu(txCommunicationConnector.Parent);
                                canTpConnectionChannel.RegisterEcu(rxCommunicationConnector.Parent);
                            }
                        }
                    }
                }

                // AR32 works with TP node and address objects. Nodes are therefore prepared from
                // every ECU on the cluster before any connection is processed.
                if (arSystemManager.AR32)
                {
                    foreach (IEcuInstance ecuInstance in arSystemManager.EcuInstances)
                    {
                        // Only ECUs holding a connector named "CN_" plus the cluster name take
                        // part, for example "CN_CAN1". ECUs without it get no node here.
                        string connectorName = "CN_" + arCanCluster.ShortName;
                        ICanCommunicationConnector communicationConnector =
                            ecuInstance.GetCanCommunicationConnector(connectorName);
                        if (communicationConnector == null)
                        {
                            continue;
                        }

                        // When the cluster uses TP addresses, an ECU whose connector has none
                        // cannot be keyed to an address node and is left out.
                        if (arCanCluster.HasTpAddresses)
                        {
                            // Ignore ECU
                            if (!communicationConnector.TpAddress.HasValue)
                            {
                                continue;
                            }
                        }

                        // Without cluster TP addresses, the node is looked up by ECU. Otherwise it
                        // is looked up by the connector's TP address and functional TP address. A
                        // null node leaves this ECU without one.
                        ICanTpNode canTpNode = !arCanCluster.HasTpAddresses
                            ? getCanTpNode(channel, communicationConnector.Parent)
                            : getCanTpNode(channel, communicationConnector.TpAddress.Value, communicationConnector.FunctionalTpAddress);
                        if (canTpNode != null)
                        {
                            // This pass adds the connector without a ContainsConnector check. The
                            // connection loop below does check, so a connector attached here is
                            // not attached again there.
                            canTpNode.AddConnector(communicationConnector);
                            canTpNode.RegisterEcu(ecuInstance);
                        }
                    }

                    // Connections go through the same filter and PDU lookups as in the AR31 block.
                    // The difference is how senders and receivers are turned into nodes and
                    // channels.
                    foreach (ICanTpConnection connection in xtSystemManager.CanTpConnections)
                    {
                        if ((connection.CanCluster == null)
                            || (connection.CanCluster.ShortName != arCanCluster.ShortName)
                            || (connection.DataPdu == null))
                        {
                            continue;
                        }

                        IDcmIPdu dataPdu = arSystemManager.GetDcmIPdu(connection.DataPdu.ShortName,
                            suffix);
                        if (dataPdu == null)
                        {
                            // Same report as in the AR31 block: first the missing data PDU, then
                            // the connection that cannot be configured.
                            VConsole.WriteError("Data pdu {0} not found", connection.DataPdu.ShortName);
                            VConsole.AppndError("Cannot configure CAN TP connection {0}", connection.ShortName);
                            continue;
                        }

                        INPdu transmitPdu = dataPdu.TransmitPdu;
                        if (transmitPdu == null)
                        {
                            continue;
                        }

                        if (dataPdu.CommunicationType == TpCommunicationType.Functional)
                        {
                            if (connection.FlowControlPdu != null)
                            {
                                // A functional data PDU whose connection names a flow-control PDU
                                // is rejected here too.
                                VConsole.WriteError("Flow control pdu defined");
                                VConsole.AppndError("Cannot configure functional CAN TP connection {0}", connection.ShortName);
                                continue;
                            }

                            foreach (ICommunicationConnector communicationConnector
                                in dataPdu.TxCommunicationConnectors)
                            {
                                // Source node: by ECU when the cluster has no TP addresses.
                                // Otherwise it uses the PDU's source address with no functional
                                // address, or failing that the connector's own addresses.
                                ICanTpNode canTpNode = null;
                                if (!arCanCluster.HasTpAddresses)
                                {
                                    canTpNode = getCanTpNode(channel, communicationConnector.Parent);
                                }
                                else
                                {
                                    if (dataPdu.SourceTpAddress.HasValue)
                                    {
                                        canTpNode = getCanTpNode(channel, dataPdu.SourceTpAddress.Value, null);
                                    }
                                    else
                                    {
                                        // On an addressed cluster, a sender with neither a PDU
                                        // source address nor a connector TP address gets no node
                                        // and is skipped.
                                        if (!communicationConnector.TpAddress.HasValue)
                                        {
                                            continue;
                                        }

                                        canTpNode = getCanTpNode(channel,
                                            communicationConnector.TpAddress.Value,
                                            communicationConnector.FunctionalTpAddress);
                                    }
                                }
                                // A sender that yields no node gets no channel.
                                if (canTpNode == null)
                                {
                                    continue;
                                }

                                // This guard keeps a connector already attached, in the ECU pass
                                // or by an earlier connection, from being added twice.
                                if (!canTpNode.ContainsConnector(communicationConnector))
                                {
                                    canTpNode.AddConnector(communicationConnector);
                                    canTpNode.RegisterEcu(communicationConnector.Parent);
                                }

                                // The data PDU's target address becomes an address object on the
                                // channel, or null when the PDU gives none.
                                ITpAddress targetAddress = !dataPdu.TargetTpAddress.HasValue
                                    ? null : getTpAddress(channel, dataPdu.TargetTpAddress.Value);
                                // With the Standard format, one channel per sender carries all
                                // receivers as target nodes. Any other format gets one channel per
                                // sender and receiver pair below.
                                if (getFunctionalAddressingFormat() == CanTpAddressingFormat.Standard)
                                {
                                    // No target node is passed at creation. Receivers are attached
                                    // afterwards through AddTargetTpNode, and the PDU's target
                                    // address object is passed here.
                                    ICanTpConnectionChannel canTpConnectionChannel = channel.CreateCanTpConnectionChannel(
                                        connection.ShortName, getFunctionalAddressingFormat(), transmitPdu.TpBs,
                                        transmitPdu, null, transmitPdu.TpSTmin, true,
                                        targetAddress, getPaddingActivation(),
                                        canTpNode, NetworkTargetAddressType.Functional, (ICanTpNode)null,
                                        dataPdu);
                                    // If creation returns null, the receiver loop is skipped as
                                    // well. Receivers of this sender then get no node work from
                                    // this branch.
                                    if (canTpConnectionChannel != null)
                                    {
                                        canTpConnectionChannel.RegisterEcu(communicationConnector.Parent);

                                        foreach (ICommunicationConnector connector in dataPdu.RxCommunicationConnectors)
                                        {
                                            // Receiver node: by ECU without cluster TP addresses,
                                            // otherwise by the receiver's own addresses. A
                                            // receiver with no address is kept by ECU only if the
                                            // data PDU has a target address, and skipped if not.
                                            ICanTpNode canTpNode2 = null;
                                            if (!arCanCluster.HasTpAddresses)
                                            {
                                                canTpNode2 = getCanTpNode(channel, connector.Parent);
                                            }
                                            else
                                            {
                                                if (connector.TpAddress.HasValue)
                                                {
                                                    canTpNode2 = getCanTpNode(channel, connector.TpAddress.Value,
                                                        connector.FunctionalTpAddress);
                                                }
                                                else
                                                {
                                                    if (!dataPdu.TargetTpAddress.HasValue)
                                                    {
                                                        continue;
                                                    }

                                                    canTpNode2 = getCanTpNode(channel, connector.Parent);
                                                }
                                            }
                                            // A receiver that resolves to no node is neither
                                            // attached nor registered.
                                            if (canTpNode2 != null)
                                            {
                                                if (!canTpNode2.ContainsConnector(connector))
                                                {
                                                    canTpNode2.AddConnector(connector);
                                                    canTpNode2.RegisterEcu(connector.Parent);
                                                }

                                                // Each node also registers the ECU at the other end,
                                                // so the sender and receiver nodes both list both
                                                // ECUs.
                                                canTpNode.RegisterEcu(connector.Parent);
                                                canTpNode2.RegisterEcu(communicationConnector.Parent);

                                                // A receiver node reached more than once, for
                                                // example when several receivers map to the same
                                                // node, is attached to the channel only once.
                                                if (!canTpConnectionChannel.ContainsTargetTpNode(canTpNode2))
                                                {
                                                    canTpConnectionChannel.AddTargetTpNode(canTpNode2);
                                                }

                                                canTpConnectionChannel.RegisterEcu(connector.Parent);

                                                // On an addressed cluster, a receiver's functional
                                                // address becomes the channel's multicast address.
                                                // The first receiver that yields an address object
                                                // sets it, and later ones leave it unchanged. The
                                                // channel was already created with the PDU target,
                                                // so reusing targetAddress here does not alter it.
                                                if (arCanCluster.HasTpAddresses)
                                                {
                                                    if (connector.FunctionalTpAddress.HasValue)
                                                    {
                                                        targetAddress = getTpAddress(channel, connector.FunctionalTpAddress.Value);
                                                        if (targetAddress != null)
                                                        {
                                                            if (canTpConnectionChannel.Multicast == null)
                                                            {
                                                                canTpConnectionChannel.Multicast = targetAddress;
                                                            }
                                                            else
                                                            {
                                                                ITpAddress oldTargetAddress =
                                                                    canTpConnectionChannel.Multicast;
                                                            }

                                                            // Every functional address found this way registers
                                                            // both the sending and the receiving ECU, whether or
                                                            // not it became the multicast address.
                                                            targetAddress.RegisterEcu(communicationConnector.Parent);
                                                            targetAddress.RegisterEcu(connector.Parent);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Extended Addressing
                                    foreach (ICommunicationConnector connector
                                        in dataPdu.RxCommunicationConnectors)
                                    {
                                        // The receiver node is resolved by the same rules as in
                                        // the Standard branch above.
                                        ICanTpNode canTpNode2 = null;
                                        if (!arCanCluster.HasTpAddresses)
                                        {
                                            canTpNode2 = getCanTpNode(channel, connector.Parent);
                                        }
                                        else
                                        {
                                            if (connector.TpAddress.HasValue)
                                            {
                                                canTpNode2 = getCanTpNode(channel, connector.TpAddress.Value,
                                                    connector.FunctionalTpAddress);
                                            }
                                            else
                                            {
                                                if (!dataPdu.TargetTpAddress.HasValue)
                                                {
                                                    continue;
                                                }

                                                canTpNode2 = getCanTpNode(channel, connector.Parent);
                                            }
                                        }
                                        // Without a receiver node this pair gets no channel.
                                        if (canTpNode2 != null)
                                        {
                                            if (!canTpNode2.ContainsConnector(connector))
                                            {
                                                canTpNode2.AddConnector(connector);
                                                canTpNode2.RegisterEcu(connector.Parent);
                                            }

                                            // Both nodes register the ECU at the other end, as in
                                            // the Standard branch.
                                            canTpNode.RegisterEcu(connector.Parent);
                                            canTpNode2.RegisterEcu(communicationConnector.Parent);

                                            // Per-pair target address: the PDU's target, replaced
                                            // by the receiver's functional address on an addressed
                                            // cluster when it has one. With PDU target 0x7F and
                                            // receiver functional 0x33, the channel gets the
                                            // object for 0x33. Without 0x33 it gets the one for
                                            // 0x7F, and null if neither exists.
                                            ITpAddress channelTargetAddress = targetAddress;
                                            if (arCanCluster.HasTpAddresses)
                                            {
                                                if (connector.FunctionalTpAddress.HasValue)
                                                {
                                                    channelTargetAddress =
                                                        getTpAddress(channel,
                                                            connector.FunctionalTpAddress.Value);
                                                }
                                            }

                                            // One channel per sender and receiver pair, with the
                                            // receiver node passed directly as target under the
                                            // functional network target type.
                                            ICanTpConnectionChannel canTpConnectionChannel = channel.CreateCanTpConnectionChannel(
                                                connection.ShortName, getFunctionalAddressingFormat(),
                                                transmitPdu.TpBs, transmitPdu, null,
                                                transmitPdu.TpSTmin, true,
                                                channelTargetAddress, getPaddingActivation(),
                                                canTpNode, NetworkTargetAddressType.Functional, canTpNode2,
                                                dataPdu);
                                            // A null channel leaves the nodes prepared above in
                                            // place, but no ECUs are registered on a channel for
                                            // this pair.
                                            if (canTpConnectionChannel != null)
                                            {
                                                canTpConnectionChannel.RegisterEcu(communicationConnector.Parent);
                                                canTpConnectionChannel.RegisterEcu(connector.Parent);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // This path applies the same flow-control checks as the AR31 block. It
                        // then builds a channel for every sender and receiver pair instead of one
                        // matched pair.
                        if (dataPdu.CommunicationType == TpCommunicationType.Physical)
                        {
                            if (connection.FlowControlPdu == null)
                            {
                                VConsole.WriteError("Flow control pdu not defined");
                                VConsole.AppndError("Cannot configure physical CAN TP connection {0}",
                                    connection.ShortName);
                                continue;
                            }

                            IDcmIPdu fcPdu = arSystemManager.GetDcmIPdu(
                                connection.FlowControlPdu.ShortName, suffix);
                            if (fcPdu == null)
                            {
                                VConsole.WriteError("Flow control pdu {0} not found",
                                    connection.FlowControlPdu.ShortName);
                                VConsole.AppndError("Cannot configure physical CAN TP connection {0}",
                                    connection.ShortName);
                                continue;
                            }

                            INPdu fcNPdu = fcPdu.TransmitPdu;
                            if (fcNPdu == null)
                            {
                                continue;
                            }

                            foreach (ICommunicationConnector communicationConnector
                                in dataPdu.TxCommunicationConnectors)
                            {
                                // The source node is resolved the same way as in the functional
                                // path.
                                ICanTpNode canTpNode = null;
                                if (!arCanCluster.HasTpAddresses)
                                {
                                    canTpNode = getCanTpNode(channel, communicationConnector.Parent);
                                }
                                else
                                {
                                    if (dataPdu.SourceTpAddress.HasValue)
                                    {
                                        canTpNode = getCanTpNode(channel, dataPdu.SourceTpAddress.Value, null);
                                    }
                                    else
                                    {
                                        if (!communicationConnector.TpAddress.HasValue)
                                        {
                                            continue;
                                        }

                                        canTpNode = getCanTpNode(channel,
                                            communicationConnector.TpAddress.Value,
                                            communicationConnector.FunctionalTpAddress);
                                    }
                                }
                                if (canTpNode == null)
                                {
                                    continue;
                                }

                                if (!canTpNode.ContainsConnector(communicationConnector))
                                {
                                    canTpNode.AddConnector(communicationConnector);
                                    canTpNode.RegisterEcu(communicationConnector.Parent);
                                }

                                foreach (ICommunicationConnector connector
                                    in dataPdu.RxCommunicationConnectors)
                                {
                                    // Receiver node: by ECU without cluster TP addresses.
                                    // Otherwise the flow-control PDU's target address, with no
                                    // functional address, takes precedence over the receiver
                                    // connector's addresses. A receiver with neither is skipped.
                                    ICanTpNode canTpNode2 = null;
                                    if (!arCanCluster.HasTpAddresses)
                                    {
                                        canTpNode2 = getCanTpNode(channel, connector.Parent);
                                    }
                                    else
                                    {
                                        if (fcPdu.TargetTpAddress.HasValue)
                                        {
                                            canTpNode2 = getCanTpNode(channel, fcPdu.TargetTpAddress.Value, null);
                                        }
                                        else
                                        {
                                            if (!connector.TpAddress.HasValue)
                                            {
                                                continue;
                                            }

                                            canTpNode2 = getCanTpNode(channel, connector.TpAddress.Value,
                                                connector.FunctionalTpAddress);
                                        }
                                    }
                                    // Node setup and cross-registration mirror the functional
                                    // path, so both nodes list both ECUs.
                                    if (canTpNode2 != null)
                                    {
                                        if (!canTpNode2.ContainsConnector(connector))
                                        {
                                            canTpNode2.AddConnector(connector);
                                            canTpNode2.RegisterEcu(connector.Parent);
                                        }

                                        canTpNode.RegisterEcu(connector.Parent);
                                        canTpNode2.RegisterEcu(communicationConnector.Parent);

                                        // Uses the physical format, the flow-control N-PDU and no
                                        // target address object, passing both nodes with the
                                        // physical network target type. Pairs are not checked
                                        // against the flow-control PDU's connectors, as they are
                                        // in the AR31 path.
                                        ICanTpConnectionChannel canTpConnectionChannel = channel.CreateCanTpConnectionChannel(connection.ShortName,
                                            getPhysicalAddressingFormat(), transmitPdu.TpBs, transmitPdu, fcNPdu,
                                            transmitPdu.TpSTmin, false, null,
                                            getPaddingActivation(), canTpNode, NetworkTargetAddressType.Physical, canTpNode2,
                                            dataPdu);
                                        // Only a created channel gets the ECUs of both ends
                                        // registered.
                                        if (canTpConnectionChannel != null)
                                        {
                                            canTpConnectionChannel.RegisterEcu(communicationConnector.Parent);
                                            canTpConnectionChannel.RegisterEcu(connector.Parent);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion // methods
    }
}
