/*
 * Adapts a FIBEX model for one manufacturer while it is converted into an AUTOSAR system
 * description, overriding hooks of FibexConverter30. SetManufacturerData rewrites the FIBEX model
 * in place, deriving safety PDUs, signal groups, diagnostic addresses, transport-protocol frames
 * and ports, PNC signals, activation PNs and send conditions. ReplicateServiceNmTplFrames then
 * gives each frame instance its own copies of shared service, NM and TPL frames and rewires ports
 * to them. GetExtensionData builds the partial-network configuration from the PDU activation PNs
 * that SetManufacturerData gathers from signals. The remaining overrides shape the AUTOSAR output:
 * NM user-data layout, CAN NM identifier ranges, diagnostic DCM PDUs named by tester and ECU
 * addresses, and lookups that find those DCM PDUs again by name and receive address.
 */
using System;
using System.Collections.Generic;

using GenTool_CsAsrSystemDesc.Model;
using FibexModel = GenTool_CsAsrSystemDesc.FibexModel;
using DbExtension = GenTool_CsAsrSystemDesc.DbExtension;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
  /// <summary>
  /// Manufacturer-specific converter built on FibexConverter30. It has no fields of its own, so all
  /// state lives in the FIBEX, extension and AUTOSAR models passed to each method.
  /// </summary>
  class FibexConverter4IXVIVAN30 : FibexConverter30
  {
    /// <summary>
    /// Selects Oem.Ixvivan in the base converter; nothing else is set up here.
    /// </summary>
    public FibexConverter4IXVIVAN30() : base(Oem.Ixvivan)
    {
    }

    /// <summary>
    /// Applies the manufacturer rules to the FIBEX model as a fixed sequence of sections, and later
    /// sections read what earlier ones wrote. The tester wiring reads the PhysicalAddress30 and
    /// FunctionalAddress30 resolved in the TpAddress section, and the DCM PDU builders read the
    /// plain address fields copied there. Reordering the sections changes the result.
    /// </summary>
    public void SetManufacturerData(FibexModel.SystemManager fxSystemManager, DbExtension.ISystemManager xtSystemManager)
    {
      /////////////////
      // SafetyPdu
      SortedDictionary<string, bool> sigGapPduNames = new SortedDictionary<string, bool>();
      foreach (DbExtension.ISafetyPdu xtSafetyPdu in xtSystemManager.SafetyPdus)
      {
        DbExtension.ISignalIPdu xtSignalIPdu = xtSafetyPdu.SignalIPdu;
        // When two safety PDUs point to the same signal IPDU, the first one's CreatePduGapSignals
        // is kept and later ones are skipped, because Add would throw on a duplicate key.
        if ((xtSignalIPdu != null) && !sigGapPduNames.ContainsKey(xtSignalIPdu.ShortName))
        {
          sigGapPduNames.Add(xtSignalIPdu.ShortName, xtSafetyPdu.CreatePduGapSignals);
        }
      }
      
      /////////////////
      // SafetyPdu from checksum signals
      foreach (FibexModel.IPdu fxPdu in fxSystemManager.Pdus)
      {
        if (!sigGapPduNames.ContainsKey(fxPdu.ShortName))
        {
          // A PDU gets an automatic safety PDU when none of its signals belongs to a signal group
          // and at least one signal is a checksum, marked either by a CRC ID or by a signal type
          // of Checksum.
          bool hasDataSignal = false;
          bool hasCheckSumSignal = false;
          foreach (FibexModel.ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
          {
            FibexModel.ISignal fxSignal = fxSignalInstance.Signal;
            if (fxSignal != null)
            {
              // A signal with at least one ordered signal is part of a signal group. The loop
              // stops there, so a grouped signal anywhere in the PDU rules the PDU out, even if a
              // checksum signal came earlier.
              if (fxSignal.OrderedSignals.Count >= 1)
              {
                hasDataSignal = true;
                break;
              }

              if (fxSignal.CrcID != null)
              {
                hasCheckSumSignal = true;
              }

              if (fxSignal.SignalType != null)
              {
                if (fxSignal.SignalType.Type != null)
                {
                  if (fxSignal.SignalType.Type == FibexModel.SignalTypeType.Checksum)
                  {
                    hasCheckSumSignal = true;
                  }
                }
              }
            }
          }

          if (!hasDataSignal)
          {
            if (hasCheckSumSignal)
            {
              // CreateSafetyPdu can return null; the PDU is then left without a safety PDU and the
              // loop continues.
              DbExtension.ISafetyPdu xtSafetyPdu = xtSystemManager.CreateSafetyPdu();
              if (xtSafetyPdu != null)
              {
                xtSafetyPdu.SignalIPdu = xtSystemManager.GetSignalIPdu(fxPdu.ShortName);
                // Gap signals are requested only for PDUs that are not switched parts of a
                // multiplexed PDU, that is, PDUs whose MultiplexerPdu is null.
                xtSafetyPdu.CreatePduGapSignals = fxPdu.MultiplexerPdu == null;
              }
            }
          }
        }
      }

      /////////////////
      // SignalGroup FAHRGESTELLNUMMER
      foreach (FibexModel.IPdu fxPdu in fxSystemManager.Pdus)
      {
        // Together the two tests mean exactly one multiplexer. PDUs with none or with several are
        // skipped.
        if ((fxPdu.Multiplexers.Count <= 1) &&
            (fxPdu.Multiplexers.Count != 0))
        {
          FibexModel.IMultiplexer30 fxMultiplexer = fxPdu.Multiplexers[0];
          if (fxMultiplexer.DynamicPart != null)
          {
            foreach (FibexModel.ISwitchedPduInstance fxSwitchedPduInstance in fxMultiplexer.DynamicPart.SwitchedPduInstances)
            {
              if (fxSwitchedPduInstance.SwitchCode != null)
              {
                if (fxSwitchedPduInstance.Pdu != null)
                {
                  // Only switched PDUs under these four switch codes get a signal group. Other
                  // codes, and instances without a code or a PDU, are ignored.
                  if ((fxSwitchedPduInstance.SwitchCode == 0x1E) ||
                      (fxSwitchedPduInstance.SwitchCode == 0x1F) ||
                      (fxSwitchedPduInstance.SwitchCode == 0x20) ||
                      (fxSwitchedPduInstance.SwitchCode == 0x22))
                  {
                    createPduSignalGroup(fxSwitchedPduInstance.Pdu, fxSystemManager);
                  }
                }
              }
            }
          }
        }
      }

      // A second pass gives the PDU with this fixed short name a signal group regardless of
      // multiplexing. If that PDU is also a switched PDU under one of the codes above,
      // createPduSignalGroup runs for it twice.
      foreach (FibexModel.IPdu fxPdu in fxSystemManager.Pdus)
      {
        if (fxPdu.ShortName == "FAHRGESTELLNUMMER")
        {
          createPduSignalGroup(fxPdu, fxSystemManager);
        }
      }

      /////////////////
      // TpAddress
      foreach (FibexModel.IECU fxEcu in fxSystemManager.ECUs)
      {
        // Each diagnostic address is classed as physical or functional. If an ECU lists several of
        // the same kind, the last one in iteration order wins.
        foreach (KeyValuePair<FibexModel.ITpAddress, FibexModel.AddressingType> fxDiagnosticAddress30 in fxEcu.DiagnosticAddresses30)
        {
          if (fxDiagnosticAddress30.Value == FibexModel.AddressingType.Physical)
          {
            fxEcu.PhysicalAddress30 = fxDiagnosticAddress30.Key;
          }

          if (fxDiagnosticAddress30.Value == FibexModel.AddressingType.Functional)
          {
            fxEcu.FunctionalAddress30 = fxDiagnosticAddress30.Key;
          }
        }

        // Copies the value of each resolved address object into the plain field read by the DCM
        // PDU builders. A missing address object leaves the plain field as it was.
        if (fxEcu.ResponseAddress30 != null)
        {
          fxEcu.ResponseAddress = fxEcu.ResponseAddress30.Value;
        }

        if (fxEcu.PhysicalAddress30 != null)
        {
          fxEcu.PhysicalAddress = fxEcu.PhysicalAddress30.Value;
        }

        if (fxEcu.FunctionalAddress30 != null)
        {
          fxEcu.FunctionalAddress = fxEcu.FunctionalAddress30.Value;
        }
      }

      /////////////////
      // FrameTimings
      foreach (FibexModel.IChannel fxChannel in fxSystemManager.Channels)
      {
        // FlexRay TPL frames are classified by the slot IDs of their absolutely scheduled timings.
        // Slots 138–172 mean physical request with max length 254, 174–208 physical response with
        // 32, and 209–213 functional request with 32. Example: slot 180 sets PhysRsp and
        // MaxFrameLength 32, while slot 173, or any slot outside the three ranges, changes
        // nothing.
        if (fxChannel.FlexRay)
        {
          foreach (FibexModel.IFrameTriggering fxFrameTriggering in fxChannel.FrameTriggerings)
          {
            FibexModel.IFrame fxFrame = fxFrameTriggering.Frame;
            if (fxFrame != null)
            {
              if (fxFrame.FrameType == FibexModel.FrameType.Tpl)
              {
                foreach (FibexModel.IAbsolutelyScheduledTiming fxAbsolutelyScheduledTiming in fxFrameTriggering.AbsolutelyScheduledTimings)
                {
                  if (fxAbsolutelyScheduledTiming.SlotID != null)
                  {
                    if ((fxAbsolutelyScheduledTiming.SlotID >= 138) &&
                        (fxAbsolutelyScheduledTiming.SlotID <= 172))
                    {
                      // If a frame has timings in more than one range, the flags accumulate, but
                      // MaxFrameLength keeps the value of the last matching timing.
                      fxFrame.FlexRay = true;
                      fxFrame.PhysReq = true;
                      fxFrame.MaxFrameLength = 254;
                    }

                    if ((fxAbsolutelyScheduledTiming.SlotID >= 174) &&
                        (fxAbsolutelyScheduledTiming.SlotID <= 208))
                    {
                      fxFrame.FlexRay = true;
                      fxFrame.PhysRsp = true;
                      fxFrame.MaxFrameLength = 32;
                    }

                    if ((fxAbsolutelyScheduledTiming.SlotID >= 209) &&
                        (fxAbsolutelyScheduledTiming.SlotID <= 213))
                    {
                      fxFrame.FlexRay = true;
                      fxFrame.FuncReq = true;
                      fxFrame.MaxFrameLength = 32;
                    }
                  }
                }
              }
            }
          }
        }
      }

      /////////////////
      // TplFrame
      foreach (FibexModel.IChannel fxChannel in fxSystemManager.Channels)
      {
        // TPL frames are built only on channels that belong to exactly one cluster, and that
        // cluster must be CAN. The extension model can exclude a cluster by name through
        // SkipTpDerivation.
        List<FibexModel.ICluster> fxClusters = fxSystemManager.GetClusters(fxChannel);
        if ((fxClusters.Count != 0) &&
            (fxClusters.Count == 1) &&
            (fxClusters[0].CAN))
        {
          if (!xtSystemManager.SkipTpDerivation(fxClusters[0].ShortName))
          {
            List<FibexModel.IFrameTriggering> fxTesterFrameTriggerings = new List<FibexModel.IFrameTriggering>();
            // Creates one request frame per tester address from 0xF0 to 0xFD inclusive, 14 in all.
            // The CAN identifier is 0x600 plus the address, and the name carries the address in
            // two hex digits. Tester 0xF1 gets frame "DiagReq_TxF1" on identifier 0x6F1, with
            // triggering "FrameTriggering_DiagReq_TxF1_0x06F1".
            for (long testerAddress = 0xF0; testerAddress <= 0xFD; testerAddress++)
            {
              string frameName = "DiagReq_Tx" + testerAddress.ToString("X2");
              FibexModel.IFrameTriggering fxTesterFrameTriggering = getTplFrameTriggering(frameName, 0x600 + testerAddress, fxChannel, fxSystemManager);
              if (fxTesterFrameTriggering != null)
              {
                // Tester request frames carry both the functional and physical request flags and a
                // fixed tester address. The fixed address keeps them out of the tester-address
                // fill-in loop further down.
                fxTesterFrameTriggering.Frame.CAN = true;
                fxTesterFrameTriggering.Frame.FuncReq = true;
                fxTesterFrameTriggering.Frame.PhysReq = true;
                fxTesterFrameTriggering.Frame.TesterAddress = testerAddress;
                fxTesterFrameTriggering.Frame.MaxFrameLength = 8;
                fxTesterFrameTriggerings.Add(fxTesterFrameTriggering);
              }
            }

            // Output connectors belong to testers and input connectors to ECUs that receive
            // functional requests. Gateway connectors pair an ECU or sub-ECU connector with its
            // own response triggering. The three lists drive the port wiring after the ECU loop.
            List<FibexModel.IConnector> fxOutputConnectors = new List<FibexModel.IConnector>();
            List<FibexModel.IConnector> fxInputConnectors = new List<FibexModel.IConnector>();
            List<KeyValuePair<FibexModel.IConnector, FibexModel.IFrameTriggering>> fxGatewayConnectors = new List<KeyValuePair<FibexModel.IConnector, FibexModel.IFrameTriggering>>();

            foreach (FibexModel.IECU fxEcu in fxSystemManager.ECUs)
            {
              FibexModel.IConnector fxConnector = null;
              // An ECU takes part on this channel only through its first connector attached to it,
              // compared by reference.
              foreach (FibexModel.IConnector fxConnectorTmp in fxEcu.Connectors)
              {
                if (ReferenceEquals(fxConnectorTmp.Channel, fxChannel))
                {
                  fxConnector = fxConnectorTmp;
                  break;
                }
              }

              if (fxConnector != null)
              {
                // ECUs whose name begins with "Diagnosetool" are treated as testers. One without a
                // physical address object gets address 0xF1, which also becomes its response
                // address. One whose address object has no value is skipped.
                if (fxEcu.ShortName.StartsWith("Diagnosetool"))
                {
                  if (fxEcu.PhysicalAddress30 == null)
                  {
                    fxEcu.PhysicalAddress30 = getTpAddress(0xF1, fxSystemManager);
                    fxEcu.PhysicalAddress = 0xF1;
                    fxEcu.ResponseAddress30 = fxEcu.PhysicalAddress30;
                    fxEcu.ResponseAddress = fxEcu.PhysicalAddress;
                  }
                  else if (fxEcu.PhysicalAddress30.Value == null)
                  {
                    continue;
                  }

                  if (fxEcu.PhysicalAddress30.Value != null)
                  {
                    fxOutputConnectors.Add(fxConnector);
                  }
                }
                else
                {
                  // A non-tester ECU with a physical address of 0xF0 or higher lies in the tester
                  // range. It is treated as a tester and gets no functional or response wiring.
                  if ((fxEcu.PhysicalAddress30 != null) &&
                      (fxEcu.PhysicalAddress30.Value != null) &&
                      (fxEcu.PhysicalAddress30.Value >= 0xF0))
                  {
                    if (fxEcu.PhysicalAddress30.Value != null)
                    {
                      fxOutputConnectors.Add(fxConnector);
                    }

                    continue;
                  }

                  // An ECU whose functional address object has no value is skipped entirely, even
                  // if it has a physical address. With a value, the ECU receives the functional
                  // requests.
                  if (fxEcu.FunctionalAddress30 != null)
                  {
                    if (fxEcu.FunctionalAddress30.Value == null)
                    {
                      continue;
                    }

                    if (fxEcu.FunctionalAddress30.Value != null)
                    {
                      fxInputConnectors.Add(fxConnector);
                    }
                  }

                  if ((fxEcu.PhysicalAddress30 != null) &&
                      (fxEcu.PhysicalAddress30.Value != null))
                  {
                    // Each ECU with a physical address gets a response triggering on identifier
                    // 0x600 plus that address; address 0x12 gives 0x612 and
                    // "FrameTriggering_DiagRsp_0x0612". All these triggerings share the single
                    // frame "DiagRsp", because getTplFrame looks frames up by name only.
                    long ecuAddress = fxEcu.PhysicalAddress30.Value.Value;
                    FibexModel.IFrameTriggering fxFrameTriggering = getTplFrameTriggering("DiagRsp", 0x600 + ecuAddress, fxChannel, fxSystemManager);
                    if (fxFrameTriggering != null)
                    {
                      fxFrameTriggering.Frame.CAN = true;
                      fxFrameTriggering.Frame.PhysRsp = true;
                      fxFrameTriggering.Frame.MaxFrameLength = 8;
                      fxGatewayConnectors.Add(new KeyValuePair<FibexModel.IConnector, FibexModel.IFrameTriggering>(fxConnector, fxFrameTriggering));

                      // Sub-ECUs listed under a sub-cluster whose ECU instance has this ECU's
                      // short name get their own response triggering and a TPL ECU on this
                      // channel. They are then wired like real ECUs through the gateway list.
                      foreach (DbExtension.ISubCluster xtSubCluster in xtSystemManager.SubClusters)
                      {
                        if ((xtSubCluster.EcuInstance != null) &&
                            (xtSubCluster.EcuInstance.ShortName == fxEcu.ShortName))
                        {
                          foreach (DbExtension.ISubEcu xtSubEcu in xtSubCluster.SubEcus)
                          {
                            if (xtSubEcu.TpAddress != null)
                            {
                              FibexModel.IFrameTriggering fxSubEcuFrameTriggering = getTplFrameTriggering("DiagRsp", 0x600 + xtSubEcu.TpAddress.Value, fxChannel, fxSystemManager);
                              if (fxSubEcuFrameTriggering != null)
                              {
                                fxSubEcuFrameTriggering.Frame.CAN = true;
                                fxSubEcuFrameTriggering.Frame.PhysRsp = true;
                                fxSubEcuFrameTriggering.Frame.MaxFrameLength = 8;
                                FibexModel.IECU fxSubEcu = getTplEcu(xtSubEcu.ShortName, xtSubEcu.TpAddress.Value, fxChannel, fxSystemManager);
                                // getTplEcu gives a newly created ECU one connector. An ECU that
                                // already existed with more connectors gets no master and stays
                                // out of the wiring.
                                if (fxSubEcu.Connectors.Count == 1)
                                {
                                  fxSubEcu.Master = fxEcu;
                                  fxGatewayConnectors.Add(new KeyValuePair<FibexModel.IConnector, FibexModel.IFrameTriggering>(fxSubEcu.Connectors[0], fxSubEcuFrameTriggering));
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

            // If the channel has no tester, a placeholder ECU "DiagTester" at 0xF1 is created so
            // the request frames still have a sender. Its first connector is the one getTplEcu
            // created.
            if (fxOutputConnectors.Count == 0)
            {
              FibexModel.IECU fxTesterEcu = getTplEcu("DiagTester", 0xF1, fxChannel, fxSystemManager);
              fxOutputConnectors.Add(fxTesterEcu.Connectors[0]);
            }

            // Every tester connector sends every tester request frame.
            foreach (FibexModel.IConnector fxOutputConnector in fxOutputConnectors)
            {
              foreach (FibexModel.IFrameTriggering fxTesterFrameTriggering in fxTesterFrameTriggerings)
              {
                getTplOutputPort(fxTesterFrameTriggering, fxOutputConnector);
              }
            }

            // Every ECU with a functional address receives every tester request frame.
            foreach (FibexModel.IConnector fxInputConnector in fxInputConnectors)
            {
              foreach (FibexModel.IFrameTriggering fxTesterFrameTriggering in fxTesterFrameTriggerings)
              {
                getTplInputPort(fxTesterFrameTriggering, fxInputConnector);
              }
            }

            // Each gateway connector receives all tester requests and sends its own response, and
            // every tester receives that response. getTplInputPort and getTplOutputPort change
            // nothing when a port for that triggering ID is already bound, so repeated calls do no
            // harm.
            foreach (KeyValuePair<FibexModel.IConnector, FibexModel.IFrameTriggering> fxGatewayConnector in fxGatewayConnectors)
            {
              foreach (FibexModel.IFrameTriggering fxTesterFrameTriggering in fxTesterFrameTriggerings)
              {
                getTplInputPort(fxTesterFrameTriggering, fxGatewayConnector.Key);
              }

              getTplOutputPort(fxGatewayConnector.Value, fxGatewayConnector.Key);

              foreach (FibexModel.IConnector fxOutputConnector in fxOutputConnectors)
              {
                getTplInputPort(fxGatewayConnector.Value, fxOutputConnector);
              }
            }
          }
        }
      }

      // Diagnostic TPL frames with no single tester address get the whole range 0xF0–0xFD added.
      // The DCM PDU builders then make one PDU per entry, for example 14 physical response PDUs
      // per source ECU on CAN.
      foreach (FibexModel.IFrame fxFrame in fxSystemManager.Frames)
      {
        if (fxFrame.FrameType == FibexModel.FrameType.Tpl)
        {
          if (fxFrame.Diagnostic)
          {
            if (fxFrame.TesterAddress == null)
            {
              for (long testerAddress = 0xF0; testerAddress <= 0xFD; testerAddress++)
              {
                fxFrame.TesterAddresses.Add(testerAddress);
              }
            }
          }
        }
      }

      /////////////////
      // NM
      foreach (FibexModel.IPdu fxPdu in fxSystemManager.Pdus)
      {
        // In each NM PDU, the CBV candidate is a 16-bit signal at bit 16 and the NID candidate a
        // 32-bit signal at bit 32. Together they cover bits 16 to 63, the same 48 bits as the PNC
        // signal that replaces them. If either is not found, the PDU is left unchanged.
        if (fxPdu.PduType == FibexModel.PduType.Nm)
        {
          if (!fxPdu.ShortName.StartsWith("NM2_")) // skip duplicates
          {
            FibexModel.ISignalInstance fxCbvSignalInstance = null;
            FibexModel.ISignalInstance fxNidSignalInstance = null;
            foreach (FibexModel.ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
            {
              if (fxSignalInstance.BitPosition != null)
              {
                if (fxSignalInstance.Signal != null)
                {
                  if (fxSignalInstance.Signal.Coding != null)
                  {
                    if (fxSignalInstance.Signal.Coding.BitLength != null)
                    {
                      if ((fxSignalInstance.BitPosition == 16) &&
                          (fxSignalInstance.Signal.Coding.BitLength == 16))
                      {
                        fxCbvSignalInstance = fxSignalInstance;
                      }

                      if ((fxSignalInstance.BitPosition == 32) &&
                          (fxSignalInstance.Signal.Coding.BitLength == 32))
                      {
                        fxNidSignalInstance = fxSignalInstance;
                      }
                    }
                  }
                }
              }
            }

            if ((fxCbvSignalInstance != null) && (fxNidSignalInstance != null))
            {
              String signalName = fxCbvSignalInstance.Signal.ShortName;
              // The new name drops "_BS" at the first "_BS_" and keeps the underscore after it, so
              // "X_BS_Y" becomes "X_Y". A name without "_BS_" gets "_PNC" appended, so "X" becomes
              // "X_PNC".
              int indexUnderscoreBs = signalName.IndexOf("_BS_");
              if (indexUnderscoreBs >= 0)
              {
                signalName = signalName.Substring(0, indexUnderscoreBs) + signalName.Substring(indexUnderscoreBs + 3);
              }
              else
              {
                signalName = signalName + "_PNC";
              }

              // The CBV instance is pointed at the shared 48-bit PNC signal and the NID signal is
              // hidden. Later steps that skip hidden instances, such as the ActivationPn pass and
              // setNmUserData, then see a single signal across the PNC bytes.
              fxCbvSignalInstance.Signal = getPncSignal(signalName, fxSystemManager);
              fxNidSignalInstance.Signal.Hidden = true;
            }
          }
        }
      }

      // Called between the NM rewrite and the gathering of activation PNs.
      createMissingIncludedSignals(fxSystemManager, xtSystemManager);

      /////////////////
      // ActivationPn
      foreach (FibexModel.IPdu fxPdu in fxSystemManager.Pdus)
      {
        // Merges the activation PNs of visible signals in application, service and NM PDUs into
        // the PDU's own set. When a key occurs twice, the value from the first signal instance is
        // kept.
        if ((fxPdu.PduType == FibexModel.PduType.Application) ||
            (fxPdu.PduType == FibexModel.PduType.Service) ||
            (fxPdu.PduType == FibexModel.PduType.Nm))
        {
          foreach (FibexModel.ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
          {
            if (!fxSignalInstance.Hidden)
            {
              FibexModel.ISignal fxSignal = fxSignalInstance.Signal;
              if (fxSignal != null)
              {
                foreach (KeyValuePair<string, bool> fxKvp in fxSignal.SignalActivationPns)
                {
                  if (!fxPdu.PduActivationPns.ContainsKey(fxKvp.Key))
                  {
                    fxPdu.PduActivationPns.Add(fxKvp.Key, fxKvp.Value);
                  }
                }
              }
            }
          }
        }
      }

      /////////////////
      // SignalSendCondition
      foreach (FibexModel.IChannel fxChannel in fxSystemManager.Channels)
      {
        foreach (FibexModel.IPduTriggering fxPduTriggering in fxChannel.PduTriggerings)
        {
          foreach (FibexModel.IEventControlledTiming fxEventControlledTiming in fxPduTriggering.EventControlledTimings)
          {
            // Event-controlled timings without any signal trigger get one value-changed trigger
            // per signal instance of the PN send condition. Timings that already have triggers are
            // left as they are.
            if (fxEventControlledTiming.SendCondition.SignalTriggers.Count <= 0)
            {
              foreach (FibexModel.ISignalInstance fxPnSignalInstance in fxEventControlledTiming.PnSendCondition.SignalTriggersOnValueChanged)
              {
                FibexModel.ExecuteConditionSignalTrigger fxExecuteConditionSignalTrigger = new FibexModel.ExecuteConditionSignalTrigger();
                fxExecuteConditionSignalTrigger.SignalStatesAndInstances.Add(FibexModel.ExecuteConditionSignalState.ValueChanged, fxPnSignalInstance);
                fxEventControlledTiming.SendCondition.SignalTriggers.Add(fxExecuteConditionSignalTrigger);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Finds or creates a TPL ECU on a channel, keyed by base name, channel and two-digit hex
    /// address. "DiagTester" on channel "CAN1" at 0xF1 gives key "ECU_DiagTester_CAN1_0xF1" and
    /// short name "DiagTester_CAN1", while a base name not starting with "Diag" is kept as the
    /// short name. An ECU whose short name is already filled in is returned unchanged.
    /// </summary>
    private FibexModel.IECU getTplEcu(String ecuBaseName, long physAddress, FibexModel.IChannel fxChannel, FibexModel.SystemManager fxSystemManager)
    {
      String physAddressHex = "0x" + physAddress.ToString("X2");

      FibexModel.IECU fxEcu = fxSystemManager.GetECU("ECU_" + ecuBaseName + "_" + fxChannel.ShortName + "_" + physAddressHex);
      if (fxEcu.ShortName != "")
      {
        return fxEcu;
      }

      fxEcu.ShortName = ecuBaseName.StartsWith("Diag") ? ecuBaseName + "_" + fxChannel.ShortName : ecuBaseName;
      // The physical address doubles as the response address. One controller and one connector
      // bound to the channel are created, and the sub-ECU wiring relies on that connector when it
      // reads Connectors[0].
      fxEcu.PhysicalAddress30 = getTpAddress(physAddress, fxSystemManager);
      fxEcu.PhysicalAddress = physAddress;
      fxEcu.ResponseAddress30 = fxEcu.PhysicalAddress30;
      fxEcu.ResponseAddress = fxEcu.PhysicalAddress;

      FibexModel.IController fxController = fxEcu.GetController("Controller_" + ecuBaseName + "_" + fxChannel.ShortName + "_" + physAddressHex);
      fxController.ShortName = ecuBaseName + "_" + fxChannel.ShortName;

      FibexModel.IConnector fxConnector = fxEcu.GetConnector("Connector_" + ecuBaseName + "_" + fxChannel.ShortName + "_" + physAddressHex);
      fxConnector.Channel = fxChannel;
      fxConnector.Controller = fxController;

      return fxEcu;
    }

    /// <summary>
    /// TP address objects are shared per value. The key is "_" plus the decimal value, so 0xF1 maps
    /// to "_241", and every call with the same value returns that one object and sets its value
    /// again.
    /// </summary>
    private FibexModel.ITpAddress getTpAddress(long tpAddress, FibexModel.SystemManager fxSystemManager)
    {
      FibexModel.ITpAddress fxTpAddress30 = fxSystemManager.GetTpAddress("_" + tpAddress);
      fxTpAddress30.Value = tpAddress;
      return fxTpAddress30;
    }

    /// <summary>
    /// Binds the connector's input port for this triggering ID to the triggering as a complete
    /// frame. Returns the port if it is already bound to the same triggering and null if it is
    /// bound to another one, so an existing binding is never overwritten.
    /// </summary>
    private FibexModel.IECUPort getTplInputPort(FibexModel.IFrameTriggering fxFrameTriggering, FibexModel.IConnector fxConnector)
    {
      FibexModel.IECUPort fxInputPort = fxConnector.GetInputPort(fxFrameTriggering.ID);
      if (ReferenceEquals(fxInputPort.FrameTriggering, fxFrameTriggering))
      {
        return fxInputPort;
      }

      if (fxInputPort.FrameTriggering != null)
      {
        return null;
      }

      fxInputPort.FrameTriggering = fxFrameTriggering;
      fxInputPort.CompleteFrame = true;
      return fxInputPort;
    }

    /// <summary>
    /// Output-port counterpart of getTplInputPort, with the same rules for reuse and conflicting
    /// bindings.
    /// </summary>
    private FibexModel.IECUPort getTplOutputPort(FibexModel.IFrameTriggering fxFrameTriggering, FibexModel.IConnector fxConnector)
    {
      FibexModel.IECUPort fxOutputPort = fxConnector.GetOutputPort(fxFrameTriggering.ID);
      if (ReferenceEquals(fxOutputPort.FrameTriggering, fxFrameTriggering))
      {
        return fxOutputPort;
      }

      if (fxOutputPort.FrameTriggering != null)
      {
        return null;
      }

      fxOutputPort.FrameTriggering = fxFrameTriggering;
      fxOutputPort.CompleteFrame = true;
      return fxOutputPort;
    }
    
    /// <summary>
    /// Finds or creates a frame triggering named by frame name and four-digit hex identifier. A
    /// triggering that already has an identifier is returned as it stands; otherwise it gets the
    /// identifier and the TPL frame of that name.
    /// </summary>
    private FibexModel.IFrameTriggering getTplFrameTriggering(String frameName, long identifier, FibexModel.IChannel fxChannel, FibexModel.SystemManager fxSystemManager)
    {
      String identifierHex = "0x" + identifier.ToString("X4");
      FibexModel.IFrameTriggering fxFrameTriggering = fxChannel.GetFrameTriggering("FrameTriggering_" + frameName + "_" + identifierHex);
      if (fxFrameTriggering.Identifier != null)
      {
        return fxFrameTriggering;
      }

      fxFrameTriggering.Identifier = identifier;
      fxFrameTriggering.Frame = getTplFrame(frameName, fxSystemManager);

      return fxFrameTriggering;
    }

    /// <summary>
    /// Finds or creates the 8-byte TPL frame "Frame_&lt;name&gt;". It holds one instance of the TPL
    /// PDU of the same name at bit 0, with IsHighLowByteOrder false.
    /// </summary>
    private FibexModel.IFrame getTplFrame(String frameName, FibexModel.SystemManager fxSystemManager)
    {
      FibexModel.IFrame fxFrame = fxSystemManager.GetFrame("Frame_" + frameName);
      if (fxFrame.ShortName != "")
      {
        return fxFrame;
      }

      fxFrame.ShortName = frameName;
      fxFrame.ByteLength = 8;
      fxFrame.FrameType = FibexModel.FrameType.Tpl;

      FibexModel.IPduInstance fxPduInstance = fxFrame.GetPduInstance("PduInstance_" + frameName);
      fxPduInstance.Pdu = getTplPdu(frameName, fxSystemManager);
      fxPduInstance.BitPosition = 0;
      fxPduInstance.IsHighLowByteOrder = false;

      return fxFrame;
    }

    /// <summary>
    /// Finds or creates the 8-byte TPL PDU "Pdu_&lt;name&gt;".
    /// </summary>
    private FibexModel.IPdu getTplPdu(String pduName, FibexModel.SystemManager fxSystemManager)
    {
      FibexModel.IPdu fxPdu = fxSystemManager.GetPdu("Pdu_" + pduName);
      if (fxPdu.ShortName != "")
      {
        return fxPdu;
      }

      fxPdu.ShortName = pduName;
      fxPdu.ByteLength = 8;
      fxPdu.PduType = FibexModel.PduType.Tpl;

      return fxPdu;
    }

    /// <summary>
    /// Finds or creates the PNC signal by name. All PNC signals share the coding "Coding_0x30",
    /// which is filled in as a 48-bit byte field by whichever call first finds it blank; later
    /// calls return once they see its short name set.
    /// </summary>
    private FibexModel.ISignal getPncSignal(String signalName, FibexModel.SystemManager fxSystemManager)
    {
      FibexModel.ISignal fxSignal = fxSystemManager.GetSignal("Signal_" + signalName);
      if (fxSignal.ShortName != "")
      {
        return fxSignal;
      }

      fxSignal.ShortName = signalName;
      fxSignal.Coding = fxSystemManager.GetCoding("Coding_0x30");
      if (fxSignal.Coding.ShortName != "")
      {
        return fxSignal;
      }

      fxSignal.Coding.ShortName = "DT_0x30";
      fxSignal.Coding.BaseDataType = FibexModel.BaseDataType.ByteField;
      fxSignal.Coding.Category = FibexModel.CodingCategory.StandardLengthType;
      fxSignal.Coding.BitLength = 48;

      return fxSignal;
    }

    /// <summary>
    /// Gives each frame instance its own copy of service, NM and TPL frames, then points ports that
    /// list single PDUs and signals at those copies. Functional-request frames, and
    /// physical-request frames on CAN, keep the shared frame. Copies are keyed by source ID plus
    /// the triggering's FrameInstID, so triggerings with the same instance ID share one copy.
    /// </summary>
    public void ReplicateServiceNmTplFrames(FibexModel.SystemManager fxSystemManager)
    {
      foreach (FibexModel.IChannel fxTmpChannel in fxSystemManager.Channels)
      {
        foreach (FibexModel.IFrameTriggering fxTmpFrameTriggering in fxTmpChannel.FrameTriggerings)
        {
          FibexModel.IFrame fxFrame = fxTmpFrameTriggering.Frame;
          if (fxFrame != null)
          {
            if ( // only service, NM and TPL frames
                (fxFrame.FrameType == FibexModel.FrameType.Service) ||
                (fxFrame.FrameType == FibexModel.FrameType.Nm) ||
                (fxFrame.FrameType == FibexModel.FrameType.Tpl))
            {
              if (!fxFrame.FuncReq)
              {
                if (!fxFrame.PhysReq || !fxFrame.CAN)
                {
                  // When createDuplicateFrame returns null, for example because there is no
                  // instance ID, the triggering keeps its original frame.
                  FibexModel.IFrame fxFrameCopy = createDuplicateFrame(fxSystemManager, fxFrame, fxTmpFrameTriggering.FrameInstID);
                  if (fxFrameCopy != null)
                  {
                    fxTmpFrameTriggering.Frame = fxFrameCopy;
                  }
                }
              }
            }
          }
        }
      }

      foreach (FibexModel.IECU fxTmpEcu in fxSystemManager.ECUs)
      {
        foreach (FibexModel.IConnector fxTmpConnector in fxTmpEcu.Connectors)
        {
          foreach (FibexModel.IECUPort fxTmpOutputPort in fxTmpConnector.OutputPorts)
          {
            // Complete-frame ports reach the copy through their triggering and need nothing more.
            // Only ports that list included PDUs and signals still point at the source objects.
            if (!fxTmpOutputPort.CompleteFrame)
            {
              FibexModel.IFrameTriggering fxTmpFrameTriggering = fxTmpOutputPort.FrameTriggering;
              if (fxTmpFrameTriggering?.Frame != null)
              {
                FibexModel.IFrame fxFrame = fxTmpFrameTriggering.Frame;
                // Only ports whose frame is a copy are rewired, and within them only included PDUs
                // whose PDU is not already a copy.
                if (fxFrame.Replicated)
                {
                  String instID = fxTmpFrameTriggering.FrameInstID;
                  foreach (FibexModel.IIncludedPdu fxTmpIncludedPdu in fxTmpOutputPort.IncludedPdus)
                  {
                    FibexModel.IPduTriggering fxTmpPduTriggering = fxTmpIncludedPdu.PduTriggering;
                    if (fxTmpPduTriggering?.Pdu != null)
                    {
                      FibexModel.IPdu fxPdu = fxTmpPduTriggering.Pdu;
                      if (!fxPdu.Replicated)
                      {
                        // The copied PDU triggering is looked up by the source ID plus the
                        // instance ID. If none with a PDU exists, one is built from the source; if
                        // that fails, the included PDU is skipped.
                        FibexModel.IPduTriggering fxPduTriggering = fxSystemManager.GetPduTriggering(fxTmpPduTriggering.ID + instID);
                        if (fxPduTriggering.Pdu == null)
                        {
                          fxPduTriggering = createDuplicatePduTriggering(fxSystemManager, fxTmpPduTriggering, instID);
                          if (fxPduTriggering == null)
                          {
                            continue;
                          }
                        }

                        fxTmpIncludedPdu.PduTriggering = fxPduTriggering;
                        fxPdu = fxPduTriggering.Pdu;
                        foreach (FibexModel.IIncludedSignal fxTmpIncludedSignal in fxTmpIncludedPdu.IncludedSignals)
                        {
                          FibexModel.ISignalInstance fxTmpSignalInstance = fxTmpIncludedSignal.SignalInstance;
                          if (fxTmpSignalInstance?.Signal != null)
                          {
                            FibexModel.ISignal fxSignal = fxTmpSignalInstance.Signal;
                            if (!fxSignal.Replicated)
                            {
                              // Copies of signal instances carry the source instance ID plus the
                              // instance ID, as createDuplicatePdu names them. The included signal
                              // is switched over only when such a copy exists with a signal.
                              FibexModel.ISignalInstance fxSignalInstance = fxPdu.GetSignalInstance(fxTmpSignalInstance.ID + instID);
                              if (fxSignalInstance.Signal != null)
                              {
                                fxTmpIncludedSignal.SignalInstance = fxSignalInstance;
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

          // Same rewiring as for output ports, applied to input ports.
          foreach (FibexModel.IECUPort fxTmpInputPort in fxTmpConnector.InputPorts)
          {
            if (!fxTmpInputPort.CompleteFrame)
            {
              FibexModel.IFrameTriggering fxTmpFrameTriggering = fxTmpInputPort.FrameTriggering;
              if (fxTmpFrameTriggering?.Frame != null)
              {
                FibexModel.IFrame fxFrame = fxTmpFrameTriggering.Frame;
                if (fxFrame.Replicated)
                {
                  String instID = fxTmpFrameTriggering.FrameInstID;
                  foreach (FibexModel.IIncludedPdu fxTmpIncludedPdu in fxTmpInputPort.IncludedPdus)
                  {
                    FibexModel.IPduTriggering fxTmpPduTriggering = fxTmpIncludedPdu.PduTriggering;
                    if (fxTmpPduTriggering?.Pdu != null)
                    {
                      FibexModel.IPdu fxPdu = fxTmpPduTriggering.Pdu;
                      if (!fxPdu.Replicated)
                      {
                        FibexModel.IPduTriggering fxPduTriggering = fxSystemManager.GetPduTriggering(fxTmpPduTriggering.ID + instID);
                        if (fxPduTriggering.Pdu == null)
                        {
                          fxPduTriggering = createDuplicatePduTriggering(fxSystemManager, fxTmpPduTriggering, instID);
                          if (fxPduTriggering == null)
                          {
                            continue;
                          }
                        }

                        fxTmpIncludedPdu.PduTriggering = fxPduTriggering;
                        fxPdu = fxPduTriggering.Pdu;
                        foreach (FibexModel.IIncludedSignal fxTmpIncludedSignal in fxTmpIncludedPdu.IncludedSignals)
                        {
                          FibexModel.ISignalInstance fxTmpSignalInstance = fxTmpIncludedSignal.SignalInstance;
                          if (fxTmpSignalInstance?.Signal != null)
                          {
                            FibexModel.ISignal fxSignal = fxTmpSignalInstance.Signal;
                            if (!fxSignal.Replicated)
                            {
                              FibexModel.ISignalInstance fxSignalInstance = fxPdu.GetSignalInstance(fxTmpSignalInstance.ID + instID);
                              if (fxSignalInstance.Signal != null)
                              {
                                fxTmpIncludedSignal.SignalInstance = fxSignalInstance;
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
    /// Builds or returns the copy of a frame for one instance ID. The copy's ID is the source ID
    /// plus the instance ID, and its short name gets "_" plus the instance ID. An existing copy
    /// marked Replicated is returned as is, so each source frame gets at most one copy per instance
    /// ID.
    /// </summary>
    private FibexModel.IFrame createDuplicateFrame(FibexModel.SystemManager fxSystemManager, FibexModel.IFrame fxSourceFrame, String frameInstID)
    {
      if (frameInstID == "")
      {
        return null;
      }

      FibexModel.IFrame fxFrame = fxSystemManager.GetFrame(fxSourceFrame.ID + frameInstID);
      if (fxFrame.Replicated)
      {
        return fxFrame;
      }
 
      fxFrame.ShortName = fxSourceFrame.ShortName + "_" + frameInstID;
      copyLongNameAndDesc(fxSourceFrame, fxFrame);
      fxFrame.ByteLength = fxSourceFrame.ByteLength;
      fxFrame.FrameType = fxSourceFrame.FrameType;
      fxFrame.CAN = fxSourceFrame.CAN;
      fxFrame.FlexRay = fxSourceFrame.FlexRay;
      fxFrame.FuncReq = fxSourceFrame.FuncReq;
      fxFrame.PhysReq = fxSourceFrame.PhysReq;
      fxFrame.PhysRsp = fxSourceFrame.PhysRsp;
      fxFrame.MaxFrameLength = fxSourceFrame.MaxFrameLength;
      fxFrame.Replicated = true;

      foreach (long testerAddress in fxSourceFrame.TesterAddresses)
      {
        fxFrame.TesterAddresses.Add(testerAddress);
      }

      // A PDU instance is added only when createDuplicatePdu returns a fresh copy. A PDU already
      // copied for this instance ID gives null, and this frame copy then gets no instance for it.
      foreach (FibexModel.IPduInstance fxTmpPduInstance in fxSourceFrame.PduInstances)
      {
        if (fxTmpPduInstance.Pdu != null)
        {
          FibexModel.IPdu fxPdu = createDuplicatePdu(fxSystemManager, fxTmpPduInstance.Pdu, frameInstID);
          if (fxPdu != null)
          {
            FibexModel.IPduInstance fxPduInstance = fxFrame.GetPduInstance(fxTmpPduInstance.ID + frameInstID);
            fxPduInstance.Pdu = fxPdu;
            fxPduInstance.BitPosition = fxTmpPduInstance.BitPosition;
            fxPduInstance.IsHighLowByteOrder = fxTmpPduInstance.IsHighLowByteOrder;
            fxPduInstance.PduUpdateBitPosition = fxTmpPduInstance.PduUpdateBitPosition;
          }
        }
      }

      return fxFrame;
    }

    /// <summary>
    /// Copies a PDU for one instance ID, with its attributes, activation PNs, signal instances and
    /// a single multiplexer. Returns null if the copy already exists, so each source PDU is copied
    /// at most once per instance ID; the recursion into switched and static PDUs follows the same
    /// rule.
    /// </summary>
    private FibexModel.IPdu createDuplicatePdu(FibexModel.SystemManager fxSystemManager, FibexModel.IPdu fxSourcePdu, String frameInstID)
    {
      FibexModel.IPdu fxPdu = fxSystemManager.GetPdu(fxSourcePdu.ID + frameInstID);
      if (fxPdu.Replicated)
      {
        return null;
      }
  
      fxPdu.ShortName = fxSourcePdu.ShortName + "_" + frameInstID;
      copyLongNameAndDesc(fxSourcePdu, fxPdu);
      fxPdu.ByteLength = fxSourcePdu.ByteLength;
      fxPdu.PduType = fxSourcePdu.PduType;
      fxPdu.FuncReq = fxSourcePdu.FuncReq;
      fxPdu.PhysReq = fxSourcePdu.PhysReq;
      fxPdu.PhysRsp = fxSourcePdu.PhysRsp;
      fxPdu.Bidirectional = fxSourcePdu.Bidirectional;
      fxPdu.ProxySendType = fxSourcePdu.ProxySendType;
      fxPdu.ProxySendWithRepetition = fxSourcePdu.ProxySendWithRepetition;
      fxPdu.Replicated = true;
      
      foreach (KeyValuePair<string, bool> fxKvp in fxSourcePdu.PduActivationPns)
      {
        if (!fxPdu.PduActivationPns.ContainsKey(fxKvp.Key))
        {
          fxPdu.PduActivationPns.Add(fxKvp.Key, fxKvp.Value);
        }
      }

      // Copied signal instances use the source instance ID plus the instance ID, which is how the
      // port rewiring in ReplicateServiceNmTplFrames finds them later.
      foreach (FibexModel.ISignalInstance fxTmpSignalInstance in fxSourcePdu.SignalInstances)
      {
        if (fxTmpSignalInstance.Signal != null)
        {
          FibexModel.ISignal fxSignal = createDuplicateSignal(fxSystemManager, fxTmpSignalInstance.Signal, frameInstID);
          if (fxSignal != null)
          {
            FibexModel.ISignalInstance fxSignalInstance = fxPdu.GetSignalInstance(fxTmpSignalInstance.ID + frameInstID);
            fxSignalInstance.BitPosition = fxTmpSignalInstance.BitPosition;
            fxSignalInstance.IsHighLowByteOrder = fxTmpSignalInstance.IsHighLowByteOrder;
            fxSignalInstance.Signal = fxSignal;
            fxSignalInstance.SignalUpdateBitPosition = fxTmpSignalInstance.SignalUpdateBitPosition;
            fxSignalInstance.SignalGroupUpdateBitPosition = fxTmpSignalInstance.SignalGroupUpdateBitPosition;
            fxSignalInstance.IsProxySignal = fxTmpSignalInstance.IsProxySignal;

            // For a signal in exactly one signal group, the group is copied once per instance ID.
            // A group copy already marked Replicated is left alone.
            if ((fxTmpSignalInstance.Signal.OrderedSignals.Count <= 1) &&
                (fxTmpSignalInstance.Signal.OrderedSignals.Count != 0))
            {
              FibexModel.ISignalGroup fxSignalGroup = fxTmpSignalInstance.Signal.OrderedSignals[0].Parent;
              FibexModel.ISignalGroup fxSignalGroup30 = fxSystemManager.GetSignalGroup(fxSignalGroup.ID + frameInstID);
              if (!fxSignalGroup30.Replicated)
              {
                fxSignalGroup30 = createDuplicateSignalGroup(fxSystemManager, fxSignalGroup, frameInstID);
              }
            }
          }
        }
      }

      // A PDU with more than one multiplexer is copied without any multiplexer.
      if (fxSourcePdu.Multiplexers.Count > 1)
      {
        return fxPdu;
      }

      if (fxSourcePdu.Multiplexers.Count != 0)
      {
        FibexModel.IMultiplexer30 fxSourceMultiplexer = fxSourcePdu.Multiplexers[0];
        FibexModel.IMultiplexer30 fxMultiplexer = fxPdu.CreateMultiplexer();

        if (fxSourceMultiplexer.Switch != null)
        {
          FibexModel.IMultiplexerSwitch fxSourceSwitch = fxSourceMultiplexer.Switch;
          FibexModel.IMultiplexerSwitch fxSwitch = fxMultiplexer.GetSwitch(fxSourceSwitch.ID + frameInstID);
          fxSwitch.ShortName = fxSourceSwitch.ShortName + "_" + frameInstID;
          copyLongNameAndDesc(fxSourceSwitch, fxSwitch);
          fxSwitch.BitPosition = fxSourceSwitch.BitPosition;
          fxSwitch.IsHighLowByteOrder = fxSourceSwitch.IsHighLowByteOrder;
          fxSwitch.BitLength = fxSourceSwitch.BitLength;
        }

        if (fxSourceMultiplexer.DynamicPart != null)
        {
          FibexModel.IDynamicPart fxSourceDynamicPart = fxSourceMultiplexer.DynamicPart;
          FibexModel.IDynamicPart fxDynamicPart = fxMultiplexer.GetDynamicPart(fxSourceDynamicPart.ID + frameInstID);
          fxDynamicPart.ShortName = fxSourceDynamicPart.ShortName + "_" + frameInstID;
          copyLongNameAndDesc(fxSourceDynamicPart, fxDynamicPart);

          foreach (FibexModel.ISegmentPosition fxTmpSegmentPosition in fxSourceDynamicPart.SegmentPositions)
          {
            FibexModel.ISegmentPosition fxSegmentPosition = fxDynamicPart.CreateSegmentPosition();
            fxSegmentPosition.BitPosition = fxTmpSegmentPosition.BitPosition;
            fxSegmentPosition.IsHighLowByteOrder = fxTmpSegmentPosition.IsHighLowByteOrder;
            fxSegmentPosition.BitLength = fxTmpSegmentPosition.BitLength;
          }

          foreach (FibexModel.ISwitchedPduInstance fxTmpSwitchedPduInstance in fxSourceDynamicPart.SwitchedPduInstances)
          {
            if (fxTmpSwitchedPduInstance.Pdu != null)
            {
              FibexModel.IPdu fxSwitchedPdu = createDuplicatePdu(fxSystemManager, fxTmpSwitchedPduInstance.Pdu, frameInstID);
              if (fxSwitchedPdu != null)
              {
                // Copied switched and static PDUs point back to the copied multiplexed PDU, not to
                // the source.
                fxSwitchedPdu.MultiplexerPdu = fxPdu;
                FibexModel.ISwitchedPduInstance fxSwitchedPduInstance = fxDynamicPart.GetSwitchedPduInstance(fxTmpSwitchedPduInstance.ID + frameInstID);
                fxSwitchedPduInstance.Pdu = fxSwitchedPdu;
                fxSwitchedPduInstance.SwitchCode = fxTmpSwitchedPduInstance.SwitchCode;
              }
            }
          }
        }

        if (fxSourceMultiplexer.StaticPart != null)
        {
          FibexModel.IStaticPart fxSourceStaticPart = fxSourceMultiplexer.StaticPart;
          FibexModel.IStaticPart fxStaticPart = fxMultiplexer.GetStaticPart(fxSourceStaticPart.ID + frameInstID);
          fxStaticPart.ShortName = fxSourceStaticPart.ShortName + "_" + frameInstID;
          copyLongNameAndDesc(fxSourceStaticPart, fxStaticPart);

          foreach (FibexModel.ISegmentPosition fxTmpSegmentPosition in fxSourceStaticPart.SegmentPositions)
          {
            FibexModel.ISegmentPosition fxSegmentPosition = fxStaticPart.CreateSegmentPosition();
            fxSegmentPosition.BitPosition = fxTmpSegmentPosition.BitPosition;
            fxSegmentPosition.IsHighLowByteOrder = fxTmpSegmentPosition.IsHighLowByteOrder;
            fxSegmentPosition.BitLength = fxTmpSegmentPosition.BitLength;
          }

          foreach (FibexModel.IStaticPduInstance fxTmpStaticPduInstance in fxSourceStaticPart.StaticPduInstances)
          {
            if (fxTmpStaticPduInstance.Pdu != null)
            {
              FibexModel.IPdu fxStaticPdu = createDuplicatePdu(fxSystemManager, fxTmpStaticPduInstance.Pdu, frameInstID);
              if (fxStaticPdu != null)
              {
                fxStaticPdu.MultiplexerPdu = fxPdu;
                FibexModel.IStaticPduInstance fxStaticPduInstance = fxStaticPart.GetStaticPduInstance(fxTmpStaticPduInstance.ID + frameInstID);
                fxStaticPduInstance.Pdu = fxStaticPdu;
              }
            }
          }
        }
      }

      return fxPdu;
    }

    /// <summary>
    /// Builds a copy of a PDU triggering on the same channel for one instance ID. It needs the
    /// source's channel and PDU, an existing PDU copy and a triggering slot without a PDU, and
    /// returns null otherwise. ReplicateServiceNmTplFrames meets the PDU-copy precondition by
    /// copying frames before it rewires ports.
    /// </summary>
    private FibexModel.IPduTriggering createDuplicatePduTriggering(FibexModel.SystemManager fxSystemManager, FibexModel.IPduTriggering fxSourcePduTriggering, String frameInstID)
    {
      FibexModel.IChannel fxChannel = fxSourcePduTriggering.Parent;
      if (fxChannel == null)
      {
        return null;
      }

      if (fxSourcePduTriggering.Pdu == null)
      {
        return null;
      }

      FibexModel.IPdu fxPdu = fxSystemManager.GetPdu(fxSourcePduTriggering.Pdu.ID + frameInstID);
      if (!fxPdu.Replicated)
      {
        return null;
      }

      FibexModel.IPduTriggering fxPduTriggering = fxChannel.GetPduTriggering(fxSourcePduTriggering.ID + frameInstID);
      if (fxPduTriggering.Pdu != null)
      {
        return null;
      }

      fxPduTriggering.Pdu = fxPdu;

      // Copies cyclic, event-controlled and request-controlled timings. Execute conditions are
      // also passed the copied PDU and the instance ID.
      foreach (FibexModel.ICyclicTiming fxCyclicTiming in fxSourcePduTriggering.CyclicTimings)
      {
        FibexModel.ICyclicTiming fxCyclicTiming30 = fxPduTriggering.CreateCyclicTiming();
        fxCyclicTiming30.FinalRepetitions = fxCyclicTiming.FinalRepetitions;
        copyTimeRange(fxCyclicTiming.RepeatingTimeRange, fxCyclicTiming30.RepeatingTimeRange);
        copyTimeRange(fxCyclicTiming.StartingTimeRange, fxCyclicTiming30.StartingTimeRange);
        copyActiveCondition(fxCyclicTiming.ActiveCondition, fxCyclicTiming30.ActiveCondition);
        copyExecuteCondition(fxCyclicTiming.StartCondition, fxCyclicTiming30.StartCondition, fxPduTriggering.Pdu, frameInstID);
        copyExecuteCondition(fxCyclicTiming.StopCondition, fxCyclicTiming30.StopCondition, fxPduTriggering.Pdu, frameInstID);
        copyDesc(fxCyclicTiming, fxCyclicTiming30);
      }

      foreach (FibexModel.IEventControlledTiming fxEventControlledTiming in fxSourcePduTriggering.EventControlledTimings)
      {
        FibexModel.IEventControlledTiming fxEventControlledTiming30 = fxPduTriggering.CreateEventControlledTiming();
        fxEventControlledTiming30.FinalRepetitions = fxEventControlledTiming.FinalRepetitions;
        copyTimeRange(fxEventControlledTiming.DebounceTimeRange, fxEventControlledTiming30.DebounceTimeRange);
        copyActiveCondition(fxEventControlledTiming.ActiveCondition, fxEventControlledTiming30.ActiveCondition);
        copyExecuteCondition(fxEventControlledTiming.SendCondition, fxEventControlledTiming30.SendCondition, fxPduTriggering.Pdu, frameInstID);
        copyTimeRange(fxEventControlledTiming.RepeatingTimeRange, fxEventControlledTiming30.RepeatingTimeRange);
        copyDesc(fxEventControlledTiming, fxEventControlledTiming30);
      }

      foreach (FibexModel.IRequestControlledTiming fxRequestControlledTiming in fxSourcePduTriggering.RequestControlledTimings)
      {
        FibexModel.IRequestControlledTiming fxRequestControlledTiming30 = fxPduTriggering.CreateRequestControlledTiming();
        copyTimeRange(fxRequestControlledTiming.ResponseTimeRange, fxRequestControlledTiming30.ResponseTimeRange);
        copyActiveCondition(fxRequestControlledTiming.ActiveCondition, fxRequestControlledTiming30.ActiveCondition);
        copyDesc(fxRequestControlledTiming, fxRequestControlledTiming30);
      }

      return fxPduTriggering;
    }

    /// <summary>
    /// Builds the partial-network configuration in the extension model from PDU activation PNs and
    /// stores it through Backup. If no PDU has an activation PN, nothing is created.
    /// </summary>
    public void GetExtensionData(FibexModel.SystemManager fxSystemManager, DbExtension.ISystemManager xtSystemManager)
    {
      /////////////////
      // PncConfiguration
      bool hasPn = false;
      foreach (FibexModel.IPdu fxPdu in fxSystemManager.Pdus)
      {
        if (fxPdu.PduActivationPns.Count > 0)
        {
          hasPn = true;
          break;
        }
      }

      if (!hasPn)
      {
        return;
      }

      {
        DbExtension.IPncConfiguration xtPncConfiguration = getPncConfiguration(xtSystemManager);

        foreach (FibexModel.IECU fxEcu in fxSystemManager.ECUs)
        {
          // Collects this ECU's PNC ECU entries across its clusters. getPncEcu keeps one entry per
          // cluster, so more than one entry means the ECU sits on several PN clusters.
          List<DbExtension.IPncEcu> pncEcus = new List<DbExtension.IPncEcu>();

          foreach (FibexModel.IConnector fxConnector in fxEcu.Connectors)
          {
            FibexModel.IChannel fxChannel = fxConnector.Channel;
            if (fxChannel != null)
            {
              // A connector counts only if a visible port on it carries an NM PDU and its channel
              // belongs to exactly one cluster.
              if (hasNmPdu(fxConnector.InputPorts) || hasNmPdu(fxConnector.OutputPorts))
              {
                List<FibexModel.ICluster> fxClusters = fxSystemManager.GetClusters(fxChannel);
                if ((fxClusters.Count != 0) &&
                    (fxClusters.Count == 1))
                {
                  FibexModel.ICluster fxCluster = fxClusters[0];

                  foreach (FibexModel.IECUPort fxInputPort in fxConnector.InputPorts)
                  {
                    if ((fxInputPort.FrameTriggering != null) &&
                        (fxInputPort.FrameTriggering.Frame != null))
                    {
                      // A received frame counts when it is bidirectional, or when HasOutputPorts
                      // finds no output port of this connector for it.
                      if (fxInputPort.FrameTriggering.Frame.Bidirectional ||
                          !fxConnector.HasOutputPorts(fxInputPort.FrameTriggering.Frame))
                      {
                        Dictionary<FibexModel.IPdu, List<FibexModel.ISignalInstance>> fxPdus = getPdusAndSignalInstances(fxInputPort);
                        foreach (KeyValuePair<FibexModel.IPdu, List<FibexModel.ISignalInstance>> fxKvp in fxPdus)
                        {
                          FibexModel.IPdu fxPdu = fxKvp.Key;
                          if (fxPdu != null)
                          {
                            // NM PDUs are not put into PNC groups, and activation PNs not in the
                            // fixed PNC table are ignored.
                            if (fxPdu.PduType != FibexModel.PduType.Nm)
                            {
                              foreach (KeyValuePair<String, bool> fxPn in fxPdu.PduActivationPns)
                              {
                                if (xtPncConfiguration.Pncs.ContainsKey(fxPn.Key))
                                {
                                  DbExtension.IPncCluster xtPncCluster = null;
                                  // CAN is checked first. A cluster that is neither CAN nor
                                  // FlexRay gets no PNC entry.
                                  if (fxCluster.CAN)
                                  {
                                    xtPncCluster = getPncCanCluster(xtPncConfiguration, fxCluster.ShortName, xtSystemManager);
                                  }
                                  else if (fxCluster.FlexRay)
                                  {
                                    xtPncCluster = getPncFlexrayCluster(xtPncConfiguration, fxCluster.ShortName, xtSystemManager);
                                  }

                                  if (xtPncCluster != null)
                                  {
                                    DbExtension.IPncEcu xtPncEcu = getPncEcu(xtPncCluster, fxEcu.ShortName, xtSystemManager);
                                    // The table entry supplies the PNC identifier and name. Groups
                                    // are matched by identifier and direction, so a PNC used in
                                    // both directions gets an In group and an Out group for the
                                    // ECU.
                                    DbExtension.IPncGroup xtPncGroup = getPncGroup(xtPncEcu, xtPncConfiguration.Pncs[fxPn.Key].Key, xtPncConfiguration.Pncs[fxPn.Key].Value, DbExtension.CommunicationDirection.In);
                                    addSignalIPdu(xtPncGroup, fxPdu.ShortName, xtSystemManager);
                                    if (!pncEcus.Contains(xtPncEcu))
                                    {
                                      pncEcus.Add(xtPncEcu);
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

                  // Sent frames count without the bidirectional test applied to received frames.
                  foreach (FibexModel.IECUPort fxOutputPort in fxConnector.OutputPorts)
                  {
                    Dictionary<FibexModel.IPdu, List<FibexModel.ISignalInstance>> fxPdus = getPdusAndSignalInstances(fxOutputPort);
                    foreach (KeyValuePair<FibexModel.IPdu, List<FibexModel.ISignalInstance>> fxKvp in fxPdus)
                    {
                      FibexModel.IPdu fxPdu = fxKvp.Key;
                      if (fxPdu != null)
                      {
                        if (fxPdu.PduType != FibexModel.PduType.Nm)
                        {
                          foreach (KeyValuePair<String, bool> fxPn in fxPdu.PduActivationPns)
                          {
                            if (xtPncConfiguration.Pncs.ContainsKey(fxPn.Key))
                            {
                              DbExtension.IPncCluster xtPncCluster = null;
                              if (fxCluster.CAN)
                              {
                                xtPncCluster = getPncCanCluster(xtPncConfiguration, fxCluster.ShortName, xtSystemManager);
                              }
                              else if (fxCluster.FlexRay)
                              {
                                xtPncCluster = getPncFlexrayCluster(xtPncConfiguration, fxCluster.ShortName, xtSystemManager);
                              }

                              if (xtPncCluster != null)
                              {
                                DbExtension.IPncEcu xtPncEcu = getPncEcu(xtPncCluster, fxEcu.ShortName, xtSystemManager);
                                DbExtension.IPncGroup xtPncGroup = getPncGroup(xtPncEcu, xtPncConfiguration.Pncs[fxPn.Key].Key, xtPncConfiguration.Pncs[fxPn.Key].Value, DbExtension.CommunicationDirection.Out);
                                addSignalIPdu(xtPncGroup, fxPdu.ShortName, xtSystemManager);
                                if (!pncEcus.Contains(xtPncEcu))
                                {
                                  pncEcus.Add(xtPncEcu);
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

          // An ECU with PNC entries in two or more clusters is marked as an active PNC gateway in
          // each of them. Single-cluster ECUs keep the None set by getPncEcu.
          if (pncEcus.Count > 1)
          {
            foreach (DbExtension.IPncEcu pncEcu in pncEcus)
            {
              pncEcu.PncGatewayType = DbExtension.PncGatewayType.Active;
            }
          }
        }

        xtSystemManager.Backup(xtPncConfiguration);
      }
    }

    /// <summary>
    /// Creates a new PNC configuration with a 6-byte PNC vector at byte offset 2, plus a fixed
    /// table mapping activation-PN names to PNC identifier and PNC name. Six bytes from byte 2 end
    /// at byte 7, the same span as the 48 bits from bit 16 used by the NM rewrite.
    /// </summary>
    private DbExtension.IPncConfiguration getPncConfiguration(DbExtension.ISystemManager xtSystemManager)
    {
      DbExtension.IPncConfiguration xtPncConfiguration = xtSystemManager.CreatePncConfiguration();
      xtPncConfiguration.PncVectorLength = 6;
      xtPncConfiguration.PncVectorOffset = 2;
      xtPncConfiguration.Pncs.Add("KOM_PARKEN_BN_NIO_ON", new KeyValuePair<long, string>(0, "BTN_PARKEN_BN_NIO"));
      xtPncConfiguration.Pncs.Add("KOM_PARKEN_BN_IO_ON", new KeyValuePair<long, string>(1, "BTN_PARKEN_BN_IO"));
      xtPncConfiguration.Pncs.Add("KOM_STANDFUNKTIONEN_KUNDE_NICHT_IM_FZG_ON", new KeyValuePair<long, string>(2, "BTN_STDFKT_K_N_IM_FZG"));
      xtPncConfiguration.Pncs.Add("KOM_WOHNEN_ON", new KeyValuePair<long, string>(4, "BTN_WOHNEN"));
      xtPncConfiguration.Pncs.Add("KOM_PRUEFEN_ANALYSE_DIAGNOSE_ON", new KeyValuePair<long, string>(6, "BTN_P_ANALYSE_DIAG"));
      xtPncConfiguration.Pncs.Add("KOM_FAHRBEREITSCHAFT_HERSTELLEN_ON", new KeyValuePair<long, string>(7, "BTN_FAHRB_HERST"));
      xtPncConfiguration.Pncs.Add("KOM_FAHREN_ON", new KeyValuePair<long, string>(9, "BTN_FAHREN"));
      xtPncConfiguration.Pncs.Add("KOM_FAHRBEREITSCHAFT_BEENDEN_ON", new KeyValuePair<long, string>(11, "BTN_FAHRB_BEENDEN"));
      xtPncConfiguration.Pncs.Add("KONFIGURATIONEN_ON", new KeyValuePair<long, string>(16, "FTN_KONFIG"));
      xtPncConfiguration.Pncs.Add("ANHAENGERBETRIEB_ON", new KeyValuePair<long, string>(23, "FTN_ANHAENGER_B"));
      xtPncConfiguration.Pncs.Add("KLIMABETRIEB_ON", new KeyValuePair<long, string>(24, "FTN_KLIMA_B"));
      xtPncConfiguration.Pncs.Add("ENTERTAINMENTBETRIEB_ON", new KeyValuePair<long, string>(25, "FTN_ENTERTAINMENT_B"));
      xtPncConfiguration.Pncs.Add("EXTERNE_KOMMUNIKATION_ON", new KeyValuePair<long, string>(26, "FTN_EXT_KOMMUNIKATION"));
      xtPncConfiguration.Pncs.Add("ASSISTENZ_PARKEN_HIGH_ON", new KeyValuePair<long, string>(28, "FTN_A_PARKEN_HIGH"));
      xtPncConfiguration.Pncs.Add("ASSISTENZ_FAHREN_HIGH_ON", new KeyValuePair<long, string>(30, "FTN_A_FAHREN_HIGH"));
      xtPncConfiguration.Pncs.Add("LADEN_ON", new KeyValuePair<long, string>(31, "FTN_LADEN"));
      xtPncConfiguration.Pncs.Add("LICHT_ON", new KeyValuePair<long, string>(35, "FTN_LICHT"));
      return xtPncConfiguration;
    }

    /// <summary>
    /// Returns true when any visible port carries an NM PDU. Complete-frame ports are checked
    /// through the frame's PDU instances, other ports through their included PDUs.
    /// </summary>
    private bool hasNmPdu(IEnumerable<FibexModel.IECUPort> fxEcuPorts)
    {
      foreach (FibexModel.IECUPort fxEcuPort in fxEcuPorts)
      {
        if (!fxEcuPort.Hidden)
        {
          if (fxEcuPort.CompleteFrame)
          {
            FibexModel.IFrameTriggering fxFrameTriggering = fxEcuPort.FrameTriggering;
            if (fxFrameTriggering != null)
            {
              if (fxFrameTriggering.Frame != null)
              {
                foreach (FibexModel.IPduInstance fxPduInstance in fxFrameTriggering.Frame.PduInstances)
                {
                  if (fxPduInstance.Pdu != null)
                  {
                    if (fxPduInstance.Pdu.PduType == FibexModel.PduType.Nm)
                    {
                      return true;
                    }
                  }
                }
              }
            }
          }
          else
          {
            foreach (FibexModel.IIncludedPdu fxIncludedPdu in fxEcuPort.IncludedPdus)
            {
              FibexModel.IPduTriggering fxPduTriggering = fxIncludedPdu.PduTriggering;
              if ((fxPduTriggering != null) && (fxPduTriggering.Pdu != null))
              {
                if (fxPduTriggering.Pdu.PduType == FibexModel.PduType.Nm)
                {
                  return true;
                }
              }
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Finds the PNC cluster whose CAN cluster has this short name, or creates one.
    /// </summary>
    private DbExtension.IPncCluster getPncCanCluster(DbExtension.IPncConfiguration xtPncConfiguration, String clusterName, DbExtension.ISystemManager xtSystemManager)
    {
      foreach (DbExtension.IPncCluster xtPncCluster in xtPncConfiguration.PncClusters)
      {
        if ((xtPncCluster.CanCluster != null) &&
            (xtPncCluster.CanCluster.ShortName == clusterName))
        {
          return xtPncCluster;
        }
      }

      DbExtension.IPncCluster xtPncCluster30 = xtPncConfiguration.CreatePncCluster();
      xtPncCluster30.CanCluster = xtSystemManager.GetCanCluster(clusterName);
      return xtPncCluster30;
    }

    /// <summary>
    /// FlexRay counterpart of getPncCanCluster.
    /// </summary>
    private DbExtension.IPncCluster getPncFlexrayCluster(DbExtension.IPncConfiguration xtPncConfiguration, String clusterName, DbExtension.ISystemManager xtSystemManager)
    {
      foreach (DbExtension.IPncCluster xtPncCluster in xtPncConfiguration.PncClusters)
      {
        if ((xtPncCluster.FlexrayCluster != null) &&
            (xtPncCluster.FlexrayCluster.ShortName == clusterName))
        {
          return xtPncCluster;
        }
      }

      DbExtension.IPncCluster xtPncCluster30 = xtPncConfiguration.CreatePncCluster();
      xtPncCluster30.FlexrayCluster = xtSystemManager.GetFlexrayCluster(clusterName);
      return xtPncCluster30;
    }

    /// <summary>
    /// Finds the PNC ECU by ECU short name within one PNC cluster, or creates it with gateway type
    /// None.
    /// </summary>
    private DbExtension.IPncEcu getPncEcu(DbExtension.IPncCluster xtPncCluster, String ecuName, DbExtension.ISystemManager xtSystemManager)
    {
      foreach (DbExtension.IPncEcu xtPncEcu in xtPncCluster.PncEcus)
      {
        if ((xtPncEcu.EcuInstance != null) &&
            (xtPncEcu.EcuInstance.ShortName == ecuName))
        {
          return xtPncEcu;
        }
      }

      DbExtension.IPncEcu xtPncEcu30 = xtPncCluster.CreatePncEcu();
      xtPncEcu30.EcuInstance = xtSystemManager.GetEcuInstance(ecuName);
      xtPncEcu30.PncGatewayType = DbExtension.PncGatewayType.None;

      return xtPncEcu30;
    }

    /// <summary>
    /// Finds a group by identifier and direction, or creates it. The name is set only on creation.
    /// </summary>
    private DbExtension.IPncGroup getPncGroup(DbExtension.IPncEcu xtPncEcu, long pncIdentifier, String pncName, DbExtension.CommunicationDirection direction)
    {
      foreach (DbExtension.IPncGroup xtPncGroup in xtPncEcu.PncGroups)
      {
        if ((xtPncGroup.PncIdentifier == pncIdentifier) &&
            (xtPncGroup.CommunicationDirection == direction))
        {
          return xtPncGroup;
        }
      }

      DbExtension.IPncGroup xtPncGroup30 = xtPncEcu.CreatePncGroup();
      xtPncGroup30.PncIdentifier = pncIdentifier;
      xtPncGroup30.PncName = pncName;
      xtPncGroup30.CommunicationDirection = direction;
      return xtPncGroup30;
    }

    /// <summary>
    /// Adds the signal IPDU by name unless the group already holds one with that name.
    /// </summary>
    private void addSignalIPdu(DbExtension.IPncGroup xtPncGroup, String pduName, DbExtension.ISystemManager xtSystemManager)
    {
      foreach (DbExtension.ISignalIPdu xtSignalIPdu in xtPncGroup.SignalIPdus)
      {
        if (xtSignalIPdu.ShortName == pduName)
        {
          return;
        }
      }

      DbExtension.ISignalIPdu xtSignalIPdu30 = xtSystemManager.GetSignalIPdu(pduName);
      xtPncGroup.AddSignalIPdu(xtSignalIPdu30);
    }

    /// <summary>
    /// Init value for a PDU gap signal with every bit set, 2^length − 1, so an 8-bit gap gives 255
    /// and a 16-bit gap 65535. Gaps longer than 56 bits get null.
    /// </summary>
    protected override double? getPduGapInitValue(long length)
    {
      if (length > 56)
      {
        return null;
      }

      return Math.Pow(2, length) - 1;
    }

    /// <summary>
    /// Bits 0–15 hold the NM control data, with CBV at position 0 and NID at position 8 as set in
    /// setNmUserData; anything from bit 16 on is user data. The PDU argument is not used.
    /// </summary>
    private bool isNmSignal(INmPdu arNmPdu, long bitPosition)
    {
      return bitPosition < 16;
    }

    /// <summary>
    /// The user-data offset is 16 bits for every position; the arguments are not used.
    /// </summary>
    private long getNmOffset(INmPdu arNmPdu, long bitPosition)
    {
      return 16;
    }

    /// <summary>
    /// Sets CBV at position 0 and NID at position 8, and treats the remaining bytes as user data,
    /// so an 8-byte NM PDU has 6 user-data bytes. With no user data, nothing else is done.
    /// </summary>
    protected override void setNmUserData(FibexModel.IPdu fxPdu, INmPdu arNmPdu, SystemManager arSystemManager)
    {
      arNmPdu.NmCbvPosition = 0;
      arNmPdu.NmNidPosition = 8;
      arNmPdu.NmUserDataLength = fxPdu.ByteLength.Value - 2;

      if (arNmPdu.NmUserDataLength <= 0)
      {
        return;
      }

      // For AR31, user-data signals go into a separate signal IPDU "<pdu>_NMUD" of 8 ×
      // user-data-length bits, which is 48 for an 8-byte NM PDU, linked through NmUserData. Bit
      // positions are shifted down by 16 so the user data starts at bit 0.
      if (arSystemManager.AR31)
      {
        {
          String purePduName = fxPdu.ShortName + "_NMUD";

          // If this PDU or its NmUserData cannot be created, the method returns, so the AR32 part
          // is skipped as well.
          ISignalIPdu arSignalIPdu = arSystemManager.CreateSignalIPdu(PACKAGE_PDU, purePduName, "", "", 8 * arNmPdu.NmUserDataLength.Value, false);
          if (arSignalIPdu == null)
          {
            return;
          }

          INmUserData arNmUserData = arNmPdu.CreateNmUserData("", arSignalIPdu, false);
          if (arNmUserData == null)
          {
            return;
          }

          // Prefix for the ISignals created for this user-data PDU. It is also used to find a
          // group's ISignal that an earlier member already created.
          String prefix = "__" + arSignalIPdu.ShortName;

          foreach (FibexModel.ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
          {
            if ((!fxSignalInstance.Hidden) && (fxSignalInstance.BitPosition != null) && (fxSignalInstance.IsHighLowByteOrder != null))
            {
              // fxIsHighLowByteOrder holds the bit position and is shifted by the NM offset here,
              // so a signal at bit 24 lands at bit 8 of the user-data PDU. The update bit is
              // shifted the same way.
              long fxIsHighLowByteOrder = fxSignalInstance.BitPosition.Value;
              if (!isNmSignal(arNmPdu, fxIsHighLowByteOrder))
              {
                fxIsHighLowByteOrder -= getNmOffset(arNmPdu, fxIsHighLowByteOrder);
                long? fxSignalUpdateBitPosition = fxSignalInstance.SignalUpdateBitPosition;
                if (fxSignalUpdateBitPosition != null)
                {
                  fxSignalUpdateBitPosition = fxSignalUpdateBitPosition.Value - getNmOffset(arNmPdu, fxSignalUpdateBitPosition.Value);
                }

                FibexModel.ISignal fxSignal = fxSignalInstance.Signal;
                if (fxSignal != null)
                {
                  if (fxSignal.OrderedSignals.Count <= 1)
                  {
                    if (fxSignal.OrderedSignals.Count == 1)
                    {
                      FibexModel.IOrderedSignal fxOrderedSignal = fxSignal.OrderedSignals[0];
                      FibexModel.ISignalGroup fxSignalGroup = fxOrderedSignal.Parent;
                      String signalGroupName = getSignalGroupName(fxSignalGroup);

                      // Each signal group gets one ISignal per user-data PDU. The first member
                      // that reaches this point creates and maps it; later members find it and
                      // skip the group mapping.
                      IISignal arISignal = arSystemManager.GetISignal(signalGroupName, prefix);
                      if (arISignal == null)
                      {
                        ISystemSignalGroup arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(signalGroupName);
                        if (arSystemSignalGroup == null)
                        {
                          continue;
                        }

                        arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, signalGroupName, prefix, "", arSystemSignalGroup);
                        if (arISignal == null)
                        {
                          continue;
                        }

                        // A group is mapped at its lowest-placed visible member. For high-low byte
                        // order, the position is compared with its low three bits flipped, so
                        // big-endian bit 31 compares as 24 and is placed before little-endian bit
                        // 26.
                        FibexModel.ISignalInstance fxFirstSignalInstance = fxSignalInstance;
                        foreach (FibexModel.ISignalInstance fxTmpSignalInstance in fxPdu.SignalInstances)
                        {
                          if (!fxTmpSignalInstance.Hidden)
                          {
                            FibexModel.ISignal fxTmpSignal = fxTmpSignalInstance.Signal;
                            if ((fxTmpSignal != null) && (fxTmpSignal.OrderedSignals.Count == 1))
                            {
                              if (ReferenceEquals(fxTmpSignal.OrderedSignals[0].Parent, fxSignalGroup) &&
                                  (fxTmpSignalInstance.BitPosition != null))
                              {
                                if (fxTmpSignalInstance.IsHighLowByteOrder != null)
                                {
                                  if (!isNmSignal(arNmPdu, fxTmpSignalInstance.BitPosition.Value))
                                  {
                                    long fxSignalInstanceBitPosition = fxFirstSignalInstance.IsHighLowByteOrder.Value ? fxFirstSignalInstance.BitPosition.Value ^ 7 : fxFirstSignalInstance.BitPosition.Value;
                                    long fxTmpSignalInstanceBitPosition = fxTmpSignalInstance.IsHighLowByteOrder.Value ? fxTmpSignalInstance.BitPosition.Value ^ 7 : fxTmpSignalInstance.BitPosition.Value;
                                    if (fxSignalInstanceBitPosition > fxTmpSignalInstanceBitPosition)
                                    {
                                      fxFirstSignalInstance = fxTmpSignalInstance;
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }

                        {
                          long bitPosition = fxFirstSignalInstance.BitPosition.Value; bitPosition -= getNmOffset(arNmPdu, bitPosition);
                          // The group mapping uses the chosen member's position minus 16 and no
                          // update bit.
                          arSignalIPdu.CreateISignalToIPduMapping(signalGroupName, "", getByteOrder(fxFirstSignalInstance.IsHighLowByteOrder), arISignal, bitPosition, null);
                        }
                      }
                    }

                    {
                      // Every visible user-data signal with at most one ordered signal is also
                      // mapped on its own, group members included. When the group's system signal
                      // group or ISignal cannot be made, continue skips this single mapping as
                      // well.
                      ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(fxSignal.UniqueName);
                      if (arSystemSignal != null)
                      {
                        IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, fxSignal.ShortName, prefix, "", arSystemSignal);
                        if (arISignal != null)
                        {
                          arSignalIPdu.CreateISignalToIPduMapping(fxSignal.ShortName, "", getByteOrder(fxSignalInstance.IsHighLowByteOrder), arISignal, fxIsHighLowByteOrder, fxSignalUpdateBitPosition);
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

      // For AR32, user-data signals are mapped directly into the NM PDU at their unshifted bit
      // positions, under the NM PDU's own prefix. The group and single-signal rules are the same
      // as in the AR31 branch, and both branches run when both flags are set.
      if (arSystemManager.AR32)
      {
        String prefix = "__" + arNmPdu.ShortName;

        foreach (FibexModel.ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
        {
          if ((!fxSignalInstance.Hidden) && (fxSignalInstance.BitPosition != null) && (fxSignalInstance.IsHighLowByteOrder != null))
          {
            long fxIsHighLowByteOrder = fxSignalInstance.BitPosition.Value;
            if (!isNmSignal(arNmPdu, fxIsHighLowByteOrder))
            {
              FibexModel.ISignal fxSignal = fxSignalInstance.Signal;
              if (fxSignal != null)
              {
                if (fxSignal.OrderedSignals.Count <= 1)
                {
                  if (fxSignal.OrderedSignals.Count == 1)
                  {
                    FibexModel.IOrderedSignal fxOrderedSignal = fxSignal.OrderedSignals[0];
                    FibexModel.ISignalGroup fxSignalGroup = fxOrderedSignal.Parent;
                    String signalGroupName = getSignalGroupName(fxSignalGroup);

                    IISignal arISignal = arSystemManager.GetISignal(signalGroupName, prefix);
                    if (arISignal == null)
                    {
                      ISystemSignalGroup arSystemSignalGroup = arSystemManager.GetSystemSignalGroup(signalGroupName);
                      if (arSystemSignalGroup == null)
                      {
                        continue;
                      }

                      arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, signalGroupName, prefix, "", arSystemSignalGroup);
                      if (arISignal == null)
                      {
                        continue;
                      }

                      FibexModel.ISignalInstance fxFirstSignalInstance = fxSignalInstance;
                      foreach (FibexModel.ISignalInstance fxTmpSignalInstance in fxPdu.SignalInstances)
                      {
                        if (!fxTmpSignalInstance.Hidden)
                        {
                          FibexModel.ISignal fxTmpSignal = fxTmpSignalInstance.Signal;
                          if ((fxTmpSignal != null) && (fxTmpSignal.OrderedSignals.Count == 1))
                          {
                            if (ReferenceEquals(fxTmpSignal.OrderedSignals[0].Parent, fxSignalGroup) &&
                                (fxTmpSignalInstance.BitPosition != null))
                            {
                              if (fxTmpSignalInstance.IsHighLowByteOrder != null)
                              {
                                if (!isNmSignal(arNmPdu, fxTmpSignalInstance.BitPosition.Value))
                                {
                                  long fxSignalInstanceBitPosition = fxFirstSignalInstance.IsHighLowByteOrder.Value ? fxFirstSignalInstance.BitPosition.Value ^ 7 : fxFirstSignalInstance.BitPosition.Value;
                                  long fxTmpSignalInstanceBitPosition = fxTmpSignalInstance.IsHighLowByteOrder.Value ? fxTmpSignalInstance.BitPosition.Value ^ 7 : fxTmpSignalInstance.BitPosition.Value;
                                  if (fxSignalInstanceBitPosition > fxTmpSignalInstanceBitPosition)
                                  {
                                    fxFirstSignalInstance = fxTmpSignalInstance;
                                  }
                                }
                              }
                            }
                          }
                        }
                      }

                      // No offset is applied here, so a group whose lowest member sits at bit 24
                      // is mapped at 24.
                      arNmPdu.CreateISignalToIPduMapping(signalGroupName, "", getByteOrder(fxFirstSignalInstance.IsHighLowByteOrder), arISignal, fxFirstSignalInstance.BitPosition.Value, null);
                    }
                  }

                    {
                      ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(fxSignal.UniqueName);
                      if (arSystemSignal != null)
                      {
                        IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, fxSignal.ShortName, prefix, "", arSystemSignal);
                        if (arISignal != null)
                        {
                          arNmPdu.CreateISignalToIPduMapping(fxSignal.ShortName, "", getByteOrder(fxSignalInstance.IsHighLowByteOrder), arISignal, fxIsHighLowByteOrder, fxSignalInstance.SignalUpdateBitPosition);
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
    /// Gives each CAN cluster present in the AUTOSAR model an NM range from 0x500 to 0x57F, which
    /// is 0x57F − 0x500 + 1 = 128 identifiers.
    /// </summary>
    public override void SetCanNmAttributes(FibexModel.SystemManager fxSystemManager, SystemManager arSystemManager)
    {
      foreach (FibexModel.ICluster fxCluster in fxSystemManager.Clusters)
      {
        if (fxCluster.CAN)
        {
          ICanCluster arCanCluster = arSystemManager.GetCanCluster(fxCluster.ShortName);
          if (arCanCluster != null)
          {
            arCanCluster.NmBaseAddress = 0x500;
            arCanCluster.NmMessageCount = 128;
            arCanCluster.NmLowerCanID = 0x500;
            arCanCluster.NmUpperCanID = 0x57F;
          }
        }
      }
    }

    /// <summary>
    /// Builds diagnostic DCM PDUs for a TPL frame on CAN, with one block per request or response
    /// flag. A frame with several flags set gets PDUs from each block.
    /// </summary>
    protected override void createCanDcmIPdus(FibexModel.IFrame fxFrame, String dpBaseName, INPdu arNPdu, SystemManager arSystemManager)
    {
      // Functional requests get one 48-bit PDU per functional address, shared by all ECUs that
      // have that address; address 0x12 gives "<base>_0x12_Func". Each matching ECU adds its
      // response address to the shared PDU's receive list. If creation fails, the whole method
      // returns.
      if (fxFrame.FuncReq)
      {
        long arDcmIPduLength = 48;
        foreach (FibexModel.IECU fxEcu in fxFrame.TargetECUs)
        {
          if (fxEcu.FunctionalAddress != null)
          {
            if (fxEcu.ResponseAddress == null)
            {
              continue;
            }

            if (fxFrame.TesterAddress == null)
            {
              continue;
            }

            long? fxTesterAddress = fxFrame.TesterAddress;
            String arDcmIPduName = dpBaseName + "_0x" + fxEcu.FunctionalAddress.Value.ToString("X2") + "_Func";
            IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(arDcmIPduName, "");
            if (arDcmIPdu == null)
            {
              arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, arDcmIPduName, "", "", arDcmIPduLength, DiagnosticDirection.Request, TpCommunicationType.Functional);
              if (arDcmIPdu == null)
              {
                return;
              }
              
              arDcmIPdu.MulticastAddressing = true;
              arDcmIPdu.SourceTpAddress = fxTesterAddress;
              arDcmIPdu.TargetTpAddress = fxEcu.FunctionalAddress;
              arDcmIPdu.TransmitPdu = arNPdu;
            }

            arDcmIPdu.ReceiveTpAddresses.Add(fxEcu.ResponseAddress.Value);
          }
        }
      }

      // Physical requests get one 64-bit PDU "<base>_<ecu>_Phys" per target ECU that has physical
      // and response addresses, sent from the frame's tester address.
      if (fxFrame.PhysReq)
      {
        long arDcmIPduLength = 64;
        foreach (FibexModel.IECU fxEcu in fxFrame.TargetECUs)
        {
          if ((fxEcu.PhysicalAddress != null) &&
              (fxEcu.ResponseAddress != null) &&
              (fxFrame.TesterAddress != null))
          {
            long? fxTesterAddress = fxFrame.TesterAddress;
            String arDcmIPduName = dpBaseName + "_" + fxEcu.ShortName + "_Phys";
            IDcmIPdu arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, arDcmIPduName, "", "", arDcmIPduLength, DiagnosticDirection.Request, TpCommunicationType.Physical);
            if (arDcmIPdu != null)
            {
              arDcmIPdu.MulticastAddressing = false;
              arDcmIPdu.SourceTpAddress = fxTesterAddress;
              arDcmIPdu.TargetTpAddress = fxEcu.PhysicalAddress;
              arDcmIPdu.TransmitPdu = arNPdu;

              arDcmIPdu.ReceiveTpAddresses.Add(fxEcu.ResponseAddress.Value);
            }
          }
        }
      }

      // Physical responses get one 64-bit PDU per source ECU and tester address, named
      // "<base>_<ecu>_Rx" plus two hex digits, for example "_RxF1" for tester 0xF1. Receive
      // addresses come from all target ECUs. A source ECU without a physical address ends the
      // method.
      if (fxFrame.PhysRsp)
      {
        long arDcmIPduLength = 64;
        foreach (FibexModel.IECU fxEcu in fxFrame.SourceECUs)
        {
          if (fxEcu.PhysicalAddress == null)
          {
            return;
          }

          foreach (long? fxTesterAddress in fxFrame.TesterAddresses)
          {
            String arDcmIPduName = dpBaseName + "_" + fxEcu.ShortName + "_Rx" + fxTesterAddress.Value.ToString("X2");
            IDcmIPdu arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, arDcmIPduName, "", "", arDcmIPduLength, DiagnosticDirection.Response, TpCommunicationType.Physical);
            if (arDcmIPdu != null)
            {
              arDcmIPdu.MulticastAddressing = false;
              arDcmIPdu.SourceTpAddress = fxEcu.PhysicalAddress;
              arDcmIPdu.TargetTpAddress = fxTesterAddress;
              arDcmIPdu.TransmitPdu = arNPdu;
              foreach (FibexModel.IECU fxEcu2 in fxFrame.TargetECUs)
              {
                if (fxEcu2.ResponseAddress != null)
                {
                  arDcmIPdu.ReceiveTpAddresses.Add(fxEcu2.ResponseAddress.Value);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// FlexRay counterpart of createCanDcmIPdus. Flags are checked in the order functional request,
    /// physical request, physical response, and each branch returns, so a frame gets at most one
    /// kind of DCM PDU.
    /// </summary>
    protected override void createFlexrayDcmIPdus(FibexModel.IFrame fxFrame, String dpBaseName, INPdu arNPdu, SystemManager arSystemManager)
    {
      long arDcmIPduLength;

      if (fxFrame.FuncReq)
      {
        // The functional PDU length is the N-PDU length minus 64 bits. There is one PDU per tester
        // address and functional address, for example "<base>_TxF1_0x12". A target ECU with a
        // functional but no response address ends the method.
        arDcmIPduLength = arNPdu.Length - 64;
        foreach (FibexModel.IECU fxEcu in fxFrame.TargetECUs)
        {
          if (fxEcu.FunctionalAddress != null)
          {
            if (fxEcu.ResponseAddress == null)
            {
              return;
            }

            foreach (long? fxTesterAddress in fxFrame.TesterAddresses)
            {
              String arDcmIPduName = dpBaseName + "_Tx" + fxTesterAddress.Value.ToString("X2") + "_0x" + fxEcu.FunctionalAddress.Value.ToString("X2");
              IDcmIPdu arDcmIPdu = arSystemManager.GetDcmIPdu(arDcmIPduName, "");
              if (arDcmIPdu == null)
              {
                arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, arDcmIPduName, "", "", arDcmIPduLength, DiagnosticDirection.Request, TpCommunicationType.Functional);
                if (arDcmIPdu == null)
                {
                  return;
                }

                arDcmIPdu.MulticastAddressing = true;
                arDcmIPdu.SourceTpAddress = fxTesterAddress;
                arDcmIPdu.TargetTpAddress = fxEcu.FunctionalAddress;
                arDcmIPdu.TransmitPdu = arNPdu;
              }

              arDcmIPdu.ReceiveTpAddresses.Add(fxEcu.ResponseAddress.Value);
            }
          }
        }

        return;
      }

      if (fxFrame.PhysReq)
      {
        // Physical requests need exactly one target ECU with physical and response addresses. The
        // length is 8 × 65535 − 8 = 524272 bits, with one PDU per tester address, for example
        // "<base>_TxF1".
        if (fxFrame.TargetECUs.Count == 0)
        {
          return;
        }

        if (fxFrame.TargetECUs.Count > 1)
        {
          return;
        }

        if (fxFrame.TargetECUs[0].PhysicalAddress == null)
        {
          return;
        }

        if (fxFrame.TargetECUs[0].ResponseAddress == null)
        {
          return;
        }

        arDcmIPduLength = 8 * 65535 - 8;
        foreach (long? fxTesterAddress in fxFrame.TesterAddresses)
        {
          String arDcmIPduName = dpBaseName + "_Tx" + fxTesterAddress.Value.ToString("X2");
          IDcmIPdu arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, arDcmIPduName, "", "", arDcmIPduLength, DiagnosticDirection.Request, TpCommunicationType.Physical);
          if (arDcmIPdu != null)
          {
            arDcmIPdu.MulticastAddressing = false;
            arDcmIPdu.SourceTpAddress = fxTesterAddress;
            arDcmIPdu.TargetTpAddress = fxFrame.TargetECUs[0].PhysicalAddress;
            arDcmIPdu.TransmitPdu = arNPdu;

            arDcmIPdu.ReceiveTpAddresses.Add(fxFrame.TargetECUs[0].ResponseAddress.Value);
          }
        }

        return;
      }

      if (fxFrame.PhysRsp)
      {
        // Physical responses need exactly one source ECU with a physical address. There is one
        // 524272-bit PDU per tester address, for example "<base>_RxF1".
        if (fxFrame.SourceECUs.Count == 0)
        {
          return;
        }

        if (fxFrame.SourceECUs.Count > 1)
        {
          return;
        }

        if (fxFrame.SourceECUs[0].PhysicalAddress == null)
        {
          return;
        }

        arDcmIPduLength = 8 * 65535 - 8;
        foreach (long? fxTesterAddress in fxFrame.TesterAddresses)
        {
          String arDcmIPduName = dpBaseName + "_Rx" + fxTesterAddress.Value.ToString("X2");
          IDcmIPdu arDcmIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, arDcmIPduName, "", "", arDcmIPduLength, DiagnosticDirection.Response, TpCommunicationType.Physical);
          if (arDcmIPdu != null)
          {
            arDcmIPdu.MulticastAddressing = false;
            arDcmIPdu.SourceTpAddress = fxFrame.SourceECUs[0].PhysicalAddress;
            arDcmIPdu.TargetTpAddress = fxTesterAddress;
            arDcmIPdu.TransmitPdu = arNPdu;
            foreach (FibexModel.IECU fxEcu2 in fxFrame.TargetECUs)
            {
              if (fxEcu2.ResponseAddress != null)
              {
                arDcmIPdu.ReceiveTpAddresses.Add(fxEcu2.ResponseAddress.Value);
              }
            }
          }
        }

        return;
      }
    }

    /// <summary>
    /// Returns every DCM PDU whose transmit PDU is the N-PDU "&lt;pdu&gt;_Tp", compared by
    /// reference. The list is empty when that N-PDU does not exist.
    /// </summary>
    protected override List<IDcmIPdu> getDcmIPdus(FibexModel.IPdu fxPdu, SystemManager arSystemManager)
    {
      List<IDcmIPdu> arDcmIPdus = new List<IDcmIPdu>();
      String pduName = fxPdu.ShortName + "_Tp";
      INPdu arNPdu = arSystemManager.GetNPdu(pduName, "");
      if (arNPdu == null)
      {
        return arDcmIPdus;
      }

      foreach (IDcmIPdu arDcmIPdu in arSystemManager.DcmIPdus)
      {
        if (ReferenceEquals(arDcmIPdu.TransmitPdu, arNPdu))
        {
          arDcmIPdus.Add(arDcmIPdu);
        }
      }

      return arDcmIPdus;
    }

    /// <summary>
    /// Keeps DCM PDUs of this PDU's N-PDU that list the ECU's response address among their
    /// receivers. A physical request is kept only if its name ends with "_&lt;ecu&gt;_Phys", the
    /// name createCanDcmIPdus gives it, so an ECU does not pick up another ECU's physical request.
    /// </summary>
    protected override List<IDcmIPdu> getCanRxDcmIPdus(FibexModel.IECU fxECU, FibexModel.IPdu fxPdu, SystemManager arSystemManager)
    {
      List<IDcmIPdu> arDcmIPdus = new List<IDcmIPdu>();
      if (fxECU.ResponseAddress == null)
      {
        return arDcmIPdus;
      }

      String pduName = fxPdu.ShortName + "_Tp";
      INPdu arNPdu = arSystemManager.GetNPdu(pduName, "");
      if (arNPdu == null)
      {
        return arDcmIPdus;
      }

      foreach (IDcmIPdu arDcmIPdu in arSystemManager.DcmIPdus)
      {
        if (ReferenceEquals(arDcmIPdu.TransmitPdu, arNPdu))
        {
          if (arDcmIPdu.ReceiveTpAddresses.Contains(fxECU.ResponseAddress.Value))
          {
            if ((arDcmIPdu.Direction != DiagnosticDirection.Request) ||
                 (arDcmIPdu.CommunicationType != TpCommunicationType.Physical) ||
                 (arDcmIPdu.ShortName.EndsWith("_" + fxECU.ShortName + "_Phys")))
            {
              arDcmIPdus.Add(arDcmIPdu);
            }
          }
        }
      }

      return arDcmIPdus;
    }

    /// <summary>
    /// FlexRay receive side: the same response-address filter as on CAN, without the name test.
    /// </summary>
    protected override List<IDcmIPdu> getFlexrayRxDcmIPdus(FibexModel.IECU fxECU, FibexModel.IPdu fxPdu, SystemManager arSystemManager)
    {
      List<IDcmIPdu> arDcmIPdus = new List<IDcmIPdu>();
      if (fxECU.ResponseAddress == null)
      {
        return arDcmIPdus;
      }

      String pduName = fxPdu.ShortName + "_Tp";
      INPdu arNPdu = arSystemManager.GetNPdu(pduName, "");
      if (arNPdu == null)
      {
        return arDcmIPdus;
      }

      foreach (IDcmIPdu arDcmIPdu in arSystemManager.DcmIPdus)
      {
        if (ReferenceEquals(arDcmIPdu.TransmitPdu, arNPdu))
        {
          if (arDcmIPdu.ReceiveTpAddresses.Contains(fxECU.ResponseAddress.Value))
          {
            arDcmIPdus.Add(arDcmIPdu);
          }
        }
      }

      return arDcmIPdus;
    }

    /// <summary>
    /// CAN transmit side: a physical response is kept only if its name contains "_&lt;ecu&gt;_Rx",
    /// so each ECU sends only its own responses. All other DCM PDUs of the N-PDU are kept, with no
    /// receive-address test.
    /// </summary>
    protected override List<IDcmIPdu> getCanTxDcmIPdus(FibexModel.IECU fxECU, FibexModel.IPdu fxPdu, SystemManager arSystemManager)
    {
      List<IDcmIPdu> arDcmIPdus = new List<IDcmIPdu>();
      String pduName = fxPdu.ShortName + "_Tp";
      INPdu arNPdu = arSystemManager.GetNPdu(pduName, "");
      if (arNPdu == null)
      {
        return arDcmIPdus;
      }

      foreach (IDcmIPdu arDcmIPdu in arSystemManager.DcmIPdus)
      {
        if (ReferenceEquals(arDcmIPdu.TransmitPdu, arNPdu))
        {
          if ((arDcmIPdu.Direction != DiagnosticDirection.Response) ||
               (arDcmIPdu.CommunicationType != TpCommunicationType.Physical) ||
               (arDcmIPdu.ShortName.Contains("_" + fxECU.ShortName + "_Rx")))
          {
            arDcmIPdus.Add(arDcmIPdu);
          }
        }
      }

      return arDcmIPdus;
    }

    /// <summary>
    /// FlexRay transmit side: returns every DCM PDU of the N-PDU.
    /// </summary>
    protected override List<IDcmIPdu> getFlexrayTxDcmIPdus(FibexModel.IECU fxECU, FibexModel.IPdu fxPdu, SystemManager arSystemManager)
    {
      List<IDcmIPdu> arDcmIPdus = new List<IDcmIPdu>();
      String pduName = fxPdu.ShortName + "_Tp";
      INPdu arNPdu = arSystemManager.GetNPdu(pduName, "");
      if (arNPdu == null)
      {
        return arDcmIPdus;
      }

      foreach (IDcmIPdu arDcmIPdu in arSystemManager.DcmIPdus)
      {
        if (ReferenceEquals(arDcmIPdu.TransmitPdu, arNPdu))
        {
          arDcmIPdus.Add(arDcmIPdu);
        }
      }

      return arDcmIPdus;
    }

    /// <summary>
    /// The repeat count is the final repetition count, unchanged.
    /// </summary>
    protected override long getNumberOfRepeats(long finalRepetitions)
    {
      return finalRepetitions;
    }

    /// <summary>
    /// CAN TP uses extended addressing.
    /// </summary>
    protected override CanTpAddressingFormat getAddressingFormat()
    {
      return CanTpAddressingFormat.Extended;
    }
  }
}
