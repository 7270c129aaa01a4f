/*
 * Builds one FlexRay transport-protocol channel for the first FlexRay cluster and fills it with TP
 * connections derived from diagnostic request PDUs. CreateFlexRayTpChannels finds the cluster and
 * channel in the FIBEX model and maps them by short name to the AUTOSAR model. It creates the TP
 * channel only if that physical channel has none yet, then runs an AR31 pass, an AR32 pass, or
 * both, depending on the two flags. The AR31 pass ties connections directly to communication
 * connectors, while the AR32 pass first builds TP nodes from ECU connectors and then links
 * connections between nodes. getFlexRayTpNode looks up or creates nodes keyed by a hex TP-address
 * name, so every lookup of the same address on a channel shares one node.
 */
using System;
using System.Collections.Generic;

using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
  internal partial class FibexConverter
  {
    #region CAN

    #region CREATE Tp Channel

    /// <summary>
    /// Every failed lookup or creation ends the method or skips the current item without an
    /// exception, so a partial model yields a partial or empty TP channel rather than an error.
    /// </summary>
    public virtual void CreateFlexRayTpChannels(FibexModel.SystemManager fxSystemManager, Model.SystemManager arSystemManager)
    {
      FibexModel.ICluster fxCluster = null;
      // Only the first cluster flagged FlexRay in enumeration order is used; any further FlexRay
      // clusters get no TP channel here.
      foreach (FibexModel.ICluster fxClusterIter in fxSystemManager.Clusters)
        {
        if ( fxClusterIter.FlexRay)
          {
          fxCluster = fxClusterIter;
          break;
        }
      }
      // With no FlexRay cluster in the FIBEX data, nothing is created.
      if (null == fxCluster)
      {
          return;
      }
      //############CHANNEL A#####################
      FibexModel.IChannel fxChannel = null;
      foreach (FibexModel.IChannel fxChannelIter in fxCluster.Channels)
      {
          // Any channel whose FlexRayChannelName is not exactly "B" qualifies, including one with
          // another or a null name, and the first such channel in enumeration order is taken.
          if (fxChannelIter.FlexRayChannelName != "B"){
              fxChannel = fxChannelIter;
              break;
          }
      }
      if (null == fxChannel)
      {
          return;
      }

      // Cluster and channel are matched purely by ShortName, so the AUTOSAR model must already
      // hold objects named exactly as in the FIBEX data.
      Model.IFlexRayCluster arCluster = arSystemManager.GetFlexRayCluster(fxCluster.ShortName);
      if (null == arCluster)
      {
        return;
      }
      Model.IFlexRayPhysicalChannel arPhysicalChannel = arCluster.GetFlexRayPhysicalChannel(fxChannel.ShortName);
      if (null == arPhysicalChannel)
      {
        return;
      }

      //Registered FlexRayTp Channel already?
      if (0 != arPhysicalChannel.FlexRayTpChannels.Count)
      {
        // Leaving here when a TP channel exists means a repeated call adds neither a second
        // channel nor duplicate connections to this physical channel.
        return;
      }

      // All creation arguments are fixed defaults except the cycle: an empty channel name, NoAck,
      // no SDU0 address or priority, a ring timer of 0 and false flags.
      Model.IFlexRayPhysicalChannel ar_flexRayPhysicalChannel = arPhysicalChannel;
      string ar_flexRayTpChannelName = "";
      Model.TpAckType? ar_tpAckType = Model.TpAckType.NoAck;
      bool? ar_sdu0Ack = false;
      long? ar_tpSdu0Address = null;
      long? ar_tpSdu0Priority = null;
      Model.TpMaximumMessageLengthType? ar_maximumMessageLengthType = null;
      double? ar_physicalRingTimerDuration = 0;
      bool? ar_multicopyFlag = false;
      // The cycle is the only value taken from the model, copied from the AUTOSAR cluster found
      // above.
      double? ar_cycle = arCluster.Cycle;
      double? ar_tpSdu7Timeout = null;
      double? ar_tpTransactionTimeout = null;
      bool? ar_configuredRingTime = false;
      Model.IFlexRayTpChannel arFlexRayTpChannel = ar_flexRayPhysicalChannel.CreateFlexRayTpChannel(ar_flexRayTpChannelName, ar_tpAckType, ar_sdu0Ack, ar_tpSdu0Address, ar_tpSdu0Priority, ar_maximumMessageLengthType, ar_physicalRingTimerDuration, ar_multicopyFlag, ar_cycle, ar_tpSdu7Timeout, ar_tpTransactionTimeout, ar_configuredRingTime);
      // If creation fails, neither pass runs, even though the flags may ask for them.
      if (null == arFlexRayTpChannel)
      {
        return;
      }


      // AR31 pass: connections reference communication connectors directly and no TP nodes are
      // built.
      if (arSystemManager.AR31)
      {
        // DcmIPdus covers the whole system, not only this channel, so the channel is filtered
        // later by comparing each connector's Channel.
        foreach (Model.IDcmIPdu dcmIPduIter in arSystemManager.DcmIPdus)
        {
          // Only PDUs with an empty Suffix are processed; all others are ignored in this pass.
          if ("" != dcmIPduIter.Suffix)
          {
            continue;
          }
          // Only requests start a connection; the matching response is found later through
          // getResponseDcmIPdu.
          if (DiagnosticDirection.Request != dcmIPduIter.Direction)
          {
            continue;
          }

          Model.INPdu arTransmitPdu = dcmIPduIter.TransmitPdu;
          if (null == arTransmitPdu)
          {
            continue;
          }

          // Functional requests need multicast addressing and both a source and a target address,
          // otherwise the PDU is skipped.
          if (Model.TpCommunicationType.Functional == dcmIPduIter.CommunicationType)
          {
            if (false == dcmIPduIter.MulticastAddressing)
            {
              continue;
            }
            long? sourceTpAddress = dcmIPduIter.SourceTpAddress;
            if (null == sourceTpAddress)
            {
              continue;
            }
            long? targetTpAddress = dcmIPduIter.TargetTpAddress;
            if (null == targetTpAddress)
            {
              continue;
            }

            // One connection is created per Rx connector on this channel whose FunctionalTpAddress
            // equals the request's target; with target 0x10 and receivers at functional addresses
            // 0x10 and 0x20, only the first gets a connection.
            foreach (Model.ICommunicationConnector arCommunicationConnectorIter in dcmIPduIter.RxCommunicationConnectors)
            {
              if (arPhysicalChannel != arCommunicationConnectorIter.Channel)
              {
                continue;
              }
              long? functionalTpAddress = arCommunicationConnectorIter.FunctionalTpAddress;
              if (null == functionalTpAddress)
              {
                continue;
              }
              if ((functionalTpAddress.Value != targetTpAddress.Value))
              {
                continue;
              }
              arFlexRayTpChannel.RegisterEcu(arCommunicationConnectorIter.Parent);

              // Unlike the physical branch, this call passes true, no response PDU and no Tx
              // connector, only the matching Rx connector.
              Model.IFlexRayTpConnection resultFlexRayTpConnection = arFlexRayTpChannel.CreateFlexRayTpConnection(dcmIPduIter, null, true, null, null, arCommunicationConnectorIter);
              if (null == resultFlexRayTpConnection)
              {
                continue;
              }
              // A functional connection carries only the request PDU, since no single response is
              // paired with it.
              resultFlexRayTpConnection.AddTransmitPdu(arTransmitPdu);
              resultFlexRayTpConnection.SourceTpAddress = dcmIPduIter.SourceTpAddress;
              resultFlexRayTpConnection.TargetTpAddress = dcmIPduIter.TargetTpAddress;
              resultFlexRayTpConnection.RegisterEcu(arCommunicationConnectorIter.Parent);
              // Every Tx connector on this channel is registered with both the channel and this
              // connection, and this repeats for each matching receiver.
              foreach (Model.ICommunicationConnector arTxCommunicationConnectorIter in dcmIPduIter.TxCommunicationConnectors)
              {
                if (arPhysicalChannel != arTxCommunicationConnectorIter.Channel)
                {
                  continue;
                }
                arFlexRayTpChannel.RegisterEcu(arTxCommunicationConnectorIter.Parent);
                resultFlexRayTpConnection.RegisterEcu(arTxCommunicationConnectorIter.Parent);
              }
            }
          }

          // This is a separate if, but a PDU cannot be both Functional and Physical; a null
          // MulticastAddressing counts as not multicast because it is not true.
          if ((Model.TpCommunicationType.Physical == dcmIPduIter.CommunicationType) && (true != dcmIPduIter.MulticastAddressing))
          {
            if (null == dcmIPduIter.SourceTpAddress)
            {
              continue;
            }
            if (null == dcmIPduIter.TargetTpAddress)
            {
              continue;
            }

            Model.ICommunicationConnector arTxCommunicationConnector = null;
            // A request with more than one Tx connector is skipped silently; with none, a null Tx
            // connector is passed on.
            if (dcmIPduIter.TxCommunicationConnectors.Count <= 1)
            {
              if (1 == dcmIPduIter.TxCommunicationConnectors.Count)
              {
                arTxCommunicationConnector = dcmIPduIter.TxCommunicationConnectors[0];
                // A Tx connector on another channel skips the whole request.
                if (arPhysicalChannel != arTxCommunicationConnector.Channel)
                {
                  continue;
                }
                // The Tx ECU is registered before the Rx and response checks, so it stays on the
                // channel even when those later checks skip the request.
                arFlexRayTpChannel.RegisterEcu(arTxCommunicationConnector.Parent);
              }

              Model.ICommunicationConnector arRxCommunicationConnector = null;
              if (dcmIPduIter.RxCommunicationConnectors.Count <= 1)
              {
                if (1 == dcmIPduIter.RxCommunicationConnectors.Count)
                {
                  arRxCommunicationConnector = dcmIPduIter.RxCommunicationConnectors[0];
                  if (arPhysicalChannel != arRxCommunicationConnector.Channel)
                  {
                    continue;
                  }
                  // The Rx connector must carry a TP address equal to the request's target
                  // address, e.g. target 0x40 only matches a receiver at 0x40.
                  if (null == arRxCommunicationConnector.TpAddress)
                  {
                    continue;
                  }
                  if (arRxCommunicationConnector.TpAddress.Value != dcmIPduIter.TargetTpAddress.Value)
                  {
                    continue;
                  }
                  arFlexRayTpChannel.RegisterEcu(arRxCommunicationConnector.Parent);
                }

                // Exactly one response PDU on this channel is required; zero or several give a
                // two-part warning and no connection.
                List<Model.IDcmIPdu> rxDcmIPdus = getResponseDcmIPdu(dcmIPduIter, arPhysicalChannel);
                if (0 == rxDcmIPdus.Count)
                {
                  VConsole.WriteWarning("Fibex diagnostic request frame {0} has no response frame", dcmIPduIter.ShortName);
                  VConsole.AppndWarning("Cannot create FlexRay TP connection");
                  continue;
                }
                else if (rxDcmIPdus.Count > 1)
                {
                  VConsole.WriteWarning("Fibex diagnostic request frame {0} has {1:D} possible response frame", dcmIPduIter.ShortName, rxDcmIPdus.Count);
                  VConsole.AppndWarning("Cannot create FlexRay TP connection");
                  continue;
                }
                Model.IDcmIPdu rxDcmIPdu = rxDcmIPdus[0];
                Model.INPdu rxTransmitPdu = rxDcmIPdu.TransmitPdu;
                if (null == rxTransmitPdu)
                {
                  continue;
                }
                // Both connectors may be null here when the request lists none of that kind.
                Model.IFlexRayTpConnection resultFlexRayTpConnection = arFlexRayTpChannel.CreateFlexRayTpConnection(dcmIPduIter, null, false, rxDcmIPdu, arTxCommunicationConnector, arRxCommunicationConnector);
                if (null == resultFlexRayTpConnection)
                {
                  continue;
                }
                // Request PDU is added first, then the response PDU.
                resultFlexRayTpConnection.AddTransmitPdu(arTransmitPdu);
                resultFlexRayTpConnection.AddTransmitPdu(rxTransmitPdu);
                resultFlexRayTpConnection.SourceTpAddress = dcmIPduIter.SourceTpAddress;
                resultFlexRayTpConnection.TargetTpAddress = dcmIPduIter.TargetTpAddress;
                // Null connectors are skipped so only ECUs actually found get registered.
                if (null != arTxCommunicationConnector)
                {
                  resultFlexRayTpConnection.RegisterEcu(arTxCommunicationConnector.Parent);
                }
                if (null != arRxCommunicationConnector)
                {
                  resultFlexRayTpConnection.RegisterEcu(arRxCommunicationConnector.Parent);
                }
              }
            }
          }
        }
      }

      // AR32 pass, not an else, so it also runs when AR31 is set; it first builds TP nodes from
      // ECU connectors, then creates node-to-node connections.
      if (arSystemManager.AR32)
      {
        foreach (FibexModel.IECU fxECUIter in fxSystemManager.ECUs)
        {
          // ECU instances are looked up by FIBEX short name in PACKAGE_ECU; ECUs absent from the
          // AUTOSAR model are skipped.
          Model.IEcuInstance ar_ecuInstance = arSystemManager.GetEcuInstance(PACKAGE_ECU, fxECUIter.ShortName);
          if (null == ar_ecuInstance)
          {
            continue;
          }

          foreach (FibexModel.IConnector controllerIter in fxECUIter.Connectors)
          {
            FibexModel.IChannel channelIter = controllerIter.Channel;
            if (null == channelIter)
            {
              continue;
            }

            // The connector's channel must belong to exactly one cluster, and that cluster must be
            // FlexRay.
            List<FibexModel.ICluster> clusterListRef = fxSystemManager.GetClusters(channelIter);
            if (0 == clusterListRef.Count)
            {
              continue;
            }
            if (1 != clusterListRef.Count)
            {
              continue;
            }
            FibexModel.ICluster clusterRef = clusterListRef[0];
            if (false == clusterRef.FlexRay)
            {
              continue;
            }

            // The name must match how connectors were named elsewhere, e.g. cluster FR1 and
            // channel A give "CN_FR1__A".
            string communicationConnectorName = "CN_" + clusterRef.ShortName + "__" + channelIter.ShortName;
            Model.IFlexRayCommunicationConnector arFlexRayCommunicationConnector = ar_ecuInstance.GetFlexRayCommunicationConnector(communicationConnectorName);
            if (null == arFlexRayCommunicationConnector)
            {
              continue;
            }
            // Connectors on any other physical channel, including channel B, are ignored.
            if (arFlexRayCommunicationConnector.Channel != arPhysicalChannel)
            {
              continue;
            }
            // The ECU is registered with the TP channel even when its connector has no TP address
            // and so gets no node.
            arFlexRayTpChannel.RegisterEcu(ar_ecuInstance);

            if (null == arFlexRayCommunicationConnector.TpAddress)
            {
              continue;
            }
            // The node is keyed by the connector's own TP address, with the optional functional
            // address used only if the node is new.
            Model.IFlexRayTpNode arFlexRayTpNode = getFlexRayTpNode(arPhysicalChannel, arFlexRayCommunicationConnector.TpAddress.Value, arFlexRayCommunicationConnector.FunctionalTpAddress);
            if (null == arFlexRayTpNode)
            {
              continue;
            }
            // No ContainsConnector check here, unlike the later phase, so the same node may
            // receive connectors from several ECUs sharing one TP address.
            arFlexRayTpNode.AddConnector(arFlexRayCommunicationConnector);
            arFlexRayTpNode.RegisterEcu(ar_ecuInstance);
          }
        }

        // Second phase: the same PDU filters as in the AR31 pass, but connections now point at TP
        // nodes.
        foreach (Model.IDcmIPdu arDcmIPduIter in arSystemManager.DcmIPdus)
        {
          if ("" != arDcmIPduIter.Suffix)
          {
            continue;
          }
          if (DiagnosticDirection.Request != arDcmIPduIter.Direction)
          {
            continue;
          }

          Model.INPdu arTransmitPdu = arDcmIPduIter.TransmitPdu;
          if (null == arTransmitPdu)
          {
            continue;
          }

          if (Model.TpCommunicationType.Functional == arDcmIPduIter.CommunicationType)
          {
            if (false == arDcmIPduIter.MulticastAddressing)
            {
              continue;
            }
            if (null == arDcmIPduIter.SourceTpAddress)
            {
              continue;
            }
            if (null == arDcmIPduIter.TargetTpAddress)
            {
              continue;
            }

            // The source node is reused if the first phase built it, keeping its functional
            // address; otherwise it is created with none.
            Model.IFlexRayTpNode arFlexRayTpNode = getFlexRayTpNode(arPhysicalChannel, arDcmIPduIter.SourceTpAddress.Value, null);
            if (null == arFlexRayTpNode)
            {
              continue;
            }

            // For functional requests the target address acts as the functional address that
            // receivers must match.
            long targetTpAddress = arDcmIPduIter.TargetTpAddress.Value;
            foreach (Model.ICommunicationConnector arCommunicationConnectorIter in arDcmIPduIter.RxCommunicationConnectors)
            {
              if (arPhysicalChannel != arCommunicationConnectorIter.Channel)
              {
                continue;
              }
              if (null == arCommunicationConnectorIter.FunctionalTpAddress)
              {
                continue;
              }
              if ((arCommunicationConnectorIter.FunctionalTpAddress.Value != targetTpAddress))
              {
                continue;
              }
              arFlexRayTpChannel.RegisterEcu(arCommunicationConnectorIter.Parent);
              arFlexRayTpNode.RegisterEcu(arCommunicationConnectorIter.Parent);

              if (null == arCommunicationConnectorIter.TpAddress)
              {
                continue;
              }
              // The destination node is keyed by the receiver's own TP address and gets the target
              // as its functional address only if it is newly created.
              Model.IFlexRayTpNode arDestFlexRayTpNodeIter = getFlexRayTpNode(arPhysicalChannel, arCommunicationConnectorIter.TpAddress.Value, targetTpAddress);
              if (null == arDestFlexRayTpNodeIter)
              {
                continue;
              }
              // Checking first avoids adding a connector the first phase may already have attached
              // to this node.
              if (false == arDestFlexRayTpNodeIter.ContainsConnector(arCommunicationConnectorIter))
              {
                arDestFlexRayTpNodeIter.AddConnector(arCommunicationConnectorIter);
              }
              arDestFlexRayTpNodeIter.RegisterEcu(arCommunicationConnectorIter.Parent);

              // The destination node's TpAddressFunc is passed, so a node reused from the first
              // phase supplies whatever functional address it was created with.
              Model.IFlexRayTpConnection resultFlexRayTpConnection = arFlexRayTpChannel.CreateFlexRayTpConnection("", arDcmIPduIter, null, true, arDestFlexRayTpNodeIter.TpAddressFunc, null, arFlexRayTpNode, arDestFlexRayTpNodeIter);
              if (null == resultFlexRayTpConnection)
              {
                continue;
              }
              resultFlexRayTpConnection.AddTransmitPdu(arTransmitPdu);
              resultFlexRayTpConnection.RegisterEcu(arCommunicationConnectorIter.Parent);

              // Tx connectors are attached to the source node, and their ECUs are registered with
              // the channel, both nodes and the connection.
              foreach (Model.ICommunicationConnector arTxCommunicationConnectorIter in arDcmIPduIter.TxCommunicationConnectors)
              {
                if (arPhysicalChannel != arTxCommunicationConnectorIter.Channel)
                {
                  continue;
                }
                if (false == arFlexRayTpNode.ContainsConnector(arTxCommunicationConnectorIter))
                {
                  arFlexRayTpNode.AddConnector(arTxCommunicationConnectorIter);
                }
                arFlexRayTpChannel.RegisterEcu(arTxCommunicationConnectorIter.Parent);
                arFlexRayTpNode.RegisterEcu(arTxCommunicationConnectorIter.Parent);
                arDestFlexRayTpNodeIter.RegisterEcu(arTxCommunicationConnectorIter.Parent);
                resultFlexRayTpConnection.RegisterEcu(arTxCommunicationConnectorIter.Parent);
              }
            }
          }

          // Physical, non-multicast requests pair one source node with one target node and need
          // one response PDU.
          if ((Model.TpCommunicationType.Physical == arDcmIPduIter.CommunicationType) && (true != arDcmIPduIter.MulticastAddressing))
          {
            if (null == arDcmIPduIter.SourceTpAddress)
            {
              continue;
            }
            if (null == arDcmIPduIter.TargetTpAddress)
            {
              continue;
            }

            // Both nodes are looked up or created without a functional address; if either cannot
            // be obtained, the request is skipped.
            Model.IFlexRayTpNode arTxFlexRayTpNode = getFlexRayTpNode(arPhysicalChannel, arDcmIPduIter.SourceTpAddress.Value, null);
            if (null == arTxFlexRayTpNode)
            {
              continue;
            }
            Model.IFlexRayTpNode arRxFlexRayTpNode = getFlexRayTpNode(arPhysicalChannel, arDcmIPduIter.TargetTpAddress.Value, null);
            if (null == arRxFlexRayTpNode)
            {
              continue;
            }

            Model.ICommunicationConnector arTxCommunicationConnector = null;
            // As in the AR31 pass, more than one Tx or Rx connector skips the request silently.
            if (arDcmIPduIter.TxCommunicationConnectors.Count <= 1)
            {
              if (1 == arDcmIPduIter.TxCommunicationConnectors.Count)
              {
                arTxCommunicationConnector = arDcmIPduIter.TxCommunicationConnectors[0];
                if (arPhysicalChannel != arTxCommunicationConnector.Channel)
                {
                  continue;
                }
                if (false == arTxFlexRayTpNode.ContainsConnector(arTxCommunicationConnector))
                {
                  arTxFlexRayTpNode.AddConnector(arTxCommunicationConnector);
                }
                // The Tx ECU is registered before the response check, so it stays registered even
                // if no connection follows.
                arFlexRayTpChannel.RegisterEcu(arTxCommunicationConnector.Parent);
                arTxFlexRayTpNode.RegisterEcu(arTxCommunicationConnector.Parent);
                arRxFlexRayTpNode.RegisterEcu(arTxCommunicationConnector.Parent);
              }

              Model.ICommunicationConnector arRxCommunicationConnector = null;
              if (arDcmIPduIter.RxCommunicationConnectors.Count <= 1)
              {
                if (1 == arDcmIPduIter.RxCommunicationConnectors.Count)
                {
                  arRxCommunicationConnector = arDcmIPduIter.RxCommunicationConnectors[0];
                  if (arPhysicalChannel != arRxCommunicationConnector.Channel)
                  {
                    continue;
                  }
                  if (null == arRxCommunicationConnector.TpAddress)
                  {
                    continue;
                  }
                  // The receiver's TP address must equal the request's target, the same address
                  // that keyed arRxFlexRayTpNode.
                  if ((arRxCommunicationConnector.TpAddress.Value != arDcmIPduIter.TargetTpAddress.Value))
                  {
                    continue;
                  }
                  if (false == arRxFlexRayTpNode.ContainsConnector(arRxCommunicationConnector))
                  {
                    arRxFlexRayTpNode.AddConnector(arRxCommunicationConnector);
                  }
                  arFlexRayTpChannel.RegisterEcu(arRxCommunicationConnector.Parent);
                  arTxFlexRayTpNode.RegisterEcu(arRxCommunicationConnector.Parent);
                  arRxFlexRayTpNode.RegisterEcu(arRxCommunicationConnector.Parent);
                }

                // Exactly one response on this channel is required, with the same warnings as the
                // AR31 pass.
                List<Model.IDcmIPdu> rxDcmIPdus = getResponseDcmIPdu(arDcmIPduIter, arPhysicalChannel);
                if (0 == rxDcmIPdus.Count)
                {
                  VConsole.WriteWarning("Fibex diagnostic request frame {0} has no response frame", arDcmIPduIter.ShortName);
                  VConsole.AppndWarning("Cannot create FlexRay TP connection");
                  continue;
                }
                else if (rxDcmIPdus.Count > 1)
                {
                  VConsole.WriteWarning("Fibex diagnostic request frame {0} has {1:D} possible response frame", arDcmIPduIter.ShortName, rxDcmIPdus.Count);
                  VConsole.AppndWarning("Cannot create FlexRay TP connection");
                  continue;
                }
                Model.IDcmIPdu rxDcmIPdu = rxDcmIPdus[0];
                Model.INPdu rxTransmitPdu = rxDcmIPdu.TransmitPdu;
                if (null == rxTransmitPdu)
                {
                  continue;
                }

                // Physical connections carry no functional address.
                Model.ITpAddress tpAddressFunc = null;

                Model.IFlexRayTpConnection resultFlexRayTpConnection = arFlexRayTpChannel.CreateFlexRayTpConnection("", arDcmIPduIter, null, false, tpAddressFunc, rxDcmIPdu, arTxFlexRayTpNode, arRxFlexRayTpNode);
                if (null == resultFlexRayTpConnection)
                {
                  continue;
                }
                // Request PDU is added before the response PDU, matching the AR31 order.
                resultFlexRayTpConnection.AddTransmitPdu(arTransmitPdu);
                resultFlexRayTpConnection.AddTransmitPdu(rxTransmitPdu);
                if (null != arTxCommunicationConnector)
                {
                  resultFlexRayTpConnection.RegisterEcu(arTxCommunicationConnector.Parent);
                }
                if (null != arRxCommunicationConnector)
                {
                  resultFlexRayTpConnection.RegisterEcu(arRxCommunicationConnector.Parent);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the existing node for this address on the channel, or creates one; null means a
    /// needed TP address object could not be obtained.
    /// </summary>
    private Model.IFlexRayTpNode getFlexRayTpNode(Model.IFlexRayPhysicalChannel arFlexRayPhysicalChannel, long tpAddress, long? tpAddressFunc )
    {
      // X4 pads to at least four hex digits, e.g. 0x12 gives "TN_0x0012", while 0x12345 gives
      // "TN_0x12345".
      string shortName = "TN_0x" + tpAddress.ToString("X4");
      Model.IFlexRayTpNode arFlexRayTpNode = arFlexRayPhysicalChannel.GetFlexRayTpNode(shortName);
      // An existing node is returned as is, so tpAddressFunc is ignored for it and only the first
      // caller's functional address counts.
      if (null != arFlexRayTpNode)
      {
        return arFlexRayTpNode;
      }

      // getTpAddress resolves the numeric address on this channel; a null result means no node is
      // created.
      Model.ITpAddress arTpAddress = getTpAddress(arFlexRayPhysicalChannel, tpAddress);
      if (null == arTpAddress)
      {
        return null;
      }

      Model.ITpAddress arTpAddressFunc = null;
      // The functional address is optional, but when one is given and cannot be resolved, no node
      // is created at all.
      if (null != tpAddressFunc)
      {
        arTpAddressFunc = getTpAddress(arFlexRayPhysicalChannel, tpAddressFunc.Value);
        if (null == arTpAddressFunc)
        {
          return null;
        }
      }

      // The node's second argument is always an empty string here.
      return arFlexRayPhysicalChannel.CreateFlexRayTpNode(shortName, "", arTpAddress, arTpAddressFunc);
    }
    #endregion
    #endregion
  }
}
