/*
 * Copies gateway routings and partial-network (PNC) settings from the input system manager into
 * the AR40 model held by an AR40.SystemManager. When an item cannot be resolved it is skipped,
 * usually with a message on VConsole. CreateGatewayRoutings handles four kinds of routing: PDU
 * routing, signal routing, TP high-level routing and TP low-level routing. For each one it
 * resolves the ECU's gateway, physical channels and communication connectors, looks up existing
 * triggerings and ports by composed names such as "PT_", "ST_", "PP_" and "SP_", and only then
 * adds a mapping to the gateway. CreatePNCs checks the PNC vector length and offset, stores them
 * on the AR40 system manager, and then builds PNC mappings, I-signal I-PDU groups and the
 * PNC_EIRA/PNC_ERA PDUs for each CAN or FlexRay cluster. Both passes rely on the AR40 model
 * already holding the clusters, ECUs, PDUs, triggerings and ports they look up by name; the later
 * PNC helpers read the vector length and offset that CreatePNCs stores.
 */
using System;
using System.Collections.Generic;
using VConsole = GenTool_CsAsrSystemDesc.Logging.VConsole;
using GenTool_CsAsrSystemDesc.DbExtension;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
   using AR40 = GenTool_CsAsrSystemDesc.Model40;

   /// <summary>
   /// Has no instance fields, only constants. Each method works solely on the system managers
   /// passed to it, and every result is written into the AR40 system manager. Repeated calls
   /// therefore add to the same AR40 model rather than starting fresh.
   /// </summary>
   internal class SystemConverter
   {
      /// <summary>
      /// Package names passed as the first argument to the SystemManager Create calls. Gateways go
      /// into "Gateway", PNC I-PDU groups into "IPDUGroup", PNC PDUs into "PDU", their I-signals
      /// into "ISignal", base types into "DataType" and system signals into "Signal".
      /// </summary>
      public const string PACKAGE_CLUSTER    = "Cluster";
      public const string PACKAGE_ECU        = "ECU";
      public const string PACKAGE_GATEWAY    = "Gateway";
      public const string PACKAGE_IPDUGROUP  = "IPDUGroup";
      public const string PACKAGE_PDU        = "PDU";
      public const string PACKAGE_ISIGNAL    = "ISignal";
      public const string PACKAGE_DATATYPE   = "DataType";
      public const string PACKAGE_SYSTEMSIGNAL = "Signal";

      public SystemConverter()
      {
      }

#region routing

      /// <summary>
      /// Handles PDU routings, signal routings, TP high-level routings and TP low-level routings
      /// for every gateway routing, in that order. Every failed lookup ends only the current
      /// routing or mapping through continue, so the remaining items are still processed. Nothing
      /// is undone: a gateway that getGateway creates stays in the model even if a later channel or
      /// port check fails and no mapping is ever added to it.
      /// </summary>
      public void CreateGatewayRoutings(
         ISystemManager             xtSystemManager,
         AR40.SystemManager         arSystemManager)
      {
         foreach (IGatewayRouting xtGatewayRouting in xtSystemManager.GatewayRoutings)
         {
            foreach (IPduRMessageRouting xtPduRMessageRouting in xtGatewayRouting.PduRMessageRoutings)
            {
               // Routings without an ECU instance are skipped without a message, because the
               // gateway, its connectors and its ports are all located through that ECU.
               if (xtPduRMessageRouting.EcuInstance != null)
               {
                  // These names serve only as error-message text and as an emptiness check. Under
                  // getChannelName's precedence, a CAN cluster "CAN1" gives "CAN1", while a
                  // FlexRay cluster "FR1" with channel "A" gives "FR1(A)".
                  string sourceChannelName = getChannelName(
                     xtPduRMessageRouting.SourceCanCluster,
                     xtPduRMessageRouting.SourceJ1939Cluster,
                     xtPduRMessageRouting.SourceLinCluster,
                     xtPduRMessageRouting.SourceFlexrayCluster,
                     xtPduRMessageRouting.SourceFlexrayChannel);
                  string targetChannelName = getChannelName(
                     xtPduRMessageRouting.TargetCanCluster,
                     xtPduRMessageRouting.TargetJ1939Cluster,
                     xtPduRMessageRouting.TargetLinCluster,
                     xtPduRMessageRouting.TargetFlexrayCluster,
                     xtPduRMessageRouting.TargetFlexrayChannel);
                  // An empty name means no cluster of any kind was set on that side. Such a
                  // routing is dropped without a message, because getChannelAndConnector would
                  // otherwise fall through to its FlexRay branch with a null cluster.
                  if (sourceChannelName == "" || targetChannelName == "")
                  {
                     continue;
                  }
                  // Finds or creates the gateway named after the ECU. A null result has already
                  // been reported, or it comes from a gateway that has no ECU; either way the
                  // routing is skipped.
                  AR40.IGateway arGateway = getGateway(
                     xtPduRMessageRouting.EcuInstance.ShortName,
                     "PDUR message routing",
                     sourceChannelName,
                     targetChannelName,
                     arSystemManager);
                  if (arGateway == null)
                  {
                     continue;
                  }

                  AR40.IPhysicalChannel                          sourcePhysicalChannel      = null;
                  AR40.ICommunicationConnector                   sourceCommunicationConnector = null;
                  // The J1939 cluster is passed ahead of the CAN cluster here, and
                  // getChannelAndConnector checks J1939 before CAN. getChannelName instead checks
                  // CAN first. On success the out values are the single physical channel of the
                  // source cluster and the ECU's connector to it; the per-mapping lookups below
                  // rely on both.
                  if (!getChannelAndConnector(
                     xtPduRMessageRouting.EcuInstance,
                     xtPduRMessageRouting.SourceJ1939Cluster,
                     xtPduRMessageRouting.SourceCanCluster,
                     xtPduRMessageRouting.SourceLinCluster,
                     xtPduRMessageRouting.SourceFlexrayCluster,
                     xtPduRMessageRouting.SourceFlexrayChannel,
                     "PDUR message routing",
                     sourceChannelName,
                     targetChannelName,
                     arGateway.Ecu,
                     arSystemManager,
                     out sourcePhysicalChannel,
                     out sourceCommunicationConnector))
                  {
                     continue;
                  }

                  AR40.IPhysicalChannel                          targetPhysicalChannel      = null;
                  AR40.ICommunicationConnector                   targetCommunicationConnector = null;
                  // The same resolution for the target side. The target connector is where the
                  // "_Tx" PDU ports are looked up.
                  if (!getChannelAndConnector(
                     xtPduRMessageRouting.EcuInstance,
                     xtPduRMessageRouting.TargetJ1939Cluster,
                     xtPduRMessageRouting.TargetCanCluster,
                     xtPduRMessageRouting.TargetLinCluster,
                     xtPduRMessageRouting.TargetFlexrayCluster,
                     xtPduRMessageRouting.TargetFlexrayChannel,
                     "PDUR message routing",
                     sourceChannelName,
                     targetChannelName,
                     arGateway.Ecu,
                     arSystemManager,
                     out targetPhysicalChannel,
                     out targetCommunicationConnector))
                  {
                     continue;
                  }

                  // Each mapping is checked in this order: source PDU triggering, source PDU type,
                  // source receive port, source signals, then target PDU triggering, target type
                  // and target send port. Only when every check passes does the gateway get
                  // CreateIPduMapping, with the last argument true exactly when the target side is
                  // a FlexRay cluster. Mappings missing either PDU are skipped without a message.
                  foreach (IIPduMapping xtIPduMapping in xtPduRMessageRouting.IPduMappings)
                  {
                     if (xtIPduMapping.SourceIPdu == null || xtIPduMapping.TargetIPdu == null)
                     {
                        continue;
                     }

                     // source triggering
                     string arSourcePtName = "PT_" + xtIPduMapping.SourceIPdu.ShortName;
                     // PDU triggerings are found by the name "PT_" plus the PDU name. For example,
                     // a source PDU "Msg1" is looked up as "PT_Msg1" on the source channel only.
                     AR40.IPduTriggering arSourcePduTriggering = sourcePhysicalChannel.GetPduTriggering(arSourcePtName);
                     if (arSourcePduTriggering == null)
                     {
                        VConsole.WriteError(
                           "Source pdu {0} not found",
                           xtIPduMapping.SourceIPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure PDUR message routing from {0}.{1} to {2}.{3} via {4}",
                           sourceChannelName,
                           xtIPduMapping.SourceIPdu.ShortName,
                           targetChannelName,
                           xtIPduMapping.TargetIPdu.ShortName,
                           xtPduRMessageRouting.EcuInstance.ShortName);
                        continue;
                     }
                     // Only I-signal, multiplexed, user-defined and J1939 DCM PDUs can be routed.
                     // Any other triggered PDU type is reported using the element name that
                     // getPduType returns.
                     if (!(arSourcePduTriggering.IPdu is AR40.IISignalIPdu) &&
                         !(arSourcePduTriggering.IPdu is AR40.IMultiplexedIPdu) &&
                         !(arSourcePduTriggering.IPdu is AR40.IUserDefinedPdu) &&
                         !(arSourcePduTriggering.IPdu is AR40.IUserDefinedIPdu) &&
                         !(arSourcePduTriggering.IPdu is AR40.IJ1939DcmIPdu))
                     {
                        VConsole.WriteError(
                           "Source {0} {1} has wrong type",
                           getPduType(arSourcePduTriggering.IPdu),
                           xtIPduMapping.SourceIPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure PDUR message routing from {0}.{1} to {2}.{3} via {4}",
                           sourceChannelName,
                           xtIPduMapping.SourceIPdu.ShortName,
                           targetChannelName,
                           xtIPduMapping.TargetIPdu.ShortName,
                           xtPduRMessageRouting.EcuInstance.ShortName);
                        continue;
                     }
                     // The ECU must own a receive port named "PP_<pdu>_Rx" on the source
                     // connector, for example "PP_Msg1_Rx". If it does not, the ECU does not
                     // receive the PDU and the mapping is dropped.
                     string arSourcePpName = "PP_" + xtIPduMapping.SourceIPdu.ShortName + "_Rx";
                     if (sourceCommunicationConnector.GetIPduPort(arSourcePpName) == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not receive source pdu {1}.{2}",
                           xtPduRMessageRouting.EcuInstance.ShortName,
                           sourceChannelName,
                           xtIPduMapping.SourceIPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure PDUR message routing to {0}.{1}",
                           targetChannelName,
                           xtIPduMapping.TargetIPdu.ShortName);
                        continue;
                     }

                     // The break statements below leave only the inner signal loop. This flag
                     // carries the failure out so that the mapping as a whole is skipped by the
                     // continue that follows.
                     bool okay = true;
                     foreach (ISystemSignal xtSystemSignal in xtIPduMapping.SourceSignals)
                     {
                        // Signal triggerings and ports are named after the signal and the PDU:
                        // signal "Speed" in "Msg1" gives "ST_Speed_oMsg1" and "SP_Speed_oMsg1_Rx".
                        string arSourceStName = "ST_" + xtSystemSignal.ShortName + "_o" + xtIPduMapping.SourceIPdu.ShortName;
                        string arSourceSpName = "SP_" + xtSystemSignal.ShortName + "_o" + xtIPduMapping.SourceIPdu.ShortName + "_Rx";
                        AR40.IISignalTriggering arSourceSignalTriggering = sourcePhysicalChannel.GetISignalTriggering(arSourceStName);
                        // When the direct name is not found and the source PDU is multiplexed, the
                        // multiplexed PDU is asked for the I-signal PDU it returns for the
                        // signal's name. Both names are then rebuilt from that PDU: "Speed"
                        // resolved to part "Msg1_P2" gives "ST_Speed_oMsg1_P2".
                        if (arSourceSignalTriggering == null && arSourcePduTriggering.IPdu is AR40.IMultiplexedIPdu)
                        {
                           AR40.IMultiplexedIPdu arMultiplexedIPdu = (AR40.IMultiplexedIPdu) arSourcePduTriggering.IPdu;
                           AR40.IISignalIPdu arISignalIPdu = arMultiplexedIPdu.GetISignalIPdu(xtSystemSignal.ShortName);
                           if (arISignalIPdu != null)
                           {
                              arSourceStName = "ST_" + xtSystemSignal.ShortName + "_o" + arISignalIPdu.ShortName;
                              arSourceSpName = "SP_" + xtSystemSignal.ShortName + "_o" + arISignalIPdu.ShortName + "_Rx";
                              arSourceSignalTriggering = sourcePhysicalChannel.GetISignalTriggering(arSourceStName);
                           }
                        }
                        // One unresolved source signal marks the whole PDU mapping as failed, so a
                        // partially resolved signal list never produces a mapping.
                        if (arSourceSignalTriggering == null)
                        {
                           VConsole.WriteError(
                              "Source signal {0}.{1} not found",
                              xtIPduMapping.SourceIPdu.ShortName,
                              xtSystemSignal.ShortName);
                           VConsole.AppndError(
                              "Cannot configure PDUR message routing from {0}.{1} to {2}.{3} via {4}",
                              sourceChannelName,
                              xtIPduMapping.SourceIPdu.ShortName,
                              targetChannelName,
                              xtIPduMapping.TargetIPdu.ShortName,
                              xtPduRMessageRouting.EcuInstance.ShortName);
                           okay = false;
                           break;
                        }
                        // A signal that exists on the channel is still not enough; the ECU must
                        // also receive it through a signal port on the source connector.
                        if (sourceCommunicationConnector.GetISignalPort(arSourceSpName) == null)
                        {
                           VConsole.WriteError(
                              "ECU {0} does not receive source signal {1}.{2}.{3}",
                              xtPduRMessageRouting.EcuInstance.ShortName,
                              sourceChannelName,
                              xtIPduMapping.SourceIPdu.ShortName,
                              xtSystemSignal.ShortName);
                           VConsole.AppndError(
                              "Cannot configure PDUR message routing to {0}.{1}",
                              targetChannelName,
                              xtIPduMapping.TargetIPdu.ShortName);
                           okay = false;
                           break;
                        }
                     }
                     if (!okay)
                     {
                        continue;
                     }

                     // target triggering
                     string arTargetPtName = "PT_" + xtIPduMapping.TargetIPdu.ShortName;
                     // The target PDU triggering is looked up on the target channel by the same
                     // "PT_" naming rule, and the same accepted types apply.
                     AR40.IPduTriggering arTargetPduTriggering = targetPhysicalChannel.GetPduTriggering(arTargetPtName);
                     if (arTargetPduTriggering == null)
                     {
                        VConsole.WriteError(
                           "Target pdu {0} not found",
                           xtIPduMapping.TargetIPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure PDUR message routing from {0}.{1} to {2}.{3} via {4}",
                           sourceChannelName,
                           xtIPduMapping.SourceIPdu.ShortName,
                           targetChannelName,
                           xtIPduMapping.TargetIPdu.ShortName,
                           xtPduRMessageRouting.EcuInstance.ShortName);
                        continue;
                     }
                     if (!(arTargetPduTriggering.IPdu is AR40.IISignalIPdu) &&
                         !(arTargetPduTriggering.IPdu is AR40.IMultiplexedIPdu) &&
                         !(arTargetPduTriggering.IPdu is AR40.IUserDefinedPdu) &&
                         !(arTargetPduTriggering.IPdu is AR40.IUserDefinedIPdu) &&
                         !(arTargetPduTriggering.IPdu is AR40.IJ1939DcmIPdu))
                     {
                        VConsole.WriteError(
                           "Target {0} {1} has wrong type",
                           getPduType(arTargetPduTriggering.IPdu),
                           xtIPduMapping.TargetIPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure PDUR message routing from {0}.{1} to {2}.{3} via {4}",
                           sourceChannelName,
                           xtIPduMapping.SourceIPdu.ShortName,
                           targetChannelName,
                           xtIPduMapping.TargetIPdu.ShortName,
                           xtPduRMessageRouting.EcuInstance.ShortName);
                        continue;
                     }
                     string arTargetPpName = "PP_" + xtIPduMapping.TargetIPdu.ShortName + "_Tx";
                     // The ECU must send the target PDU through a "PP_<pdu>_Tx" port on the target
                     // connector. Once that check passes, the source and target triggerings are
                     // handed to the gateway as one I-PDU mapping.
                     if (targetCommunicationConnector.GetIPduPort(arTargetPpName) == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not send target pdu {1}.{2}",
                           xtPduRMessageRouting.EcuInstance.ShortName,
                           targetChannelName,
                           xtIPduMapping.TargetIPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure PDUR message routing from {0}.{1}",
                           sourceChannelName,
                           xtIPduMapping.SourceIPdu.ShortName);
                        continue;
                     }

                     // create mapping
                     arGateway.CreateIPduMapping(
                        arSourcePduTriggering,
                        arTargetPduTriggering,
                        xtPduRMessageRouting.TargetFlexrayCluster != null);
                  }
               }
            }

            // Signal routings go through the same gateway, channel and connector resolution as PDU
            // routings, but they map individual signal triggerings rather than whole PDUs.
            foreach (IComSignalRouting xtComSignalRouting in xtGatewayRouting.ComSignalRoutings)
            {
               if (xtComSignalRouting.EcuInstance != null)
               {
                  string sourceChannelName = getChannelName(
                     xtComSignalRouting.SourceCanCluster,
                     xtComSignalRouting.SourceJ1939Cluster,
                     xtComSignalRouting.SourceLinCluster,
                     xtComSignalRouting.SourceFlexrayCluster,
                     xtComSignalRouting.SourceFlexrayChannel);
                  string targetChannelName = getChannelName(
                     xtComSignalRouting.TargetCanCluster,
                     xtComSignalRouting.TargetJ1939Cluster,
                     xtComSignalRouting.TargetLinCluster,
                     xtComSignalRouting.TargetFlexrayCluster,
                     xtComSignalRouting.TargetFlexrayChannel);
                  if (sourceChannelName == "" || targetChannelName == "")
                  {
                     continue;
                  }
                  AR40.IGateway arGateway = getGateway(
                     xtComSignalRouting.EcuInstance.ShortName,
                     "COM signal routing",
                     sourceChannelName,
                     targetChannelName,
                     arSystemManager);
                  if (arGateway == null)
                  {
                     continue;
                  }

                  AR40.IPhysicalChannel                          sourcePhysicalChannel      = null;
                  AR40.ICommunicationConnector                   sourceCommunicationConnector = null;
                  if (!getChannelAndConnector(
                     xtComSignalRouting.EcuInstance,
                     xtComSignalRouting.SourceJ1939Cluster,
                     xtComSignalRouting.SourceCanCluster,
                     xtComSignalRouting.SourceLinCluster,
                     xtComSignalRouting.SourceFlexrayCluster,
                     xtComSignalRouting.SourceFlexrayChannel,
                     "COM signal routing",
                     sourceChannelName,
                     targetChannelName,
                     arGateway.Ecu,
                     arSystemManager,
                     out sourcePhysicalChannel,
                     out sourceCommunicationConnector))
                  {
                     continue;
                  }

                  AR40.IPhysicalChannel                          targetPhysicalChannel      = null;
                  AR40.ICommunicationConnector                   targetCommunicationConnector = null;
                  if (!getChannelAndConnector(
                     xtComSignalRouting.EcuInstance,
                     xtComSignalRouting.TargetJ1939Cluster,
                     xtComSignalRouting.TargetCanCluster,
                     xtComSignalRouting.TargetLinCluster,
                     xtComSignalRouting.TargetFlexrayCluster,
                     xtComSignalRouting.TargetFlexrayChannel,
                     "COM signal routing",
                     sourceChannelName,
                     targetChannelName,
                     arGateway.Ecu,
                     arSystemManager,
                     out targetPhysicalChannel,
                     out targetCommunicationConnector))
                  {
                     continue;
                  }

                  foreach (ISignalMapping xtSignalMapping in xtComSignalRouting.SignalMappings)
                  {
                     // Every mapping needs both PDUs and both signals, because the triggering and
                     // port names are built from all four; incomplete mappings are skipped without
                     // a message.
                     if (xtSignalMapping.SourceIPdu == null || xtSignalMapping.SourceSignal == null ||
                         xtSignalMapping.TargetIPdu == null || xtSignalMapping.TargetSignal == null)
                     {
                        continue;
                     }

                     // source triggering
                     string arSourceStName = "ST_" + xtSignalMapping.SourceSignal.ShortName + "_o" + xtSignalMapping.SourceIPdu.ShortName;
                     // Built next to the triggering name so that the multiplexed fallback below
                     // can replace both together and keep them consistent.
                     string arSourceSpName = "SP_" + xtSignalMapping.SourceSignal.ShortName + "_o" + xtSignalMapping.SourceIPdu.ShortName + "_Rx";
                     AR40.IISignalTriggering arSourceSignalTriggering = sourcePhysicalChannel.GetISignalTriggering(arSourceStName);
                     // The signal is not triggered directly under this PDU's name. If the PDU on
                     // this channel is multiplexed, the lookup is retried under the name of the
                     // I-signal PDU that the multiplexed PDU returns for this signal.
                     if (arSourceSignalTriggering == null)
                     {
                        // check IPdu itself (multiplexed part)
                        string arSourcePtName = "PT_" + xtSignalMapping.SourceIPdu.ShortName;
                        AR40.IPduTriggering arSourcePduTriggering = sourcePhysicalChannel.GetPduTriggering(arSourcePtName);
                        if (arSourcePduTriggering != null && arSourcePduTriggering.IPdu is AR40.IMultiplexedIPdu)
                        {
                           AR40.IMultiplexedIPdu arMultiplexedIPdu = (AR40.IMultiplexedIPdu) arSourcePduTriggering.IPdu;
                           AR40.IISignalIPdu arISignalIPdu = arMultiplexedIPdu.GetISignalIPdu(xtSignalMapping.SourceSignal.ShortName);
                           if (arISignalIPdu != null)
                           {
                              arSourceStName = "ST_" + xtSignalMapping.SourceSignal.ShortName + "_o" + arISignalIPdu.ShortName;
                              arSourceSpName = "SP_" + xtSignalMapping.SourceSignal.ShortName + "_o" + arISignalIPdu.ShortName + "_Rx";
                              arSourceSignalTriggering = sourcePhysicalChannel.GetISignalTriggering(arSourceStName);
                           }
                        }
                     }
                     if (arSourceSignalTriggering == null)
                     {
                        VConsole.WriteError(
                           "Source signal {0}.{1} not found",
                           xtSignalMapping.SourceIPdu.ShortName,
                           xtSignalMapping.SourceSignal.ShortName);
                        VConsole.AppndError(
                           "Cannot configure COM signal routing from {0}.{1}.{2} to {3}.{4}.{5} via {6}",
                           sourceChannelName,
                           xtSignalMapping.SourceIPdu.ShortName,
                           xtSignalMapping.SourceSignal.ShortName,
                           targetChannelName,
                           xtSignalMapping.TargetIPdu.ShortName,
                           xtSignalMapping.TargetSignal.ShortName,
                           xtComSignalRouting.EcuInstance.ShortName);
                        continue;
                     }
                     // The source signal needs an "_Rx" signal port on the source connector. The
                     // port name follows any multiplexed rename made above.
                     if (sourceCommunicationConnector.GetISignalPort(arSourceSpName) == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not receive source signal {1}.{2}.{3}",
                           xtComSignalRouting.EcuInstance.ShortName,
                           sourceChannelName,
                           xtSignalMapping.SourceIPdu.ShortName,
                           xtSignalMapping.SourceSignal.ShortName);
                        VConsole.AppndError(
                           "Cannot configure COM signal routing to {0}.{1}.{2}",
                           targetChannelName,
                           xtSignalMapping.TargetIPdu.ShortName,
                           xtSignalMapping.TargetSignal.ShortName);
                        continue;
                     }

                     // target triggering
                     string arTargetStName = "ST_" + xtSignalMapping.TargetSignal.ShortName + "_o" + xtSignalMapping.TargetIPdu.ShortName;
                     // Target names end in "_Tx" because the ECU must send the signal on the
                     // target channel.
                     string arTargetSpName = "SP_" + xtSignalMapping.TargetSignal.ShortName + "_o" + xtSignalMapping.TargetIPdu.ShortName + "_Tx";
                     AR40.IISignalTriggering arTargetSignalTriggering = targetPhysicalChannel.GetISignalTriggering(arTargetStName);
                     // The same multiplexed fallback is applied on the target side, resolved
                     // against the target PDU's triggering on the target channel.
                     if (arTargetSignalTriggering == null)
                     {
                        // check IPdu itself (multiplexed part)
                        string arTargetPtName = "PT_" + xtSignalMapping.TargetIPdu.ShortName;
                        AR40.IPduTriggering arTargetPduTriggering = targetPhysicalChannel.GetPduTriggering(arTargetPtName);
                        if (arTargetPduTriggering != null && arTargetPduTriggering.IPdu is AR40.IMultiplexedIPdu)
                        {
                           AR40.IMultiplexedIPdu arMultiplexedIPdu = (AR40.IMultiplexedIPdu) arTargetPduTriggering.IPdu;
                           AR40.IISignalIPdu arISignalIPdu = arMultiplexedIPdu.GetISignalIPdu(xtSignalMapping.TargetSignal.ShortName);
                           if (arISignalIPdu != null)
                           {
                              arTargetStName = "ST_" + xtSignalMapping.TargetSignal.ShortName + "_o" + arISignalIPdu.ShortName;
                              arTargetSpName = "SP_" + xtSignalMapping.TargetSignal.ShortName + "_o" + arISignalIPdu.ShortName + "_Tx";
                              arTargetSignalTriggering = targetPhysicalChannel.GetISignalTriggering(arTargetStName);
                           }
                        }
                     }
                     if (arTargetSignalTriggering == null)
                     {
                        VConsole.WriteError(
                           "Target signal {0}.{1} not found",
                           xtSignalMapping.TargetIPdu.ShortName,
                           xtSignalMapping.TargetSignal.ShortName);
                        VConsole.AppndError(
                           "Cannot configure COM signal routing from {0}.{1}.{2} to {3}.{4}.{5} via {6}",
                           sourceChannelName,
                           xtSignalMapping.SourceIPdu.ShortName,
                           xtSignalMapping.SourceSignal.ShortName,
                           targetChannelName,
                           xtSignalMapping.TargetIPdu.ShortName,
                           xtSignalMapping.TargetSignal.ShortName,
                           xtComSignalRouting.EcuInstance.ShortName);
                        continue;
                     }
                     // Once this last check passes, CreateSignalMapping links the two signal
                     // triggerings on the gateway, and the processing setting below can then
                     // adjust the source PDU port.
                     if (targetCommunicationConnector.GetISignalPort(arTargetSpName) == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not send target signal {1}.{2}.{3}",
                           xtComSignalRouting.EcuInstance.ShortName,
                           targetChannelName,
                           xtSignalMapping.TargetIPdu.ShortName,
                           xtSignalMapping.TargetSignal.ShortName);
                        VConsole.AppndError(
                           "Cannot configure COM signal routing from {0}.{1}.{2}",
                           sourceChannelName,
                           xtSignalMapping.SourceIPdu.ShortName,
                           xtSignalMapping.SourceSignal.ShortName);
                        continue;
                     }

                     // create mapping
                     arGateway.CreateSignalMapping(arSourceSignalTriggering, arTargetSignalTriggering);

                     // set deferred/immediate processing of source PDU
                     if (xtSignalMapping.Processing != null)
                     {
                        // The source PDU's receive port is looked up by its plain name, without
                        // the multiplexed rename. If no such port exists, the processing setting
                        // is ignored.
                        string arSourcePpName = "PP_" + xtSignalMapping.SourceIPdu.ShortName + "_Rx";
                        AR40.IIPduPort arSourcePduPort = sourceCommunicationConnector.GetIPduPort(arSourcePpName);
                        if (arSourcePduPort != null)
                        {
                           // Immediate always wins, and Deferred is written only over a port that
                           // is not already Immediate. For example, if one mapping asks for
                           // Immediate and a later mapping on the same PDU asks for Deferred, the
                           // port stays Immediate.
                           if (xtSignalMapping.Processing == SignalProcessing.Immediate)
                           {
                              arSourcePduPort.IPduSignalProcessing = AR40.IPduSignalProcessing.Immediate;
                           }
                           else if (arSourcePduPort.IPduSignalProcessing != AR40.IPduSignalProcessing.Immediate ||
                                    arSourcePduPort.IPduSignalProcessing == null)
                           {
                              arSourcePduPort.IPduSignalProcessing = AR40.IPduSignalProcessing.Deferred;
                           }
                        }
                     }
                  }
               }
            }  //foreach (IComSignalRouting xtComSignalRouting in xtGatewayRouting.ComSignalRoutings)
            
            // TP high level routing
            foreach (ITpHighLevelRouting xtTpHighLevelRouting in xtGatewayRouting.TpHighLevelRoutings)
            {
               // TP high-level routings name their sides after TP connections rather than
               // clusters, and they check CAN, then LIN, then FlexRay. A routing with no
               // connection on either side is skipped without a message. The mapping added at the
               // end always passes false as its last argument.
               if (xtTpHighLevelRouting.EcuInstance != null)
               {
                  // Unlike the other routing kinds, here the "channel name" is the TP connection's
                  // short name. It is used for the gateway lookup's error text and for messages.
                  string sourceChannelName = "";
                  if (xtTpHighLevelRouting.SourceCanTpConnection != null)
                  {
                     sourceChannelName = xtTpHighLevelRouting.SourceCanTpConnection.ShortName;
                  }
                  else if (xtTpHighLevelRouting.SourceLinTpConnection != null)
                  {
                     sourceChannelName = xtTpHighLevelRouting.SourceLinTpConnection.ShortName;
                  }
                  else if (xtTpHighLevelRouting.SourceFlexrayTpConnection != null)
                  {
                     sourceChannelName = xtTpHighLevelRouting.SourceFlexrayTpConnection.ShortName;
                  }
                  else
                  {
                     continue;
                  }
                  string targetChannelName = "";
                  if (xtTpHighLevelRouting.TargetCanTpConnection != null)
                  {
                     targetChannelName = xtTpHighLevelRouting.TargetCanTpConnection.ShortName;
                  }
                  else if (xtTpHighLevelRouting.TargetLinTpConnection != null)
                  {
                     targetChannelName = xtTpHighLevelRouting.TargetLinTpConnection.ShortName;
                  }
                  else if (xtTpHighLevelRouting.TargetFlexrayTpConnection != null)
                  {
                     targetChannelName = xtTpHighLevelRouting.TargetFlexrayTpConnection.ShortName;
                  }
                  else
                  {
                     continue;
                  }

                  AR40.IGateway arGateway = getGateway(
                     xtTpHighLevelRouting.EcuInstance.ShortName,
                     "TP high level routing",
                     sourceChannelName,
                     targetChannelName,
                     arSystemManager);
                  if (arGateway == null)
                  {
                     continue;
                  }

                  // source connection
                  AR40.IPduTriggering arSourcePduTriggering = null;
                  // Each side is resolved in the same steps. Find the one TP connection with this
                  // name across all TP configs, take its SDU, find that SDU's "PT_" triggering
                  // anywhere in the connection's cluster, take the gateway ECU's connector on the
                  // triggering's channel, and require the matching port.
                  if (xtTpHighLevelRouting.SourceCanTpConnection != null)
                  {
                     List<AR40.ICanTpConnection> arSourceCanTpConnections = getCanTpConnections(
                        xtTpHighLevelRouting.SourceCanTpConnection.ShortName, arSystemManager);
                     // A name must resolve to exactly one connection. Zero connections are
                     // reported as "not found" and two or more as "not unique".
                     if (arSourceCanTpConnections.Count != 1)
                     {
                        VConsole.WriteError(
                           "Source CAN TP connection {0} not {1}",
                           sourceChannelName,
                           arSourceCanTpConnections.Count == 0 ? "found" : "unique");
                        VConsole.AppndError(
                           "Cannot configure TP high level routing to {0}",
                           targetChannelName);
                        continue;
                     }
                     AR40.ICanTpConnection arSourceCanTpConnection = arSourceCanTpConnections[0];
                     // A connection without an SDU, triggering or connector is skipped silently;
                     // only missing uniqueness and missing ports produce messages.
                     if (arSourceCanTpConnection.TpSdu == null)
                     {
                        continue;
                     }
                     string arSourcePtName = "PT_" + arSourceCanTpConnection.TpSdu.ShortName;
                     // getPduTriggering searches every variant and channel of the cluster and
                     // returns the first match. The channel is therefore fixed by where the
                     // triggering is found, not by the routing itself.
                     arSourcePduTriggering = getPduTriggering(
                        arSourceCanTpConnection.Parent.CommunicationCluster,
                        arSourcePtName);
                     if (arSourcePduTriggering == null)
                     {
                        continue;
                     }

                     // The connector is derived from the channel that owns the triggering, so the
                     // ECU must be attached to that exact channel.
                     AR40.ICommunicationConnector arSourceCommunicationConnector = getConnector(
                        arGateway.Ecu,
                        arSourcePduTriggering.Parent);
                     if (arSourceCommunicationConnector == null)
                     {
                        continue;
                     }
                     string arSourcePpName = "PP_" + arSourceCanTpConnection.TpSdu.ShortName + "_Rx";
                     if (arSourceCommunicationConnector.GetIPduPort(arSourcePpName) == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not receive source pdu {1}.{2}",
                           xtTpHighLevelRouting.EcuInstance.ShortName,
                           arSourcePduTriggering.Parent.Parent.Parent.ShortName,
                           arSourceCanTpConnection.TpSdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure TP high level routing to {0}",
                           targetChannelName);
                        continue;
                     }
                  }
                  else if (xtTpHighLevelRouting.SourceLinTpConnection != null)
                  {
                     List<AR40.ILinTpConnection> arSourceLinTpConnections = getLinTpConnections(
                        xtTpHighLevelRouting.SourceLinTpConnection.ShortName, arSystemManager);
                     if (arSourceLinTpConnections.Count != 1)
                     {
                        VConsole.WriteError(
                           "Source LIN TP connection {0} not {1}",
                           sourceChannelName,
                           arSourceLinTpConnections.Count == 0 ? "found" : "unique");
                        VConsole.AppndError(
                           "Cannot configure TP high level routing to {0}",
                           targetChannelName);
                        continue;
                     }
                     AR40.ILinTpConnection arSourceLinTpConnection = arSourceLinTpConnections[0];
                     if (arSourceLinTpConnection.LinTpNSdu == null)
                     {
                        continue;
                     }
                     string arSourcePtName = "PT_" + arSourceLinTpConnection.LinTpNSdu.ShortName;
                     arSourcePduTriggering = getPduTriggering(
                        arSourceLinTpConnection.Parent.CommunicationCluster,
                        arSourcePtName);
                     if (arSourcePduTriggering == null)
                     {
                        continue;
                     }

                     AR40.ICommunicationConnector arSourceCommunicationConnector = getConnector(
                        arGateway.Ecu,
                        arSourcePduTriggering.Parent);
                     if (arSourceCommunicationConnector == null)
                     {
                        continue;
                     }
                     string arSourcePpName = "PP_" + arSourceLinTpConnection.LinTpNSdu.ShortName + "_Rx";
                     if (arSourceCommunicationConnector.GetIPduPort(arSourcePpName) == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not receive source pdu {1}.{2}",
                           xtTpHighLevelRouting.EcuInstance.ShortName,
                           arSourcePduTriggering.Parent.Parent.Parent.ShortName,
                           arSourceLinTpConnection.LinTpNSdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure TP high level routing to {0}",
                           targetChannelName);
                        continue;
                     }
                  }
                  else // xtTpHighLevelRouting.SourceFlexrayTpConnection != null
                  {
                     // FlexRay TP connections are gathered from every channel of every FlexRay TP
                     // config, and once again exactly one match is required.
                     List<AR40.IFlexrayArTpConnection> arSourceFlexrayArTpConnections = getFlexrayArTpConnections(
                        xtTpHighLevelRouting.SourceFlexrayTpConnection.ShortName, arSystemManager);
                     if (arSourceFlexrayArTpConnections.Count != 1)
                     {
                        VConsole.WriteError(
                           "Source FlexRay TP connection {0} not {1}",
                           sourceChannelName,
                           arSourceFlexrayArTpConnections.Count == 0 ? "found" : "unique");
                        VConsole.AppndError(
                           "Cannot configure TP high level routing to {0}",
                           targetChannelName);
                        continue;
                     }
                     AR40.IFlexrayArTpConnection arSourceFlexrayArTpConnection = arSourceFlexrayArTpConnections[0];
                     // The connection's Source must have exactly one connector, because the choice
                     // of SDU below depends on which ECU owns that connector.
                     if (arSourceFlexrayArTpConnection.Source == null ||
                         arSourceFlexrayArTpConnection.Source.Connectors.Count != 1)
                     {
                        continue;
                     }
                     // If the gateway ECU owns the connection's source connector, the reversed SDU
                     // is routed from; otherwise the direct SDU is used. The target side chooses
                     // the other way round.
                     AR40.IIPdu arSourceTpSdu =
                        arSourceFlexrayArTpConnection.Source.Connectors[0].Parent == arGateway.Ecu ?
                        arSourceFlexrayArTpConnection.ReversedTpSdu :
                        arSourceFlexrayArTpConnection.DirectTpSdu;
                     if (arSourceTpSdu == null)
                     {
                        continue;
                     }
                     string arSourcePtName = "PT_" + arSourceTpSdu.ShortName;
                     arSourcePduTriggering = getPduTriggering(
                        arSourceFlexrayArTpConnection.Parent.Parent.CommunicationCluster,
                        arSourcePtName);
                     if (arSourcePduTriggering == null)
                     {
                        continue;
                     }

                     AR40.ICommunicationConnector arSourceCommunicationConnector = getConnector(
                        arGateway.Ecu,
                        arSourcePduTriggering.Parent);
                     if (arSourceCommunicationConnector == null)
                     {
                        continue;
                     }
                     string arSourcePpName = "PP_" + arSourceTpSdu.ShortName + "_Rx";
                     if (arSourceCommunicationConnector.GetIPduPort(arSourcePpName) == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not receive source pdu {1}.{2}",
                           xtTpHighLevelRouting.EcuInstance.ShortName,
                           arSourcePduTriggering.Parent.Parent.Parent.ShortName,
                           arSourceTpSdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure TP high level routing to {0}",
                           targetChannelName);
                        continue;
                     }
                  }

                  // target connection
                  AR40.IPduTriggering arTargetPduTriggering = null;
                  // The target side mirrors the source side, except that it requires "_Tx" ports,
                  // which the ECU must send on.
                  if (xtTpHighLevelRouting.TargetCanTpConnection != null)
                  {
                     List<AR40.ICanTpConnection> arTargetCanTpConnections = getCanTpConnections(
                        xtTpHighLevelRouting.TargetCanTpConnection.ShortName, arSystemManager);
                     if (arTargetCanTpConnections.Count != 1)
                     {
                        VConsole.WriteError(
                           "Target CAN TP connection {0} not {1}",
                           targetChannelName,
                           arTargetCanTpConnections.Count == 0 ? "found" : "unique");
                        VConsole.AppndError(
                           "Cannot configure TP high level routing from {0}",
                           sourceChannelName);
                        continue;
                     }
                     AR40.ICanTpConnection arTargetCanTpConnection = arTargetCanTpConnections[0];
                     if (arTargetCanTpConnection.TpSdu == null)
                     {
                        continue;
                     }
                     string arTargetPtName = "PT_" + arTargetCanTpConnection.TpSdu.ShortName;
                     arTargetPduTriggering = getPduTriggering(
                        arTargetCanTpConnection.Parent.CommunicationCluster,
                        arTargetPtName);
                     if (arTargetPduTriggering == null)
                     {
                        continue;
                     }

                     AR40.ICommunicationConnector arTargetCommunicationConnector = getConnector(
                        arGateway.Ecu,
                        arTargetPduTriggering.Parent);
                     if (arTargetCommunicationConnector == null)
                     {
                        continue;
                     }
                     string arTargetPpName = "PP_" + arTargetCanTpConnection.TpSdu.ShortName + "_Tx";
                     if (arTargetCommunicationConnector.GetIPduPort(arTargetPpName) == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not send target pdu {1}.{2}",
                           xtTpHighLevelRouting.EcuInstance.ShortName,
                           arTargetPduTriggering.Parent.Parent.Parent.ShortName,
                           arTargetCanTpConnection.TpSdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure TP high level routing from {0}",
                           sourceChannelName);
                        continue;
                     }
                  }
                  else if (xtTpHighLevelRouting.TargetLinTpConnection != null)
                  {
                     List<AR40.ILinTpConnection> arTargetLinTpConnections = getLinTpConnections(
                        xtTpHighLevelRouting.TargetLinTpConnection.ShortName, arSystemManager);
                     if (arTargetLinTpConnections.Count != 1)
                     {
                        VConsole.WriteError(
                           "Target LIN TP connection {0} not {1}",
                           targetChannelName,
                           arTargetLinTpConnections.Count == 0 ? "found" : "unique");
                        VConsole.AppndError(
                           "Cannot configure TP high level routing from {0}",
                           sourceChannelName);
                        continue;
                     }
                     AR40.ILinTpConnection arTargetLinTpConnection = arTargetLinTpConnections[0];
                     if (arTargetLinTpConnection.LinTpNSdu == null)
                     {
                        continue;
                     }
                     string arTargetPtName = "PT_" + arTargetLinTpConnection.LinTpNSdu.ShortName;
                     arTargetPduTriggering = getPduTriggering(
                        arTargetLinTpConnection.Parent.CommunicationCluster,
                        arTargetPtName);
                     if (arTargetPduTriggering == null)
                     {
                        continue;
                     }

                     AR40.ICommunicationConnector arTargetCommunicationConnector = getConnector(
                        arGateway.Ecu,
                        arTargetPduTriggering.Parent);
                     if (arTargetCommunicationConnector == null)
                     {
                        continue;
                     }
                     string arTargetPpName = "PP_" + arTargetLinTpConnection.LinTpNSdu.ShortName + "_Tx";
                     if (arTargetCommunicationConnector.GetIPduPort(arTargetPpName) == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not send target pdu {1}.{2}",
                           xtTpHighLevelRouting.EcuInstance.ShortName,
                           arTargetPduTriggering.Parent.Parent.Parent.ShortName,
                           arTargetLinTpConnection.LinTpNSdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure TP high level routing from {0}",
                           sourceChannelName);
                        continue;
                     }
                  }
                  else  // xtTpHighLevelRouting.TargetFlexrayTpConnection != null
                  {
                     List<AR40.IFlexrayArTpConnection> arTargetFlexrayArTpConnections = getFlexrayArTpConnections(
                        xtTpHighLevelRouting.TargetFlexrayTpConnection.ShortName, arSystemManager);
                     if (arTargetFlexrayArTpConnections.Count != 1)
                     {
                        VConsole.WriteError(
                           "Target FlexRay TP connection {0} not {1}",
                           targetChannelName,
                           arTargetFlexrayArTpConnections.Count == 0 ? "found" : "unique");
                        VConsole.AppndError(
                           "Cannot configure TP high level routing from {0}",
                           sourceChannelName);
                        continue;
                     }
                     AR40.IFlexrayArTpConnection arTargetFlexrayArTpConnection = arTargetFlexrayArTpConnections[0];
                     if (arTargetFlexrayArTpConnection.Source == null ||
                         arTargetFlexrayArTpConnection.Source.Connectors.Count != 1)
                     {
                        continue;
                     }
                     // The SDU choice is the mirror of the source side: when the gateway ECU owns
                     // the source connector, the target uses DirectTpSdu, otherwise ReversedTpSdu.
                     AR40.IIPdu arTargetTpSdu =
                        arTargetFlexrayArTpConnection.Source.Connectors[0].Parent == arGateway.Ecu ?
                        arTargetFlexrayArTpConnection.DirectTpSdu :
                        arTargetFlexrayArTpConnection.ReversedTpSdu;
                     if (arTargetTpSdu == null)
                     {
                        continue;
                     }
                     string arTargetPtName = "PT_" + arTargetTpSdu.ShortName;
                     arTargetPduTriggering = getPduTriggering(
                        arTargetFlexrayArTpConnection.Parent.Parent.CommunicationCluster,
                        arTargetPtName);
                     if (arTargetPduTriggering == null)
                     {
                        continue;
                     }

                     AR40.ICommunicationConnector arTargetCommunicationConnector = getConnector(
                        arGateway.Ecu,
                        arTargetPduTriggering.Parent);
                     if (arTargetCommunicationConnector == null)
                     {
                        continue;
                     }
                     string arTargetPpName = "PP_" + arTargetTpSdu.ShortName + "_Tx";
                     if (arTargetCommunicationConnector.GetIPduPort(arTargetPpName) == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not send target pdu {1}.{2}",
                           xtTpHighLevelRouting.EcuInstance.ShortName,
                           arTargetPduTriggering.Parent.Parent.Parent.ShortName,
                           arTargetTpSdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure TP high level routing from {0}",
                           sourceChannelName);
                        continue;
                     }
                  }

                  // create mapping
                  arGateway.CreateIPduMapping(
                     arSourcePduTriggering,
                     arTargetPduTriggering,
                     false);
               }
            }  //foreach (ITpHighLevelRouting xtTpHighLevelRouting in xtGatewayRouting.TpHighLevelRoutings)
            
            // TP low level routing
            foreach (ITpLowLevelRouting xtTpLowLevelRouting in xtGatewayRouting.TpLowLevelRoutings)
            {
               // TP low-level routings support only CAN and J1939 clusters, so null LIN and
               // FlexRay clusters and an empty FlexRay channel are passed throughout.
               if (xtTpLowLevelRouting.EcuInstance != null)
               {
                  // With only CAN and J1939 given, getChannelName returns the CAN name when both
                  // are set. getChannelAndConnector below prefers J1939.
                  string sourceChannelName = getChannelName(
                     xtTpLowLevelRouting.SourceCanCluster,
                     xtTpLowLevelRouting.SourceJ1939Cluster,
                     null,
                     null,
                     "");
                  string targetChannelName = getChannelName(
                     xtTpLowLevelRouting.TargetCanCluster,
                     xtTpLowLevelRouting.TargetJ1939Cluster,
                     null,
                     null,
                     "");
                  if (sourceChannelName == "" || targetChannelName == "")
                  {
                     continue;
                  }
                  AR40.IGateway arGateway = getGateway(
                     xtTpLowLevelRouting.EcuInstance.ShortName,
                     "TP low level routing",
                     sourceChannelName,
                     targetChannelName,
                     arSystemManager);
                  if (arGateway == null)
                  {
                     continue;
                  }

                  AR40.IPhysicalChannel                          sourcePhysicalChannel      = null;
                  AR40.ICommunicationConnector                   sourceCommunicationConnector = null;
                  if (!getChannelAndConnector(
                     xtTpLowLevelRouting.EcuInstance,
                     xtTpLowLevelRouting.SourceJ1939Cluster,
                     xtTpLowLevelRouting.SourceCanCluster,
                     null,
                     null,
                     "",
                     "TP low level routing",
                     sourceChannelName,
                     targetChannelName,
                     arGateway.Ecu,
                     arSystemManager,
                     out sourcePhysicalChannel,
                     out sourceCommunicationConnector))
                  {
                     continue;
                  }

                  AR40.IPhysicalChannel                          targetPhysicalChannel      = null;
                  AR40.ICommunicationConnector                   targetCommunicationConnector = null;
                  if (!getChannelAndConnector(
                     xtTpLowLevelRouting.EcuInstance,
                     xtTpLowLevelRouting.TargetJ1939Cluster,
                     xtTpLowLevelRouting.TargetCanCluster,
                     null,
                     null,
                     "",
                     "TP low level routing",
                     sourceChannelName,
                     targetChannelName,
                     arGateway.Ecu,
                     arSystemManager,
                     out targetPhysicalChannel,
                     out targetCommunicationConnector))
                  {
                     continue;
                  }

                  // Each N-PDU mapping becomes an I-PDU mapping between "_Tp" triggerings, with
                  // false as the last argument, once both triggerings and both ports are found.
                  foreach (INPduMapping xtNPduMapping in xtTpLowLevelRouting.NPduMappings)
                  {
                     if (xtNPduMapping.SourceNPdu == null || xtNPduMapping.TargetNPdu == null)
                     {
                        continue;
                     }

                     // source triggering
                     string arSourcePtName = "PT_" + xtNPduMapping.SourceNPdu.ShortName + "_Tp";
                     // N-PDU names carry a "_Tp" suffix: "NP1" becomes triggering "PT_NP1_Tp" and
                     // receive port "PP_NP1_Tp_Rx".
                     AR40.IPduTriggering arSourcePduTriggering = sourcePhysicalChannel.GetPduTriggering(arSourcePtName);
                     if (arSourcePduTriggering == null)
                     {
                        VConsole.WriteError(
                           "Source pdu {0} not found",
                           xtNPduMapping.SourceNPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure TP low level routing from {0}.{1} to {2}.{3} via {4}",
                           sourceChannelName,
                           xtNPduMapping.SourceNPdu.ShortName,
                           targetChannelName,
                           xtNPduMapping.TargetNPdu.ShortName,
                           xtTpLowLevelRouting.EcuInstance.ShortName);
                        continue;
                     }
                     string arSourcePpName = "PP_" + xtNPduMapping.SourceNPdu.ShortName + "_Tp_Rx";
                     if (sourceCommunicationConnector.GetIPduPort(arSourcePpName) == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not receive source pdu {1}.{2}",
                           xtTpLowLevelRouting.EcuInstance.ShortName,
                           sourceChannelName,
                           xtNPduMapping.SourceNPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure TP low level routing to {0}.{1}",
                           targetChannelName,
                           xtNPduMapping.TargetNPdu.ShortName);
                        continue;
                     }

                     // target triggering
                     string arTargetPtName = "PT_" + xtNPduMapping.TargetNPdu.ShortName + "_Tp";
                     AR40.IPduTriggering arTargetPduTriggering = targetPhysicalChannel.GetPduTriggering(arTargetPtName);
                     if (arTargetPduTriggering == null)
                     {
                        VConsole.WriteError(
                           "Target pdu {0} not found",
                           xtNPduMapping.TargetNPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure TP low level routing from {0}.{1} to {2}.{3} via {4}",
                           sourceChannelName,
                           xtNPduMapping.SourceNPdu.ShortName,
                           targetChannelName,
                           xtNPduMapping.TargetNPdu.ShortName,
                           xtTpLowLevelRouting.EcuInstance.ShortName);
                        continue;
                     }
                     // The target N-PDU must have a send port named "PP_<npdu>_Tp_Tx" on the
                     // target connector.
                     string arTargetPpName = "PP_" + xtNPduMapping.TargetNPdu.ShortName + "_Tp_Tx";
                     if (targetCommunicationConnector.GetIPduPort(arTargetPpName) == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not send target pdu {1}.{2}",
                           xtTpLowLevelRouting.EcuInstance.ShortName,
                           targetChannelName,
                           xtNPduMapping.TargetNPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure TP low level routing from {0}.{1}",
                           sourceChannelName,
                           xtNPduMapping.SourceNPdu.ShortName);
                        continue;
                     }

                     // create mapping
                     arGateway.CreateIPduMapping(
                        arSourcePduTriggering,
                        arTargetPduTriggering,
                        false);
                  }
               }
            }  //foreach (ITpLowLevelRouting xtTpLowLevelRouting in xtGatewayRouting.TpLowLevelRoutings)
         }
      }

      /// <summary>
      /// Builds a display name from the first cluster that is set, checking CAN, then J1939, then
      /// LIN, then FlexRay. It returns "" when none is set, which callers treat as "skip this
      /// routing".
      /// </summary>
      private string getChannelName(
         ICanCluster       xtCanCluster,
         IJ1939Cluster     xtJ1939Cluster,
         ILinCluster       xtLinCluster,
         IFlexrayCluster   xtFlexrayCluster,
         string            flexrayChannel)
      {
         if (xtCanCluster != null)
         {
            return xtCanCluster.ShortName;
         }
         if (xtJ1939Cluster != null)
         {
            return xtJ1939Cluster.ShortName;
         }
         if (xtLinCluster != null)
         {
            return xtLinCluster.ShortName;
         }
         // A FlexRay cluster without a channel gives only the cluster name, for example "FR1".
         // With channel "B" the result is "FR1(B)".
         if (xtFlexrayCluster != null && flexrayChannel == "")
         {
            return xtFlexrayCluster.ShortName;
         }
         if (xtFlexrayCluster != null && flexrayChannel != "")
         {
            return xtFlexrayCluster.ShortName + "(" + flexrayChannel + ")";
         }
         return "";
      }

      /// <summary>
      /// Maps a PDU's interface type to its element-style name for error messages. Types not listed
      /// give "", so the message then shows an empty type.
      /// </summary>
      private string getPduType(AR40.IPdu arPdu)
      {
         if (arPdu is AR40.IISignalIPdu)
         {
            return "I-SIGNAL-I-PDU";
         }
         if (arPdu is AR40.IMultiplexedIPdu)
         {
            return "MULTIPLEXED-I-PDU";
         }
         if (arPdu is AR40.IUserDefinedPdu)
         {
            return "USER-DEFINED-PDU";
         }
         if (arPdu is AR40.IDcmIPdu)
         {
            return "DCM-I-PDU";
         }
         if (arPdu is AR40.INPdu)
         {
            return "N-PDU";
         }
         if (arPdu is AR40.INmPdu)
         {
            return "NM-PDU";
         }
         return "";
      }

      /// <summary>
      /// Returns the gateway named after the ECU, creating it on first use. An unknown ECU is
      /// reported together with the routing kind and both channel names, and null is returned.
      /// </summary>
      private AR40.IGateway getGateway(
         string             ecuInstanceName,
         string             routing,
         string             sourceChannelName,
         string             targetChannelName,
         AR40.SystemManager arSystemManager)
      {
         // The gateway is looked up by the ECU's short name. Repeated routings through the same
         // ECU therefore reuse one gateway and add their mappings to it.
         AR40.IGateway arGateway = arSystemManager.GetGateway(ecuInstanceName);
         if (arGateway == null)
         {
            AR40.IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(ecuInstanceName);
            if (arEcuInstance == null)
            {
               VConsole.WriteError(
                  "Gateway {0} not found",
                  ecuInstanceName);
               VConsole.AppndError(
                  "Cannot configure {0} from {1} to {2}",
                  routing,
                  sourceChannelName,
                  targetChannelName);
               return null;
            }
            // The new gateway goes into the "Gateway" package under the ECU's name and is
            // registered with that ECU.
            arGateway = arSystemManager.CreateGateway(PACKAGE_GATEWAY, arEcuInstance.ShortName, "", arEcuInstance);
            if (arGateway == null)
            {
               return null;
            }
            arGateway.RegisterEcu(arEcuInstance);
         }
         else if (arGateway.Ecu == null)
         {
            // An existing gateway with no ECU is rejected silently, since every caller needs
            // arGateway.Ecu to find connectors.
            return null;
         }
         return arGateway;
      }

      /// <summary>
      /// Resolves one side of a routing to its single physical channel and the ECU's connector on
      /// that channel, checking J1939, then CAN, then LIN, and otherwise FlexRay. A false result
      /// means the outs cannot be used. Missing clusters and missing FlexRay channels are reported;
      /// variant or channel counts other than one, and missing connectors, fail silently.
      /// </summary>
      private bool getChannelAndConnector(
         IEcuInstance       xtEcuInstance,
         IJ1939Cluster      xtJ1939Cluster,
         ICanCluster        xtCanCluster,
         ILinCluster        xtLinCluster,
         IFlexrayCluster    xtFlexrayCluster,
         string             flexrayChannel,
         string             routing,
         string             sourceChannelName,
         string             targetChannelName,
         AR40.IEcuInstance  arEcuInstance,
         AR40.SystemManager arSystemManager,
         out AR40.IPhysicalChannel                   arPhysicalChannel,
         out AR40.ICommunicationConnector            arCommunicationConnector)
      {
         // Both outs are set before any return, so callers always receive null on failure. The
         // FlexRay channel search below also relies on arPhysicalChannel starting as null.
         arPhysicalChannel = null;
         arCommunicationConnector = null;

         // J1939 clusters use CAN physical channels and CAN connectors. This branch differs from
         // the CAN branch only in which cluster it looks up.
         if (xtJ1939Cluster != null)
         {
            AR40.IJ1939Cluster arJ1939Cluster = arSystemManager.GetJ1939Cluster(xtJ1939Cluster.ShortName);
            if (arJ1939Cluster == null)
            {
               VConsole.WriteError(
                  "J1939 cluster {0} not found",
                  xtJ1939Cluster.ShortName);
               VConsole.AppndError(
                  "Cannot configure {0} from {1} to {2} via {3}",
                  routing,
                  sourceChannelName,
                  targetChannelName,
                  xtEcuInstance.ShortName);
               return false;
            }
            else
            {
               // Only a cluster with exactly one variant holding exactly one channel is accepted,
               // because nothing here chooses among several.
               if (arJ1939Cluster.J1939ClusterVariants.Count != 1)
               {
                  return false;
               }
               else if (arJ1939Cluster.J1939ClusterVariants[0].CanPhysicalChannels.Count != 1)
               {
                  return false;
               }
               else
               {
                  arPhysicalChannel = arJ1939Cluster.J1939ClusterVariants[0].CanPhysicalChannels[0];
               }
               // Connector names come from the input cluster's name, for example "CN_CAN1" for
               // cluster "CAN1".
               string arCcName = "CN_" + xtJ1939Cluster.ShortName;
               {
                  arCommunicationConnector = arEcuInstance.GetCanCommunicationConnector(arCcName);
                  if (arCommunicationConnector == null)
                  {
                     return false;
                  }
               }
            }
         }
         else if (xtCanCluster != null)
         {
            AR40.ICanCluster arCanCluster = arSystemManager.GetCanCluster(xtCanCluster.ShortName);
            if (arCanCluster == null)
            {
               VConsole.WriteError(
                  "CAN cluster {0} not found",
                  xtCanCluster.ShortName);
               VConsole.AppndError(
                  "Cannot configure {0} from {1} to {2} via {3}",
                  routing,
                  sourceChannelName,
                  targetChannelName,
                  xtEcuInstance.ShortName);
               return false;
            }
            else
            {
               if (arCanCluster.CanClusterVariants.Count != 1)
               {
                  return false;
               }
               else if (arCanCluster.CanClusterVariants[0].CanPhysicalChannels.Count != 1)
               {
                  return false;
               }
               else
               {
                  arPhysicalChannel = arCanCluster.CanClusterVariants[0].CanPhysicalChannels[0];
               }
               string arCcName = "CN_" + xtCanCluster.ShortName;
               {
                  arCommunicationConnector = arEcuInstance.GetCanCommunicationConnector(arCcName);
                  if (arCommunicationConnector == null)
                  {
                     return false;
                  }
               }
            }
         }
         else if (xtLinCluster != null)
         {
            AR40.ILinCluster arLinCluster = arSystemManager.GetLinCluster(xtLinCluster.ShortName);
            if (arLinCluster == null)
            {
               VConsole.WriteError(
                  "LIN cluster {0} not found",
                  xtLinCluster.ShortName);
               VConsole.AppndError(
                  "Cannot configure {0} from {1} to {2} via {3}",
                  routing,
                  sourceChannelName,
                  targetChannelName,
                  xtEcuInstance.ShortName);
               return false;
            }
            else
            {
               if (arLinCluster.LinClusterVariants.Count != 1)
               {
                  return false;
               }
               else if (arLinCluster.LinClusterVariants[0].LinPhysicalChannels.Count != 1)
               {
                  return false;
               }
               else
               {
                  arPhysicalChannel = arLinCluster.LinClusterVariants[0].LinPhysicalChannels[0];
               }
               string arCcName = "CN_" + xtLinCluster.ShortName;
               {
                  arCommunicationConnector = arEcuInstance.GetLinCommunicationConnector(arCcName);
                  if (arCommunicationConnector == null)
                  {
                     return false;
                  }
               }
            }
         }
         else
         {
            // Reached whenever no J1939, CAN or LIN cluster is given, so callers must have ensured
            // a FlexRay cluster is set.
            AR40.IFlexrayCluster arFlexrayCluster = arSystemManager.GetFlexrayCluster(xtFlexrayCluster.ShortName);
            if (arFlexrayCluster == null)
            {
               VConsole.WriteError(
                  "FlexRay cluster {0} not found",
                  xtFlexrayCluster.ShortName);
               VConsole.AppndError(
                  "Cannot configure {0} from {1} to {2} via {3}",
                  routing,
                  sourceChannelName,
                  targetChannelName,
                  xtEcuInstance.ShortName);
               return false;
            }
            else
            {
               if (arFlexrayCluster.FlexrayClusterVariants.Count != 1)
               {
                  return false;
               }
               else if (flexrayChannel == "")
               {
                  // Without a channel letter, the cluster must have exactly one channel; a
                  // dual-channel cluster is reported here.
                  if (arFlexrayCluster.FlexrayClusterVariants[0].FlexrayPhysicalChannels.Count != 1)
                  {
                     VConsole.WriteError(
                        "FlexRay dual channel cluster {0} has no channel defined",
                        xtFlexrayCluster.ShortName);
                     VConsole.AppndError(
                        "Cannot configure {0} from {1} to {2} via {3}",
                        routing,
                        sourceChannelName,
                        targetChannelName,
                        xtEcuInstance.ShortName);
                     return false;
                  }
                  else
                  {
                     arPhysicalChannel = arFlexrayCluster.FlexrayClusterVariants[0].FlexrayPhysicalChannels[0];
                  }
               }
               else
               {
                  // Only the letters "A" and "B" are matched against ChannelA and ChannelB. Any
                  // other letter finds no channel and is reported below.
                  foreach (AR40.IFlexrayPhysicalChannel arFlexrayPhysicalChannel in arFlexrayCluster.FlexrayClusterVariants[0].FlexrayPhysicalChannels)
                  {
                     if ((flexrayChannel == "A" && arFlexrayPhysicalChannel.ChannelName == AR40.FlexrayChannelName.ChannelA) ||
                         (flexrayChannel == "B" && arFlexrayPhysicalChannel.ChannelName == AR40.FlexrayChannelName.ChannelB))
                     {
                        arPhysicalChannel = arFlexrayPhysicalChannel;
                        break;
                     }
                  }
                  if (arPhysicalChannel == null)
                  {
                     VConsole.WriteError(
                        "FlexRay channel {0} not found",
                        flexrayChannel);
                     VConsole.AppndError(
                        "Cannot configure {0} from {1} to {2} via {3}",
                        routing,
                        sourceChannelName,
                        targetChannelName,
                        xtEcuInstance.ShortName);
                     return false;
                  }
               }
               // FlexRay connectors are named per channel: cluster "FR1" with channel short name
               // "X" gives "CN_FR1_oX".
               string arCcName = "CN_" + arFlexrayCluster.ShortName + "_o" + arPhysicalChannel.ShortName;
               {
                  arCommunicationConnector = arEcuInstance.GetFlexrayCommunicationConnector(arCcName);
                  if (arCommunicationConnector == null)
                  {
                     return false;
                  }
               }
            }
         }
         return true;
      }

      /// <summary>
      /// Derives the ECU's connector from a physical channel using the same naming rules as
      /// getChannelAndConnector. The name is taken from two levels above the channel, which for
      /// channels reached through getPduTriggering is the cluster that holds the variant.
      /// </summary>
      private AR40.ICommunicationConnector getConnector(
         AR40.IEcuInstance     arEcuInstance,
         AR40.IPhysicalChannel arPhysicalChannel)
      {
         if (arPhysicalChannel is AR40.ICanPhysicalChannel)
         {
            string ccName = "CN_" + arPhysicalChannel.Parent.Parent.ShortName;
            return arEcuInstance.GetCanCommunicationConnector(ccName);
         }
         if (arPhysicalChannel is AR40.ILinPhysicalChannel)
         {
            string ccName = "CN_" + arPhysicalChannel.Parent.Parent.ShortName;
            return arEcuInstance.GetLinCommunicationConnector(ccName);
         }
         // Any channel that is neither CAN nor LIN is treated as FlexRay and gets the per-channel
         // connector name.
         string ccFrName = "CN_" + arPhysicalChannel.Parent.Parent.ShortName + "_o" + arPhysicalChannel.ShortName;
         return arEcuInstance.GetFlexrayCommunicationConnector(ccFrName);
      }

      /// <summary>
      /// Searches all variants and physical channels of a CAN, LIN or FlexRay cluster and returns
      /// the first triggering with this name. Other cluster types, or no match, give null.
      /// </summary>
      private AR40.IPduTriggering getPduTriggering(
         AR40.ICommunicationCluster arCommunicationCluster,
         string                     ptName)
      {
         if (arCommunicationCluster is AR40.ICanCluster)
         {
            foreach (AR40.ICanClusterConditional arCanClusterConditional in ((AR40.ICanCluster) arCommunicationCluster).CanClusterVariants)
            {
               foreach (AR40.ICanPhysicalChannel arCanPhysicalChannel in arCanClusterConditional.CanPhysicalChannels)
               {
                  AR40.IPduTriggering arPduTriggering = arCanPhysicalChannel.GetPduTriggering(ptName);
                  if (arPduTriggering != null)
                  {
                     return arPduTriggering;
                  }
               }
            }
         }
         else if (arCommunicationCluster is AR40.ILinCluster)
         {
            foreach (AR40.ILinClusterConditional arLinClusterConditional in ((AR40.ILinCluster) arCommunicationCluster).LinClusterVariants)
            {
               foreach (AR40.ILinPhysicalChannel arLinPhysicalChannel in arLinClusterConditional.LinPhysicalChannels)
               {
                  AR40.IPduTriggering arPduTriggering = arLinPhysicalChannel.GetPduTriggering(ptName);
                  if (arPduTriggering != null)
                  {
                     return arPduTriggering;
                  }
               }
            }
         }
         else if (arCommunicationCluster is AR40.IFlexrayCluster)
         {
            foreach (AR40.IFlexrayClusterConditional arFlexrayClusterConditional in ((AR40.IFlexrayCluster) arCommunicationCluster).FlexrayClusterVariants)
            {
               foreach (AR40.IFlexrayPhysicalChannel arFlexrayPhysicalChannel in arFlexrayClusterConditional.FlexrayPhysicalChannels)
               {
                  AR40.IPduTriggering arPduTriggering = arFlexrayPhysicalChannel.GetPduTriggering(ptName);
                  if (arPduTriggering != null)
                  {
                     return arPduTriggering;
                  }
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Collects every CAN TP connection with this name across all CAN TP configs. The caller
      /// treats a count of zero as "not found" and more than one as "not unique".
      /// </summary>
      private List<AR40.ICanTpConnection> getCanTpConnections(string shortName, AR40.SystemManager arSystemManager)
      {
         List<AR40.ICanTpConnection> arCanTpConnections = new List<AR40.ICanTpConnection>();
         foreach (AR40.ICanTpConfig arCanTpConfig in arSystemManager.CanTpConfigs)
         {
            foreach (AR40.ICanTpConnection arCanTpConnection in arCanTpConfig.GetCanTpConnections(shortName))
            {
               arCanTpConnections.Add(arCanTpConnection);
            }
         }
         return arCanTpConnections;
      }

      /// <summary>
      /// The LIN counterpart of getCanTpConnections, collecting matches across all LIN TP configs
      /// for the same uniqueness check.
      /// </summary>
      private List<AR40.ILinTpConnection> getLinTpConnections(string shortName, AR40.SystemManager arSystemManager)
      {
         List<AR40.ILinTpConnection> arLinTpConnections = new List<AR40.ILinTpConnection>();
         foreach (AR40.ILinTpConfig arLinTpConfig in arSystemManager.LinTpConfigs)
         {
            foreach (AR40.ILinTpConnection arLinTpConnection in arLinTpConfig.GetLinTpConnections(shortName))
            {
               arLinTpConnections.Add(arLinTpConnection);
            }
         }
         return arLinTpConnections;
      }
      
      /// <summary>
      /// FlexRay TP connections are searched one level deeper, per channel of each config, and each
      /// channel contributes at most one match.
      /// </summary>
      private List<AR40.IFlexrayArTpConnection> getFlexrayArTpConnections(string shortName, AR40.SystemManager arSystemManager)
      {
         List<AR40.IFlexrayArTpConnection> arFlexrayArTpConnections = new List<AR40.IFlexrayArTpConnection>();
         foreach (AR40.IFlexrayArTpConfig arFlexrayArTpConfig in arSystemManager.FlexrayArTpConfigs)
         {
            foreach (AR40.IFlexrayArTpChannel arFlexrayArTpChannel in arFlexrayArTpConfig.FlexrayArTpChannels)
            {
               AR40.IFlexrayArTpConnection arFlexrayArTpConnection = arFlexrayArTpChannel.GetFlexrayArTpConnection(shortName);
               if (arFlexrayArTpConnection != null)
               {
                  arFlexrayArTpConnections.Add(arFlexrayArTpConnection);
               }
            }
         }
         return arFlexrayArTpConnections;
      }
#endregion

#region pnc
      /// <summary>
      /// Applies each PNC configuration in turn, checking that its vector length and offset are
      /// set, positive and equal to any values already stored. It stores both on the AR40 system
      /// manager, then builds CAN and FlexRay PNCs for each of the configuration's clusters. A
      /// configuration that fails any check is skipped, and its clusters are not built.
      /// </summary>
      public void CreatePNCs(ISystemManager xtSystemManager, AR40.SystemManager arSystemManager)
      {
         // This pass runs over every configuration before the main loop. If AR41_00043 is set and
         // any single configuration has AdjustPncIdentifiers set, the identifiers of all
         // configurations are shifted.
         bool pncRequestGlobal = false;
         if (arSystemManager.AR41_00043)
         {
            foreach (IPncConfiguration xtPncConfiguration in xtSystemManager.PncConfigurations)
            {
               if (xtPncConfiguration.AdjustPncIdentifiers == true)
               {
                  pncRequestGlobal = true;
               }
            }
         }
         foreach (IPncConfiguration xtPncConfiguration in xtSystemManager.PncConfigurations)
         {
            if (xtPncConfiguration.PncVectorLength == null)
            {
               VConsole.WriteError("Partial network vector length not defined");
               VConsole.AppndError("Cannot configure partial network");
               continue;
            }
            else
            {
               // The nullable value is known to be set here. Zero or negative lengths are
               // rejected.
               long pncVectorLength = (long) xtPncConfiguration.PncVectorLength;
               if (pncVectorLength <= 0)
               {
                  VConsole.WriteError("Invalid partial network vector length {0:D}", xtPncConfiguration.PncVectorLength);
                  VConsole.AppndError("Cannot configure partial network");
                  continue;
               }
               else
               {
                  // The first accepted configuration fixes the length for the whole system. For
                  // example, after 8 has been stored, a later configuration with 4 is reported and
                  // skipped.
                  if (arSystemManager.PncVectorLength != null)
                  {
                     if (xtPncConfiguration.PncVectorLength != arSystemManager.PncVectorLength)
                     {
                        VConsole.WriteError("Partial network vector length {0:D} is different from existing vector length {1:D}", xtPncConfiguration.PncVectorLength, arSystemManager.PncVectorLength);
                        VConsole.AppndError("Cannot configure partial network");
                        continue;
                     }
                  }
               }
            }
            
            if (xtPncConfiguration.PncVectorOffset == null)
            {
               VConsole.WriteError("Partial network vector offset not defined");
               VConsole.AppndError("Cannot configure partial network");
               continue;
            }
            else
            {
               // Offsets must also be positive, so an offset of 0 is rejected here.
               long pncVectorOffset = (long) xtPncConfiguration.PncVectorOffset;
               if (pncVectorOffset <= 0)
               {
                  VConsole.WriteError("Invalid partial network vector offset {0:D}", xtPncConfiguration.PncVectorOffset);
                  VConsole.AppndError("Cannot configure partial network");
                  continue;
               }
               else
               {
                  if (arSystemManager.PncVectorOffset != null)
                  {
                     if (xtPncConfiguration.PncVectorOffset != arSystemManager.PncVectorOffset)
                     {
                        VConsole.WriteError("Partial network vector offset {0:D} is different from existing vector offset {1:D}", xtPncConfiguration.PncVectorOffset, arSystemManager.PncVectorOffset);
                        VConsole.AppndError("Cannot configure partial network");
                        continue;
                     }
                  }
                  // Both values are stored only after length and offset have each passed.
                  // checkIraSignal, getPncPdu, getPncBaseType and getPncSignal all read them back
                  // later.
                  arSystemManager.PncVectorLength = xtPncConfiguration.PncVectorLength;
                  arSystemManager.PncVectorOffset = xtPncConfiguration.PncVectorOffset;
               }
            }
            
            // Shifting is by 8 identifiers per byte of offset. For example, with an offset of 2,
            // PNC identifier 3 becomes mapping identifier 19; without global shifting it stays 3.
            long pncIdentifierOffset;
            if (pncRequestGlobal == false)
            {
               pncIdentifierOffset = 0;
            }
            else
            {
               pncIdentifierOffset = 8 * ((long)xtPncConfiguration.PncVectorOffset);
            }

            // A cluster can name both a CAN and a FlexRay cluster, in which case both are built
            // with the same identifier offset.
            foreach (IPncCluster xtPncCluster in xtPncConfiguration.PncClusters)
            {
               if (xtPncCluster.CanCluster != null)
               {
                  CreateCanPNC(
                     xtPncCluster,
                     pncIdentifierOffset,
                     arSystemManager);
               }
               if (xtPncCluster.FlexrayCluster != null)
               {
                  CreateFlexrayPNC(
                     xtPncCluster,
                     pncIdentifierOffset,
                     xtSystemManager,
                     arSystemManager);
               }
            }
         }
      }

      /// <summary>
      /// For each ECU in the PNC cluster, this sets the CAN connector's PNC wakeup fields, then
      /// either registers the connector as a requester or fills per-PNC I-PDU groups with the ECU's
      /// PDUs, and finally adds the PNC_EIRA and PNC_ERA PDUs. Missing ECUs, connectors, PDUs and
      /// ports are reported and skipped.
      /// </summary>
      private void CreateCanPNC(
         IPncCluster                xtPncCluster,
         long                       pncIdentifierOffset,
         AR40.SystemManager         arSystemManager)
      {
         AR40.ICanCluster arCanCluster = arSystemManager.GetCanCluster(xtPncCluster.CanCluster.ShortName);
         if (arCanCluster == null)
         {
            VConsole.WriteError(
               "CAN cluster {0} not found",
               xtPncCluster.CanCluster.ShortName);
            VConsole.AppndError("Cannot configure partial network");
            return;
         }

         // Clusters with several variants or channels are skipped silently, as in
         // getChannelAndConnector.
         if (arCanCluster.CanClusterVariants.Count != 1)
         {
            return;
         }
         if (arCanCluster.CanClusterVariants[0].CanPhysicalChannels.Count != 1)
         {
            return;
         }
         AR40.ICanPhysicalChannel arCanPhysicalChannel = arCanCluster.CanClusterVariants[0].CanPhysicalChannels[0];
         // A channel named "CHNL" selects the naming in which connector and PDU names carry the
         // cluster name rather than the channel name. For cluster "CAN1" this gives connector
         // "CN_CAN1" and PDU suffix "_oCAN1"; otherwise the suffix is "" and the connector is
         // "CN_CAN1_o<channel>".
         bool single = arCanPhysicalChannel.ShortName == "CHNL";
         string spn = single ? "_o" + arCanCluster.ShortName : "";

         foreach (IPncEcu xtPncEcu in xtPncCluster.PncEcus)
         {
            if (xtPncEcu.EcuInstance == null)
            {
               continue;
            }
            AR40.IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(xtPncEcu.EcuInstance.ShortName);
            if (arEcuInstance == null)
            {
               VConsole.WriteError(
                  "ECU {0} not found",
                  xtPncEcu.EcuInstance.ShortName);
               VConsole.AppndError("Cannot configure partial network");
               continue;
            }
            string acName = single ? "CN_" + arCanCluster.ShortName : "CN_" + arCanCluster.ShortName + "_o" + arCanPhysicalChannel.ShortName;
            AR40.ICanCommunicationConnector arCanCommunicationConnector = arEcuInstance.GetCanCommunicationConnector(acName);
            if (arCanCommunicationConnector == null)
            {
               VConsole.WriteError(
                  "ECU {0} is not connected to CAN cluster {1}",
                  xtPncEcu.EcuInstance.ShortName,
                  xtPncCluster.CanCluster.ShortName);
               VConsole.AppndError("Cannot configure partial network");
               continue;
            }
            // These fields are overwritten each time the ECU is processed, so if a connector
            // appears in several PNC clusters, the last one wins. A null gateway type becomes None
            // through getPncGatewayType.
            arCanCommunicationConnector.PncGatewayType = getPncGatewayType(xtPncEcu.PncGatewayType);
            arCanCommunicationConnector.PncWakeupCanID = xtPncEcu.PncWakeupCanID;
            arCanCommunicationConnector.PncWakeupCanIDExtended = xtPncEcu.PncWakeupCanIDExtended;
            arCanCommunicationConnector.PncWakeupCanIDMask = xtPncEcu.PncWakeupCanIDMask;
            arCanCommunicationConnector.PncWakeupDataMask = xtPncEcu.PncWakeupDataMask;
            arCanCommunicationConnector.PncWakeupDlc = xtPncEcu.PncWakeupDlc;

            foreach (IPncGroup xtPncGroup in xtPncEcu.PncGroups)
            {
               if (xtPncGroup.PncIdentifier == null)
               {
                  continue;
               }
               // The mapping is found or created by the shifted identifier. Groups in different
               // ECUs with the same identifier share one mapping.
               AR40.IPncMapping arPncMapping = getPncMapping((pncIdentifierOffset + (long) xtPncGroup.PncIdentifier), xtPncGroup.PncName, arSystemManager);
               if (arPncMapping == null)
               {
                  continue;
               }
               arPncMapping.RegisterEcu(arEcuInstance);

               // A group with no direction adds no PDUs. The ECU's connector is only recorded as a
               // requester of this PNC.
               if (xtPncGroup.CommunicationDirection == null)
               {
                  arPncMapping.AddPncRequester(arCanCommunicationConnector);
               }
               else
               {
                  // This name appears only in error messages. It matches the group name built in
                  // createISignalIPduRefConditionals, for example "GW_oCAN1_oPNC_0x05_Rx" for ECU
                  // "GW", cluster "CAN1", unnamed PNC 5 and direction In.
                  string pncGroupName = xtPncEcu.EcuInstance.ShortName +
                                        "_o" + xtPncCluster.CanCluster.ShortName +
                                        "_o" + getPncMappingName(arPncMapping) +
                                        getSuffix(xtPncGroup.CommunicationDirection.Value);

                  foreach (ISignalIPdu xtSignalIPdu in xtPncGroup.SignalIPdus)
                  {

                     // The cluster-specific suffix selects the variant of the PDU that belongs to
                     // this cluster when single-channel naming is in use.
                     AR40.IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(xtSignalIPdu.ShortName, spn);
                     if (arISignalIPdu == null)
                     {
                        VConsole.WriteError(
                           "CAN message {0} not found",
                           xtSignalIPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure partial network group {0}",
                           pncGroupName);
                        continue;
                     }

                     // Ecu Pdu Ports
                     string arIPduPortName = "PP_" + xtSignalIPdu.ShortName + getSuffix(xtPncGroup.CommunicationDirection.Value);
                     // The direction decides both the port suffix and the wording: In looks for
                     // "PP_<pdu>_Rx" and reports "receive", any other direction looks for "_Tx"
                     // and reports "send".
                     AR40.IIPduPort arIPduPort = arCanCommunicationConnector.GetIPduPort(arIPduPortName);
                     if (arIPduPort == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not {1} CAN message {2}",
                           xtPncEcu.EcuInstance.ShortName,
                           getText(xtPncGroup.CommunicationDirection.Value),
                           xtSignalIPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot add CAN message to partial network group {0}",
                           pncGroupName);
                        continue;
                     }
                     // The direction cast is valid because this is the non-null branch. The PDU
                     // goes into the I-PDU group for this ECU, cluster, PNC and direction, which
                     // is created on first use.
                     createISignalIPduRefConditionals(arEcuInstance, xtPncCluster.CanCluster.ShortName, arPncMapping, (CommunicationDirection) xtPncGroup.CommunicationDirection, arISignalIPdu, arSystemManager);
                  }   //foreach (ISignalIPdu xtSignalIPdu in xtPncGroup.SignalIPdus)

                  foreach (IMultiplexedIPdu xtMultiplexedIPdu in xtPncGroup.MultiplexedIPdus)
                  {

                     AR40.IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu(xtMultiplexedIPdu.ShortName, spn);
                     if (arMultiplexedIPdu == null)
                     {
                        VConsole.WriteError(
                           "Multiplexed CAN message {0} not found",
                           xtMultiplexedIPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure partial network group {0}",
                           pncGroupName);
                        continue;
                     }

                     // Ecu Pdu Ports
                     string arIPduPortMpName = "PP_" + xtMultiplexedIPdu.ShortName + getSuffix(xtPncGroup.CommunicationDirection.Value);
                     AR40.IIPduPort arIPduPortMp = arCanCommunicationConnector.GetIPduPort(arIPduPortMpName);
                     if (arIPduPortMp == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not {1} multiplexed CAN message {2}",
                           xtPncEcu.EcuInstance.ShortName,
                           getText(xtPncGroup.CommunicationDirection.Value),
                           xtMultiplexedIPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot add multiplexed CAN message to partial network group {0}",
                           pncGroupName);
                        continue;
                     }
                     // The multiplexed PDU itself is not added to the group; its dynamic
                     // alternatives and static part are. Each part is added only if the ECU has
                     // its own port for it, and parts without a port are skipped silently.
                     IEnumerable<AR40.IISignalIPdu> arISignalIPdus = getISignalIPdus(arMultiplexedIPdu);
                     foreach (AR40.IISignalIPdu arSignalIPdu in arISignalIPdus)
                     {
                        string arIPduPortName = "PP_" + arSignalIPdu.ShortName + getSuffix(xtPncGroup.CommunicationDirection.Value);
                        AR40.IIPduPort arIPduPort = arCanCommunicationConnector.GetIPduPort(arIPduPortName);
                        if (arIPduPort != null)
                        {
                           createISignalIPduRefConditionals(arEcuInstance, xtPncCluster.CanCluster.ShortName, arPncMapping, (CommunicationDirection) xtPncGroup.CommunicationDirection, arSignalIPdu, arSystemManager);
                        }
                     }
                  }   //foreach (IMultiplexedIPdu xtMultiplexedIPdu in xtPncGroup.MultiplexedIPdus)
               }
            }   //foreach (IPncGroup xtPncGroup in xtPncEcu.PncGroups)

            // PNC_EIRA and PNC_ERA PDUs
            {
               // The nested blocks only scope names. For ECU "GW" the groups are "GW_oPNC_Tx" for
               // the IRA network-management PDUs and "GW_oPNC_Rx" for the EIRA and ERA PDUs.
               string ipgNameTx = xtPncEcu.EcuInstance.ShortName + "_oPNC_Tx";
               {
                  string ipgNameRx = xtPncEcu.EcuInstance.ShortName + "_oPNC_Rx";
                  {
                     // The receive group is created unless MsrVersion is set, is above 18, and the
                     // cluster has that specific Oem value. In that case the group stays null, and
                     // setPncPdu still creates the PDUs but adds them to no group.
                     AR40.IISignalIPduGroup arISignalIPduGroup = null;
                     // for MSR SP6.1 and higher
                     if (arSystemManager.MsrVersion == null ||
                         arSystemManager.MsrVersion <= 18 ||
                         arCanCluster.Oem != AR40.Oem.Calrera)
                     {
                        arISignalIPduGroup = getISignalIPduGroup(arEcuInstance, ipgNameRx, AR40.CommunicationDirection.In, arSystemManager);  //PNC_EIRA is always received
                     }
                     // The transmitted network-management PDUs on this channel are checked for an
                     // IRA signal, and they may be added to the Tx group.
                     checkIraSignal(arCanPhysicalChannel, arCanCommunicationConnector, ipgNameTx, arSystemManager);
                     // EIRA uses the fixed suffix "_oCAN", so all CAN clusters share one PNC_EIRA
                     // PDU of a given length, each with its own triggering per channel.
                     setEiraPdu(arCanPhysicalChannel, arCanCommunicationConnector, arISignalIPduGroup, "_oCAN", arSystemManager);
                     // ERA uses the cluster suffix, so it is per cluster under "CHNL" naming. It
                     // is added only when the connector's gateway type is Active or Passive.
                     setEraPdu(arCanPhysicalChannel, arCanCommunicationConnector, arISignalIPduGroup, spn, arSystemManager);
                  }
               }
            }
         }   //foreach (IPncEcu xtPncEcu in xtPncCluster.PncEcus)
      }

      /// <summary>
      /// Works like CreateCanPNC, but handles up to two channels. The ECU's connectors on channels
      /// A and B are each handled when present, and I-PDU groups can be split per channel when the
      /// input system manager marks the ECU's groups as channel specific.
      /// </summary>
      private void CreateFlexrayPNC(
         IPncCluster                xtPncCluster,
         long                       pncIdentifierOffset,
         ISystemManager             xtSystemManager,
         AR40.SystemManager         arSystemManager)
      {
         AR40.IFlexrayCluster arFlexrayCluster = arSystemManager.GetFlexrayCluster(xtPncCluster.FlexrayCluster.ShortName);
         if (arFlexrayCluster == null)
         {
            VConsole.WriteError(
               "FlexRay cluster {0} not found",
               xtPncCluster.FlexrayCluster.ShortName);
            VConsole.AppndError("Cannot configure partial network");
            return;
         }
         // Each channel is found by ChannelName in the only variant; a channel may be absent. A
         // cluster with neither channel A nor channel B is skipped silently.
         AR40.IFlexrayPhysicalChannel arFlexrayPhysicalChannel_A = getFlexrayPhysicalChannel(
            arFlexrayCluster, AR40.FlexrayChannelName.ChannelA);
         AR40.IFlexrayPhysicalChannel arFlexrayPhysicalChannel_B = getFlexrayPhysicalChannel(
            arFlexrayCluster, AR40.FlexrayChannelName.ChannelB);
         if (arFlexrayPhysicalChannel_A == null && arFlexrayPhysicalChannel_B == null)
         {
            return;
         }
   
         foreach (IPncEcu xtPncEcu in xtPncCluster.PncEcus)
         {
            if (xtPncEcu.EcuInstance == null)
            {
               continue;
            }
            AR40.IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(xtPncEcu.EcuInstance.ShortName);
            if (arEcuInstance == null)
            {
               VConsole.WriteError(
                  "ECU {0} not found",
                  xtPncEcu.EcuInstance.ShortName);
               VConsole.AppndError("Cannot configure partial network");
               continue;
            }
            // An ECU attached to only one channel gets a null connector for the other one, and
            // every later step checks each connector separately.
            AR40.IFlexrayCommunicationConnector arFlexrayCommunicationConnectorA = null;
            if (arFlexrayPhysicalChannel_A != null)
            {
               string fccName_A = "CN_" + arFlexrayCluster.ShortName + "_o" + arFlexrayPhysicalChannel_A.ShortName;
               arFlexrayCommunicationConnectorA = arEcuInstance.GetFlexrayCommunicationConnector(fccName_A);
            }
            AR40.IFlexrayCommunicationConnector arFlexrayCommunicationConnectorB = null;
            if (arFlexrayPhysicalChannel_B != null)
            {
               string fccName_B = "CN_" + arFlexrayCluster.ShortName + "_o" + arFlexrayPhysicalChannel_B.ShortName;
               arFlexrayCommunicationConnectorB = arEcuInstance.GetFlexrayCommunicationConnector(fccName_B);
            }
            if (arFlexrayCommunicationConnectorA == null && arFlexrayCommunicationConnectorB == null)
            {
               VConsole.WriteError(
                  "ECU {0} is not connected to FlexRay cluster {1}",
                  xtPncEcu.EcuInstance.ShortName,
                  xtPncCluster.FlexrayCluster.ShortName);
               VConsole.AppndError("Cannot configure partial network");
               continue;
            }
            
            // FlexRay connectors take the input wakeup data mask as their PNC filter data mask;
            // the CAN wakeup ID and DLC fields are not used here.
            if (arFlexrayCommunicationConnectorA != null)
            {
               arFlexrayCommunicationConnectorA.PncFilterDataMask = xtPncEcu.PncWakeupDataMask;
               arFlexrayCommunicationConnectorA.PncGatewayType = getPncGatewayType(xtPncEcu.PncGatewayType);
            }
            if (arFlexrayCommunicationConnectorB != null)
            {
               arFlexrayCommunicationConnectorB.PncFilterDataMask = xtPncEcu.PncWakeupDataMask;
               arFlexrayCommunicationConnectorB.PncGatewayType = getPncGatewayType(xtPncEcu.PncGatewayType);
            }
            // This decides whether groups are named per channel ("_ChA"/"_ChB") or once per
            // cluster. It is asked per ECU and cluster from the input system manager.
            bool channelSpecific = xtSystemManager.IsPduGroupChannelSpecific(xtPncEcu.EcuInstance.ShortName, xtPncCluster.FlexrayCluster.ShortName);

            foreach (IPncGroup xtPncGroup in xtPncEcu.PncGroups)
            {
               if (xtPncGroup.PncIdentifier == null)
               {
                  continue;
               }
               AR40.IPncMapping arPncMapping = getPncMapping((pncIdentifierOffset + (long) xtPncGroup.PncIdentifier), xtPncGroup.PncName, arSystemManager);
               if (arPncMapping == null)
               {
                  continue;
               }
               arPncMapping.RegisterEcu(arEcuInstance);

               if (xtPncGroup.CommunicationDirection == null)
               {
                  if (arFlexrayCommunicationConnectorA != null)
                  {
                     arPncMapping.AddPncRequester(arFlexrayCommunicationConnectorA);
                  }
                  if (arFlexrayCommunicationConnectorB != null)
                  {
                     arPncMapping.AddPncRequester(arFlexrayCommunicationConnectorB);
                  }
               }
               else
               {
                  string pncGroupName;
                  // The "[A|B]" form appears only in messages, since a single message may concern
                  // either of the per-channel groups created below.
                  if (channelSpecific == false)
                  {
                     pncGroupName = xtPncEcu.EcuInstance.ShortName +
                                    "_o" + xtPncCluster.FlexrayCluster.ShortName +
                                    "_o" + getPncMappingName(arPncMapping) +
                                    getSuffix(xtPncGroup.CommunicationDirection.Value);
                  }
                  else
                  {
                     pncGroupName = xtPncEcu.EcuInstance.ShortName +
                                    "_o" + xtPncCluster.FlexrayCluster.ShortName +
                                    "_Ch[A|B]_o" + getPncMappingName(arPncMapping) +
                                    getSuffix(xtPncGroup.CommunicationDirection.Value);
                  }
                  foreach (ISignalIPdu xtSignalIPdu in xtPncGroup.SignalIPdus)
                  {

                     // FlexRay PDUs are looked up with an empty suffix, so unlike CAN there is no
                     // per-cluster variant.
                     AR40.IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(xtSignalIPdu.ShortName, "");
                     if (arISignalIPdu == null)
                     {
                        VConsole.WriteError(
                           "FlexRay frame {0} not found",
                           xtSignalIPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure partial network group {0}",
                           pncGroupName);
                        continue;
                     }

                     // Ecu Pdu Ports
                     string arIPduPortName = "PP_" + xtSignalIPdu.ShortName + getSuffix(xtPncGroup.CommunicationDirection.Value);
                     // A PDU counts as present if either connector has the port; only when both
                     // lack it is an error reported.
                     AR40.IIPduPort arIPduPort_A = arFlexrayCommunicationConnectorA != null ? arFlexrayCommunicationConnectorA.GetIPduPort(arIPduPortName) : null;
                     AR40.IIPduPort arIPduPort_B = arFlexrayCommunicationConnectorB != null ? arFlexrayCommunicationConnectorB.GetIPduPort(arIPduPortName) : null;
                     if (arIPduPort_A == null && arIPduPort_B == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not {1} FlexRay frame {2}",
                           xtPncEcu.EcuInstance.ShortName,
                           getText(xtPncGroup.CommunicationDirection.Value),
                           xtSignalIPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot add FlexRay frame to partial network group {0}",
                           pncGroupName);
                        continue;
                     }
                     // With channel-specific groups, a PDU is added to the group of each channel
                     // whose connector has the port, for example "GW_oFR1_ChA_oPNC_0x05_Tx" for
                     // channel A.
                     if (channelSpecific && arIPduPort_A != null)
                     {
                        createISignalIPduRefConditionals(arEcuInstance, xtPncCluster.FlexrayCluster.ShortName, "A", arPncMapping, (CommunicationDirection) xtPncGroup.CommunicationDirection, arISignalIPdu, arSystemManager);
                     }
                     if (channelSpecific && arIPduPort_B != null)
                     {
                        createISignalIPduRefConditionals(arEcuInstance, xtPncCluster.FlexrayCluster.ShortName, "B", arPncMapping, (CommunicationDirection) xtPncGroup.CommunicationDirection, arISignalIPdu, arSystemManager);
                     }
                     // Otherwise one group per cluster receives the PDU, whichever channel carries
                     // it; the check above guarantees that at least one does.
                     if (!channelSpecific)
                     {
                        createISignalIPduRefConditionals(arEcuInstance, xtPncCluster.FlexrayCluster.ShortName, arPncMapping, (CommunicationDirection) xtPncGroup.CommunicationDirection, arISignalIPdu, arSystemManager);
                     }
                  }   //foreach (ISignalIPdu xtSignalIPdu in xtPncGroup.SignalIPdus)

                  foreach (IMultiplexedIPdu xtMultiplexedIPdu in xtPncGroup.MultiplexedIPdus)
                  {

                     AR40.IMultiplexedIPdu arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu(xtMultiplexedIPdu.ShortName, "");
                     if (arMultiplexedIPdu == null)
                     {
                        VConsole.WriteError(
                           "Multiplexed FlexRay frame {0} not found",
                           xtMultiplexedIPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot configure partial network group {0}",
                           pncGroupName);
                        continue;
                     }

                     // Ecu Pdu Ports
                     string arIPduPortMpName = "PP_" + xtMultiplexedIPdu.ShortName + getSuffix(xtPncGroup.CommunicationDirection.Value);
                     AR40.IIPduPort arIPduPortMp_A = arFlexrayCommunicationConnectorA != null ? arFlexrayCommunicationConnectorA.GetIPduPort(arIPduPortMpName) : null;
                     AR40.IIPduPort arIPduPortMp_B = arFlexrayCommunicationConnectorB != null ? arFlexrayCommunicationConnectorB.GetIPduPort(arIPduPortMpName) : null;
                     if (arIPduPortMp_A == null && arIPduPortMp_B == null)
                     {
                        VConsole.WriteError(
                           "ECU {0} does not {1} multiplexed FlexRay frame {2}",
                           xtPncEcu.EcuInstance.ShortName,
                           getText(xtPncGroup.CommunicationDirection.Value),
                           xtMultiplexedIPdu.ShortName);
                        VConsole.AppndError(
                           "Cannot add multiplexed FlexRay frame to partial network group {0}",
                           pncGroupName);
                        continue;
                     }
                     IEnumerable<AR40.IISignalIPdu> arISignalIPdus = getISignalIPdus(arMultiplexedIPdu);
                     foreach (AR40.IISignalIPdu arSignalIPdu in arISignalIPdus)
                     {
                        string arIPduPortName = "PP_" + arSignalIPdu.ShortName + getSuffix(xtPncGroup.CommunicationDirection.Value);
                        AR40.IIPduPort arIPduPort_A = arFlexrayCommunicationConnectorA != null ? arFlexrayCommunicationConnectorA.GetIPduPort(arIPduPortName) : null;
                        AR40.IIPduPort arIPduPort_B = arFlexrayCommunicationConnectorB != null ? arFlexrayCommunicationConnectorB.GetIPduPort(arIPduPortName) : null;
                        if (channelSpecific && arIPduPort_A != null)
                        {
                           createISignalIPduRefConditionals(arEcuInstance, xtPncCluster.FlexrayCluster.ShortName, "A", arPncMapping, (CommunicationDirection) xtPncGroup.CommunicationDirection, arSignalIPdu, arSystemManager);
                        }
                        if (channelSpecific && arIPduPort_B != null)
                        {
                           createISignalIPduRefConditionals(arEcuInstance, xtPncCluster.FlexrayCluster.ShortName, "B", arPncMapping, (CommunicationDirection) xtPncGroup.CommunicationDirection, arSignalIPdu, arSystemManager);
                        }
                        // Without channel-specific groups, a multiplexed part is added once if
                        // either channel has a port for it. Parts without any port are skipped
                        // silently.
                        if (!channelSpecific)
                        {
                           if (arIPduPort_A != null || arIPduPort_B != null)
                           {
                              createISignalIPduRefConditionals(arEcuInstance, xtPncCluster.FlexrayCluster.ShortName, arPncMapping, (CommunicationDirection) xtPncGroup.CommunicationDirection, arSignalIPdu, arSystemManager);
                           }
                        }
                     }
                  }   //foreach (IMultiplexedIPdu xtMultiplexedIPdu in xtPncGroup.MultiplexedIPdus)
               }
            }   //foreach (IPncGroup xtPncGroup in xtPncEcu.PncGroups)

            // PNC_EIRA and PNC_ERA PDUs
            {
               string ipgNameTx = xtPncEcu.EcuInstance.ShortName + "_oPNC_Tx";
               {
                  string ipgNameRx = xtPncEcu.EcuInstance.ShortName + "_oPNC_Rx";
                  {
                     AR40.IISignalIPduGroup arISignalIPduGroup = null;
                     // for MSR SP6.1 and higher
                     if (arSystemManager.MsrVersion == null ||
                         arSystemManager.MsrVersion <= 18 ||
                         arFlexrayCluster.Oem != AR40.Oem.Calrera)
                     {
                        arISignalIPduGroup = getISignalIPduGroup(arEcuInstance, ipgNameRx, AR40.CommunicationDirection.In, arSystemManager);  //PNC_EIRA is always received
                     }
                     // Each connected channel gets its own triggerings and ports, but they share
                     // the one receive group. With suffixes "_oFR" and "", both channels also
                     // reuse the same PNC_EIRA and PNC_ERA PDUs once getPncPdu has created them.
                     if (arFlexrayCommunicationConnectorA != null)
                     {
                        checkIraSignal(arFlexrayPhysicalChannel_A, arFlexrayCommunicationConnectorA, ipgNameTx, arSystemManager);

                        setEiraPdu(arFlexrayPhysicalChannel_A, arFlexrayCommunicationConnectorA, arISignalIPduGroup, "_oFR", arSystemManager);
                        setEraPdu(arFlexrayPhysicalChannel_A, arFlexrayCommunicationConnectorA, arISignalIPduGroup, "", arSystemManager);
                     }
                     if (arFlexrayCommunicationConnectorB != null)
                     {
                        checkIraSignal(arFlexrayPhysicalChannel_B, arFlexrayCommunicationConnectorB, ipgNameTx, arSystemManager);

                        setEiraPdu(arFlexrayPhysicalChannel_B, arFlexrayCommunicationConnectorB, arISignalIPduGroup, "_oFR", arSystemManager);
                        setEraPdu(arFlexrayPhysicalChannel_B, arFlexrayCommunicationConnectorB, arISignalIPduGroup, "", arSystemManager);
                     }
                  }
               }
            }
         }   //foreach (IPncEcu xtPncEcu in xtPncCluster.PncEcus)
      }

      /// <summary>
      /// Returns null if the cluster does not have exactly one variant, or if no channel in that
      /// variant has the requested name.
      /// </summary>
      private AR40.IFlexrayPhysicalChannel getFlexrayPhysicalChannel(AR40.IFlexrayCluster arFlexrayCluster, AR40.FlexrayChannelName channelName)
      {
         if (arFlexrayCluster.FlexrayClusterVariants.Count != 1)
         {
            return null;
         }
         foreach (AR40.IFlexrayPhysicalChannel arFlexrayPhysicalChannel in arFlexrayCluster.FlexrayClusterVariants[0].FlexrayPhysicalChannels)
         {
            if (arFlexrayPhysicalChannel.ChannelName == channelName)
            {
               return arFlexrayPhysicalChannel;
            }
         }
         return null;
      }

      /// <summary>
      /// Gets or creates the PNC mapping for an identifier. The name is set only when the mapping
      /// is created, so the first group seen with an identifier names it, and later names are
      /// ignored.
      /// </summary>
      private AR40.IPncMapping getPncMapping(long pncIdentifier, string pncName, AR40.SystemManager arSystemManager)
      {
         AR40.IPncMapping arPncMapping = arSystemManager.GetPncMapping(pncIdentifier);
         if (arPncMapping != null)
         {
            return arPncMapping;
         }
         arPncMapping = arSystemManager.CreatePncMapping(pncIdentifier);
         arPncMapping.PncName = pncName;
         return arPncMapping;
      }

      /// <summary>
      /// Adds an I-signal PDU to the I-PDU group named "&lt;ECU&gt;_o&lt;cluster&gt;_o&lt;PNC
      /// name&gt;&lt;_Rx|_Tx&gt;", creating and linking the group if needed. If the group cannot be
      /// created, the PDU is silently not added.
      /// </summary>
      private void createISignalIPduRefConditionals(
         AR40.IEcuInstance     arEcuInstance,
         string                clName,
         AR40.IPncMapping      arPncMapping,
         CommunicationDirection        direction,
         AR40.IISignalIPdu     arISignalIPdu,
         AR40.SystemManager    arSystemManager)
      {
         string ipgName =
            arEcuInstance.ShortName +
            "_o" + clName +
            "_o" + getPncMappingName(arPncMapping) +
            getSuffix(direction);
         AR40.IISignalIPduGroup arISignalIPduGroup = getISignalIPduGroup(arEcuInstance, ipgName, arPncMapping, getCommunicationDirection(direction), arSystemManager);
         if (arISignalIPduGroup == null)
         {
            return;
         }
         arISignalIPduGroup.CreateISignalIPduRefConditional(arISignalIPdu);
      }

      /// <summary>
      /// The per-channel form inserts "_Ch&lt;letter&gt;" after the cluster, so channel "A" of
      /// "FR1" gives "GW_oFR1_ChA_oPNC_0x05_Rx".
      /// </summary>
      private void createISignalIPduRefConditionals(
         AR40.IEcuInstance     arEcuInstance,
         string                clName,
         string                chName,
         AR40.IPncMapping      arPncMapping,
         CommunicationDirection        direction,
         AR40.IISignalIPdu     arISignalIPdu,
         AR40.SystemManager    arSystemManager)
      {
         string ipgName =
            arEcuInstance.ShortName +
            "_o" + clName +
            "_Ch" + chName +
            "_o" + getPncMappingName(arPncMapping) +
            getSuffix(direction);
         AR40.IISignalIPduGroup arISignalIPduGroup = getISignalIPduGroup(arEcuInstance, ipgName, arPncMapping, getCommunicationDirection(direction), arSystemManager);
         if (arISignalIPduGroup == null)
         {
            return;
         }
         arISignalIPduGroup.CreateISignalIPduRefConditional(arISignalIPdu);
      }

      /// <summary>
      /// Returns an existing group unchanged. A newly created group is associated with the ECU,
      /// registered with it and added to the PNC mapping. An existing group reached from another
      /// ECU or mapping is therefore not linked to them here.
      /// </summary>
      private AR40.IISignalIPduGroup getISignalIPduGroup(AR40.IEcuInstance arEcuInstance, string ipgName, AR40.IPncMapping arPncMapping, AR40.CommunicationDirection direction, AR40.SystemManager arSystemManager)
      {
         AR40.IISignalIPduGroup arISignalIPduGroup = arSystemManager.GetISignalIPduGroup(ipgName);
         if (arISignalIPduGroup != null)
         {
            return arISignalIPduGroup;
         }
         arISignalIPduGroup = arSystemManager.CreateISignalIPduGroup(PACKAGE_IPDUGROUP, ipgName, "", direction);
         if (arISignalIPduGroup == null)
         {
            return null;
         }
         arEcuInstance.AddAssociatedComIPduGroup(arISignalIPduGroup);
         arISignalIPduGroup.RegisterEcu(arEcuInstance);
         arPncMapping.AddPncGroup(arISignalIPduGroup);
         return arISignalIPduGroup;
      }

      /// <summary>
      /// The same get-or-create as above, but without a PNC mapping. It is used for the "_oPNC_Rx"
      /// and "_oPNC_Tx" groups, which belong to no single PNC.
      /// </summary>
      private AR40.IISignalIPduGroup getISignalIPduGroup(AR40.IEcuInstance arEcuInstance, string ipgName, AR40.CommunicationDirection direction, AR40.SystemManager arSystemManager)
      {
         AR40.IISignalIPduGroup arISignalIPduGroup = arSystemManager.GetISignalIPduGroup(ipgName);
         if (arISignalIPduGroup != null)
         {
            return arISignalIPduGroup;
         }
         arISignalIPduGroup = arSystemManager.CreateISignalIPduGroup(PACKAGE_IPDUGROUP, ipgName, "", direction);
         if (arISignalIPduGroup == null)
         {
            return null;
         }
         arEcuInstance.AddAssociatedComIPduGroup(arISignalIPduGroup);
         arISignalIPduGroup.RegisterEcu(arEcuInstance);
         return arISignalIPduGroup;
      }

      /// <summary>
      /// Checks each network-management PDU that this connector sends on the channel for an IRA
      /// signal that matches the stored vector offset and length, and reports any mismatch. When
      /// AR41_00043 is set, matching PDUs may also be added to the ECU's "_oPNC_Tx" group.
      /// </summary>
      private void checkIraSignal(
         AR40.IPhysicalChannel   arPhysicalChannel,
         AR40.ICommunicationConnector   arCommunicationConnector,
         string                  ipgNameTx,
         AR40.SystemManager      arSystemManager)
      {
         // Without a stored vector length and offset there is nothing to compare against, so no
         // check is done.
         if (arSystemManager.PncVectorLength == null)
         {
            return;
         }
         if (arSystemManager.PncVectorOffset == null)
         {
            return;
         }
         long pncVectorLength = (long) arSystemManager.PncVectorLength;
         long pncVectorOffset = (long) arSystemManager.PncVectorOffset;

         foreach (AR40.IPduTriggering arPduTriggering in arPhysicalChannel.PduTriggerings)
         {
            if (arPduTriggering.IPdu != null && arPduTriggering.IPdu is AR40.INmPdu)
            {
               AR40.INmPdu arNmPdu = (AR40.INmPdu) arPduTriggering.IPdu;
               // Network-management PDUs whose name starts with "NM2_" are left out of the check.
               if (arNmPdu.ShortName.StartsWith("NM2_"))
               {
                  continue;
               }
               bool isSent = false;
               foreach (AR40.IIPduPort arIPduPort in arPduTriggering.IPduPorts)
               {
                  // The PDU is considered sent when one of its ports belongs to this connector and
                  // points outward.
                  if (arIPduPort.Parent == arCommunicationConnector &&
                      arIPduPort.Direction == AR40.CommunicationDirection.Out)
                  {
                     isSent = true;
                     break;
                  }
               }
               if (!isSent)
               {
                  continue;
               }
               // The mapping is looked up at 8 times the byte offset, for example 16 for an offset
               // of 2.
               AR40.IISignalToIPduMapping arISignalToIPduMapping = arNmPdu.GetISignalToIPduMapping(8 * pncVectorOffset);
               if (arISignalToIPduMapping == null)
               {
                  // Multiplication binds tighter than ^, so this tries (8 * offset) XOR 7 as a
                  // second position: an offset of 2 gives 16 ^ 7 = 23.
                  arISignalToIPduMapping = arNmPdu.GetISignalToIPduMapping(8 * pncVectorOffset ^ 0x07);
               }
               // Errors here are only written, without a follow-up line, and the loop goes on with
               // the next network-management PDU.
               if (arISignalToIPduMapping == null)
               {
                  if (arCommunicationConnector is AR40.ICanCommunicationConnector)
                  {
                     VConsole.WriteError(
                        "CAN NM message {0} contains no IRA signal", arNmPdu.ShortName);
                  }
                  if (arCommunicationConnector is AR40.IFlexrayCommunicationConnector)
                  {
                     VConsole.WriteError(
                        "FlexRay NM frame {0} contains no IRA signal", arNmPdu.ShortName);
                  }
               }
               else if (arISignalToIPduMapping.ISignal != null)
               {
                  // The signal's length must equal 8 times the vector length, for example 64 for
                  // an 8-byte vector. The message states the expected size in bytes.
                  if (arISignalToIPduMapping.ISignal.Length != 8 * pncVectorLength)
                  {
                     if (arCommunicationConnector is AR40.ICanCommunicationConnector)
                     {
                        VConsole.WriteError(
                           "CAN NM message {0} contains no {1:D}-byte IRA signal", arNmPdu.ShortName, pncVectorLength);
                     }
                     if (arCommunicationConnector is AR40.IFlexrayCommunicationConnector)
                     {
                        VConsole.WriteError(
                           "FlexRay NM frame {0} contains no {1:D}-byte IRA signal", arNmPdu.ShortName, pncVectorLength);
                     }
                  }
                  else if (arSystemManager.AR41_00043)
                  {
                     // This condition mirrors the one used for the receive group in CreateCanPNC
                     // and CreateFlexrayPNC, but reads the Oem value through two levels above the
                     // channel.
                     if (arSystemManager.MsrVersion == null ||
                         arSystemManager.MsrVersion <= 18 ||
                         arPhysicalChannel.Parent.Parent.Oem != AR40.Oem.Calrera)
                     {
                        // for MSR SP6.1 and higher
                        AR40.IISignalIPduGroup arISignalIPduGroup = getISignalIPduGroup(arCommunicationConnector.Parent, ipgNameTx, AR40.CommunicationDirection.Out, arSystemManager);
                        if (arISignalIPduGroup != null)
                        {
                           // The reference is created only if the group does not already hold one
                           // for this PDU, so repeated checks across PNC clusters add the PDU
                           // once.
                           if (arISignalIPduGroup.GetNmPduRefConditional(arNmPdu) == null)
                           {
                              arISignalIPduGroup.CreateNmPduRefConditional(arNmPdu);
                           }
                        }
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Adds the PNC_EIRA PDU for every connector, with no gateway-type condition.
      /// </summary>
      private void setEiraPdu(
         AR40.IPhysicalChannel         arPhysicalChannel,
         AR40.ICommunicationConnector  arCommunicationConnector,
         AR40.IISignalIPduGroup        arISignalIPduGroup,
         string                        clSuffix,
         AR40.SystemManager            arSystemManager)
      {
         setPncPdu("PNC_EIRA", arPhysicalChannel, arCommunicationConnector, arISignalIPduGroup, clSuffix, arSystemManager);
      }
      
      private void setEraPdu(
         AR40.IPhysicalChannel         arPhysicalChannel,
         AR40.ICommunicationConnector  arCommunicationConnector,
         AR40.IISignalIPduGroup        arISignalIPduGroup,
         string                        clSuffix,
         AR40.SystemManager            arSystemManager)
      {
         // A connector with no gateway type, or with type None, gets no PNC_ERA PDU.
         if (arCommunicationConnector.PncGatewayType == null ||
             arCommunicationConnector.PncGatewayType == AR40.PncGatewayType.None)
         {
            return;
         }
         setPncPdu("PNC_ERA", arPhysicalChannel, arCommunicationConnector, arISignalIPduGroup, clSuffix, arSystemManager);
      }

      /// <summary>
      /// Gets or creates the PNC PDU and puts it in the receive group. It then connects the PDU to
      /// this channel and ECU by getting or creating a PDU triggering and a signal triggering, and
      /// by creating receive PDU and signal ports. Any null result ends the method without a
      /// message, leaving earlier steps in place.
      /// </summary>
      private void setPncPdu(
         string                        siBaseName,
         AR40.IPhysicalChannel         arPhysicalChannel,
         AR40.ICommunicationConnector  arCommunicationConnector,
         AR40.IISignalIPduGroup        arISignalIPduGroup,
         string                        clSuffix,
         AR40.SystemManager            arSystemManager)
      {
         AR40.IISignalIPdu arISignalIPdu = getPncPdu(siBaseName, clSuffix, arSystemManager);
         if (arISignalIPdu == null)
         {
            return;
         }
         // The reference is added only once per group, so a second channel or cluster that reuses
         // the same PDU does not duplicate it.
         if (arISignalIPduGroup != null)
         {
            if (arISignalIPduGroup.GetISignalIPduRefConditional(arISignalIPdu) == null)
            {
               arISignalIPduGroup.CreateISignalIPduRefConditional(arISignalIPdu);
            }
         }
         // Only a PDU with exactly one signal mapping is wired up. PDUs made by getPncPdu have
         // exactly that one mapping.
         if (arISignalIPdu.ISignalToIPduMappings.Count != 1)
         {
            return;
         }
         AR40.IISignalToIPduMapping arISignalToIPduMapping = arISignalIPdu.GetISignalToIPduMapping(0);
         if (arISignalToIPduMapping == null)
         {
            return;
         }
         AR40.IISignal arISignal = arISignalToIPduMapping.ISignal;
         if (arISignal == null)
         {
            return;
         }

         AR40.IEcuInstance arEcuInstance = arCommunicationConnector.Parent;
         string ptName = "PT_" + arISignalIPdu.ShortName;
         // The triggering name follows the "PT_<pdu>" rule used for routing lookups; an existing
         // triggering on this channel is reused.
         AR40.IPduTriggering arPduTriggering = arPhysicalChannel.GetPduTriggering(ptName);
         if (arPduTriggering == null)
         {
            arPduTriggering = arPhysicalChannel.CreatePduTriggering(ptName, "", arISignalIPdu);
            if (arPduTriggering == null)
            {
               return;
            }
         }
         string stName = "ST_" + arISignalToIPduMapping.ShortName + "_o" + arISignalIPdu.ShortName;
         // A newly created signal triggering is also linked to the PDU triggering. An existing one
         // must already be linked, otherwise the method stops before creating ports.
         AR40.IISignalTriggering arISignalTriggering = arPhysicalChannel.GetISignalTriggering(stName);
         AR40.IISignalTriggeringRefConditional arISignalTriggeringRefConditional = null;
         if (arISignalTriggering == null)
         {
            arISignalTriggering = arPhysicalChannel.CreateISignalTriggering(stName, "", arISignal);
            if (arISignalTriggering == null)
            {
               return;
            }
            arISignalTriggeringRefConditional = arPduTriggering.CreateISignalTriggeringRefConditional(arISignalTriggering);
            if (arISignalTriggeringRefConditional == null)
            {
               return;
            }
         }
         else
         {
            arISignalTriggeringRefConditional = arPduTriggering.GetISignalTriggeringRefConditional(arISignalTriggering);
            if (arISignalTriggeringRefConditional == null)
            {
               return;
            }
         }
         // A receive port is requested on every call, for example "PP_<pdu>_Rx", and then
         // registered with the connector's ECU and added to the PDU triggering.
         string ppName = "PP_" + arISignalIPdu.ShortName + "_Rx";
         AR40.IIPduPort arIPduPort = arCommunicationConnector.CreateIPduPort(ppName, "", AR40.CommunicationDirection.In);
         if (arIPduPort == null)
         {
            return;
         }
         arIPduPort.RegisterEcu(arEcuInstance);
         arPduTriggering.AddIPduPort(arIPduPort);
         arPduTriggering.RegisterEcu(arEcuInstance);
         // The signal port name combines the mapping name, the PDU name and "_Rx", matching the
         // "SP_" rule used in routing.
         string spName = "SP_" + arISignalToIPduMapping.ShortName + "_o" + arISignalIPdu.ShortName + "_Rx";
         AR40.IISignalPort arISignalPort = arCommunicationConnector.CreateISignalPort(spName, "", AR40.CommunicationDirection.In);
         if (arISignalPort == null)
         {
            return;
         }
         arISignalPort.RegisterEcu(arEcuInstance);
         arISignalTriggering.AddISignalPort(arISignalPort);
         arISignalTriggeringRefConditional.RegisterEcu(arEcuInstance);
      }
      
      /// <summary>
      /// Returns the PNC PDU for the stored vector length, creating it with its I-signal and single
      /// mapping on first use. Lengths 8 and 16 give the names "PNC_EIRA_0x08" and "PNC_EIRA_0x10".
      /// </summary>
      private AR40.IISignalIPdu getPncPdu(string siBaseName, string clSuffix, AR40.SystemManager arSystemManager)
      {
         if (arSystemManager.PncVectorLength == null)
         {
            return null;
         }
         long pncVectorLength = (long) arSystemManager.PncVectorLength;

         AR40.ISwBaseType arSwBaseType = getPncBaseType(arSystemManager);
         if (arSwBaseType == null)
         {
            return null;
         }
         AR40.ISystemSignal arSystemSignal = getPncSignal(siBaseName, arSystemManager);
         if (arSystemSignal == null)
         {
            return null;
         }

         // The name carries the length in two-digit uppercase hex, so PDUs for different vector
         // lengths never share a name.
         string iipduName = siBaseName + "_0x" + pncVectorLength.ToString("X2");
         AR40.IISignalIPdu arISignalIPdu = arSystemManager.GetISignalIPdu(iipduName, clSuffix);
         if (arISignalIPdu != null)
         {
            return arISignalIPdu;
         }
         // An existing PDU is returned before this point, so the I-signal and mapping below are
         // created only together with a new PDU. The PDU is created with the vector length as its
         // size.
         arISignalIPdu = arSystemManager.CreateISignalIPdu(PACKAGE_PDU, iipduName, clSuffix, "", pncVectorLength, 0);
         if (arISignalIPdu == null)
         {
            return null;
         }

         // The I-signal is 8 times the vector length in size, uses the shared base type and points
         // to the system signal of the same base name.
         string iiName = "_o" + arISignalIPdu.ShortName + clSuffix;
         AR40.IISignal arISignal = arSystemManager.CreateISignal(
            PACKAGE_ISIGNAL, arSystemSignal.ShortName, iiName, "", AR40.DataTypePolicy.Legacy,
            0, null, 8 * pncVectorLength, arSwBaseType, null, null, null, arSystemSignal);
         if (arISignal == null)
         {
            return null;
         }

         // The single mapping is created at position 0 with opaque byte order. setPncPdu later
         // reads it back at position 0.
         AR40.IISignalToIPduMapping iiMapping = arISignalIPdu.CreateISignalToIPduMapping(arSystemSignal.ShortName, "", arISignal, AR40.ByteOrder.Opaque, 0, null);
         if (iiMapping == null)
         {
            return null;
         }
         return arISignalIPdu;
      }

      /// <summary>
      /// Gets or creates the base type for the PNC vector. For length 8 this is
      /// "uint8_8_iso_8859_1", written in decimal, with a size of 64.
      /// </summary>
      private AR40.ISwBaseType getPncBaseType(AR40.SystemManager arSystemManager)
      {
         if (arSystemManager.PncVectorLength == null)
         {
            return null;
         }
         long pncVectorLength = (long) arSystemManager.PncVectorLength;

         string swbtName = "uint8_" + pncVectorLength.ToString() + "_iso_8859_1";
         AR40.ISwBaseType arSwBaseType = arSystemManager.GetSwBaseType(swbtName);
         if (arSwBaseType != null)
         {
            return arSwBaseType;
         }
         arSwBaseType = arSystemManager.CreateSwBaseType(PACKAGE_DATATYPE, swbtName, "", 8 * pncVectorLength, null, AR40.BaseTypeEncoding.ISO_8859_1);
         if (arSwBaseType == null)
         {
            return null;
         }
         // The category is set only on a newly created type; an existing type keeps its own
         // category.
         arSwBaseType.Category = "FIXED_LENGTH";
         return arSwBaseType;
      }

      /// <summary>
      /// Gets or creates the system signal named like the PDU, for example "PNC_ERA_0x08". A null
      /// result from creation is passed on, and getPncPdu then stops.
      /// </summary>
      private AR40.ISystemSignal getPncSignal(string siBaseName, AR40.SystemManager arSystemManager)
      {
         if (arSystemManager.PncVectorLength == null)
         {
            return null;
         }
         long pncVectorLength = (long) arSystemManager.PncVectorLength;

         string sigName = siBaseName + "_0x" + pncVectorLength.ToString("X2");
         AR40.ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(sigName);
         if (arSystemSignal != null)
         {
            return arSystemSignal;
         }
         arSystemSignal = arSystemManager.CreateSystemSignal(PACKAGE_SYSTEMSIGNAL, sigName, "", false, null, null, null);
         return arSystemSignal;
      }
      
      /// <summary>
      /// Null and None both become None, as does any value not listed here.
      /// </summary>
      private AR40.PncGatewayType getPncGatewayType(PncGatewayType? pncGatewayType)
      {
         if (pncGatewayType == null)
         {
            return AR40.PncGatewayType.None;
         }
         if (pncGatewayType == PncGatewayType.None)
         {
            return AR40.PncGatewayType.None;
         }
         else if (pncGatewayType == PncGatewayType.Active)
         {
            return AR40.PncGatewayType.Active;
         }
         else if (pncGatewayType == PncGatewayType.Passive)
         {
            return AR40.PncGatewayType.Passive;
         }
         return AR40.PncGatewayType.None;
      }

      /// <summary>
      /// A mapping without a name is named after its identifier in at least two hex digits, for
      /// example identifier 5 gives "PNC_0x05" and 300 gives "PNC_0x12C".
      /// </summary>
      private string getPncMappingName(AR40.IPncMapping arPncMapping)
      {
         if (arPncMapping.PncName != "")
         {
            return arPncMapping.PncName;
         }
         return "PNC_0x" + arPncMapping.PncIdentifier.ToString("X2");
      }

      /// <summary>
      /// In becomes In; every other direction becomes Out.
      /// </summary>
      private AR40.CommunicationDirection getCommunicationDirection(CommunicationDirection direction)
      {
         if (direction == CommunicationDirection.In)
         {
            return AR40.CommunicationDirection.In;
         }
         return AR40.CommunicationDirection.Out;
      }
      
      /// <summary>
      /// The suffix rule used for port and group names: In gives "_Rx", everything else gives
      /// "_Tx".
      /// </summary>
      private string getSuffix(CommunicationDirection direction)
      {
         if (direction == CommunicationDirection.In)
         {
            return "_Rx";
         }
         return "_Tx";
      }
      
      /// <summary>
      /// Supplies the verb for the "does not receive/send" messages, following the same
      /// In-versus-other rule as getSuffix.
      /// </summary>
      private string getText(CommunicationDirection direction)
      {
         if (direction == CommunicationDirection.In)
         {
            return "receive";
         }
         return "send";
      }
      
      /// <summary>
      /// Lists the I-signal PDUs inside a multiplexed PDU: first every dynamic alternative that has
      /// a PDU, then the static part's PDU if present. Missing parts are skipped, so the list may
      /// be empty.
      /// </summary>
      private IEnumerable<AR40.IISignalIPdu> getISignalIPdus(AR40.IMultiplexedIPdu arMultiplexedIPdu)
      {
         List<AR40.IISignalIPdu> arISignalIPdus = new List<AR40.IISignalIPdu>();
         if (arMultiplexedIPdu.DynamicPart != null)
         {
            foreach (AR40.IDynamicPartAlternative arDynamicPartAlternative in arMultiplexedIPdu.DynamicPart.DynamicPartAlternatives)
            {
               if (arDynamicPartAlternative.IPdu != null)
               {
                  arISignalIPdus.Add(arDynamicPartAlternative.IPdu);
               }
            }
         }
         if (arMultiplexedIPdu.StaticPart != null && arMultiplexedIPdu.StaticPart.IPdu != null)
         {
            arISignalIPdus.Add(arMultiplexedIPdu.StaticPart.IPdu);
         }
         return arISignalIPdus;
      }
#endregion

	}
}
