/*
 * Builds the FlexRay transport-protocol part of the AUTOSAR model from the Fibex input, cluster by
 * cluster. CreateFlexrayIsoTpConfigs makes three passes that must run in this order. The first
 * creates a TP config and a default connection control per FlexRay cluster and settles which
 * channels carry TP traffic. The second binds each ECU's FlexRay connector to a TP node, and the
 * third turns each diagnostic request PDU on a TP channel into TP connections. The private helpers
 * look up a TP address, node, ECU entry or PDU pool by its derived name or key and create it only
 * when absent, so repeated calls across passes share one object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Globalization;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
  /// <summary>
  /// Converts Fibex to AUTOSAR. 
  /// </summary>
  partial class FibexConverter30
  {
    /// <summary>
    /// Later passes find the TP config by the cluster's short name and the connection control by
    /// the name "TPCC", so they see only what the first pass created; a cluster whose config or
    /// control could not be created gets no nodes or connections. The IsTpChannel flags written in
    /// the first pass filter the channels in both later passes, where a flag still null counts as a
    /// TP channel. Missing objects along the way are skipped without notice, except for the
    /// response-matching warnings.
    /// </summary>
    public void CreateFlexrayIsoTpConfigs(GenTool_CsAsrSystemDesc.FibexModel.SystemManager fxSystemManager, GenTool_CsAsrSystemDesc.Model40.SystemManager arSystemManager)
    {
      // Pass one: one TP config per FlexRay cluster that already has an AUTOSAR counterpart with
      // the same short name.
      foreach (GenTool_CsAsrSystemDesc.FibexModel.ICluster fxCluster in fxSystemManager.Clusters)
      {
        if (fxCluster.FlexRay)
        {
          // The lookup is by the Fibex short name; if no AUTOSAR cluster of that name exists, this
          // cluster gets no TP configuration in any pass.
          Model40.IFlexrayCluster arFlxCluster = arSystemManager.GetFlexrayCluster(fxCluster.ShortName);

          if (arFlxCluster != null)
          {
            // Create Config
            Model40.IFlexrayTpConfig arFlexrayTpConfig = arSystemManager.CreateFlexrayTpConfig(
              PACKAGE_TP,
              fxCluster.ShortName,
              ""
              , arFlxCluster);

            // The config is named after the cluster and its connection control is always named
            // "TPCC". The third pass finds both again by these names, so renaming either here
            // needs the same change there.
            if (arFlexrayTpConfig != null)
            {
              // create TP connection control with default values
              Model40.IFlexrayTpConnectionControl arFlexrayTpConnectionControl = arFlexrayTpConfig.CreateFlexrayTpConnectionControl(
                  "TPCC",//shortname
                  "", //path
                  Model40.TpAckType.AckWithRt, //TpAckType
                  2,//TpFlexRayBcMin
                  2,//TpFlexRayNcMin
                  4096,//TpFlexRayStMin
                  null,//TpMaxPacketSize
                  null,//TpPaddingActivation
                  1,//TpWft
                  2,//TpRetryLimit
                  null,//TpMaxReceiverThroughput
                  0.002,//TpFCTimeoutNormal
                  0,//TpFCTimeoutNormalStopped
                  0,//TpFCTimeoutStrict
                  1,//TpRCTimeoutAs
                  1,//TpRCTimeoutCs
                  1,//TpRCTimeoutBr
                  0.9);//TpRcTolerance
              // Channel flags are set only when the connection control was created, so a failure
              // there leaves this cluster's flags null, which the later passes treat as TP
              // channels.
              if (arFlexrayTpConnectionControl != null)
              {
                // Flag each channel of the cluster as TP or not, unless the Fibex data already
                // decided it.
                foreach (GenTool_CsAsrSystemDesc.FibexModel.IChannel fxChannel in fxCluster.Channels)
                {
                  // Only a cluster with exactly one variant is inspected; with zero or several
                  // variants the channel flags stay as read from Fibex, possibly null.
                  if (arFlxCluster.FlexrayClusterVariants.Count == 1)
                  {
                    Model40.IFlexrayPhysicalChannel arFlexrayPhysicalChannel = arFlxCluster.FlexrayClusterVariants[0].GetFlexrayPhysicalChannel(fxChannel.ShortName);

                    if (arFlexrayPhysicalChannel != null)
                    {
                      // A value already present in the Fibex channel wins; only an unknown (null)
                      // flag is derived from the AUTOSAR channel's PDUs through isTpChannel.
                      if (null == fxChannel.IsTpChannel)
                      {
                        fxChannel.IsTpChannel = isTpChannel(arFlexrayPhysicalChannel);
                      }
                    }
                  }
                }
              }

            }
          }
        }
      }

      // Create TP addess and AddConnection
      foreach (GenTool_CsAsrSystemDesc.FibexModel.IECU fxEcu in fxSystemManager.ECUs)
      {
        // Pass two: connect each ECU's FlexRay connectors to TP nodes. Only ECUs whose Master is
        // null are processed.
        if (fxEcu.Master == null)
        {
          Model40.IEcuInstance arEcuIstance = arSystemManager.GetEcuInstance(fxEcu.ShortName);

          if (arEcuIstance != null)
          {
            foreach (GenTool_CsAsrSystemDesc.FibexModel.IConnector fxConnector in fxEcu.Connectors)
            {
              // Connectors without a channel are skipped.
              GenTool_CsAsrSystemDesc.FibexModel.IChannel fxChannel = fxConnector.Channel;
              if (fxChannel != null)
              {
                // The double negation with ?? is true when IsTpChannel is true or null, and false
                // only when it is false. For null, !null is null, ?? turns it into false, and the
                // outer ! makes it true.
                if (!(!fxChannel.IsTpChannel ?? false)) //is TP channel is not false
                {
                  // Continue with fxChannel.IsTpChannel == null
                  // Same as below
                  // If isoTP-channel not given, then create target by default
                  List<GenTool_CsAsrSystemDesc.FibexModel.ICluster> fxClusters = fxSystemManager.GetClusters(fxChannel);
                  // The channel must belong to exactly one cluster; if it appears in none or in
                  // several, the connector is skipped because no single TP config can be chosen.
                  if ((fxClusters.Count != 0) && (fxClusters.Count == 1))
                  {
                    FibexModel.ICluster fxCluster = fxClusters[0];
                    if(fxCluster.FlexRay)
                    {
                      // The connector is found by a composed name: for cluster "C1" and channel
                      // "A" the name is "CN_C1_oA". The lookup finds the connector only when it
                      // carries exactly that name.
                      string tpaddressName = "CN_" +fxCluster.ShortName +"_o"+ fxChannel.ShortName;
                      Model40.IFlexrayCommunicationConnector arFlexrayCommunicationConnector = arEcuIstance.GetFlexrayCommunicationConnector(tpaddressName);
                      // A connector that is missing or has no TpAddress is left out of the TP
                      // configuration.
                      if (arFlexrayCommunicationConnector != null)
                      {
                        // CommunicationConnector TP AddressName is channelname address
                        if (arFlexrayCommunicationConnector.TpAddress != null)
                        {
                          // The TP config is found by the cluster's short name, so only clusters
                          // configured in pass one are served here.
                          Model40.IFlexrayTpConfig arFlexrayTpConfig = arSystemManager.GetFlexrayTpConfig(fxCluster.ShortName);

                          if (arFlexrayTpConfig != null)
                          {
                            // The ECU is registered with the config before any node exists, so it
                            // stays listed there even if node creation fails.
                            arFlexrayTpConfig.RegisterEcu(arEcuIstance);
                            // connection connector to tpNode
                            Model40.IFlexrayTpNode arFlexrayTpNode = getFlexrayTpNode(arFlexrayTpConfig, arFlexrayCommunicationConnector.TpAddress.Value);
                            // The node comes from the connector's TP address, so all connectors
                            // sharing an address end up on one node named from it, e.g. TN_0x0010
                            // for address 0x10.
                            if (arFlexrayTpNode != null)
                            {
                              arFlexrayTpNode.AddConnector(arFlexrayCommunicationConnector);
                              arFlexrayTpNode.RegisterEcu(arEcuIstance);
                              // Every ECU bound to a node also gets one FlexrayTpEcu entry,
                              // created with the default separation time and padding on first use
                              // and reused afterwards.
                              Model40.IFlexrayTpEcu arFlexrayTpEcu = getFlexrayTpEcu(arFlexrayTpConfig, arEcuIstance);
                              if (arFlexrayTpEcu != null)
                              {
                                arFlexrayTpEcu.RegisterEcu(arEcuIstance);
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

      // Now Create TP connection
      foreach (GenTool_CsAsrSystemDesc.FibexModel.ICluster fxCluster in fxSystemManager.Clusters)
      {
        // Pass three: build TP connections from the diagnostic PDUs triggered on each TP channel.
        if (fxCluster.FlexRay)
        {
          Model40.IFlexrayCluster arFlxCluster = arSystemManager.GetFlexrayCluster(fxCluster.ShortName);

          if (arFlxCluster != null)
          {
            Model40.IFlexrayTpConfig arFlexrayTpConfig =
                arSystemManager.GetFlexrayTpConfig(fxCluster.ShortName);
            if (arFlexrayTpConfig != null)
            {
              // The config and the "TPCC" control both come from pass one; if either is missing,
              // the cluster gets no connections.
              Model40.IFlexrayTpConnectionControl arFlexrayTpConnectionControl =
                arFlexrayTpConfig.GetFlexrayTpConnectionControl("TPCC");
              if (arFlexrayTpConnectionControl != null)
              {
                foreach (GenTool_CsAsrSystemDesc.FibexModel.IChannel fxChannel in fxCluster.Channels)
                {
                  // Same filter as in pass two: channels whose flag is true or still null are
                  // handled, and only an explicit false skips them.
                  if (!(!fxChannel.IsTpChannel ?? false)) //is TP channel is not false
                  {
                    // Continue with fxChannel.IsTpChannel == null
                    // Same as above
                    // If isoTP-channel not given, then create target by default
                    if (arFlxCluster.FlexrayClusterVariants.Count == 1)
                    {
                      // As in pass one, the channel lookup needs exactly one cluster variant;
                      // clusters with several variants produce no connections.
                      Model40.IFlexrayPhysicalChannel arFlexrayPhysicalChannel = arFlxCluster.FlexrayClusterVariants[0].GetFlexrayPhysicalChannel(fxChannel.ShortName);

                      if (arFlexrayPhysicalChannel != null)
                      {
                        // create T PConnection
                        foreach (Model40.IPduTriggering pduTriggering in arFlexrayPhysicalChannel.PduTriggerings)
                        {
                          // Only diagnostic request PDUs with a transmit N-PDU start a connection;
                          // response PDUs are reached only through getResponseDcmIPdu in the
                          // physical branch.
                          if ((pduTriggering.IPdu != null) && (pduTriggering.IPdu is Model40.IDcmIPdu))
                          {
                            Model40.IDcmIPdu arDcmIPdu = (Model40.IDcmIPdu)pduTriggering.IPdu;
                            if (arDcmIPdu.PduType == Model40.DiagPduType.DiagRequest)
                            {
                              Model40.INPdu TransmitTargetArNPdu = arDcmIPdu.TransmitPdu;
                              if (TransmitTargetArNPdu != null)
                              {
                                // Functional multicast requests: one source node sends to a shared
                                // target address, and every receiver whose functional address
                                // equals that target joins the connections.
                                if (arDcmIPdu.CommunicationType == Model40.TpCommunicationType.Functional)
                                {
                                  if (arDcmIPdu.MulticastAddressing)
                                  {
                                    if (arDcmIPdu.SourceTpAddress != null)
                                    {
                                      if (arDcmIPdu.TargetTpAddress != null)
                                      {
                                        // The source gets a full node, while the target only needs
                                        // a TP address, because several receiver nodes share the
                                        // functional target.
                                        Model40.IFlexrayTpNode arSourceTpNode = getFlexrayTpNode(arFlexrayTpConfig, arDcmIPdu.SourceTpAddress.Value);
                                        if (arSourceTpNode != null)
                                        {
                                          Model40.ITpAddress arTargetTpAddress = getTpAddress(arFlexrayTpConfig, arDcmIPdu.TargetTpAddress.Value);
                                          if (arTargetTpAddress != null)
                                          {
                                            // The pool is looked up or created by the transmit
                                            // N-PDU's name, so a later request using the same
                                            // N-PDU reuses it.
                                            Model40.IFlexrayTpPduPool arTransmitFlexrayTpPduPool = getFlexrayTpPduPool(arFlexrayTpConfig, TransmitTargetArNPdu);
                                            if (arTransmitFlexrayTpPduPool != null)
                                            {
                                              // Two connections are made for the same request, and
                                              // they differ in where the transmit pool is passed:
                                              // the first gets it in the last argument, the second
                                              // in the fifth argument with the last one null.
                                              // Receivers and ECUs are then added to both.
                                              Model40.IFlexrayTpConnection Phys =
                                                arFlexrayTpConfig.CreateFlexrayTpConnection(
                                                  false,
                                                  arDcmIPdu,
                                                  arTargetTpAddress,
                                                  null,
                                                  null,
                                                  arFlexrayTpConnectionControl,
                                                  arSourceTpNode,
                                                  arTransmitFlexrayTpPduPool);
                                              // The second connection is attempted only when the
                                              // first was created; otherwise the request leaves no
                                              // connection.
                                              if (Phys != null)
                                              {
                                                Model40.IFlexrayTpConnection Fun =
                                                  arFlexrayTpConfig.CreateFlexrayTpConnection(
                                                    false,
                                                    arDcmIPdu,
                                                    arTargetTpAddress,
                                                    null,
                                                    arTransmitFlexrayTpPduPool,
                                                    arFlexrayTpConnectionControl,
                                                    arSourceTpNode,
                                                    null);
                                                if (Fun != null)
                                                {
                                                  // Receivers are the request's Rx connectors that lie
                                                  // on this physical channel and whose functional
                                                  // address equals the request's target address. Each
                                                  // one is attached through the node for its own
                                                  // physical address, e.g. a connector with TP address
                                                  // 0x30 and functional address 0x10 joins a request
                                                  // targeting 0x10 via node TN_0x0030.
                                                  foreach (Model40.ICommunicationConnector rxCommunicationConnector in arDcmIPdu.RxCommunicationConnectors)
                                                  {
                                                    if (arFlexrayPhysicalChannel.GetCommunicationConnectorRefConditional(rxCommunicationConnector) != null)
                                                    {
                                                      if (rxCommunicationConnector.TpAddress != null)
                                                      {
                                                        if (rxCommunicationConnector.FunctionalTpAddress != null)
                                                        {
                                                          if (rxCommunicationConnector.FunctionalTpAddress.Value == arDcmIPdu.TargetTpAddress.Value)
                                                          {
                                                            // getFlexrayTpNode creates the node if the
                                                            // receiver's address has none yet, so receivers that
                                                            // pass two did not bind still get a node.
                                                            Model40.IFlexrayTpNode arTargetTpNode = getFlexrayTpNode(arFlexrayTpConfig, rxCommunicationConnector.TpAddress.Value);
                                                            if (arTargetTpNode != null)
                                                            {
                                                              Phys.AddReceiver(arTargetTpNode);
                                                              Fun.AddReceiver(arTargetTpNode);
                                                              // The containment check keeps a connector reached by
                                                              // several requests from being added to the node
                                                              // twice.
                                                              if (!arTargetTpNode.ContainsConnector(rxCommunicationConnector))
                                                              {
                                                                arTargetTpNode.AddConnector(rxCommunicationConnector);
                                                              }
                                                              // The receiving ECU is registered on both nodes and
                                                              // on the second connection, while the sending ECUs
                                                              // from the loop below go on both nodes and on the
                                                              // first connection.
                                                              arSourceTpNode.RegisterEcu(rxCommunicationConnector.Parent);
                                                              arTargetTpNode.RegisterEcu(rxCommunicationConnector.Parent);
                                                              Fun.RegisterEcu(rxCommunicationConnector.Parent);
                                                              // The Tx connectors are walked again for each
                                                              // matching receiver; the containment check keeps
                                                              // each of them on the source node only once.
                                                              foreach (Model40.ICommunicationConnector txCommunicationConnector in arDcmIPdu.TxCommunicationConnectors)
                                                              {
                                                                if (arFlexrayPhysicalChannel.GetCommunicationConnectorRefConditional(txCommunicationConnector) != null)
                                                                {
                                                                  if (!arSourceTpNode.ContainsConnector(txCommunicationConnector))
                                                                  {
                                                                    arSourceTpNode.AddConnector(txCommunicationConnector);
                                                                  }
                                                                  arSourceTpNode.RegisterEcu(txCommunicationConnector.Parent);
                                                                  arTargetTpNode.RegisterEcu(txCommunicationConnector.Parent);
                                                                  Phys.RegisterEcu(txCommunicationConnector.Parent);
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

                                // Physical point-to-point requests need both addresses and resolve
                                // both to nodes. This block is separate from the functional one
                                // above, and a PDU can match only one of the two because their
                                // communication types differ.
                                if (arDcmIPdu.CommunicationType == Model40.TpCommunicationType.Physical &&
                                  arDcmIPdu.MulticastAddressing == false)
                                {
                                  if (arDcmIPdu.SourceTpAddress != null)
                                  {
                                    if (arDcmIPdu.TargetTpAddress != null)
                                    {
                                      Model40.IFlexrayTpNode arSourceTpNode = getFlexrayTpNode(arFlexrayTpConfig, arDcmIPdu.SourceTpAddress.Value);
                                      if (arSourceTpNode != null)
                                      {
                                        Model40.IFlexrayTpNode arTargetTpNode = getFlexrayTpNode(arFlexrayTpConfig, arDcmIPdu.TargetTpAddress.Value);
                                        if (arTargetTpNode != null)
                                        {
                                          Model40.ICommunicationConnector txArCcn = null;

                                          // A request with more than one Tx connector, or further
                                          // down more than one Rx connector, is skipped without
                                          // notice. Zero connectors is allowed and simply binds
                                          // nothing.
                                          if (arDcmIPdu.TxCommunicationConnectors.Count <= 1)
                                          {
                                            if (arDcmIPdu.TxCommunicationConnectors.Count == 1)
                                            {
                                              txArCcn = arDcmIPdu.TxCommunicationConnectors[0];
                                              if (arFlexrayPhysicalChannel.GetCommunicationConnectorRefConditional(txArCcn) == null)
                                              {
                                                // This continue ends work on the current PDU
                                                // triggering and moves to the next one, so a Tx
                                                // connector on another channel drops the whole
                                                // request; nodes already created above stay in the
                                                // config.
                                                continue;
                                              }
                                              if(!arSourceTpNode.ContainsConnector(txArCcn))
                                              {
                                                arSourceTpNode.AddConnector(txArCcn);
                                              }
                                              arSourceTpNode.RegisterEcu(txArCcn.Parent);
                                              arTargetTpNode.RegisterEcu(txArCcn.Parent);
                                            }

                                            Model40.ICommunicationConnector rxArCcn = null;

                                            if (arDcmIPdu.RxCommunicationConnectors.Count <= 1)
                                            {
                                              if (arDcmIPdu.RxCommunicationConnectors.Count == 1)
                                              {
                                                rxArCcn = arDcmIPdu.RxCommunicationConnectors[0];
                                                if (arFlexrayPhysicalChannel.GetCommunicationConnectorRefConditional(rxArCcn) == null)
                                                {
                                                  // The same holds for the Rx connector: if it is off
                                                  // this channel, has no TP address, or has an address
                                                  // other than the request's target, the request
                                                  // produces no connection. Nodes and Tx bindings made
                                                  // above stay in place.
                                                  continue;
                                                }
                                                if (rxArCcn.TpAddress == null)
                                                {
                                                  continue;
                                                }
                                                if (rxArCcn.TpAddress.Value != arDcmIPdu.TargetTpAddress.Value)
                                                {
                                                  continue;
                                                }
                                                if(!arTargetTpNode.ContainsConnector(rxArCcn))
                                                {
                                                  arTargetTpNode.AddConnector(rxArCcn);
                                                }
                                                arSourceTpNode.RegisterEcu(rxArCcn.Parent);
                                                arTargetTpNode.RegisterEcu(rxArCcn.Parent);
                                              }

                                              // find corresponding diag response
                                              List<Model40.IDcmIPdu> arDcmIPdus = getResponseDcmIPdu(arDcmIPdu, arFlexrayPhysicalChannel);
                                              // getResponseDcmIPdu returns null when the request
                                              // name cannot be parsed and an empty list when
                                              // nothing matches; both cases give the same warning.
                                              // Connections are built only when exactly one
                                              // response matches.
                                              if (arDcmIPdus == null || arDcmIPdus.Count == 0)
                                              {
                                                VConsole.WriteWarning("Fibex diagnostic request frame {0} has no response frame", arDcmIPdu.ShortName);
                                                VConsole.AppndWarning("Cannot create FlexRay TP connection");
                                              }
                                              else if (arDcmIPdus.Count > 1)
                                              {
                                                // Several candidates are ambiguous, so no connection
                                                // is made rather than picking one.
                                                VConsole.WriteWarning("Fibex diagnostic request frame {0} has {1:D} possible response frame", arDcmIPdu.ShortName, arDcmIPdus.Count);
                                                VConsole.AppndWarning("Cannot create FlexRay TP connection");
                                              }
                                              else
                                              {
                                                Model40.IDcmIPdu arResponseDcmIPdu = arDcmIPdus[0];
                                                // A response without its own transmit N-PDU yields
                                                // no connection and no warning.
                                                Model40.INPdu arResponseNPdu = arResponseDcmIPdu.TransmitPdu;
                                                if (arResponseNPdu != null)
                                                {
                                                  // find pool for request frame
                                                  Model40.IFlexrayTpPduPool arRequestFlexrayTpPduPool =
                                                    getFlexrayTpPduPool(arFlexrayTpConfig, TransmitTargetArNPdu);
                                                  // The request pool is looked up by the same N-PDU
                                                  // name as in the functional branch, so both branches
                                                  // share one pool per N-PDU.
                                                  if (arRequestFlexrayTpPduPool != null)
                                                  {
                                                    // find pool for response frame
                                                    Model40.IFlexrayTpPduPool arResponseFlexrayTpPduPool =
                                                      getFlexrayTpPduPool(arFlexrayTpConfig, arResponseNPdu);
                                                    if (arResponseFlexrayTpPduPool != null)
                                                    {
                                                      // The request and response connections share the
                                                      // request PDU, the response PDU, the control and the
                                                      // source node. They differ only in that the two
                                                      // pools swap between the fifth and last arguments,
                                                      // and both get the target node as receiver.
                                                      Model40.IFlexrayTpConnection arReqPhysFlexrayTpConnection =
                                                        arFlexrayTpConfig.CreateFlexrayTpConnection(
                                                          false,
                                                          arDcmIPdu,
                                                          null,
                                                          arResponseDcmIPdu,
                                                          arResponseFlexrayTpPduPool,
                                                          arFlexrayTpConnectionControl,
                                                          arSourceTpNode,
                                                          arRequestFlexrayTpPduPool);
                                                      if (arReqPhysFlexrayTpConnection != null)
                                                      {
                                                        arReqPhysFlexrayTpConnection.AddReceiver(arTargetTpNode);
                                                        // txArCcn is null when the request had no Tx
                                                        // connector, and then no ECU is registered on this
                                                        // connection; the same holds for rxArCcn below.
                                                        if (txArCcn != null)
                                                        {
                                                          arReqPhysFlexrayTpConnection.RegisterEcu(txArCcn.Parent);
                                                        }

                                                        Model40.IFlexrayTpConnection arRespPhysFlexrayTpConnection =
                                                          arFlexrayTpConfig.CreateFlexrayTpConnection(
                                                            false,
                                                            arDcmIPdu,
                                                            null,
                                                            arResponseDcmIPdu,
                                                            arRequestFlexrayTpPduPool,
                                                            arFlexrayTpConnectionControl,
                                                            arSourceTpNode,
                                                            arResponseFlexrayTpPduPool);
                                                        if (arRespPhysFlexrayTpConnection != null)
                                                        {
                                                          arRespPhysFlexrayTpConnection.AddReceiver(arTargetTpNode);
                                                          if (rxArCcn != null)
                                                          {
                                                            arRespPhysFlexrayTpConnection.RegisterEcu(rxArCcn.Parent);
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
            }
          }
        }
      }
    }


    /// <summary>
    /// Returns the physical response PDUs on the channel that answer the given request. A candidate
    /// must be a DiagResponse of Physical type whose target address equals the request's source and
    /// whose source equals the request's target. The number in its name must also equal the
    /// request's number plus 36.
    /// </summary>
    private List<Model40.IDcmIPdu> getResponseDcmIPdu(Model40.IDcmIPdu arReqDcmIPdu, Model40.IFlexrayPhysicalChannel arFlexrayPhysicalChannel)
    {
      // find corresponding diag response
      string name = arReqDcmIPdu.ShortName;
      // Names of 14 characters or fewer cannot hold the number field; null is returned, which the
      // caller handles like no match.
      if (name.Length <= 14)
      {
        return null;
      }
      long reqMsgNr;
      // The field is the four characters starting 13 from the end, read as hex. For a 20-character
      // name these are characters 7 to 10; if they read 0100 the number is 256, and a response
      // must read 0124, which is 292 = 256 + 36.
      if (!long.TryParse(name.Substring(name.Length - 13, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out reqMsgNr))
      {
        return null;
      }
      // All matches are collected rather than the first, so the caller can tell how many there
      // are.
      List<Model40.IDcmIPdu> arDcmIPdus = new List<Model40.IDcmIPdu>();
      foreach (Model40.IPduTriggering pduTriggering in arFlexrayPhysicalChannel.PduTriggerings)
      {
        if ((pduTriggering.IPdu != null) && (pduTriggering.IPdu is Model40.IDcmIPdu))
        {

          Model40.IDcmIPdu arDcmIPdu2 = (Model40.IDcmIPdu)pduTriggering.IPdu;
          // The address checks come before name parsing; response names that fail the length or
          // hex check are skipped without any warning.
          if (arDcmIPdu2.PduType == Model40.DiagPduType.DiagResponse &&
           arDcmIPdu2.CommunicationType == Model40.TpCommunicationType.Physical &&
           arDcmIPdu2.TargetTpAddress == arReqDcmIPdu.SourceTpAddress &&
           arDcmIPdu2.SourceTpAddress == arReqDcmIPdu.TargetTpAddress)
          {
            string name2 = arDcmIPdu2.ShortName;
            if (name2.Length > 14)
            {
              long respMsgNr;
              if (long.TryParse(name2.Substring(name2.Length - 13, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out respMsgNr))
              {
                if (respMsgNr == (reqMsgNr + 36))
                {
                  arDcmIPdus.Add(arDcmIPdu2);
                }
              }
            }
          }
        }
      }
      // The list is empty when nothing matched.
      return arDcmIPdus;
    }

    /// <summary>
    /// Returns the TP address for a value, creating it once and reusing it afterwards. The name is
    /// "TA_0x" plus at least four upper-case hex digits: 0x1A gives TA_0x001A, and a value above
    /// 0xFFFF keeps all its digits. Because lookup is by name, an address already created under the
    /// same name is reused.
    /// </summary>
    private Model40.ITpAddress getTpAddress(Model40.ITpConfig arTpConfig, long tpAddress)
    {
      string tpName = "TA_0x" + tpAddress.ToString("X4");

      Model40.ITpAddress arTpAddress = arTpConfig.GetTpAddress(tpName);
      if (arTpAddress != null)
      {
        return arTpAddress;
      }
      return arTpConfig.CreateTpAddress(
          tpName,
          "",
          tpAddress);
    }

    /// <summary>
    /// Returns the TP node for an address, named "TN_0x" with the same hex digits as its address,
    /// e.g. TN_0x001A bound to TA_0x001A. An existing node is returned without checking its
    /// address. A new node first gets or creates its address, and is not created when that fails.
    /// </summary>
    private Model40.IFlexrayTpNode getFlexrayTpNode(Model40.IFlexrayTpConfig arFlexrayTpConfig, long tpAddress)
    {
      string tpNodeName = "TN_0x" + tpAddress.ToString("X4");

      Model40.IFlexrayTpNode arFlexrayTpNode = arFlexrayTpConfig.GetFlexrayTpNode(tpNodeName);
      if (arFlexrayTpNode != null)
      {
        return arFlexrayTpNode;
      }

      Model40.ITpAddress arTpAddress = getTpAddress(arFlexrayTpConfig, tpAddress);
      if (arTpAddress == null)
      {
        return null;
      }
      return arFlexrayTpConfig.CreateFlexrayTpNode(
          tpNodeName,
          "",
          arTpAddress);
    }

    /// <summary>
    /// There is one TP ECU entry per ECU instance, found by the instance itself rather than by a
    /// name; a new entry gets a separation time of 0.005 and padding turned on.
    /// </summary>
    private Model40.IFlexrayTpEcu getFlexrayTpEcu(Model40.IFlexrayTpConfig arFlexrayTpConfig, Model40.IEcuInstance arEcuInstance)
    {
      Model40.IFlexrayTpEcu arFlexrayTpEcu = arFlexrayTpConfig.GetFlexrayTpEcu(arEcuInstance);
      if (arFlexrayTpEcu != null)
      {
        return arFlexrayTpEcu;
      }

      return arFlexrayTpConfig.CreateFlexrayTpEcu(
          0.005, //StMin
          arEcuInstance,
          true);//usePadding
    }

    /// <summary>
    /// Pools are keyed by the N-PDU's short name. A new pool receives this N-PDU, while an existing
    /// pool is returned as it is, without adding the N-PDU again.
    /// </summary>
    private Model40.IFlexrayTpPduPool getFlexrayTpPduPool(Model40.IFlexrayTpConfig arFlexrayTpConfig, Model40.INPdu arNPdu)
    {
      Model40.IFlexrayTpPduPool arFlexrayTpPduPool = arFlexrayTpConfig.GetFlexrayTpPduPool(arNPdu.ShortName);
      if (arFlexrayTpPduPool != null)
      {
        return arFlexrayTpPduPool;
      }
      arFlexrayTpPduPool = arFlexrayTpConfig.CreateFlexrayTpPduPool(arNPdu.ShortName, "");
      if (arFlexrayTpPduPool == null)
      {
        return null;
      }
      arFlexrayTpPduPool.AddNPdu(arNPdu);
      return arFlexrayTpPduPool;
    }

    /// <summary>
    /// A channel counts as TP when any PDU triggered on it is a diagnostic PDU of Functional or
    /// Physical type, and the first such PDU ends the search. Pass one calls this only for channels
    /// whose Fibex flag is null.
    /// </summary>
    private Boolean isTpChannel(Model40.IPhysicalChannel arPhysicalChannel)
    {

      foreach (Model40.IPduTriggering pduTriggering in arPhysicalChannel.PduTriggerings)
      {
        if ((pduTriggering.IPdu != null) && (pduTriggering.IPdu is Model40.IDcmIPdu))
        {
          Model40.IDcmIPdu arDcmIPdu = (Model40.IDcmIPdu)pduTriggering.IPdu;
          if (arDcmIPdu.CommunicationType == Model40.TpCommunicationType.Functional ||
              arDcmIPdu.CommunicationType == Model40.TpCommunicationType.Physical)
          {
            return true;
          }
        }
      }
      // The result is also false for a channel with no PDU triggerings.
      return false;
    }

  }
}
