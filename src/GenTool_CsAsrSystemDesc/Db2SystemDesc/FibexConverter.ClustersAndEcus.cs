/*
 * Builds the AUTOSAR communication model in arSystemManager from a parsed Fibex system in two
 * passes. The first pass creates CAN and FlexRay clusters with their physical channels. For
 * FlexRay channels A and B it also creates frame, PDU and signal triggerings for frames and PDUs
 * already present in the AUTOSAR model. The second pass creates ECU instances, controllers and
 * connectors, then attaches receive and transmit ports. It finds the first pass's triggerings
 * again only through the shared "FT_", "PT_" and "ST_" name formats, so those formats must stay in
 * step between both passes. It ends by renumbering every ECU instance.
 */
namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
  using System;
  using System.Collections.Generic;
  using GenTool_CsAsrSystemDesc.DbExtension;
  using GenTool_CsAsrSystemDesc.FibexModel;
  using GenTool_CsAsrSystemDesc.Logging;
  using GenTool_CsAsrSystemDesc.Model;
  using CommunicationDirection = GenTool_CsAsrSystemDesc.Model.CommunicationDirection;
  using IDcmIPdu = GenTool_CsAsrSystemDesc.Model.IDcmIPdu;
  using IMultiplexedIPdu = GenTool_CsAsrSystemDesc.Model.IMultiplexedIPdu;
  using ISignalIPdu = GenTool_CsAsrSystemDesc.Model.ISignalIPdu;
  using ISystemSignalGroup = GenTool_CsAsrSystemDesc.Model.ISystemSignalGroup;

  internal partial class FibexConverter
  {
    /// <summary>
    /// Must run after the AUTOSAR frames, PDUs, NM PDUs, N-PDUs and ISignals exist in
    /// arSystemManager, because every triggering and port here is found by name lookup. A lookup
    /// that misses silently skips that element. Elements that already exist are reused or skipped
    /// rather than duplicated, so the cluster pass does not recreate a cluster whose name is
    /// already present.
    /// </summary>
    public virtual void CreateClustersAndEcus(FibexModel.SystemManager fxSystemManager, DbExtension.ISystemManager xtSystemManager, Model.SystemManager arSystemManager)
    {
      // Cluster pass: each Fibex cluster becomes at most one AUTOSAR cluster, keyed by its short
      // name.
      foreach (FibexModel.ICluster fxCluster in fxSystemManager.Clusters)
      {
        // The name is checked against both cluster kinds, so a CAN cluster and a FlexRay cluster
        // can never share a short name. A cluster already present, for example from an earlier
        // call, keeps its existing channels and triggerings untouched.
        if (arSystemManager.GetCanCluster(fxCluster.ShortName) != null
          || arSystemManager.GetFlexRayCluster(fxCluster.ShortName) != null)
          continue;
        // The CAN and FlexRay tests are separate ifs, not if/else, so each flag is evaluated on
        // its own.
        if (fxCluster.CAN)
        {
          Model.ICanCluster arCanCluster = arSystemManager.CreateCanCluster(PACKAGE_CLUSTER, fxCluster.ShortName, "", fxCluster.MaxFrameLength, fxCluster.Protocol, fxCluster.ProtocolVersion, fxCluster.Speed);
          // A failed creation skips the whole cluster, including its channels.
          if (arCanCluster == null)
            continue;
          this.copyLongNameAndDesc(fxCluster, arCanCluster);
          arCanCluster.Oem = this.oem;
          // CAN channels get only a physical channel with long name and description; no frame or
          // PDU triggerings are built for CAN in this pass.
          foreach (FibexModel.IChannel fxChannel in fxCluster.Channels)
          {
            IPhysicalChannel arPhysicalChannel = arCanCluster.CreatePhysicalChannel(fxChannel.ShortName, "");
            if (arPhysicalChannel != null)
              this.copyLongNameAndDesc(fxChannel, arPhysicalChannel);
          }
        }
        if (fxCluster.FlexRay)
        {
          // Timing values that may be null (Bit, Cycle, Macrotick, MaxInitializationError,
          // OffsetCorrectionMax, SampleClockPeriod) are divided by 1,000,000 while null stays
          // null; for example a Cycle of 5000 becomes 0.005. The remaining parameters pass through
          // unscaled.
          IFlexRayCluster arFlexRayCluster = arSystemManager.CreateFlexRayCluster(PACKAGE_CLUSTER, fxCluster.ShortName, "", fxCluster.MaxFrameLength, fxCluster.Protocol, fxCluster.ProtocolVersion, fxCluster.Speed, fxCluster.ActionPointOffset, fxCluster.Bit == null ? null : (double?)fxCluster.Bit / 1000000, fxCluster.CasRxLowMin, fxCluster.CasRxLowMax, fxCluster.ColdStartAttempts, fxCluster.Cycle == null ? null : (double?)fxCluster.Cycle / 1000000, fxCluster.DynamicSlotIdlePhase, fxCluster.ListenNoise, fxCluster.MacroPerCycle, fxCluster.Macrotick == null ? null : (double?)fxCluster.Macrotick / 1000000, fxCluster.MaxInitializationError == null ? null : (double?)fxCluster.MaxInitializationError / 1000000, fxCluster.MaxWithoutClockCorrectionFatal, fxCluster.MaxWithoutClockCorrectionPassive, fxCluster.MinislotActionPointOffset, fxCluster.Minislot, fxCluster.NIT, fxCluster.NetworkManagementVectorLength, fxCluster.NumberOfCycles, fxCluster.NumberOfMinislots, fxCluster.NumberOfStaticSlots, fxCluster.OffsetCorrectionMax == null ? null : (double?)fxCluster.OffsetCorrectionMax / 1000000, fxCluster.OffsetCorrectionStart, fxCluster.PayloadLengthStatic, fxCluster.SampleClockPeriod == null ? null : (double?)fxCluster.SampleClockPeriod / 1000000, fxCluster.StaticSlot, fxCluster.SymbolWindow, fxCluster.SyncNodeMax, fxCluster.TSSTransmitter, fxCluster.WakeUpSymbolRxIdle, fxCluster.WakeUpSymbolRxLow, fxCluster.WakeUpSymbolRxWindow, fxCluster.WakeUpSymbolTxIdle, fxCluster.WakeUpSymbolTxLow);
          // Unlike the CAN branch, a failed FlexRay creation falls through to the end of the loop
          // body instead of using continue; the effect is the same.
          if (arFlexRayCluster != null)
          {
            this.copyLongNameAndDesc(fxCluster, arFlexRayCluster);
            arFlexRayCluster.Oem = this.oem;
            foreach (FibexModel.IChannel fxChannel in fxCluster.Channels)
            {
              // Only channels named exactly "A" or "B" are converted; any other value, null
              // included, drops the channel and all its frame triggerings.
              if (fxChannel.FlexRayChannelName != "A" && fxChannel.FlexRayChannelName != "B")
                continue;
              IFlexRayPhysicalChannel arFlexRayPhysicalChannel = arFlexRayCluster.CreateFlexRayPhysicalChannel(fxChannel.ShortName, "", fxChannel.FlexRayChannelName == "A" ? FlexRayChannelName.ChannelA : FlexRayChannelName.ChannelB);
              if (arFlexRayPhysicalChannel == null)
                continue;
              this.copyLongNameAndDesc(fxChannel, arFlexRayPhysicalChannel);
              foreach (FibexModel.IFrameTriggering fxFrameTriggering in fxChannel.FrameTriggerings)
              {
                // Only Fibex frame triggerings with at least one absolutely scheduled timing
                // become FlexRay frame triggerings; the others are ignored here and cannot receive
                // ports in the ECU pass.
                if (fxFrameTriggering.AbsolutelyScheduledTimings.Count == 0)
                  continue;
                // A triggering refers either to a whole frame or, when Frame is null, to a
                // subframe of a multiplexed frame, which the else branch handles.
                FibexModel.IFrame fxFrame = fxFrameTriggering.Frame;
                if (fxFrame != null)
                {
                  // The AUTOSAR frame must already exist under the Fibex frame's short name; if it
                  // does not, the triggering is skipped.
                  Model.IFrame arFrame = arSystemManager.GetFrame(fxFrame.ShortName, "");
                  if (arFrame == null)
                    continue;
                  // The name is built from the Fibex frame instance id, for example id "17" gives
                  // "FT_17". The ECU pass rebuilds the same name to attach frame ports.
                  string arFlexRayFrameTriggeringName = "FT_" + fxFrameTriggering.FrameInstID;
                  // This path creates the frame triggering without checking for an existing one,
                  // unlike the subframe path, which looks one up first.
                  IFlexRayFrameTriggering arFlexRayFrameTriggering = arFlexRayPhysicalChannel.CreateFlexRayFrameTriggering(arFlexRayFrameTriggeringName, "", arFrame);
                  if (arFlexRayFrameTriggering == null)
                    continue;
                  this.copyAbsolutelyScheduledTimings(fxFrameTriggering, arFlexRayFrameTriggering);
                  // The AUTOSAR frame's PDU mappings decide which PDU triggerings go on the
                  // channel. One PDU can match more than one of the type tests below, because they
                  // are separate ifs.
                  foreach (Model.IPduToFrameMapping arPduToFrameMapping in arFrame.PduToFrameMappings)
                  {
                    Model.IPdu arPdu = arPduToFrameMapping.Pdu;
                    if (arPdu is ISignalIPdu)
                    {
                      var arIPdu = (ISignalIPdu) arPdu;
                      string arIPduTriggeringName = "PT_" + arIPdu.ShortName;
                      // Each PDU gets one "PT_" triggering per physical channel, shared by every
                      // frame triggering that carries it. The lookup tells whether this is the
                      // first frame triggering to carry the PDU.
                      IIPduTriggering arIPduTriggering = arFlexRayPhysicalChannel.GetIPduTriggering(arIPduTriggeringName);
                      // First occurrence: the Fibex cyclic, event and request timings are copied
                      // into the PDU's timing specification and the signal triggerings are built.
                      // Later occurrences only call the matching check methods on the same
                      // specification.
                      if (arIPduTriggering == null)
                      {
                        arIPduTriggering = arFlexRayPhysicalChannel.CreateIPduTriggering(arIPduTriggeringName, "", arIPdu);
                        // This continue skips the rest of this mapping, including the NM and N-PDU
                        // tests below, and moves to the next mapping.
                        if (arIPduTriggering == null)
                          continue;
                        arFlexRayFrameTriggering.AddIPduTriggering(arIPduTriggering);
                        this.copyCyclicTimings(fxFrameTriggering, arIPdu.IPduTimingSpecification);
                        this.copyEventControlledTimings(fxFrameTriggering, arIPdu.IPduTimingSpecification);
                        this.copyRequestControlledTimings(fxFrameTriggering, arIPdu.IPduTimingSpecification);
                        // For Bap, Other and the two Xcp frame types the PDU triggering and its
                        // timings are still made, but no signal triggerings are. The continue also
                        // skips the NM and N-PDU tests for this mapping.
                        if (fxFrame.FrameType == FrameType.Bap
                          || fxFrame.FrameType == FrameType.Other
                          || fxFrame.FrameType == FrameType.XcpPreConfigured
                          || fxFrame.FrameType == FrameType.XcpRuntimeConfigured)
                          continue;
                        foreach (IISignalToIPduMapping arISignalToIPduMapping in arIPdu.ISignalToIPduMappings)
                        {
                          // Mappings without a signal, or whose system signal is a signal group,
                          // get no signal triggering.
                          if (arISignalToIPduMapping.Signal == null || arISignalToIPduMapping.Signal.SystemSignal is ISystemSignalGroup)
                            continue;
                          // The name joins the mapping and PDU short names, for example mapping
                          // "M" in PDU "P" gives "ST_M__P". The ECU pass looks it up with the
                          // Fibex signal's short name instead, so a signal port appears only where
                          // both names agree.
                          string arISignalTriggeringName = "ST_" + arISignalToIPduMapping.ShortName + "__" + arIPdu.ShortName;
                          // Creation is not preceded by a lookup, because this block runs only on
                          // a PDU's first triggering on the channel.
                          IISignalTriggering arISignalTriggering = arFlexRayPhysicalChannel.CreateISignalTriggering(arISignalTriggeringName, "", arISignalToIPduMapping.Signal);
                          if (arISignalTriggering != null)
                            arIPduTriggering.AddISignalTriggering(arISignalTriggering);
                        }
                      }
                      else
                      {
                        // The existing PDU triggering is added to this frame triggering without a
                        // containment check, so the two are linked once per frame triggering that
                        // carries the PDU.
                        arFlexRayFrameTriggering.AddIPduTriggering(arIPduTriggering);
                        this.checkCyclicTimings(fxFrameTriggering, arIPdu.IPduTimingSpecification);
                        this.checkEventControlledTimings(fxFrameTriggering, arIPdu.IPduTimingSpecification);
                        this.checkRequestControlledTimings(fxFrameTriggering, arIPdu.IPduTimingSpecification);
                      }
                    }
                    // Runs only for NM PDUs in AR32 mode. It derives the cluster's NM data cycle
                    // from the shortest cyclic repetition of the frame triggering that carries the
                    // PDU.
                    if (arPdu is INmPdu && arSystemManager.AR32)
                    {
                      // The null and zero test on the cluster Cycle prevents dividing by zero
                      // below; without a cycle no NM cycle is derived.
                      if (arFlexRayCluster.Cycle != null && arFlexRayCluster.Cycle != 0)
                      {
                        double? minSeconds = null;
                        // Keeps the smallest repetition time across all cyclic timings; entries
                        // that getSeconds returns as null are ignored. If every entry is null, or
                        // there are none, nothing is set.
                        foreach (FibexModel.ICyclicTiming fxCyclicTiming in fxFrameTriggering.CyclicTimings)
                        {
                          double? seconds = this.getSeconds(fxCyclicTiming.RepeatingTimeRange.Value);
                          if (seconds == null)
                            continue;
                          if (minSeconds == null || minSeconds > seconds)
                            minSeconds = seconds;
                        }
                        if (minSeconds != null)
                        {
                          // The count of FlexRay cycles is the shortest repetition divided by the
                          // cycle, rounded to the nearest whole number; for example 0.05 / 0.005
                          // gives 10.
                          var arNmDataCycles = (long)Math.Round((double)minSeconds / (double)arFlexRayCluster.Cycle);
                          // The first NM PDU fixes both NmDataCycle and NmVotingCycle to the same
                          // count. A later PDU with a different count is only reported and does
                          // not change the cluster. The message shows the repetition in
                          // milliseconds, for example 0.05 s as "50".
                          if (arFlexRayCluster.NmDataCycle == null)
                            arFlexRayCluster.NmDataCycle = arFlexRayCluster.NmVotingCycle = arNmDataCycles;
                          else if (arFlexRayCluster.NmDataCycle != arNmDataCycles)
                            VConsole.WriteError("{0:D}-ms NM pdu {1} needs {2:D} cycles while FlexRay cluster {3} expects {4:D} NM data cycles", (long)Math.Round(1000 * (double)minSeconds), arPdu.ShortName, arNmDataCycles, fxCluster.ShortName, (long)arFlexRayCluster.NmDataCycle);
                        }
                      }
                    }
                    // N-PDUs reuse their "PT_" triggering if present. Unlike the signal PDU path,
                    // the triggering is added to this frame triggering every time, and the related
                    // DCM PDUs get triggerings too.
                    if (arPdu is Model.INPdu)
                    {
                      var arPartialNetworkPdu = (Model.INPdu) arPdu;
                      string arPartialNetworkIPduTriggeringName = "PT_" + arPartialNetworkPdu.ShortName;
                      IIPduTriggering arIPduTriggering = arFlexRayPhysicalChannel.GetIPduTriggering(arPartialNetworkIPduTriggeringName);
                      if (arIPduTriggering == null)
                      {
                        arIPduTriggering = arFlexRayPhysicalChannel.CreateIPduTriggering(arPartialNetworkIPduTriggeringName, "", arPartialNetworkPdu);
                        if (arIPduTriggering == null)
                          continue;
                      }
                      arFlexRayFrameTriggering.AddIPduTriggering(arIPduTriggering);
                      // Every DCM PDU that getDcmIPdus relates to the N-PDU gets its own "PT_"
                      // triggering. Its timings are copied into the triggering's
                      // TimingRequirement, not into a PDU timing specification, and the copy is
                      // repeated each time the N-PDU is met again.
                      foreach (IDcmIPdu arDcmIPdu in this.getDcmIPdus((Model.INPdu)arPdu, arSystemManager))
                      {
                        string arIPduTriggeringName = "PT_" + arDcmIPdu.ShortName;
                        IIPduTriggering arPartialNetworkIPduTriggering = arFlexRayPhysicalChannel.GetIPduTriggering(arIPduTriggeringName);
                        if (arPartialNetworkIPduTriggering == null)
                        {
                          arPartialNetworkIPduTriggering = arFlexRayPhysicalChannel.CreateIPduTriggering(arIPduTriggeringName, "", arDcmIPdu);
                          if (arPartialNetworkIPduTriggering == null)
                            continue;
                        }
                        this.copyCyclicTimings(fxFrameTriggering, arPartialNetworkIPduTriggering.TimingRequirement);
                        this.copyEventControlledTimings(fxFrameTriggering, arPartialNetworkIPduTriggering.TimingRequirement);
                        this.copyRequestControlledTimings(fxFrameTriggering, arPartialNetworkIPduTriggering.TimingRequirement);
                      }
                    }
                  } // foreach PduToFrameMappings
                }
                else // a subframe in a multiplexed frame in this case
                {
                  // Subframe case: the AUTOSAR frame is the one named after the subframe's parent,
                  // the multiplexed frame. A triggering with neither a frame nor a subframe is
                  // skipped.
                  FibexModel.ISubFrame fxSubFrame = fxFrameTriggering.SubFrame;
                  if (fxSubFrame == null)
                    continue;
                  fxFrame = fxSubFrame.Parent;
                  if (fxFrame == null)
                    continue;
                  Model.IFrame arFrame = arSystemManager.GetFrame(fxFrame.ShortName, "");
                  if (arFrame == null)
                    continue;
                  string arFlexRayFrameTriggeringName = "FT_" + fxFrameTriggering.FrameInstID;
                  // Lookup before creation lets several subframe triggerings that share the same
                  // instance id reuse one frame triggering. Absolutely scheduled timings are
                  // copied only when it is newly created.
                  IFlexRayFrameTriggering arFlexRayFrameTriggering = arFlexRayPhysicalChannel.GetFlexRayFrameTriggering(arFlexRayFrameTriggeringName);
                  if (arFlexRayFrameTriggering == null)
                  {
                    arFlexRayFrameTriggering = arFlexRayPhysicalChannel.CreateFlexRayFrameTriggering(arFlexRayFrameTriggeringName, "", arFrame);
                    if (arFlexRayFrameTriggering == null)
                      continue;
                    this.copyAbsolutelyScheduledTimings(fxFrameTriggering, arFlexRayFrameTriggering);
                  }
                  foreach (Model.IPduToFrameMapping arPduToFrameMapping in arFrame.PduToFrameMappings)
                  {
                    Model.IPdu arPdu = arPduToFrameMapping.Pdu;
                    // Only multiplexed PDUs are handled in the subframe case; other PDU mappings
                    // of the frame are ignored here.
                    if (arPdu is IMultiplexedIPdu)
                    {
                      var arMultiplexedIPdu = (IMultiplexedIPdu) arPdu;
                      string arIPduTriggeringName = "PT_" + arMultiplexedIPdu.ShortName;
                      IIPduTriggering arIPduTriggering = arFlexRayPhysicalChannel.GetIPduTriggering(arIPduTriggeringName);
                      if (arIPduTriggering == null)
                      {
                        arIPduTriggering = arFlexRayPhysicalChannel.CreateIPduTriggering(arIPduTriggeringName, "", arMultiplexedIPdu);
                        if (arIPduTriggering == null)
                          continue;
                        arFlexRayFrameTriggering.AddIPduTriggering(arIPduTriggering);
                      }
                      else if (!arFlexRayFrameTriggering.ContainsIPduTriggering(arIPduTriggering))
                        arFlexRayFrameTriggering.AddIPduTriggering(arIPduTriggering);
                      // The subframe's switch code selects the dynamic part PDU it carries; a
                      // subframe without a switch code contributes only the multiplexed PDU
                      // triggering.
                      if (fxSubFrame.SwitchCode != null)
                      {
                        // The cast to long follows the null check above; a switch code with no
                        // matching dynamic part adds nothing more.
                        ISignalIPdu arDynamicPartIPdu = arMultiplexedIPdu.GetDynamicPartIPdu((long)fxSubFrame.SwitchCode);
                        if (arDynamicPartIPdu != null)
                        {
                          arIPduTriggeringName = "PT_" + arDynamicPartIPdu.ShortName;
                          arIPduTriggering = arFlexRayPhysicalChannel.GetIPduTriggering(arIPduTriggeringName);
                          // As in the unmultiplexed path, timings are copied on the dynamic part's
                          // first triggering and only checked on later ones. Signal triggerings
                          // are made only on the first and only for frame types outside Bap, Other
                          // and Xcp.
                          if (arIPduTriggering == null)
                          {
                            arIPduTriggering = arFlexRayPhysicalChannel.CreateIPduTriggering(arIPduTriggeringName, "", arDynamicPartIPdu);
                            if (arIPduTriggering != null)
                            {
                              this.copyCyclicTimings(fxFrameTriggering, arDynamicPartIPdu.IPduTimingSpecification);
                              this.copyEventControlledTimings(fxFrameTriggering, arDynamicPartIPdu.IPduTimingSpecification);
                              this.copyRequestControlledTimings(fxFrameTriggering, arDynamicPartIPdu.IPduTimingSpecification);
                              if (fxFrame.FrameType != FrameType.Bap && fxFrame.FrameType != FrameType.Other && fxFrame.FrameType != FrameType.XcpPreConfigured && fxFrame.FrameType != FrameType.XcpRuntimeConfigured)
                                foreach (IISignalToIPduMapping arISignalToIPduMapping in arDynamicPartIPdu.ISignalToIPduMappings)
                                {
                                  if (arISignalToIPduMapping.Signal == null || arISignalToIPduMapping.Signal.SystemSignal is ISystemSignalGroup)
                                    continue;
                                  // Despite the variable name this is a signal triggering name,
                                  // built the same way as on the unmultiplexed path, for example
                                  // "ST_M__P".
                                  string arIPduTriggeringName2 = "ST_" + arISignalToIPduMapping.ShortName + "__" + arDynamicPartIPdu.ShortName;
                                  IISignalTriggering arISignalTriggering = arFlexRayPhysicalChannel.CreateISignalTriggering(arIPduTriggeringName2, "", arISignalToIPduMapping.Signal);
                                  if (arISignalTriggering != null)
                                    arIPduTriggering.AddISignalTriggering(arISignalTriggering);
                                }
                            }
                          }
                          else
                          {
                            this.checkCyclicTimings(fxFrameTriggering, arDynamicPartIPdu.IPduTimingSpecification);
                            this.checkEventControlledTimings(fxFrameTriggering, arDynamicPartIPdu.IPduTimingSpecification);
                            this.checkRequestControlledTimings(fxFrameTriggering, arDynamicPartIPdu.IPduTimingSpecification);
                          }
                        }
                      }
                    }
                  } // foreach PduToFrameMappings
                }
              } // foreach FrameTriggerings
            }
          }
        }
      }
      // ECU pass: each Fibex ECU is mapped to an AUTOSAR ECU instance, then its controllers and
      // connectors are converted, and ports are attached to the triggerings from the cluster pass.
      foreach (FibexModel.IECU fxECU in fxSystemManager.ECUs)
      {
        // The lookup may return an instance whose short name differs from the Fibex ECU's. The two
        // are then merged and only a warning is written.
        Model.IEcuInstance arEcuInstance = arSystemManager.GetEcuInstance(PACKAGE_ECU, fxECU.ShortName);
        if (arEcuInstance == null)
        {
          arEcuInstance = arSystemManager.CreateEcuInstance(PACKAGE_ECU, fxECU.ShortName, "");
          if (arEcuInstance == null)
            continue;
        }
        else if (arEcuInstance.ShortName != fxECU.ShortName)
        {
          VConsole.WriteWarning("ECUs {0} and {1} are assumed to be the same", fxECU.ShortName, arEcuInstance.ShortName);
        }
        this.copyLongNameAndDesc(fxECU, arEcuInstance);
        // The instance is passed to its own RegisterEcu, as every port and triggering touched
        // below is registered with this instance.
        arEcuInstance.RegisterEcu(arEcuInstance);
        // Controllers already on the instance under the same name, of either kind, are left alone.
        foreach (FibexModel.IController fxController in fxECU.Controllers)
        {
          if (arEcuInstance.GetCanCommunicationController(fxController.ShortName) != null
            || arEcuInstance.GetFlexRayCommunicationController(fxController.ShortName) != null)
            continue;
          // Any controller not flagged FlexRay is created as a CAN controller. The FlexRay test
          // that follows is the exact opposite, so each controller takes exactly one branch.
          if (!fxController.FlexRay)
          {
            ICanCommunicationController arCanCommunicationController = arEcuInstance.CreateCanCommunicationController(fxController.ShortName, "");
            if (arCanCommunicationController == null)
              continue;
            this.copyLongNameAndDesc(fxController, arCanCommunicationController);
          }
          if (fxController.FlexRay)
          {
            // The key slot id passed is the StartupSync value when present, otherwise the Sync
            // value. The next argument is true only when StartupSync is set, and the one after is
            // true when either is set. For example, Sync 5 without StartupSync gives slot 5,
            // false, true.
            IFlexRayCommunicationController arFlexRayCommunicationController = arEcuInstance.CreateFlexRayCommunicationController(fxController.ShortName, "", fxController.AcceptedStartupRange, fxController.AllowHaltDueToClock, fxController.AllowPassiveToActive, fxController.ClusterDriftDamping, fxController.DecodingCorrection, fxController.DelayCompensationA, fxController.DelayCompensationB, fxController.ExternOffsetCorrection, fxController.ExternRateCorrection, fxController.KeySlotUsage_StartupSync != null ? fxController.KeySlotUsage_StartupSync : fxController.KeySlotUsage_Sync, fxController.KeySlotUsage_StartupSync != null, fxController.KeySlotUsage_StartupSync != null || fxController.KeySlotUsage_Sync != null, fxController.LatestTx, fxController.ListenTimeout, fxController.MacroInitialOffsetA, fxController.MacroInitialOffsetB, fxController.MaxDrift, fxController.MaxDynamicPayloadLength, fxController.MicroInitialOffsetA, fxController.MicroInitialOffsetB, fxController.MicroPerCycle, fxController.MicroPerMacroNom, fxController.Microtick == null ? null : (double?)fxController.Microtick / 1000000, fxController.OffsetCorrectionOut, fxController.RateCorrectionOut, fxController.SamplesPerMicrotick, fxController.SingleSlotEnabled, fxController.WakeUpPattern);
            if (arFlexRayCommunicationController != null)
              this.copyLongNameAndDesc(fxController, arFlexRayCommunicationController);
          }
        }
        // Each connector links one Fibex channel to one controller of this ECU; one with no
        // channel or no controller is skipped.
        foreach (FibexModel.IConnector fxConnector in fxECU.Connectors)
        {
          FibexModel.IChannel fxChannel = fxConnector.Channel;
          if (fxChannel == null)
            continue;
          FibexModel.IController fxController = fxConnector.Controller;
          if (fxController == null)
            continue;
          // A channel must belong to exactly one cluster. None is reported as an error; more than
          // one skips the connector without any message.
          List<FibexModel.ICluster> fxClusters = fxSystemManager.GetClusters(fxChannel);
          if (fxClusters.Count == 0)
          {
            VConsole.WriteError("ECU {0} is connected to a Fibex channel {1} without a cluster", fxECU.ShortName, fxChannel.ShortName);
            continue;
          }
          if (fxClusters.Count > 1)
          {
            continue;
          }
          FibexModel.ICluster fxCluster = fxClusters[0];
          // The connector name joins cluster and channel names, for example cluster "C1" and
          // channel "Ch1" give "CN_C1__Ch1".
          string arConnectorName = "CN_" + fxCluster.ShortName + "__" + fxChannel.ShortName;
          // If a connector of any kind already has this name, the whole connector is skipped,
          // including all its ports.
          if (arEcuInstance.GetCommunicationConnector(arConnectorName) != null
            || arEcuInstance.GetCanCommunicationConnector(arConnectorName) != null
            || arEcuInstance.GetFlexRayCommunicationConnector(arConnectorName) != null)
            continue;
          ICommunicationCluster arCommunicationCluster;
          IPhysicalChannel arPhysicalChannel;
          ICommunicationConnector arCommunicationConnector;
          // The CAN branch registers the ECU on the cluster and channel before the controller
          // lookup, so the ECU stays registered there even when the controller is missing and the
          // connector is skipped.
          if (fxCluster.CAN)
          {
            arCommunicationCluster = arSystemManager.GetCanCluster(fxCluster.ShortName);
            if (arCommunicationCluster == null)
              continue;
            arCommunicationCluster.RegisterEcu(arEcuInstance);
            arPhysicalChannel = arCommunicationCluster.GetPhysicalChannel(fxChannel.ShortName);
            if (arPhysicalChannel == null)
              continue;
            arPhysicalChannel.RegisterEcu(arEcuInstance);
            ICanCommunicationController arCanCommunicationController = arEcuInstance.GetCanCommunicationController(fxController.ShortName);
            if (arCanCommunicationController == null)
              continue;
            // With AR32 the CAN-specific connector type is created; otherwise the generic
            // connector type is created with the same arguments.
            if (arSystemManager.AR32)
              arCommunicationConnector = arEcuInstance.CreateCanCommunicationConnector(arConnectorName, "", arPhysicalChannel, arCanCommunicationController);
            else
              arCommunicationConnector = arEcuInstance.CreateCommunicationConnector(arConnectorName, "", arPhysicalChannel, arCanCommunicationController);
            if (arCommunicationConnector == null)
              continue;
            // Creating a connector sets the ECU's COM processing period to 1e-3 whenever a
            // connector is made, overwriting any earlier value.
            arEcuInstance.ComProcessingPeriod = 1e-3;
          }
          else if (fxCluster.FlexRay)
          {
            arCommunicationCluster = arSystemManager.GetFlexRayCluster(fxCluster.ShortName);
            if (arCommunicationCluster == null)
              continue;
            arCommunicationCluster.RegisterEcu(arEcuInstance);
            arPhysicalChannel = arCommunicationCluster.GetFlexRayPhysicalChannel(fxChannel.ShortName);
            if (arPhysicalChannel == null)
              continue;
            arPhysicalChannel.RegisterEcu(arEcuInstance);
            IFlexRayCommunicationController arFlexRayCommunicationController = arEcuInstance.GetFlexRayCommunicationController(fxController.ShortName);
            if (arFlexRayCommunicationController == null)
              continue;
            // FlexRay connectors also carry the Fibex connector's wake-up channel setting.
            arCommunicationConnector = arEcuInstance.CreateFlexRayCommunicationConnector(arConnectorName, "", arPhysicalChannel, arFlexRayCommunicationController, fxConnector.WakeUpChannel);
            if (arCommunicationConnector == null)
              continue;
            arEcuInstance.ComProcessingPeriod = 1e-3;
          }
          else
            continue;
          // The ECU's physical and functional addresses go onto every connector it gets, CAN and
          // FlexRay alike.
          arCommunicationConnector.TpAddress = fxECU.PhysicalAddress;
          arCommunicationConnector.FunctionalTpAddress = fxECU.FunctionalAddress;
          // Receive side: each input port names a frame triggering; its frame comes from the
          // subframe's parent when the triggering targets a subframe.
          foreach (FibexModel.IECUPort fxECUPort in fxConnector.InputPorts)
          {
            FibexModel.IFrameTriggering fxFrameTriggering = fxECUPort.FrameTriggering;
            if (fxFrameTriggering == null)
              continue;
            FibexModel.IFrame fxFrame = fxFrameTriggering.SubFrame == null ? fxFrameTriggering.Frame : fxFrameTriggering.SubFrame.Parent;
            // Frames without a frame type are skipped entirely, so no ports are made for them.
            if (fxFrame == null || fxFrame.FrameType == null)
              continue;
            // A frame this connector also sends is only warned about, and no receive ports are
            // created for it; the send side is still handled by the output loop.
            if (fxConnector.HasOutputPorts(fxFrame))
            {
              VConsole.WriteWarning("ECU {0} is both sending and receiving Fibex frame {1}", fxECU.ShortName, fxFrame.ShortName);
            }
            else if (!fxCluster.CAN && fxCluster.FlexRay)
            {
              string arFlexRayFrameTriggeringName = "FT_" + fxFrameTriggering.FrameInstID;
              // Frame triggerings missing from the cluster pass, for example those without
              // absolutely scheduled timings, leave the port unconnected and are skipped.
              IFlexRayFrameTriggering arFlexRayFrameTriggering = arPhysicalChannel.GetFlexRayFrameTriggering(arFlexRayFrameTriggeringName);
              if (arFlexRayFrameTriggering == null)
                continue;
              // The frame port name repeats the instance id with a direction suffix, for example
              // "FP_17_Rx". A port found already is reused without repeating the description copy
              // or registration.
              string arControllerPortName = "FP_" + fxFrameTriggering.FrameInstID + "_Rx";
              IFramePort arFramePort = arCommunicationConnector.GetFramePort(arControllerPortName);
              if (arFramePort == null)
              {
                arFramePort = arCommunicationConnector.CreateFramePort(arControllerPortName, "", CommunicationDirection.In);
                if (arFramePort == null)
                  continue;
                this.copyDesc(fxECUPort.Desc, (Model.IIdentifiable)arFramePort);
                arFramePort.RegisterEcu(arEcuInstance);
                arFlexRayFrameTriggering.AddFramePort(arFramePort);
                arFlexRayFrameTriggering.RegisterEcu(arEcuInstance);
              }
              // A port that lists no signal instances falls back to every signal instance of the
              // frame.
              List<FibexModel.ISignalInstance> fxSignalInstances = fxECUPort.SignalInstances;
              if (fxSignalInstances.Count == 0)
                fxSignalInstances = fxFrame.SignalInstances;
              foreach (FibexModel.ISignalInstance fxSignalInstance in fxSignalInstances)
              {
                // Only instances belonging to the triggering's own subframe are kept; for an
                // unmultiplexed triggering both sides are null, so instances without a subframe
                // are kept.
                if (fxSignalInstance.SubFrame != fxFrameTriggering.SubFrame)
                  continue;
                FibexModel.ISignal fxSignal = fxSignalInstance.Signal;
                if (fxSignal == null)
                  continue;
                // Signals in more than one ordered group are skipped. Signals in none fall past
                // the block below and produce no ports.
                if (fxSignal.OrderedSignals.Count > 1)
                  continue;
                ISignalIPdu arIPdu = null;
                IMultiplexedIPdu arMultiplexedIPdu = null;
                Model.INPdu arPartialNetworkIPdu = null;
                if (fxSignal.OrderedSignals.Count > 0)
                {
                  FibexModel.IOrderedSignal fxOrderedSignal = fxSignal.OrderedSignals[0];
                  FibexModel.ISignalGroup fxSignalGroup = fxOrderedSignal.Parent;
                  if (fxSignalGroup.FrameType != null)
                  {
                    // NM groups only add the connector to the NM PDU's receive connectors, once,
                    // and register the ECU; no PDU or signal ports are made for them.
                    if (fxSignalGroup.FrameType == FrameType.Nm)
                    {
                      INmPdu arNmPdu = arSystemManager.GetNmPdu(fxSignalGroup.ShortName, "");
                      if (arNmPdu != null)
                      {
                        if (!arNmPdu.ContainsRxCommunicationConnector(arCommunicationConnector))
                          arNmPdu.AddRxCommunicationConnector(arCommunicationConnector);
                        arNmPdu.RegisterEcu(arEcuInstance);
                      }
                    }
                    else
                    {
                      if (fxSignalGroup.FrameType == FrameType.Tpl)
                      {
                        // Tpl groups map to an N-PDU named after the group with "_Tp" appended,
                        // for example "G" gives "G_Tp".
                        string arPartialNetworkPduName = fxSignalGroup.ShortName + "_Tp";
                        arPartialNetworkIPdu = arSystemManager.GetNPdu(arPartialNetworkPduName, "");
                        if (arPartialNetworkIPdu == null)
                          continue;
                      }
                      else
                      {
                        // Unmultiplexed triggerings use the signal PDU named after the group.
                        // Subframe triggerings use the multiplexed PDU named after the frame, and
                        // the dynamic part chosen by the subframe's switch code.
                        if (fxFrameTriggering.SubFrame == null)
                        {
                          arIPdu = arSystemManager.GetSignalIPdu(fxSignalGroup.ShortName, "");
                          if (arIPdu == null)
                            continue;
                        }
                        else
                        {
                          arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu(fxFrame.ShortName, "");
                          if (arMultiplexedIPdu == null)
                            continue;
                          if (fxFrameTriggering.SubFrame.SwitchCode == null)
                            continue;
                          arIPdu = arMultiplexedIPdu.GetDynamicPartIPdu((long)fxFrameTriggering.SubFrame.SwitchCode);
                          if (arIPdu == null)
                            continue;
                        }
                        // For groups that are not hidden the ECU is registered on the matching
                        // ISignal. The ISignal name is "__" plus the subframe name, else the frame
                        // name when the frame has multiplexers, else the group name; for example
                        // "__G".
                        if (!fxSignalGroup.Hidden)
                        {
                          string arISignalName = "__" + (fxSignalInstance.SubFrame != null ? fxSignalInstance.SubFrame.ShortName : fxFrame.Multiplexers.Count != 0 ? fxFrame.ShortName : fxSignalGroup.ShortName);
                          string arSignalGroupName = this.getSignalGroupName(fxSignalGroup);
                          IISignal arISignal = arSystemManager.GetISignal(arSignalGroupName, arISignalName);
                          // A missing ISignal skips the signal instance, so no PDU or signal ports
                          // are made for it.
                          if (arISignal == null)
                            continue;
                          arISignal.RegisterEcu(arEcuInstance);
                        }
                      }
                      // Exactly one of the two PDU kinds is set here: arPartialNetworkIPdu on the
                      // Tpl path, arIPdu otherwise.
                      if (arPartialNetworkIPdu != null)
                      {
                        string arPartialNetworkIPduTriggeringName = "PT_" + arPartialNetworkIPdu.ShortName;
                        IIPduTriggering arIPduTriggering = arPhysicalChannel.GetIPduTriggering(arPartialNetworkIPduTriggeringName);
                        // Ports are only attached when the cluster pass made a matching "PT_"
                        // triggering on this physical channel.
                        if (arIPduTriggering != null)
                        {
                          arControllerPortName = "PP_" + arPartialNetworkIPdu.ShortName + "_Rx";
                          IIPduPort arIPduPort = arCommunicationConnector.GetIPduPort(arControllerPortName);
                          if (arIPduPort == null)
                          {
                            arIPduPort = arCommunicationConnector.CreateIPduPort(arControllerPortName, "", CommunicationDirection.In);
                            if (arIPduPort == null)
                              continue;
                            arIPduPort.RegisterEcu(arEcuInstance);
                            arIPduTriggering.AddIPduPort(arIPduPort);
                            arIPduTriggering.RegisterEcu(arEcuInstance);
                          }
                          // The receive side asks getRxDcmIPdus, which also receives the ECU, for
                          // the DCM PDUs. Each DCM PDU with a triggering on the channel gets an
                          // "_Rx" port, and a failed port creation only skips that DCM PDU.
                          foreach (IDcmIPdu arDcmIPdu in this.getRxDcmIPdus(fxECU, arPartialNetworkIPdu, arSystemManager))
                          {
                            arPartialNetworkIPduTriggeringName = "PT_" + arDcmIPdu.ShortName;
                            IIPduTriggering arPartialNetworkIPduTriggering = arPhysicalChannel.GetIPduTriggering(arPartialNetworkIPduTriggeringName);
                            if (arPartialNetworkIPduTriggering != null)
                            {
                              arControllerPortName = "PP_" + arDcmIPdu.ShortName + "_Rx";
                              IIPduPort arPartialNetworkIPduPort = arCommunicationConnector.GetIPduPort(arControllerPortName);
                              if (arPartialNetworkIPduPort == null)
                              {
                                arPartialNetworkIPduPort = arCommunicationConnector.CreateIPduPort(arControllerPortName, "", CommunicationDirection.In);
                                if (arPartialNetworkIPduPort != null)
                                {
                                  arPartialNetworkIPduPort.RegisterEcu(arEcuInstance);
                                  arPartialNetworkIPduTriggering.AddIPduPort(arPartialNetworkIPduPort);
                                  arPartialNetworkIPduTriggering.RegisterEcu(arEcuInstance);
                                }
                              }
                            }
                          }
                        }
                      }
                      else
                      {
                        // For a multiplexed frame the multiplexed PDU gets its own port in
                        // addition to the dynamic part's. Without its triggering the whole signal
                        // instance is skipped.
                        if (arMultiplexedIPdu != null)
                        {
                          string arMultiplexedIPduTriggeringName = "PT_" + arMultiplexedIPdu.ShortName;
                          IIPduTriggering arMultiplexedIPduTriggering = arPhysicalChannel.GetIPduTriggering(arMultiplexedIPduTriggeringName);
                          if (arMultiplexedIPduTriggering == null)
                            continue;
                          string arMultiplexedIPduPortName = "PP_" + arMultiplexedIPdu.ShortName + "_Rx";
                          IIPduPort arMultiplexedIPduPort = arCommunicationConnector.GetIPduPort(arMultiplexedIPduPortName);
                          if (arMultiplexedIPduPort == null)
                          {
                            arMultiplexedIPduPort = arCommunicationConnector.CreateIPduPort(arMultiplexedIPduPortName, "", CommunicationDirection.In);
                            if (arMultiplexedIPduPort == null)
                              continue;
                            arMultiplexedIPduPort.RegisterEcu(arEcuInstance);
                            arMultiplexedIPduTriggering.AddIPduPort(arMultiplexedIPduPort);
                            arMultiplexedIPduTriggering.RegisterEcu(arEcuInstance);
                          }
                        }
                        // Reaching this point means arIPdu was found, either by group name or as
                        // the selected dynamic part.
                        string arIPduTriggeringName = "PT_" + arIPdu.ShortName;
                        IIPduTriggering arIPduTriggering = arPhysicalChannel.GetIPduTriggering(arIPduTriggeringName);
                        if (arIPduTriggering != null)
                        {
                          arControllerPortName = "PP_" + arIPdu.ShortName + "_Rx";
                          IIPduPort arIPduPort = arCommunicationConnector.GetIPduPort(arControllerPortName);
                          if (arIPduPort == null)
                          {
                            arIPduPort = arCommunicationConnector.CreateIPduPort(arControllerPortName, "", CommunicationDirection.In);
                            if (arIPduPort == null)
                              continue;
                            arIPduPort.RegisterEcu(arEcuInstance);
                            arIPduTriggering.AddIPduPort(arIPduPort);
                            arIPduTriggering.RegisterEcu(arEcuInstance);
                          }
                          // Bap, Other and Xcp frames get PDU ports only. Other frame types also
                          // add the PDU to an IPdu group for this cluster, channel and direction,
                          // and get signal ports.
                          if (fxFrame.FrameType != FrameType.Bap && fxFrame.FrameType != FrameType.Other && fxFrame.FrameType != FrameType.XcpPreConfigured && fxFrame.FrameType != FrameType.XcpRuntimeConfigured)
                          {
                            this.addIPduToIPduGroup(arEcuInstance, fxCluster.ShortName, fxChannel.FlexRayChannelName, CommunicationDirection.In, arMultiplexedIPdu, arIPdu, xtSystemManager, arSystemManager);
                            // A signal port is made only where a signal triggering exists under
                            // the Fibex signal's short name joined with the PDU name, for example
                            // "ST_S__P", giving the port "SP_S__P_Rx".
                            string arISignalTriggeringName = "ST_" + fxSignal.ShortName + "__" + arIPdu.ShortName;
                            IISignalTriggering arISignalTriggering = arPhysicalChannel.GetISignalTriggering(arISignalTriggeringName);
                            if (arISignalTriggering != null)
                            {
                              arControllerPortName = "SP_" + fxSignal.ShortName + "__" + arIPdu.ShortName + "_Rx";
                              ISignalPort arSignalPort = arCommunicationConnector.GetSignalPort(arControllerPortName);
                              if (arSignalPort == null)
                              {
                                arSignalPort = arCommunicationConnector.CreateSignalPort(arControllerPortName, "", CommunicationDirection.In);
                                if (arSignalPort != null)
                                {
                                  arSignalPort.RegisterEcu(arEcuInstance);
                                  arISignalTriggering.AddSignalPort(arSignalPort);
                                  arISignalTriggering.RegisterEcu(arEcuInstance);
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
          } // foreach InputPorts
          // Send side: mirrors the receive loop with "_Tx" names and the Out direction. There is
          // no both-directions warning, and non-FlexRay clusters are skipped up front.
          foreach (FibexModel.IECUPort fxECUPort in fxConnector.OutputPorts)
          {
            FibexModel.IFrameTriggering fxFrameTriggering = fxECUPort.FrameTriggering;
            if (fxFrameTriggering == null)
              continue;
            FibexModel.IFrame fxFrame = fxFrameTriggering.SubFrame == null ? fxFrameTriggering.Frame : fxFrameTriggering.SubFrame.Parent;
            if (fxFrame == null || fxFrame.FrameType == null)
              continue;
            // The double negation means only clusters that are FlexRay and not CAN continue.
            if (!(!fxCluster.CAN && fxCluster.FlexRay))
              continue;
            string arFlexRayFrameTriggeringName = "FT_" + fxFrameTriggering.FrameInstID;
            IFlexRayFrameTriggering arFlexRayFrameTriggering = arPhysicalChannel.GetFlexRayFrameTriggering(arFlexRayFrameTriggeringName);
            if (arFlexRayFrameTriggering == null)
              continue;
            string arControllerPortName = "FP_" + fxFrameTriggering.FrameInstID + "_Tx";
            IFramePort arFramePort = arCommunicationConnector.GetFramePort(arControllerPortName);
            if (arFramePort == null)
            {
              arFramePort = arCommunicationConnector.CreateFramePort(arControllerPortName, "", CommunicationDirection.Out);
              if (arFramePort == null)
                continue;
              this.copyDesc(fxECUPort.Desc, (Model.IIdentifiable)arFramePort);
              arFramePort.RegisterEcu(arEcuInstance);
              arFlexRayFrameTriggering.AddFramePort(arFramePort);
              arFlexRayFrameTriggering.RegisterEcu(arEcuInstance);
            }
            List<FibexModel.ISignalInstance> fxSignalInstances = fxECUPort.SignalInstances;
            if (fxSignalInstances.Count == 0)
              fxSignalInstances = fxFrame.SignalInstances;
            foreach (FibexModel.ISignalInstance fxSignalInstance in fxSignalInstances)
            {
              if (fxSignalInstance.SubFrame != fxFrameTriggering.SubFrame)
                continue;
              FibexModel.ISignal fxSignal = fxSignalInstance.Signal;
              if (fxSignal == null)
                continue;
              if (fxSignal.OrderedSignals.Count > 1)
                continue;
              ISignalIPdu arIPdu = null;
              IMultiplexedIPdu arMultiplexedIPdu = null;
              Model.INPdu arPartialNetworkIPdu = null;
              if (fxSignal.OrderedSignals.Count != 0)
              {
                FibexModel.IOrderedSignal fxOrderedSignal = fxSignal.OrderedSignals[0];
                FibexModel.ISignalGroup fxSignalGroup = fxOrderedSignal.Parent;
                if (fxSignalGroup.FrameType != null)
                {
                  if (fxSignalGroup.FrameType == FrameType.Nm)
                  {
                    INmPdu arNmPdu = arSystemManager.GetNmPdu(fxSignalGroup.ShortName, "");
                    if (arNmPdu != null)
                    {
                      if (!arNmPdu.ContainsTxCommunicationConnector(arCommunicationConnector))
                        arNmPdu.AddTxCommunicationConnector(arCommunicationConnector);
                      arNmPdu.RegisterEcu(arEcuInstance);
                    }
                  }
                  else
                  {
                    if (fxSignalGroup.FrameType == FrameType.Tpl)
                    {
                      string arPartialNetworkPduName = fxSignalGroup.ShortName + "_Tp";
                      arPartialNetworkIPdu = arSystemManager.GetNPdu(arPartialNetworkPduName, "");
                      if (arPartialNetworkIPdu == null)
                        continue;
                    }
                    else
                    {
                      if (fxFrameTriggering.SubFrame == null)
                      {
                        arIPdu = arSystemManager.GetSignalIPdu(fxSignalGroup.ShortName, "");
                        if (arIPdu == null)
                          continue;
                      }
                      else
                      {
                        arMultiplexedIPdu = arSystemManager.GetMultiplexedIPdu(fxFrame.ShortName, "");
                        if (arMultiplexedIPdu == null)
                          continue;
                        if (fxFrameTriggering.SubFrame.SwitchCode == null)
                          continue;
                        arIPdu = arMultiplexedIPdu.GetDynamicPartIPdu((long)fxFrameTriggering.SubFrame.SwitchCode);
                        // Unlike the receive side, sending also requires the multiplexed PDU to
                        // have a dynamic part, because the initial alternative is chosen below.
                        if (arIPdu == null || arMultiplexedIPdu.DynamicPart == null)
                          continue;
                        // Among the alternatives this ECU sends, the one with the lowest selector
                        // code becomes the initial dynamic part. For example, if code 3 is initial
                        // and code 1 arrives, the flags swap; code 5 leaves 3 in place.
                        IDynamicPartAlternative arDynamicPartAlternative = arMultiplexedIPdu.DynamicPart.GetDynamicPartAlternative((long)fxFrameTriggering.SubFrame.SwitchCode);
                        if (arDynamicPartAlternative == null)
                          continue;
                        IDynamicPartAlternative arInitialDynamicPartAlternative = arMultiplexedIPdu.DynamicPart.InitialDynamicPartAlternative;
                        if (arInitialDynamicPartAlternative == null)
                          arDynamicPartAlternative.InitialDynamicPart = true;
                        else if (arInitialDynamicPartAlternative.SelectorFieldCode > arDynamicPartAlternative.SelectorFieldCode)
                        {
                          arInitialDynamicPartAlternative.InitialDynamicPart = false;
                          arDynamicPartAlternative.InitialDynamicPart = true;
                        }
                      }
                      if (!fxSignalGroup.Hidden)
                      {
                        string arISignalName = "__" + (fxSignalInstance.SubFrame != null ? fxSignalInstance.SubFrame.ShortName : fxFrame.Multiplexers.Count != 0 ? fxFrame.ShortName : fxSignalGroup.ShortName);
                        string arSignalGroupName = this.getSignalGroupName(fxSignalGroup);
                        IISignal arISignal = arSystemManager.GetISignal(arSignalGroupName, arISignalName);
                        if (arISignal == null)
                          continue;
                        arISignal.RegisterEcu(arEcuInstance);
                      }
                    }
                    if (arPartialNetworkIPdu != null)
                    {
                      string arPartialNetworkIPduTriggeringName = "PT_" + arPartialNetworkIPdu.ShortName;
                      IIPduTriggering arIPduTriggering = arPhysicalChannel.GetIPduTriggering(arPartialNetworkIPduTriggeringName);
                      if (arIPduTriggering != null)
                      {
                        arControllerPortName = "PP_" + arPartialNetworkIPdu.ShortName + "_Tx";
                        IIPduPort arIPduPort = arCommunicationConnector.GetIPduPort(arControllerPortName);
                        if (arIPduPort == null)
                        {
                          arIPduPort = arCommunicationConnector.CreateIPduPort(arControllerPortName, "", CommunicationDirection.Out);
                          if (arIPduPort == null)
                            continue;
                          arIPduPort.RegisterEcu(arEcuInstance);
                          arIPduTriggering.AddIPduPort(arIPduPort);
                          arIPduTriggering.RegisterEcu(arEcuInstance);
                        }
                        // The send side relates DCM PDUs through getDcmIPdus, the same call the
                        // cluster pass used, rather than the receive-side getRxDcmIPdus.
                        foreach (IDcmIPdu arDcmIPdu in getDcmIPdus(arPartialNetworkIPdu, arSystemManager))
                        {
                          arPartialNetworkIPduTriggeringName = "PT_" + arDcmIPdu.ShortName;
                          IIPduTriggering arPartialNetworkIPduTriggering = arPhysicalChannel.GetIPduTriggering(arPartialNetworkIPduTriggeringName);
                          if (arPartialNetworkIPduTriggering != null)
                          {
                            arControllerPortName = "PP_" + arDcmIPdu.ShortName + "_Tx";
                            IIPduPort arPartialNetworkIPduPort = arCommunicationConnector.GetIPduPort(arControllerPortName);
                            if (arPartialNetworkIPduPort == null)
                            {
                              arPartialNetworkIPduPort = arCommunicationConnector.CreateIPduPort(arControllerPortName, "", CommunicationDirection.Out);
                              if (arPartialNetworkIPduPort != null)
                              {
                                arPartialNetworkIPduPort.RegisterEcu(arEcuInstance);
                                arPartialNetworkIPduTriggering.AddIPduPort(arPartialNetworkIPduPort);
                                arPartialNetworkIPduTriggering.RegisterEcu(arEcuInstance);
                              }
                            }
                          }
                        } // foreach DcmIPdu
                      }
                    }
                    else
                    {
                      if (arMultiplexedIPdu != null)
                      {
                        string arMultiplexedIPduTriggeringName = "PT_" + arMultiplexedIPdu.ShortName;
                        IIPduTriggering arMultiplexedIPduTriggering = arPhysicalChannel.GetIPduTriggering(arMultiplexedIPduTriggeringName);
                        if (arMultiplexedIPduTriggering == null)
                          continue;
                        string arMultiplexedIPduPortName = "PP_" + arMultiplexedIPdu.ShortName + "_Tx";
                        IIPduPort arMultiplexedIPduPort = arCommunicationConnector.GetIPduPort(arMultiplexedIPduPortName);
                        if (arMultiplexedIPduPort == null)
                        {
                          arMultiplexedIPduPort = arCommunicationConnector.CreateIPduPort(arMultiplexedIPduPortName, "", CommunicationDirection.Out);
                          if (arMultiplexedIPduPort == null)
                            continue;
                          arMultiplexedIPduPort.RegisterEcu(arEcuInstance);
                          arMultiplexedIPduTriggering.AddIPduPort(arMultiplexedIPduPort);
                          arMultiplexedIPduTriggering.RegisterEcu(arEcuInstance);
                        }
                      }
                      string arIPduTriggeringName = "PT_" + arIPdu.ShortName;
                      IIPduTriggering arIPduTriggering = arPhysicalChannel.GetIPduTriggering(arIPduTriggeringName);
                      if (arIPduTriggering != null)
                      {
                        arControllerPortName = "PP_" + arIPdu.ShortName + "_Tx";
                        IIPduPort arIPduPort = arCommunicationConnector.GetIPduPort(arControllerPortName);
                        if (arIPduPort == null)
                        {
                          arIPduPort = arCommunicationConnector.CreateIPduPort(arControllerPortName, "", CommunicationDirection.Out);
                          if (arIPduPort == null)
                            continue;
                          arIPduPort.RegisterEcu(arEcuInstance);
                          arIPduTriggering.AddIPduPort(arIPduPort);
                          arIPduTriggering.RegisterEcu(arEcuInstance);
                        }
                        if (fxFrame.FrameType != FrameType.Bap && fxFrame.FrameType != FrameType.Other && fxFrame.FrameType != FrameType.XcpPreConfigured && fxFrame.FrameType != FrameType.XcpRuntimeConfigured)
                        {
                          // The PDU joins the transmit IPdu group for this cluster and channel;
                          // the multiplexed PDU, null when unmultiplexed, is passed along with it.
                          this.addIPduToIPduGroup(arEcuInstance, fxCluster.ShortName, fxChannel.FlexRayChannelName, CommunicationDirection.Out, arMultiplexedIPdu, arIPdu, xtSystemManager, arSystemManager);
                          string arISignalTriggeringName = "ST_" + fxSignal.ShortName + "__" + arIPdu.ShortName;
                          IISignalTriggering arISignalTriggering = arPhysicalChannel.GetISignalTriggering(arISignalTriggeringName);
                          if (arISignalTriggering != null)
                          {
                            // The send signal port is named like the receive one with "_Tx", for
                            // example "SP_S__P_Tx", and exists only if the matching signal
                            // triggering does.
                            arControllerPortName = "SP_" + fxSignal.ShortName + "__" + arIPdu.ShortName + "_Tx";
                            ISignalPort arSignalPort = arCommunicationConnector.GetSignalPort(arControllerPortName);
                            if (arSignalPort == null)
                            {
                              arSignalPort = arCommunicationConnector.CreateSignalPort(arControllerPortName, "", CommunicationDirection.Out);
                              if (arSignalPort != null)
                              {
                                arSignalPort.RegisterEcu(arEcuInstance);
                                arISignalTriggering.AddSignalPort(arSignalPort);
                                arISignalTriggering.RegisterEcu(arEcuInstance);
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
          } // foreach OutputPorts
        }
      }
      // After all ECUs are processed, every instance in the model, including ones that existed
      // before this call, gets its list position as Index; for example three instances get 0, 1
      // and 2.
      for (int nEcuInstances = 0; nEcuInstances < arSystemManager.EcuInstances.Count; ++nEcuInstances)
        arSystemManager.EcuInstances[nEcuInstances].Index = nEcuInstances;
    } // CreateClustersAndEcus
  } // FibexConverter
}
