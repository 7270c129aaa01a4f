/*
 * Builds the AUTOSAR 4.0 network-management and gateway parts of a system from a FIBEX model, plus
 * helpers for signal triggerings and Ethernet network endpoints. CreateNmConfig works on one
 * NmConfig in three passes. First it turns each CAN or FlexRay cluster that has an NM channel into
 * an NM cluster, joined to one shared coupling per bus type. Then it creates NM ECUs and nodes for
 * each master-ECU connector that sends or receives NM PDUs, and finally it marks passive nodes and
 * adds coordinators. The first pass writes IsNmChannel back into the FIBEX channels and the second
 * pass reads it, so the order matters. Clusters, ECU instances, controllers and NM PDUs must
 * already exist in the AUTOSAR model; anything without a counterpart is skipped.
 */
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.Logging;
using GenTool_CsAsrSystemDesc.Model40;
using PduType = GenTool_CsAsrSystemDesc.FibexModel.PduType;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
   partial class FibexConverter30
   {
      /// <summary>
      /// Creates one signal triggering on the physical channel per mapping, named ST_&lt;mapping
      /// short name&gt;_o&lt;ipName&gt;, and references it from the PDU triggering; e.g. mapping
      /// Speed with ipName Pdu1 gives ST_Speed_oPdu1. A mapping that has an ISignal uses it even if
      /// it also has an ISignalGroup. A mapping with neither is skipped, and when creation returns
      /// null no reference is added.
      /// </summary>
      private void createISignalTriggerings(string ipName, IEnumerable<IISignalToIPduMapping> arISignalToIPduMappings,
         IPhysicalChannel arPhysicalChannel, IPduTriggering arPduTriggering)
      {
         foreach (IISignalToIPduMapping arISignalToIPduMapping in arISignalToIPduMappings)
         {
            string name = "ST_" + arISignalToIPduMapping.ShortName + "_o" + ipName;
            IISignalTriggering arISignalTriggering = null;
            if (arISignalToIPduMapping.ISignal != null)
               arISignalTriggering = arPhysicalChannel.CreateISignalTriggering(name, "", arISignalToIPduMapping.ISignal);
            else if (arISignalToIPduMapping.ISignalGroup != null)
               arISignalTriggering = arPhysicalChannel.CreateISignalTriggering(name, "", arISignalToIPduMapping.ISignalGroup);
            else
               continue;
            if (arISignalTriggering != null)
            {
               IISignalTriggeringRefConditional element = arPduTriggering.CreateISignalTriggeringRefConditional(arISignalTriggering);
            }
         }
      }

      /// <summary>
      /// Returns null; because the method is virtual, a derived converter can override it and
      /// supply a value for each FIBEX frame type.
      /// </summary>
      protected virtual bool? getAllowDynamicLSduLength(FibexModel.FrameType fxFrameType)
      {
         return null;
      }

      /// <summary>
      /// Finds or creates the endpoint whose name comes from the first non-empty of the IPv4
      /// address, the IPv6 address and the ECU short name, with the address forms passed through
      /// makeValidNetworkElementName with an IPV4_ or IPV6_ prefix. An endpoint already found by
      /// that name is returned unchanged, without copying addresses again, so FIBEX endpoints that
      /// give the same name share one AUTOSAR endpoint. Returns null only when creation fails.
      /// </summary>
      private INetworkEndpoint getNetworkEndpoint(IEthernetPhysicalChannel arEthernetPhysicalChannel, GenTool_CsAsrSystemDesc.FibexModel.IECU fxECU,
         GenTool_CsAsrSystemDesc.FibexModel.INetworkEndpoint fxNetworkEndpoint)
      {
         string name = fxNetworkEndpoint.IpAddress != "" ? makeValidNetworkElementName("IPV4_" + fxNetworkEndpoint.IpAddress)
            : fxNetworkEndpoint.Ipv6Address != "" ? makeValidNetworkElementName("IPV6_" + fxNetworkEndpoint.Ipv6Address)
            : fxECU.ShortName;
         INetworkEndpoint arNetworkEndpoint = arEthernetPhysicalChannel.GetNetworkEndpoint(name);
         if (arNetworkEndpoint != null)
            return arNetworkEndpoint;
         arNetworkEndpoint = arEthernetPhysicalChannel.CreateNetworkEndpoint(name, "");
         if (arNetworkEndpoint == null)
            return null;
         arNetworkEndpoint.Ipv4Address = fxNetworkEndpoint.IpAddress;
         // Each of the four FIBEX IPv4 source kinds maps to the AUTOSAR value of the same name;
         // any other value leaves the source null.
         arNetworkEndpoint.Ipv4AddressSource =
            fxNetworkEndpoint.Ipv4AddressSource == FibexModel.Ipv4AddressSourceType.Dhcpv4 ? Model40.Ipv4AddressSource.Dhcpv4
            : fxNetworkEndpoint.Ipv4AddressSource == FibexModel.Ipv4AddressSourceType.AutoIp ? Model40.Ipv4AddressSource.AutoIp
            : fxNetworkEndpoint.Ipv4AddressSource == FibexModel.Ipv4AddressSourceType.Fixed ? Model40.Ipv4AddressSource.Fixed
            : fxNetworkEndpoint.Ipv4AddressSource == FibexModel.Ipv4AddressSourceType.AutoIpDhcpv4 ? Model40.Ipv4AddressSource.AutoIpDhcpv4
            : (Model40.Ipv4AddressSource?)null;
         arNetworkEndpoint.NetworkMask = fxNetworkEndpoint.Networkmask;
         arNetworkEndpoint.IpAddressPrefixLength = fxNetworkEndpoint.IpAddressPrefixLength;
         arNetworkEndpoint.Ipv6Address = fxNetworkEndpoint.Ipv6Address;
         // Same mapping for IPv6: values other than the four listed leave the source null.
         arNetworkEndpoint.Ipv6AddressSource =
            fxNetworkEndpoint.Ipv6AddressSource == FibexModel.Ipv6AddressSourceType.Dhcpv6 ? Model40.Ipv6AddressSource.Dhcpv6
            : fxNetworkEndpoint.Ipv6AddressSource == FibexModel.Ipv6AddressSourceType.LinkLocal ? Model40.Ipv6AddressSource.LinkLocal
            : fxNetworkEndpoint.Ipv6AddressSource == FibexModel.Ipv6AddressSourceType.Fixed ? Model40.Ipv6AddressSource.Fixed
            : fxNetworkEndpoint.Ipv6AddressSource == FibexModel.Ipv6AddressSourceType.RouterAdvertisement ? Model40.Ipv6AddressSource.RouterAdvertisement
            : (Model40.Ipv6AddressSource?)null;
         return arNetworkEndpoint;
      }

      //------------------------------------------------------------------------------
      // CreateGateways
      //------------------------------------------------------------------------------
      public void CreateGateways(GenTool_CsAsrSystemDesc.FibexModel.SystemManager fxSystemManager,
         GenTool_CsAsrSystemDesc.Model40.SystemManager arSystemManager)
      {
         // A gateway already in the AUTOSAR model under the same short name is skipped, so the
         // method can run again without duplicates. Gateways without a FIBEX ECU, or whose ECU has
         // no AUTOSAR instance of that name, are dropped without a message.
         foreach (GenTool_CsAsrSystemDesc.FibexModel.IGateway fxGateway in fxSystemManager.Gateways)
         {
            if (arSystemManager.GetGateway(fxGateway.ShortName) != null)
               continue;
            GenTool_CsAsrSystemDesc.FibexModel.IECU fxECU = fxGateway.ECU;
            if (fxECU == null)
               continue;
            IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(fxECU.ShortName);
            if (arEcuInstance == null)
               continue;
            IGateway arGateway = arSystemManager.CreateGateway(PACKAGE_GATEWAY, fxGateway.ShortName, "", arEcuInstance);
            if (arGateway == null)
               continue;
            // Long name, description and ECU registration happen only after creation succeeded;
            // the ECU instance is given both to CreateGateway and to RegisterEcu.
            copyLongNameAndDesc(fxGateway, arGateway);
            arGateway.RegisterEcu(arEcuInstance);
         }
      }

      //------------------------------------------------------------------------------
      // CreateNmConfig
      //------------------------------------------------------------------------------
      public void CreateNmConfig(GenTool_CsAsrSystemDesc.FibexModel.SystemManager fxSystemManager,
         GenTool_CsAsrSystemDesc.DbExtension.ISystemManager xtSystemManager, GenTool_CsAsrSystemDesc.Model40.SystemManager arSystemManager)
      {
         // The single NmConfig is looked up by its fixed name and created in PACKAGE_NM only when
         // absent; if creation fails, nothing else is done.
         INmConfig nmConfig = arSystemManager.GetNmConfig("NmConfig");
         if (nmConfig == null)
         {
            nmConfig = arSystemManager.CreateNmConfig(PACKAGE_NM, "NmConfig", "");
            if (nmConfig == null)
               return;
         }
         // The first existing CAN and FlexRay couplings are reused, so every NM cluster of one bus
         // type created here joins the same coupling. A new coupling is made only when the first
         // such cluster needs one.
         ICanNmClusterCoupling arCanNmClusterCoupling = nmConfig.CanNmClusterCouplings.Count > 0 ? nmConfig.CanNmClusterCouplings[0] : null;
         IFlexrayNmClusterCoupling arFlexrayNmClusterCoupling = nmConfig.FlexrayNmClusterCouplings.Count > 0 ? nmConfig.FlexrayNmClusterCouplings[0] : null;
         foreach (GenTool_CsAsrSystemDesc.FibexModel.ICluster fxCluster in fxSystemManager.Clusters)
         {
            if (fxCluster.CAN)
            {
               ICanCluster canCluster = arSystemManager.GetCanCluster(fxCluster.ShortName);
               if (canCluster == null)
                  continue;
               bool isNmCluster = false;
               foreach (GenTool_CsAsrSystemDesc.FibexModel.IChannel fxChannel in fxCluster.Channels)
               {
                  // Channels are checked only when the CAN cluster has exactly one variant; with
                  // none or several, isNmCluster stays false and no NM cluster is created.
                  if (canCluster.CanClusterVariants.Count == 1)
                  {
                     ICanPhysicalChannel canPhysicalChannel = canCluster.CanClusterVariants[0].GetCanPhysicalChannel(fxChannel.ShortName);
                     if (canPhysicalChannel != null)
                     {
                        // IsNmChannel is computed only when unset, and it is stored back into the
                        // FIBEX channel. A value already set in the model wins over checking the
                        // AUTOSAR channel, and the ECU pass below reads this stored value.
                        if (fxChannel.IsNmChannel == null)
                        {
                           fxChannel.IsNmChannel = isNmChannel(canPhysicalChannel);
                        }
                        if (fxChannel.IsNmChannel == true)
                           isNmCluster = true;
                     }
                  }
               }
               if (isNmCluster)
               {
                  ICanNmCluster arNmCluster = nmConfig.CreateCanNmCluster(fxCluster.ShortName, "", canCluster);
                  if (arNmCluster != null)
                  {
                     // The new cluster takes the next ID after the highest one NmConfig reports;
                     // e.g. a highest ID of 2 gives 3.
                     arNmCluster.NmChannelID = nmConfig.MaxNmChannelID + 1;
                     setNmUserData(arNmCluster);
                     if (arCanNmClusterCoupling == null)
                     {
                        arCanNmClusterCoupling = nmConfig.CreateCanNmClusterCoupling();
                        // If the coupling can't be created, this cluster stays uncoupled and the
                        // next CAN NM cluster tries to create a coupling again.
                        if (arCanNmClusterCoupling == null)
                           continue;
                     }
                     arCanNmClusterCoupling.AddCoupledCluster(arNmCluster);
                  }
               }
            }
            else if (fxCluster.FlexRay)
            {
               IFlexrayCluster flexrayCluster = arSystemManager.GetFlexrayCluster(fxCluster.ShortName);
               if (flexrayCluster == null)
                  continue;
               bool isNmCluster = false;
               foreach (GenTool_CsAsrSystemDesc.FibexModel.IChannel fxChannel in fxCluster.Channels)
               {
                  // As for CAN, channels are only checked when there is exactly one cluster
                  // variant.
                  if (flexrayCluster.FlexrayClusterVariants.Count == 1)
                  {
                     IFlexrayPhysicalChannel flexrayPhysicalChannel = flexrayCluster.FlexrayClusterVariants[0].GetFlexrayPhysicalChannel(fxChannel.ShortName);
                     if (flexrayPhysicalChannel != null)
                     {
                        if (fxChannel.IsNmChannel == null)
                        {
                           fxChannel.IsNmChannel = isNmChannel(flexrayPhysicalChannel);
                        }
                        if (fxChannel.IsNmChannel == true)
                           isNmCluster = true;
                     }
                  }
               }
               if (isNmCluster)
               {
                  IFlexrayNmCluster arNmCluster = nmConfig.CreateFlexrayNmCluster(fxCluster.ShortName, "", flexrayCluster);
                  if (arNmCluster != null)
                  {
                     arNmCluster.NmChannelID = nmConfig.MaxNmChannelID + 1;
                     setNmData(arNmCluster);
                     // NM data and voting cycles are derived only when the cluster cycle is set
                     // and nonzero, which also keeps the division below away from zero.
                     if (fxCluster.Cycle != null && fxCluster.Cycle != 0)
                     {
                        foreach (GenTool_CsAsrSystemDesc.FibexModel.IChannel fxChannel in fxCluster.Channels)
                        {
                           foreach (GenTool_CsAsrSystemDesc.FibexModel.IPduTriggering fxPduTriggering in fxChannel.PduTriggerings)
                           {
                              GenTool_CsAsrSystemDesc.FibexModel.IPdu fxPdu = fxPduTriggering.Pdu;
                              if (fxPdu != null)
                              {
                                 if (fxPdu.PduType != null)
                                 {
                                    // some influencing factors or even the Fibex file itself may determine the NM cycles
                                    // and the NM data cycle (GW_NM:FR:TimeBase) differently. Here, we can at least give
                                    // informations on NM pdus whose NM cycles do not match the NM data cycle.
                                    if (fxPdu.PduType == PduType.Nm)
                                    {
                                       double? seconds = null;
                                       // The shortest repeating time among the triggering's cyclic
                                       // timings is used. Timings that getSeconds can't convert
                                       // are ignored, and when none is left the PDU adds nothing.
                                       foreach (GenTool_CsAsrSystemDesc.FibexModel.ICyclicTiming fxCyclicTiming in fxPduTriggering.CyclicTimings)
                                       {
                                          double? s = getSeconds(fxCyclicTiming.RepeatingTimeRange.Value);
                                          if (s != null)
                                          {
                                             if (seconds == null || seconds > s)
                                                seconds = s;
                                          }
                                       }

                                       if (seconds != null)
                                       {
                                          // 1000000 * seconds gives microseconds, so with the
                                          // cluster cycle in microseconds a 0.1 s NM PDU on a 5000
                                          // µs cycle gives Math.Round(100000 / 5000) = 20 cycles.
                                          long nmCycles = (long)System.Math.Round((1000000 * seconds.Value) / fxCluster.Cycle.Value);
                                          // The first NM PDU found sets both the data and the
                                          // voting cycle. A later PDU with another count only
                                          // writes an error and changes nothing; e.g. a 0.2 s PDU
                                          // giving 40 against 20 is reported as a 200-ms PDU.
                                          if (arNmCluster.NmDataCycle == null)
                                          {
                                             arNmCluster.NmDataCycle = nmCycles;
                                             arNmCluster.NmVotingCycle = nmCycles;
                                          }
                                          else if (arNmCluster.NmDataCycle != nmCycles)
                                          {
                                             VConsole.WriteError("{0:D}-ms NM pdu {1} needs {2:D} cycles while FlexRay cluster {3} expects {4:D} NM data cycles",
                                                (long)System.Math.Round(1000 * seconds.Value), fxPdu.ShortName, nmCycles, fxCluster.ShortName, arNmCluster.NmDataCycle.Value);
                                          }
                                       }
                                    }
                                 }
                              }
                           }
                        }
                     }
                     if (arFlexrayNmClusterCoupling == null)
                     {
                        // A coupling created here takes its schedule variant and NM data from the
                        // FlexRay NM cluster that first needed it; later clusters are added
                        // without changing these.
                        arFlexrayNmClusterCoupling = nmConfig.CreateFlexrayNmClusterCoupling();
                        if (arFlexrayNmClusterCoupling == null)
                           continue;
                        arFlexrayNmClusterCoupling.NmScheduleVariant = getFlexrayNmScheduleVariant(fxCluster);
                        setNmData(arFlexrayNmClusterCoupling);
                     }
                     arFlexrayNmClusterCoupling.AddCoupledCluster(arNmCluster);

                     // If any PNC cluster in any extension PNC configuration names this FlexRay
                     // cluster, the control bit vector is turned on for both the NM cluster and
                     // the shared coupling. Once on, nothing here turns it off again.
                     foreach (GenTool_CsAsrSystemDesc.DbExtension.IPncConfiguration xtPncConfiguration in xtSystemManager.PncConfigurations)
                     {
                        foreach (GenTool_CsAsrSystemDesc.DbExtension.IPncCluster xtPncCluster in xtPncConfiguration.PncClusters)
                        {
                           if (xtPncCluster.FlexrayCluster != null && xtPncCluster.FlexrayCluster.ShortName == fxCluster.ShortName)
                           {
                              arNmCluster.NmControlBitVectorActive = true;
                              arFlexrayNmClusterCoupling.NmControlBitVectorEnabled = true;
                           }
                        }
                     }
                  }
               }
            }
         }

         // Create the NmEcus and their NmNodes and collect the NmNodes of each NmEcu.
         var e2NmNodes = new Dictionary<INmEcu, List<INmNode>>();
         // Only master ECUs with an AUTOSAR ECU instance are handled. NM ECUs and nodes are made
         // per connector, and the nodes are gathered per NM ECU for the coordinator pass below.
         foreach (GenTool_CsAsrSystemDesc.FibexModel.IECU fxEcu in fxSystemManager.ECUs)
         {
            if (fxEcu.Master != null)
               continue; // slaves shouldn't be considered

            IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(fxEcu.ShortName);
            if (arEcuInstance == null)
               continue;

            foreach (GenTool_CsAsrSystemDesc.FibexModel.IConnector fxConnector in fxEcu.Connectors)
            {
               GenTool_CsAsrSystemDesc.FibexModel.IChannel fxChannel = fxConnector.Channel;
               if (fxChannel == null)
                  continue;

               // Only channels marked false by the cluster pass are skipped; channels never
               // checked there (still null) go on and depend on the lookups below.
               if (fxChannel.IsNmChannel == false)
                  continue;

               List<INmPdu> rxArNmPdus = getNmPdus(fxConnector.InputPorts, arSystemManager);
               List<INmPdu> txArNmPdus = getNmPdus(fxConnector.OutputPorts, arSystemManager);
               // A connector with neither received nor sent NM PDUs is skipped before the ECU is
               // registered.
               if (rxArNmPdus.Count == 0 && txArNmPdus.Count == 0)
                  continue;

               // The ECU is registered with NmConfig as soon as it has NM PDUs, even when a later
               // check skips the connector.
               nmConfig.RegisterEcu(arEcuInstance);

               GenTool_CsAsrSystemDesc.FibexModel.IController fxController = fxConnector.Controller;
               if (fxController == null)
                  continue;

               List<GenTool_CsAsrSystemDesc.FibexModel.ICluster> fxClusters = fxSystemManager.GetClusters(fxChannel);
               if (fxClusters.Count == 0)
               {
                  VConsole.WriteError("ECU {0} is connected to a Fibex channel {1} without a cluster", fxEcu.ShortName, fxChannel.ShortName);
                  continue;
               }
               // A channel returned with several clusters is skipped without a message, unlike a
               // channel with no cluster.
               if (fxClusters.Count != 1)
                  continue;

               GenTool_CsAsrSystemDesc.FibexModel.ICluster fxCluster = fxClusters[0];

               INmEcu nmEcu = null;
               INmNode nmNode = null;

               if (fxCluster.CAN)
               {
                  // All CAN connectors of one ECU give the same name from makeValidCanNmEcuName,
                  // so they share one NM ECU, which is looked up before it is created.
                  string nmEcuName = makeValidCanNmEcuName(fxEcu.ShortName);
                  nmEcu = nmConfig.GetNmEcu(nmEcuName);
                  if (nmEcu == null)
                  {
                     nmEcu = nmConfig.CreateNmEcu(nmEcuName, "", true, false, false, arEcuInstance);
                     if (nmEcu == null)
                        continue;
                  }

                  // The CAN NM cluster must come from the cluster pass or an earlier run;
                  // otherwise the connector is skipped.
                  ICanNmCluster arNmCluster = nmConfig.GetCanNmCluster(fxCluster.ShortName);
                  if (arNmCluster == null)
                     continue;

                  ICanCommunicationController canCommunicationController = arEcuInstance.GetCanCommunicationController(fxController.ShortName);
                  if (canCommunicationController == null)
                     continue;

                  // Unlike FlexRay, no existing CAN NM node is looked up first; a node named after
                  // the ECU is requested every time.
                  ICanNmNode canNmNode = arNmCluster.CreateCanNmNode(fxEcu.ShortName, "", canCommunicationController, nmEcu);
                  if (canNmNode == null)
                     continue;

                  // The node ID is the ECU instance's diagnostic address. Once any node of an NM
                  // ECU has an ID, node IDs are enabled on that NM ECU and stay enabled.
                  canNmNode.NmNodeID = arEcuInstance.DiagnosticAddress;
                  setNmRangeConfig(canNmNode);
                  if (canNmNode.NmNodeID != null)
                     nmEcu.NmNodeIdEnabled = true;

                  nmNode = canNmNode;
               }
               else if (fxCluster.FlexRay)
               {
                  string nmEcuName = makeValidFlexrayNmEcuName(fxEcu.ShortName);
                  nmEcu = nmConfig.GetNmEcu(nmEcuName);
                  if (nmEcu == null)
                  {
                     nmEcu = nmConfig.CreateNmEcu(nmEcuName, "", false, false, true, arEcuInstance);
                     if (nmEcu == null)
                        continue;
                     // FlexRay NM data is set only when the NM ECU is newly created, so an
                     // existing NM ECU keeps its values.
                     setFlexrayNmData(nmEcu);
                  }

                  IFlexrayNmCluster flexrayNmCluster = nmConfig.GetFlexrayNmCluster(fxCluster.ShortName);
                  if (flexrayNmCluster == null)
                     continue;

                  IFlexrayCommunicationController flexrayCommunicationController = arEcuInstance.GetFlexrayCommunicationController(fxController.ShortName);
                  if (flexrayCommunicationController == null)
                     continue;

                  // An existing FlexRay NM node with the ECU's name is reused and keeps its node
                  // ID; only a newly created node gets the diagnostic address.
                  IFlexrayNmNode flexrayNmNode = flexrayNmCluster.GetFlexrayNmNode(fxEcu.ShortName);
                  if (flexrayNmNode == null)
                  {
                     flexrayNmNode = flexrayNmCluster.CreateFlexrayNmNode(fxEcu.ShortName, "", flexrayCommunicationController, nmEcu);
                     if (flexrayNmNode == null)
                        continue;

                     flexrayNmNode.NmNodeID = arEcuInstance.DiagnosticAddress;
                  }

                  if (flexrayNmNode.NmNodeID != null)
                     nmEcu.NmNodeIdEnabled = true;

                  nmNode = flexrayNmNode;
               }
               else
                  continue;

               // PDUs are added only when not already present, so connectors that reach a reused
               // node, or repeated runs, add no duplicates.
               foreach (INmPdu rxArNmPdu in rxArNmPdus)
               {
                  if (! nmNode.ContainsRxNmPdu(rxArNmPdu) )
                     nmNode.AddRxNmPdu(rxArNmPdu);
               }

               foreach (INmPdu txArNmPdu in txArNmPdus)
               {
                  if ( ! nmNode.ContainsTxNmPdu(txArNmPdu) )
                     nmNode.AddTxNmPdu(txArNmPdu);
               }

               // collect NmNodes who belong to the Nm ECU
               if (!e2NmNodes.ContainsKey(nmEcu))
                  e2NmNodes.Add(nmEcu, new List<INmNode>());
               // Each node is listed once per NM ECU, even when several connectors reach the same
               // reused FlexRay node.
               if (!e2NmNodes[nmEcu].Contains(nmNode))
                  e2NmNodes[nmEcu].Add(nmNode);
            }
         }

         // add a Nm coordinator to every Nm ECU with more than 1 Nm node
         long nodeIndex = 0;
         // NM ECUs without an ECU instance are skipped entirely. Every node without sent NM PDUs
         // becomes passive, and one such node is enough to make its whole NM ECU passive.
         foreach (var keyValuePair in e2NmNodes)
         {
            INmEcu nmEcu = keyValuePair.Key;
            if(nmEcu.EcuInstance == null)
               continue;

            foreach (INmNode arNmNode in keyValuePair.Value)
            {
               if (arNmNode.TxNmPdus.Count == 0)
               {
                  arNmNode.NmPassiveModeEnabled = true;
                  nmEcu.NmPassiveModeEnabled = true;
               }
            }


            // A coordinator is needed only for NM ECUs with at least two nodes. An existing
            // coordinator is reused, and every collected node is passed to AddNmNode.
            if (keyValuePair.Value.Count < 2)
               continue;
            INmCoordinator nmCoordinator = keyValuePair.Key.NmCoordinator != null
               ? keyValuePair.Key.NmCoordinator : keyValuePair.Key.CreateNmCoordinator();
            if (nmCoordinator == null)
               continue;

            // Indexes count up from 0 over the NM ECUs that get a coordinator in this call, so the
            // second one gets 1. A reused coordinator is given a new index too.
            nmCoordinator.Index = nodeIndex++;
            foreach (INmNode nmNode in keyValuePair.Value)
               nmCoordinator.AddNmNode(nmNode);
         }
      }

      //------------------------------------------------------------------------------
      // isNmChannel
      //------------------------------------------------------------------------------
      private bool isNmChannel(GenTool_CsAsrSystemDesc.Model40.IPhysicalChannel arPhysicalChannel)
      {
         // A channel counts as an NM channel when any of its PDU triggerings carries an NM PDU; a
         // channel without triggerings gives false.
         foreach (GenTool_CsAsrSystemDesc.Model40.IPduTriggering arPduTriggering in arPhysicalChannel.PduTriggerings)
         {
            if (arPduTriggering.IPdu != null && arPduTriggering.IPdu is INmPdu)
               return true;
         }
         return false;
      }

      //------------------------------------------------------------------------------
      // getFlexrayNmScheduleVariant
      //------------------------------------------------------------------------------
      private FlexrayNmScheduleVariant? getFlexrayNmScheduleVariant(GenTool_CsAsrSystemDesc.FibexModel.ICluster fxCluster)
      {
         // Every frame triggering on the cluster's channels that carries an NM PDU and has exactly
         // one absolute timing with a slot ID is sorted into one of two groups: its slot is either
         // within the number of static slots or above it.
         bool isScheduleVariant1 = false;
         bool isScheduleVariant2 = false;
         foreach (GenTool_CsAsrSystemDesc.FibexModel.IChannel fxChannel in fxCluster.Channels)
         {
            foreach (GenTool_CsAsrSystemDesc.FibexModel.IFrameTriggering fxFrameTriggering in fxChannel.FrameTriggerings)
            {
               if (fxFrameTriggering.Frame != null)
               {
                  foreach (GenTool_CsAsrSystemDesc.FibexModel.IPduInstance fxPduInstance in fxFrameTriggering.Frame.PduInstances)
                  {
                     if (fxPduInstance.Pdu != null)
                     {
                        if (fxPduInstance.Pdu.PduType != null)
                        {
                           if (fxPduInstance.Pdu.PduType == PduType.Nm)
                           {
                              if (fxFrameTriggering.AbsolutelyScheduledTimings.Count == 1)
                              {
                                 if (fxFrameTriggering.AbsolutelyScheduledTimings[0].SlotID != null)
                                 {
                                    long frS24;
                                    // 85 is used as the number of static slots when the cluster
                                    // gives none.
                                    if (fxCluster.NumberOfStaticSlots == null)
                                    {
                                       frS24 = 85;
                                    }
                                    else
                                    {
                                       frS24 = fxCluster.NumberOfStaticSlots.Value;
                                    }
                                    // With 60 static slots, for example, slot 60 sets the first
                                    // flag and slot 61 sets the second.
                                    if (fxFrameTriggering.AbsolutelyScheduledTimings[0].SlotID <= frS24)
                                       isScheduleVariant1 = true;
                                    else
                                       isScheduleVariant2 = true;
                                 }
                              }
                           }
                        }
                     }
                  }
               }
            }
         }
         // ScheduleVariant1 is returned only when every qualifying NM frame lies within the static
         // slots. A mix, only higher slots, or no qualifying frame at all returns null.
         if (isScheduleVariant1 && !isScheduleVariant2)
            return FlexrayNmScheduleVariant.ScheduleVariant1;
         return null;
      }

      //------------------------------------------------------------------------------
      // getNmPdu
      //------------------------------------------------------------------------------
      private List<INmPdu> getNmPdus(IEnumerable<GenTool_CsAsrSystemDesc.FibexModel.IECUPort> fxEcuPorts,
         GenTool_CsAsrSystemDesc.Model40.SystemManager arSystemManager)
      {
         // Collects the AUTOSAR NM PDUs reached through the given ports, without duplicates and in
         // the order first seen. Hidden ports are ignored, and the list is empty when nothing
         // matches.
         var arNmPdus = new List<INmPdu>();
         foreach (GenTool_CsAsrSystemDesc.FibexModel.IECUPort fxEcuPort in fxEcuPorts)
         {
            if (fxEcuPort.Hidden)
               continue;
            // A complete-frame port contributes every NM PDU in its frame; any other port
            // contributes only the NM PDUs of its included PDU triggerings.
            if (fxEcuPort.CompleteFrame)
            {
               GenTool_CsAsrSystemDesc.FibexModel.IFrameTriggering fxFrameTriggering = fxEcuPort.FrameTriggering;
               if (fxFrameTriggering == null)
                  continue;
               GenTool_CsAsrSystemDesc.FibexModel.IFrame fxFrame = fxFrameTriggering.Frame;
               if (fxFrame == null)
                  continue;
               foreach (GenTool_CsAsrSystemDesc.FibexModel.IPduInstance fxPduInstance in fxFrame.PduInstances)
               {
                  GenTool_CsAsrSystemDesc.FibexModel.IPdu fxPdu = fxPduInstance.Pdu;
                  if (fxPdu == null)
                     continue;
                  if (fxPdu.PduType != PduType.Nm)
                     continue;
                  // FIBEX NM PDUs are matched to AUTOSAR ones by short name, with an empty second
                  // argument; a PDU without an AUTOSAR counterpart is dropped.
                  INmPdu arNmPdu = arSystemManager.GetNmPdu(fxPdu.ShortName, "");
                  if (arNmPdu != null && ! arNmPdus.Contains(arNmPdu) )
                     arNmPdus.Add(arNmPdu);
               }
            }
            else
            {
               foreach (GenTool_CsAsrSystemDesc.FibexModel.IIncludedPdu fxIncludedPdu in fxEcuPort.IncludedPdus)
               {
                  GenTool_CsAsrSystemDesc.FibexModel.IPduTriggering fxPduTriggering = fxIncludedPdu.PduTriggering;
                  if (fxPduTriggering == null)
                     continue;
                  GenTool_CsAsrSystemDesc.FibexModel.IPdu fxPdu = fxPduTriggering.Pdu;
                  if (fxPdu == null)
                     continue;
                  if (fxPdu.PduType != PduType.Nm)
                     continue;
                  INmPdu arNmPdu = arSystemManager.GetNmPdu(fxPdu.ShortName, "");
                  if (arNmPdu != null && ! arNmPdus.Contains(arNmPdu) )
                     arNmPdus.Add(arNmPdu);
               }
            }
         }
         return arNmPdus;
      }
   }
}
