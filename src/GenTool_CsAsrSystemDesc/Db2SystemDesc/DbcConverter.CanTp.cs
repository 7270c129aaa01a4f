/*
 * Builds CAN transport-protocol connection channels on the first physical channel of a CAN
 * cluster, starting from the diagnostic request IPdus in that channel's IPdu triggerings. The AR31
 * branch creates channels directly between communication connectors. The AR32 branch first creates
 * or reuses TP nodes for each ECU's cluster connector, then links channels to source and target
 * nodes. Physical requests are paired with exactly one response through getResponseDcmIPdu and
 * cross-checked with getRequestDcmIPdu; a missing or ambiguous match logs a warning and skips that
 * pair. getTpAddress and getCanTpNode look objects up by a generated id and create them on a miss,
 * so repeated calls share objects. The AR31 and AR32 checks are independent, so both branches run
 * when both flags are set.
 */
#define CLOGGING // This activates conditional compilation of log call

using System;
using System.Collections.Generic;

using GenTool_CsAsrSystemDesc.Model;
using GenTool_CsAsrSystemDesc.Logging;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{

  partial class DbcConverter : Converter
  {
    /// <summary>
    /// Walks every triggered diagnostic request IPdu and creates functional channels (one
    /// direction, no response N-PDU) or physical request/response channel pairs, registering the
    /// ECUs involved on each channel and, for AR32, on the TP nodes and addresses.
    /// </summary>
    protected virtual void CreateCanTpConnectionChannels(
      ICanCluster   arCanCluster,
      SystemManager arSystemManager
      )
    {
      // Only the first physical channel of the cluster is used; every channel, node and address
      // below is created on it, and the cluster's other channels are ignored.
      IPhysicalChannel lPhysicalChannel = arCanCluster.PhysicalChannels[0];
      if (arSystemManager.AR31)
      {
        foreach (IIPduTriggering lIPduTriggering in lPhysicalChannel.IPduTriggerings)
        {
          if ((lIPduTriggering.IPdu != null)&&(lIPduTriggering.IPdu is IDcmIPdu))
          {
            IDcmIPdu lDiagnosticReqIPdu = (IDcmIPdu)lIPduTriggering.IPdu;
            // Only requests drive creation; response IPdus are reached through getResponseDcmIPdu.
            if(lDiagnosticReqIPdu.Direction == DiagnosticDirection.Request)
            {
              // A request without a transmit N-PDU is skipped without a warning.
              INPdu lDiagnosticNPdu = lDiagnosticReqIPdu.TransmitPdu;
              if(lDiagnosticNPdu != null)
              {
                // Functional addressing creates one channel per transmitting connector; the
                // response N-PDU is null and the flag passed is true, unlike the physical case.
                if(lDiagnosticReqIPdu.CommunicationType == TpCommunicationType.Functional)
                {
                  foreach (var lTxComCon in lDiagnosticReqIPdu.TxCommunicationConnectors)
                  {
                    ICanTpConnectionChannel lCanTpConnectionChannel =lPhysicalChannel.CreateCanTpConnectionChannel(
                      getFunctionalAddressingFormat(),
                      lDiagnosticNPdu.TpBs,
                      lDiagnosticNPdu,
                      null,
                      lDiagnosticNPdu.TpSTmin,
                      true,
                      getPaddingActivation(),
                      lTxComCon,
                      null,
                      lDiagnosticReqIPdu);
                    // A null channel from the factory means nothing is configured for this
                    // connector, and the loop moves on.
                    if (lCanTpConnectionChannel != null)
                    {
                      // The IPdu's own source address takes precedence; the connector's TP address
                      // is only a fallback.
                      lCanTpConnectionChannel.SourceTpAddress = lDiagnosticReqIPdu.SourceTpAddress ?? lTxComCon.TpAddress;
                      lCanTpConnectionChannel.TargetTpAddress = lDiagnosticReqIPdu.TargetTpAddress;
                      lCanTpConnectionChannel.RegisterEcu(lTxComCon.Parent);
                      // Every receiving connector other than the sender is registered on the same
                      // single channel, so one functional request reaches all receivers.
                      foreach (var lRxComCon in lDiagnosticReqIPdu.RxCommunicationConnectors)
                      {
                        // A connector can appear among both transmitters and receivers; skipping
                        // it keeps the sender from addressing itself.
                        if (lRxComCon != lTxComCon)
                        {
                          // When the IPdu has no target address, the first receiver with a
                          // non-null functional address supplies it, and later receivers leave it
                          // unchanged.
                          if (!lCanTpConnectionChannel.TargetTpAddress.HasValue)
                          {
                            lCanTpConnectionChannel.TargetTpAddress = lRxComCon.FunctionalTpAddress;
                          }
                          lCanTpConnectionChannel.RegisterEcu(lRxComCon.Parent);
                        }
                      } // foreach
                    } // if
                  } // foreach
                } // if
                // Physical addressing handles each distinct (transmitter, receiver) connector pair
                // separately, giving a request channel and a response channel per pair.
                if (lDiagnosticReqIPdu.CommunicationType == TpCommunicationType.Physical)
                {
                  foreach (var lTxComCon in lDiagnosticReqIPdu.TxCommunicationConnectors)
                  {
                    foreach (var lRxComCon in lDiagnosticReqIPdu.RxCommunicationConnectors)
                    {
                      if (lRxComCon != lTxComCon)
                      {
                        // The response must be physical, share the connection id, name and
                        // protocol, swap source and target addresses, and be sent by the receiver
                        // back to the sender.
                        List<IDcmIPdu> lResDcmIPdus = getResponseDcmIPdu(lDiagnosticReqIPdu, lTxComCon, lRxComCon, lPhysicalChannel);
                        // No response means no pair is created, since a physical channel here
                        // always needs both N-PDUs.
                        if(lResDcmIPdus.Count == 0)
                        {
                          VConsole.WriteWarning("DBC diagnostic request message {0} has no response message", lDiagnosticReqIPdu.ShortName);
                          VConsole.AppndWarning("Cannot create CAN TP connection channel between ECUs {0} and {1}", lTxComCon.Parent.ShortName, lRxComCon.Parent.ShortName);
                        }
                        else if (lResDcmIPdus.Count > 1)
                        {
                          VConsole.WriteWarning("DBC diagnostic request message {0} has {1:D} possible response messages", lDiagnosticReqIPdu.ShortName, lResDcmIPdus.Count);
                          VConsole.AppndWarning("Cannot create CAN TP connection channel between ECUs {0} and {1}", lTxComCon.Parent.ShortName, lRxComCon.Parent.ShortName);
                        }
                        else
                        {
                          IDcmIPdu lResDcmIPdu = lResDcmIPdus[0];
                          // Reverse check: more than one request matching the found response is
                          // treated as ambiguous. A count of zero or one lets creation go ahead.
                          List<IDcmIPdu> lTempReqDcmIPdus = getRequestDcmIPdu(lResDcmIPdu, lTxComCon, lRxComCon, lPhysicalChannel);
                          if (lTempReqDcmIPdus.Count > 1)
                          {
                            VConsole.WriteWarning("DBC diagnostic response message {0} has {1:D} possible request messages", lResDcmIPdu.ShortName, lTempReqDcmIPdus.Count);
                            VConsole.AppndWarning("Cannot create CAN TP connection channel between ECUs {0} and {1}", lTxComCon.Parent.ShortName, lRxComCon.Parent.ShortName);
                          }
                          else
                          {
                            INPdu lResNPdu = lResDcmIPdu.TransmitPdu;
                            if (lResNPdu != null)
                            {
                              // A hidden request gets no request channel, but its response channel
                              // below is still created.
                              if (!isHidden(lDiagnosticReqIPdu))
                              {
                                ICanTpConnectionChannel lCanTpConnectionChannel = lPhysicalChannel.CreateCanTpConnectionChannel(
                                  getPhysicalAddressingFormat(),
                                  lDiagnosticNPdu.TpBs,
                                  lDiagnosticNPdu,
                                  lResNPdu,
                                  lDiagnosticNPdu.TpSTmin,
                                  false,
                                  getPaddingActivation(),
                                  lTxComCon,
                                  lRxComCon,
                                  lDiagnosticReqIPdu);
                                // The continue skips the response channel too and moves to the
                                // next receiving connector.
                                if (lCanTpConnectionChannel == null)
                                {
                                  continue;
                                }
                                // The request IPdu's addresses are preferred, with the connectors'
                                // TP addresses as fallback: source from the transmitter, target
                                // from the receiver.
                                lCanTpConnectionChannel.SourceTpAddress = lDiagnosticReqIPdu.SourceTpAddress ?? lTxComCon.TpAddress;
                                lCanTpConnectionChannel.TargetTpAddress = lDiagnosticReqIPdu.TargetTpAddress ?? lRxComCon.TpAddress;
                                lCanTpConnectionChannel.RegisterEcu(lTxComCon.Parent);
                                lCanTpConnectionChannel.RegisterEcu(lRxComCon.Parent);
                              }
                              // The response channel mirrors the request channel: the response
                              // N-PDU is sent, the request N-PDU is the partner, and the receiver
                              // and transmitter connectors swap places.
                              ICanTpConnectionChannel lCanTpConnectionChannelRes = lPhysicalChannel.CreateCanTpConnectionChannel(
                                getPhysicalAddressingFormat(),
                                lResNPdu.TpBs,
                                lResNPdu,
                                lDiagnosticNPdu,
                                lResNPdu.TpSTmin,
                                false,
                                getPaddingActivation(),
                                lRxComCon,
                                lTxComCon,
                                lResDcmIPdu);
                              if (lCanTpConnectionChannelRes != null)
                              {
                                // Fallbacks are swapped as well: the source defaults to the
                                // receiver's address and the target to the transmitter's.
                                lCanTpConnectionChannelRes.SourceTpAddress = lResDcmIPdu.SourceTpAddress ?? lRxComCon.TpAddress;
                                lCanTpConnectionChannelRes.TargetTpAddress = lResDcmIPdu.TargetTpAddress ?? lTxComCon.TpAddress;
                                lCanTpConnectionChannelRes.RegisterEcu(lTxComCon.Parent);
                                lCanTpConnectionChannelRes.RegisterEcu(lRxComCon.Parent);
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

      // The AR32 model works through TP nodes. This first loop gives each ECU connected to this
      // cluster a node before any channel is built.
      if(arSystemManager.AR32)
      {
        foreach (IEcuInstance lEcuInstance in arSystemManager.EcuInstances)
        {
          // The connector id depends only on the cluster name, so the same id is looked up on
          // every ECU, and ECUs without that connector are skipped.
          string          lCanID = "CN_" + arCanCluster.ShortName;
          ICanCommunicationConnector    lConnector = lEcuInstance.GetCanCommunicationConnector(lCanID);
          if(lConnector != null)
          {
            // When the cluster uses TP addresses, a node is keyed by address, so a connector
            // without one cannot get a node.
            if (arCanCluster.HasTpAddresses)
            {
              if (!lConnector.TpAddress.HasValue)
              {
                continue;
              }
            }
            // Without TP addresses the node comes from the overload taking the connector's parent.
            // Otherwise it comes from the lookup-or-create below, keyed by the connector's TP
            // address and carrying its optional functional address.
            ICanTpNode lCanTpNode =
              !arCanCluster.HasTpAddresses ?
              getCanTpNode(lPhysicalChannel, lConnector.Parent) :
              getCanTpNode(lPhysicalChannel, lConnector.TpAddress.Value, lConnector.FunctionalTpAddress);
            if(lCanTpNode != null)
            {
              lCanTpNode.AddConnector(lConnector);
              lCanTpNode.RegisterEcu(lEcuInstance);
            }
          }
        }

        // The second pass builds channels. Nodes not created in the first loop are created here on
        // demand through the same lookups.
        foreach (IIPduTriggering lIPduTriggering in lPhysicalChannel.IPduTriggerings)
        {
          if ((lIPduTriggering.IPdu != null) && (lIPduTriggering.IPdu is IDcmIPdu))
          {
            IDcmIPdu lDiagnosticReqIPdu = (IDcmIPdu)lIPduTriggering.IPdu;
            if (lDiagnosticReqIPdu.Direction == DiagnosticDirection.Request)
            {
              INPdu lDiagnosticNPdu = lDiagnosticReqIPdu.TransmitPdu;
              if (lDiagnosticNPdu != null)
              {
                if (lDiagnosticReqIPdu.CommunicationType == TpCommunicationType.Functional)
                {
                  foreach (var lTxComCon in lDiagnosticReqIPdu.TxCommunicationConnectors)
                  {
                    // Source node precedence: by parent when there are no TP addresses; else the
                    // IPdu's source address without a functional address; else the connector's
                    // address and functional address; else null, which skips this transmitter.
                    ICanTpNode lSrcNode =
                        !arCanCluster.HasTpAddresses ?
                        getCanTpNode(lPhysicalChannel, lTxComCon.Parent) :
                        lDiagnosticReqIPdu.SourceTpAddress.HasValue ?
                        getCanTpNode(lPhysicalChannel, lDiagnosticReqIPdu.SourceTpAddress.Value, null) :
                        lTxComCon.TpAddress.HasValue ?
                        getCanTpNode(lPhysicalChannel, lTxComCon.TpAddress.Value, lTxComCon.FunctionalTpAddress) :
                        null;
                    if ((lSrcNode != null))
                    {
                      // The guard stops a connector already attached, from the first loop or an
                      // earlier IPdu, from being added twice.
                      if(!lSrcNode.ContainsConnector(lTxComCon))
                      {
                        lSrcNode.AddConnector(lTxComCon);
                        lSrcNode.RegisterEcu(lTxComCon.Parent);
                      }
                      // The initial target address comes from the request IPdu and is null when
                      // the IPdu has none. The Standard branch passes it to the channel factory.
                      ITpAddress lTgtAdr = lDiagnosticReqIPdu.TargetTpAddress == null ? null : getTpAddress(lPhysicalChannel, lDiagnosticReqIPdu.TargetTpAddress.Value);
                      // With the Standard functional format, one channel per transmitter collects
                      // all receivers as target nodes. Other formats get a separate channel per
                      // receiver.
                      if (getFunctionalAddressingFormat() == CanTpAddressingFormat.Standard)
                      {
                        // No target node is passed here; targets are attached one by one in the
                        // loop below through AddTargetTpNode.
                        ICanTpConnectionChannel lReqCanTpConnCh = lPhysicalChannel.CreateCanTpConnectionChannel(
                          "",
                          getFunctionalAddressingFormat(),
                          lDiagnosticNPdu.TpBs,
                          lDiagnosticNPdu,
                          null,
                          lDiagnosticNPdu.TpSTmin,
                          true,
                          lTgtAdr,
                          getPaddingActivation(),
                          lSrcNode,
                          NetworkTargetAddressType.Functional,
                          null,
                          lDiagnosticReqIPdu);
                        if (lReqCanTpConnCh != null)
                        {
                          lReqCanTpConnCh.RegisterEcu(lTxComCon.Parent);
                          foreach (var lRxComCon in lDiagnosticReqIPdu.RxCommunicationConnectors)
                          {
                            if (lRxComCon != lTxComCon)
                            {
                              // Target node precedence differs from the source: the receiver
                              // connector's own address comes first. If it has none but the IPdu
                              // carries a target address, the node falls back to the receiver's
                              // parent; otherwise it is null and the receiver is skipped.
                              ICanTpNode lTgtNode =
                                !arCanCluster.HasTpAddresses ?
                                getCanTpNode(lPhysicalChannel, lRxComCon.Parent) :
                                lRxComCon.TpAddress.HasValue ?
                                getCanTpNode(lPhysicalChannel, lRxComCon.TpAddress.Value, lRxComCon.FunctionalTpAddress) :
                                lDiagnosticReqIPdu.TargetTpAddress.HasValue ?
                                getCanTpNode(lPhysicalChannel, lRxComCon.Parent) : null;
                              if (lTgtNode != null)
                              {
                                if (!lTgtNode.ContainsConnector(lRxComCon))
                                {
                                  lTgtNode.AddConnector(lRxComCon);
                                  lTgtNode.RegisterEcu(lRxComCon.Parent);
                                }
                                // Cross-registration makes each node know the ECU at the other end
                                // of the link.
                                lSrcNode.RegisterEcu(lRxComCon.Parent);
                                lTgtNode.RegisterEcu(lTxComCon.Parent);
                                // Avoids listing the same target node twice when several receivers
                                // resolve to one node.
                                if (!lReqCanTpConnCh.ContainsTargetTpNode(lTgtNode))
                                {
                                  lReqCanTpConnCh.AddTargetTpNode(lTgtNode);
                                }
                                lReqCanTpConnCh.RegisterEcu(lRxComCon.Parent);
                                if (arCanCluster.HasTpAddresses)
                                {
                                  // Only the first receiver's resolvable functional address
                                  // becomes the channel's Multicast address. Later ones still get
                                  // both ECUs registered but do not replace it.
                                  if (lRxComCon.FunctionalTpAddress != null)
                                  {
                                    lTgtAdr = getTpAddress(lPhysicalChannel, lRxComCon.FunctionalTpAddress.Value);
                                    if (lTgtAdr != null)
                                    {
                                      if(lReqCanTpConnCh.Multicast == null)
                                      {
                                        lReqCanTpConnCh.Multicast = lTgtAdr;
                                      }
                                      lTgtAdr.RegisterEcu(lTxComCon.Parent);
                                      lTgtAdr.RegisterEcu(lRxComCon.Parent);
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
                        // For example, one tester transmitter and three receivers give three
                        // functional channels here, against one channel with three target nodes in
                        // the Standard branch.
                        foreach (var lRxComCon in lDiagnosticReqIPdu.RxCommunicationConnectors)
                        {
                          if (lRxComCon != lTxComCon)
                          {
                            ICanTpNode lTgtNode =
                              !arCanCluster.HasTpAddresses ?
                              getCanTpNode(lPhysicalChannel, lRxComCon.Parent) :
                              lRxComCon.TpAddress.HasValue ?
                              getCanTpNode(lPhysicalChannel, lRxComCon.TpAddress.Value, lRxComCon.FunctionalTpAddress) :
                              lDiagnosticReqIPdu.TargetTpAddress.HasValue ?
                              getCanTpNode(lPhysicalChannel, lRxComCon.Parent) : null;
                            if (lTgtNode != null)
                            {
                              if (!lTgtNode.ContainsConnector(lRxComCon))
                              {
                                lTgtNode.AddConnector(lRxComCon);
                                lTgtNode.RegisterEcu(lRxComCon.Parent);
                              }

                              lSrcNode.RegisterEcu(lRxComCon.Parent);
                              lTgtNode.RegisterEcu(lTxComCon.Parent);
                              // The target address is recomputed for each receiver because the
                              // previous iteration may have overwritten it with another receiver's
                              // functional address.
                              lTgtAdr = lDiagnosticReqIPdu.TargetTpAddress == null ? null : getTpAddress(lPhysicalChannel, lDiagnosticReqIPdu.TargetTpAddress.Value);
                              if (arCanCluster.HasTpAddresses)
                              {
                                if (lRxComCon.FunctionalTpAddress != null)
                                {
                                  // With TP addresses, a receiver's functional address overrides
                                  // the IPdu's target address for this receiver's channel.
                                  lTgtAdr = getTpAddress(lPhysicalChannel, lRxComCon.FunctionalTpAddress.Value);
                                }
                              }
                              // Each channel carries exactly one target node together with that
                              // receiver's target address.
                              ICanTpConnectionChannel lReqCanTpConnCh = lPhysicalChannel.CreateCanTpConnectionChannel(
                                "",
                                getFunctionalAddressingFormat(),
                                lDiagnosticNPdu.TpBs,
                                lDiagnosticNPdu,
                                null,
                                lDiagnosticNPdu.TpSTmin,
                                true,
                                lTgtAdr,
                                getPaddingActivation(),
                                lSrcNode,
                                NetworkTargetAddressType.Functional,
                                lTgtNode,
                                lDiagnosticReqIPdu);
                              if (lReqCanTpConnCh != null)
                              {
                                lReqCanTpConnCh.RegisterEcu(lTxComCon.Parent);
                                lReqCanTpConnCh.RegisterEcu(lRxComCon.Parent);
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
                // Physical requests build node-to-node request and response channels for each
                // transmitter and receiver pair.
                if (lDiagnosticReqIPdu.CommunicationType == TpCommunicationType.Physical)
                {
                  foreach (var lTxComCon in lDiagnosticReqIPdu.TxCommunicationConnectors)
                  {
                    ICanTpNode lSrcNode =
                        !arCanCluster.HasTpAddresses ?
                        getCanTpNode(lPhysicalChannel, lTxComCon.Parent) :
                        lDiagnosticReqIPdu.SourceTpAddress.HasValue ?
                        getCanTpNode(lPhysicalChannel, lDiagnosticReqIPdu.SourceTpAddress.Value, null) :
                        lTxComCon.TpAddress.HasValue ?
                        getCanTpNode(lPhysicalChannel, lTxComCon.TpAddress.Value, lTxComCon.FunctionalTpAddress) :
                        null;
                    if (lSrcNode != null)
                    {
                      if (!lSrcNode.ContainsConnector(lTxComCon))
                      {
                        lSrcNode.AddConnector(lTxComCon);
                        lSrcNode.RegisterEcu(lTxComCon.Parent);
                      }

                      foreach (var lRxComCon in lDiagnosticReqIPdu.RxCommunicationConnectors)
                      {
                        if (lRxComCon != lTxComCon)
                        {
                          // Here the IPdu's target address wins over the receiver connector's
                          // address and is used without a functional address, mirroring the source
                          // rule.
                          ICanTpNode lTgtNode =
                            !arCanCluster.HasTpAddresses ?
                            getCanTpNode(lPhysicalChannel, lRxComCon.Parent) :
                            lDiagnosticReqIPdu.TargetTpAddress.HasValue ?
                            getCanTpNode(lPhysicalChannel, lDiagnosticReqIPdu.TargetTpAddress.Value, null) :
                            lRxComCon.TpAddress.HasValue ?
                            getCanTpNode(lPhysicalChannel, lRxComCon.TpAddress.Value, lRxComCon.FunctionalTpAddress) :
                            null;
                          if (lTgtNode != null)
                          {
                            if (!lTgtNode.ContainsConnector(lRxComCon))
                            {
                              lTgtNode.AddConnector(lRxComCon);
                              lTgtNode.RegisterEcu(lRxComCon.Parent);
                            }
                            lSrcNode.RegisterEcu(lRxComCon.Parent);
                            lTgtNode.RegisterEcu(lTxComCon.Parent);

                            // Pairing and warnings follow the AR31 branch: exactly one response is
                            // required and the reverse check must not be ambiguous.
                            List<IDcmIPdu> lResDcmIPdus = getResponseDcmIPdu(lDiagnosticReqIPdu, lTxComCon, lRxComCon, lPhysicalChannel);
                            if (lResDcmIPdus.Count == 0)
                            {
                              VConsole.WriteWarning("DBC diagnostic request message {0} has no response message", lDiagnosticReqIPdu.ShortName);
                              VConsole.AppndWarning("Cannot create CAN TP connection channel between ECUs {0} and {1}", lTxComCon.Parent.ShortName, lRxComCon.Parent.ShortName);
                            }
                            else if (lResDcmIPdus.Count > 1)
                            {
                              VConsole.WriteWarning("DBC diagnostic request message {0} has {1:D} possible response messages", lDiagnosticReqIPdu.ShortName, lResDcmIPdus.Count);
                              VConsole.AppndWarning("Cannot create CAN TP connection channel between ECUs {0} and {1}", lTxComCon.Parent.ShortName, lRxComCon.Parent.ShortName);
                            }
                            else
                            {
                              IDcmIPdu lResDcmIPdu = lResDcmIPdus[0];
                              List<IDcmIPdu> lTempReqDcmIPdus = getRequestDcmIPdu(lResDcmIPdu, lTxComCon, lRxComCon, lPhysicalChannel);
                              if (lTempReqDcmIPdus.Count > 1)
                              {
                                VConsole.WriteWarning("DBC diagnostic response message {0} has {1:D} possible request messages", lResDcmIPdu.ShortName, lTempReqDcmIPdus.Count);
                                VConsole.AppndWarning("Cannot create CAN TP connection channel between ECUs {0} and {1}", lTxComCon.Parent.ShortName, lRxComCon.Parent.ShortName);
                              }
                              else
                              {
                                INPdu lResNPdu = lResDcmIPdu.TransmitPdu;
                                if (lResNPdu != null)
                                {
                                  // A hidden request skips only its own channel; the response
                                  // channel is still built.
                                  if (!isHidden(lDiagnosticReqIPdu))
                                  {
                                    // No target address object is passed for physical channels;
                                    // addressing comes from the source and target nodes.
                                    ICanTpConnectionChannel lReqCanTpConnCh = lPhysicalChannel.CreateCanTpConnectionChannel(
                                      "",
                                      getPhysicalAddressingFormat(),
                                      lDiagnosticNPdu.TpBs,
                                      lDiagnosticNPdu,
                                      lResNPdu,
                                      lDiagnosticNPdu.TpSTmin,
                                      false,
                                      null,
                                      getPaddingActivation(),
                                      lSrcNode,
                                      NetworkTargetAddressType.Physical,
                                      lTgtNode,
                                      lDiagnosticReqIPdu);
                                    // The continue also skips the response channel and moves on to
                                    // the next receiving connector.
                                    if (lReqCanTpConnCh == null)
                                    {
                                      continue;
                                    }
                                    lReqCanTpConnCh.RegisterEcu(lTxComCon.Parent);
                                    lReqCanTpConnCh.RegisterEcu(lRxComCon.Parent);
                                  }

                                  // The response channel swaps roles: the target node sends the
                                  // response N-PDU back to the source node, with the request N-PDU
                                  // as partner.
                                  ICanTpConnectionChannel lResCanTpConnCh = lPhysicalChannel.CreateCanTpConnectionChannel(
                                    "",
                                    getPhysicalAddressingFormat(),
                                    lResNPdu.TpBs,
                                    lResNPdu,
                                    lDiagnosticNPdu,
                                    lResNPdu.TpSTmin,
                                    false,
                                    null,
                                    getPaddingActivation(),
                                    lTgtNode,
                                    NetworkTargetAddressType.Physical,
                                    lSrcNode,
                                    lResDcmIPdu);
                                  if (lResCanTpConnCh != null)
                                  {
                                    lResCanTpConnCh.RegisterEcu(lTxComCon.Parent);
                                    lResCanTpConnCh.RegisterEcu(lRxComCon.Parent);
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
    /// Scans the channel's IPdu triggerings for physical responses that match the request, and
    /// returns every candidate so the caller can reject zero or several. Nullable addresses compare
    /// equal when both are null. For example, a request with source 0x10 and target 0x20 matches a
    /// response with source 0x20 and target 0x10.
    /// </summary>
    private List<IDcmIPdu> getResponseDcmIPdu(IDcmIPdu             arReqDcmIPdu,
                                              ICommunicationConnector arTxConnector,
                                              ICommunicationConnector arRxConnector,
                                              IPhysicalChannel     arPhysicalChannel
                                              )
    {
      List<IDcmIPdu> lReponseIPdu = new List<IDcmIPdu>();

      foreach (IIPduTriggering lIPduTriggering in arPhysicalChannel.IPduTriggerings)
      {
        if ((lIPduTriggering.IPdu != null) && (lIPduTriggering.IPdu is IDcmIPdu))
        {
          IDcmIPdu lDcmIPdu = (IDcmIPdu)lIPduTriggering.IPdu;
          if (lDcmIPdu.Direction == DiagnosticDirection.Response && lDcmIPdu.CommunicationType == TpCommunicationType.Physical)
          {
            // Connectors are crossed: the response must be transmitted by the request's receiver
            // and received by its transmitter.
            if(lDcmIPdu.ConnectionID == arReqDcmIPdu.ConnectionID &&
               lDcmIPdu.ConnectionName == arReqDcmIPdu.ConnectionName &&
               lDcmIPdu.ProtocolType == arReqDcmIPdu.ProtocolType &&
               lDcmIPdu.TargetTpAddress == arReqDcmIPdu.SourceTpAddress &&
               lDcmIPdu.SourceTpAddress == arReqDcmIPdu.TargetTpAddress &&
               lDcmIPdu.ContainsTxCommunicationConnector(arRxConnector) &&
               lDcmIPdu.ContainsRxCommunicationConnector(arTxConnector)
              )
            {
              lReponseIPdu.Add(lDcmIPdu);
            }
          }
        }
      }

      return lReponseIPdu;
    }

    /// <summary>
    /// Mirror of getResponseDcmIPdu, searching physical requests that match a response. The
    /// connectors are not crossed here: callers pass the original request's transmitter and
    /// receiver.
    /// </summary>
    private List<IDcmIPdu> getRequestDcmIPdu(IDcmIPdu             arRspDcmIPdu,
                                             ICommunicationConnector arTxConnector,
                                             ICommunicationConnector arRxConnector,
                                             IPhysicalChannel     arPhysicalChannel
                                             )
    {
      List<IDcmIPdu> lRequestIPdu = new List<IDcmIPdu>();

      foreach (IIPduTriggering lIPduTriggering in arPhysicalChannel.IPduTriggerings)
      {
        if ((lIPduTriggering.IPdu != null) && (lIPduTriggering.IPdu is IDcmIPdu))
        {
          IDcmIPdu lDcmIPdu = (IDcmIPdu)lIPduTriggering.IPdu;
          if (lDcmIPdu.Direction == DiagnosticDirection.Request && lDcmIPdu.CommunicationType == TpCommunicationType.Physical)
          {
            if (lDcmIPdu.ConnectionID == arRspDcmIPdu.ConnectionID &&
               lDcmIPdu.ConnectionName == arRspDcmIPdu.ConnectionName &&
               lDcmIPdu.ProtocolType == arRspDcmIPdu.ProtocolType &&
               lDcmIPdu.TargetTpAddress == arRspDcmIPdu.SourceTpAddress &&
               lDcmIPdu.SourceTpAddress == arRspDcmIPdu.TargetTpAddress &&
               lDcmIPdu.ContainsTxCommunicationConnector(arTxConnector) &&
               lDcmIPdu.ContainsRxCommunicationConnector(arRxConnector)
              )
            {
              lRequestIPdu.Add(lDcmIPdu);
            }
          }
        }
      }

      return lRequestIPdu;
    }

    /// <summary>
    /// Looks up a TP address by an id of "TA_0x" plus at least four upper-case hex digits, and
    /// creates it under that id on a miss. For example, 2016 gives "TA_0x07E0". Because the id is
    /// derived from the value, equal values always share one object.
    /// </summary>
    private ITpAddress getTpAddress(IPhysicalChannel arPhysicalChannel, long tpAddress)
    {
      string lTpId = "TA_0x" + tpAddress.ToString("X4");
      ITpAddress lTpAdr = arPhysicalChannel.GetTpAddress(lTpId);
      if (lTpAdr != null)
      {
        return lTpAdr;
      }
      lTpAdr = arPhysicalChannel.CreateTpAddress(lTpId, "", tpAddress);
      return lTpAdr;
    }

    /// <summary>
    /// Returns the node with the id "TN_0x" plus the hex address, or creates it together with its
    /// TP addresses. An existing node is returned as is, so the functional address only matters on
    /// first creation. For example, a node first made for 0x07E0 with functional 0x07DF keeps
    /// 0x07DF when a later call passes null.
    /// </summary>
    private ICanTpNode getCanTpNode(IPhysicalChannel arPhysicalChannel, long tpAddress, long? tpAddressFunc)
    {
      string lTpId = "TN_0x" + tpAddress.ToString("X4");
      ICanTpNode lCanTpNode = arPhysicalChannel.GetCanTpNode(lTpId);
      if (lCanTpNode != null)
      {
        return lCanTpNode;
      }

      // A node is only created when its physical address object can be resolved or created;
      // otherwise the caller gets null and skips the connector.
      ITpAddress lTpAdr = getTpAddress(arPhysicalChannel, tpAddress);
      if(lTpAdr == null)
      {
        return null;
      }

      ITpAddress lTpAdrFunc = null;
      // The functional address is optional; when given but unresolvable, no node is created rather
      // than a node without it.
      if (tpAddressFunc != null)
      {
        lTpAdrFunc = getTpAddress(arPhysicalChannel, tpAddressFunc.Value);
        if (lTpAdrFunc == null)
        {
          return null;
        }
      }


      lCanTpNode = arPhysicalChannel.CreateCanTpNode(lTpId, "", lTpAdr, lTpAdrFunc);
      return lCanTpNode;
    }
  }
}
