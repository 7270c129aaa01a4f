/*
 * Adjusts a FIBEX 3.0 model and the ARXML extension model built from it for the Model.Oem.Telbevo
 * profile handed to the base converter. It flags safety PDUs by their checksum and alive-counter
 * signals, and removes NM sync output ports on single-channel clusters. It also splits PDUs that
 * FlexRay channels A and B both carry in single-channel frames into "_Ch_A" and "_Ch_B" copies.
 * ReplicateSharedPdus indexes frames and PDU instances by short name per channel, reports
 * dual-channel frame problems through VConsole, copies each shared PDU, then repoints PDU
 * triggerings, ECU ports, gateway routings and PNC groups to the copies. Copies are found again
 * only through ID and short-name suffix conventions, so those must stay in step.
 */
using System;
using System.Collections.Generic;

using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Logging;

using IFibexSignal = GenTool_CsAsrSystemDesc.FibexModel.ISignal;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    /// <summary>
    /// Converter from Fibex30 to ARXML
    /// </summary>
    class FibexConverter4TELBEVO30 : FibexConverter30
    {
        /// <summary>
        /// Passes Model.Oem.Telbevo to the base converter; the subclass keeps no state of its own,
        /// so every method works only on the models passed to it.
        /// </summary>
        public FibexConverter4TELBEVO30()
            : base(Model.Oem.Telbevo)
        {
        }

        #region SetManufacturerData

        /// <summary>
        /// Runs three steps in order over the FIBEX model and the extension model: detection of new
        /// safety PDUs, removal of NM sync output ports on clusters with at most one channel, and
        /// finally the base class's createMissingIncludedSignals, which therefore sees the reduced
        /// port set. Signals recognised as protection signals get IsSafetySignal set as a side
        /// effect, even when their PDU ends up not qualifying.
        /// </summary>
        public void SetManufacturerData(SystemManager fxSystemManager, ISystemManager xtSystemManager)
        {
            // initialize all pdu-gap-signals
            SortedDictionary<string, bool> allSafePduNameDictionary = new SortedDictionary<string, bool>();
            foreach (ISafetyPdu xtSafetyPdu in xtSystemManager.SafetyPdus)
            {
                // Safety PDUs with no signal IPdu are skipped, since there is no name to key on.
                ISignalIPdu xtSignalIPdu = xtSafetyPdu.SignalIPdu;
                if (xtSignalIPdu != null && !allSafePduNameDictionary.ContainsKey(xtSignalIPdu.ShortName))
                {
                    allSafePduNameDictionary.Add(xtSignalIPdu.ShortName, xtSafetyPdu.CreatePduGapSignals);
                }
            }

            // A FIBEX PDU becomes a new safety PDU only if it is not listed yet, has a non-null
            // PduType of Application or Service, holds no signal with ordered sub-signals, and
            // carries both a checksum role and an alive-counter role. For example, a PDU with
            // signals X_CRC and X_BZ qualifies; one with only X_CRC does not.
            foreach (IPdu fxPdu in fxSystemManager.Pdus)
            {
                if (!allSafePduNameDictionary.ContainsKey(fxPdu.ShortName) &&
                    fxPdu.PduType != null &&
                    (fxPdu.PduType.Value == PduType.Application ||
                     fxPdu.PduType.Value == PduType.Service))
                {
                    // Set when any signal has at least one ordered signal; this disqualifies the
                    // whole PDU.
                    bool containsValidSignal = false;
                    bool safetySignalCrcFound = false;
                    bool safetySignalAliveCounterFound = false;

                    // Protected pdus are detected by signal name or by signal type

                    foreach (ISignalInstance fxSigInst in fxPdu.SignalInstances)
                    {
                        // Signal instances with no signal are ignored for classification.
                        IFibexSignal fxSignal = fxSigInst.Signal;
                        if (fxSignal != null)
                        {
                            // The break ends the scan, so signals after this one are neither
                            // classified nor flagged, while signals before it may already have
                            // IsSafetySignal set.
                            if (fxSignal.OrderedSignals.Count >= 1)
                            {
                                containsValidSignal = true;
                                break;
                            }
                            else if (fxSignal.ShortName.EndsWith("_CRC") ||
                                     fxSignal.ShortName.EndsWith("_CHK"))
                            {
                                fxSignal.IsSafetySignal = true;
                                safetySignalCrcFound = true;
                            }
                            else if(fxSignal.ShortName.EndsWith("_BZ"))
                            {
                                fxSignal.IsSafetySignal = true;
                                safetySignalAliveCounterFound = true;
                            }

                            // SignalType and its Type are both null-checked before comparing,
                            // since either may be missing.
                            if ((fxSignal.SignalType != null && fxSignal.SignalType.Type != null))
                            {
                                if (fxSignal.SignalType.Type == SignalTypeType.Checksum)
                                {
                                    fxSignal.IsSafetySignal = true;
                                    safetySignalCrcFound = true;
                                }
                            }

                            if ((fxSignal.SignalType != null && fxSignal.SignalType.Type != null))
                            {
                                if (fxSignal.SignalType.Type == SignalTypeType.AliveCounter)
                                {
                                    fxSignal.IsSafetySignal = true;
                                    safetySignalAliveCounterFound = true;
                                }
                            }
                        }
                    }

                    // Both roles must have been seen; the new extension safety PDU is tied to the
                    // signal IPdu with the same short name as the FIBEX PDU.
                    if (!containsValidSignal &&
                        safetySignalCrcFound &&
                        safetySignalAliveCounterFound)
                    {
                        // CreateSafetyPdu may return null, in which case the PDU gets no safety
                        // PDU and no message is written.
                        ISafetyPdu xtSafetyPdu = xtSystemManager.CreateSafetyPdu();
                        if (xtSafetyPdu != null)
                        {
                            xtSafetyPdu.SignalIPdu = xtSystemManager.GetSignalIPdu(fxPdu.ShortName);
                            // Gap signals are requested only for PDUs that are not parts of a
                            // multiplexer, that is, whose MultiplexerPdu is null.
                            xtSafetyPdu.CreatePduGapSignals = fxPdu.MultiplexerPdu == null;
                        }
                    }
                }
            }

            // remove nm sync pdus on single channel clusters

            foreach (ICluster fxCluster in fxSystemManager.Clusters)
            {
                // Clusters with two or more channels are left alone; a cluster with one channel is
                // processed, and one with none yields an empty inner loop.
                if (fxCluster.Channels.Count > 1)
                    continue;

                foreach (IChannel fxChannel in fxCluster.Channels)
                {
                    // Every ECU is scanned for each channel; a connector belongs to the channel
                    // only if it refers to the same channel object, because the comparison on
                    // interface types is by reference.
                    foreach (IECU fxECU in fxSystemManager.ECUs)
                    {
                        foreach (IConnector fxConnector in fxECU.Connectors)
                        {
                            if (fxConnector.Channel != fxChannel)
                                continue;

                            foreach (IECUPort fxECUPort in fxConnector.OutputPorts)
                            {
                                if (fxECUPort.FrameTriggering != null)
                                {
                                    IFrame fxFrame = fxECUPort.FrameTriggering.Frame;
                                    if (fxFrame != null)
                                    {
                                        // A port is marked if any PDU in its frame is an NM PDU
                                        // whose short name starts with NMF_Sync; other PDUs
                                        // sharing that frame don't prevent the deletion.
                                        bool deleteOutputPort = false;
                                        foreach (IPduInstance fxPduInstance in fxFrame.PduInstances)
                                        {
                                            IPdu fxPdu = fxPduInstance.Pdu;
                                            if (fxPdu != null)
                                            {
                                                // A PDU with a null PduType does not compare equal
                                                // to PduType.Nm, so it never marks the port.
                                                if (fxPdu.PduType == PduType.Nm && fxPdu.ShortName.StartsWith("NMF_Sync"))
                                                {
                                                    deleteOutputPort = true;
                                                }
                                            }
                                        }
                                        if (deleteOutputPort)
                                        {
                                            // Deletion is by port ID, and the break leaves the
                                            // port loop straight after it, so at most one output
                                            // port per connector is removed in this pass.
                                            fxConnector.DeleteOutputPort(fxECUPort.ID);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // include missing signals
            createMissingIncludedSignals(fxSystemManager, xtSystemManager);
        }

        /// <summary>
        /// Derives the gap-signal name from the first signal, in instance order, whose name ends in
        /// _CRC or _CHK by cutting those four characters, e.g. Foo_CRC gives Foo. If no such signal
        /// exists, the PDU's own short name is returned.
        /// </summary>
        protected override string getPduGapSignalName(IPdu fxPdu)
        {
            foreach (ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
            {
                IFibexSignal fxSignal = fxSignalInstance.Signal;
                if (fxSignal != null)
                {
                    if (fxSignal.ShortName.EndsWith("_CRC") ||
                        fxSignal.ShortName.EndsWith("_CHK"))
                    {
                        return fxSignal.ShortName.Substring(0, fxSignal.ShortName.Length - 4);
                    }
                }
            }

            return fxPdu.ShortName;
        }

        #endregion
        #region ReplicateSharedPdus

        /// <summary>
        /// Handles each cluster on its own; all dictionaries are rebuilt per cluster and keyed by
        /// short name, so frames and PDUs are matched across channels A and B by name rather than
        /// by object. Diagnostics go to VConsole and do not stop the run, except that a PDU both
        /// split across channels and present in a dual-channel frame is skipped.
        /// </summary>
        public void ReplicateSharedPdus(SystemManager fxSystemManager, ISystemManager xtSystemManager)
        {
            foreach (ICluster fxCluster in fxSystemManager.Clusters)
            {
                // Frame short name to every triggering of that frame on channel A (and B on the
                // next line); a frame triggered more than once on one channel collects all its
                // triggerings in one list.
                SortedDictionary<string, List<IFrameTriggering>> chAFrameTriggeringsDict = new SortedDictionary<string, List<IFrameTriggering>>();
                SortedDictionary<string, List<IFrameTriggering>> chBFrameTriggeringsDict = new SortedDictionary<string, List<IFrameTriggering>>();

                // PDU short name to every instance of that PDU in frames triggered on the channel.
                // A frame triggered twice adds its PDU instances twice, so a list can hold the
                // same instance more than once.
                SortedDictionary<string, List<IPduInstance>> chAPduInstancesDict = new SortedDictionary<string, List<IPduInstance>>();
                SortedDictionary<string, List<IPduInstance>> chBPduInstancesDict = new SortedDictionary<string, List<IPduInstance>>();

                foreach (IChannel fxChannel in fxCluster.Channels)
                {
                    // Channel names are compared exactly, so any other name, null included, leaves
                    // the channel out of every replication step.
                    bool chA = (fxChannel.FlexRayChannelName == "A");
                    bool chB = (fxChannel.FlexRayChannelName == "B");
                    if (chA || chB)
                    {
                        // Picks the dictionary pair for the current channel so one loop body fills
                        // both channels.
                        SortedDictionary<string, List<IFrameTriggering>> chFrameTriggeringsDict = chA ? chAFrameTriggeringsDict : chBFrameTriggeringsDict;
                        SortedDictionary<string, List<IPduInstance>> chPduInstancesDict = chA ? chAPduInstancesDict : chBPduInstancesDict;

                        foreach (IFrameTriggering fxFrameTriggering in fxChannel.FrameTriggerings)
                        {
                            IFrame fxFrame = fxFrameTriggering.Frame;
                            // Triggerings without a frame contribute nothing to either index.
                            if (fxFrame != null)
                            {
                                if (!chFrameTriggeringsDict.ContainsKey(fxFrame.ShortName))
                                {
                                    chFrameTriggeringsDict.Add(fxFrame.ShortName, new List<IFrameTriggering>());
                                }
                                chFrameTriggeringsDict[fxFrame.ShortName].Add(fxFrameTriggering);

                                foreach (IPduInstance fxPduInstance in fxFrame.PduInstances)
                                {
                                    IPdu fxPdu = fxPduInstance.Pdu;
                                    // PDU instances with no PDU are left out of the index.
                                    if (fxPdu != null)
                                    {
                                        if (!chPduInstancesDict.ContainsKey(fxPdu.ShortName))
                                        {
                                            chPduInstancesDict.Add(fxPdu.ShortName, new List<IPduInstance>());
                                        }
                                        chPduInstancesDict[fxPdu.ShortName].Add(fxPduInstance);
                                    }
                                }
                            }
                        }
                    }
                }

                // Report all dual channels frames and frames with NM pdus

                SortedDictionary<string, IFrame> dualChannelFrameDict = new SortedDictionary<string, IFrame>();
                {
                    // Collects the PDUs whose triggerings are moved to per-channel copies later:
                    // plain split PDUs plus the sub-PDUs of split multiplexer PDUs, keyed by
                    // original short name. It stays in use for the update section at the end of
                    // this cluster's pass.
                    SortedDictionary<string, IPdu> duplicatablePdusDict = new SortedDictionary<string, IPdu>();
                    {
                        // Split multiplexer PDUs themselves, keyed by original short name; gateway
                        // routings and PNC groups read it, while PDU triggerings are driven by
                        // duplicatablePdusDict alone.
                        SortedDictionary<string, IPdu> multiplexerPdusDict = new SortedDictionary<string, IPdu>();
                        // A frame name present on both channels is a dual-channel frame. It is
                        // recorded before any timing check, so a frame with mismatched timing
                        // still counts as dual when PDUs are classified below.
                        foreach (KeyValuePair<string, List<IFrameTriggering>> pairA in chAFrameTriggeringsDict)
                        {
                            if (chBFrameTriggeringsDict.ContainsKey(pairA.Key))
                            {
                                dualChannelFrameDict.Add(pairA.Key, pairA.Value[0].Frame);

                                // Only the first triggering per channel is compared; further
                                // triggerings of the same frame are not checked.
                                IFrameTriggering fxFrameTriggeringChA = pairA.Value[0];
                                IFrameTriggering fxFrameTriggeringChB = chBFrameTriggeringsDict[pairA.Key][0];
                                // The checks need exactly one absolutely scheduled timing on each
                                // side; any other count skips every check for this frame without a
                                // message.
                                if (fxFrameTriggeringChA.AbsolutelyScheduledTimings.Count == 1 &&
                                    fxFrameTriggeringChB.AbsolutelyScheduledTimings.Count == 1)
                                {
                                    IAbsolutelyScheduledTiming fxTimingChA = fxFrameTriggeringChA.AbsolutelyScheduledTimings[0];
                                    IAbsolutelyScheduledTiming fxTimingChB = fxFrameTriggeringChB.AbsolutelyScheduledTimings[0];
                                    // Slot ID, base cycle and cycle repetition must all match;
                                    // otherwise the else branch reports differing timing and the
                                    // slot, NM and receiver checks are skipped.
                                    if (fxTimingChA.SlotID == fxTimingChB.SlotID &&
                                        fxTimingChA.BaseCycle == fxTimingChB.BaseCycle &&
                                        fxTimingChA.CycleRepetition == fxTimingChB.CycleRepetition)
                                    {
                                        // When the cluster gives no static slot count, 85 is used
                                        // as the bound, and a slot ID above it is reported as
                                        // dynamic. With 60 static slots, for example, slot 62 is
                                        // reported as 0x3E.
                                        long numberOfStaticSlots = fxCluster.NumberOfStaticSlots.HasValue ? fxCluster.NumberOfStaticSlots.Value : 85;
                                        if (fxTimingChA.SlotID != null && fxTimingChA.SlotID.Value > numberOfStaticSlots)
                                        {
                                            VConsole.WriteError("Dual channel frame {0} uses dynamic segment slot 0x{1:X2}", new object[] { pairA.Key, fxTimingChA.SlotID.Value });
                                        }
                                        // Each PDU in the frame whose type is Nm is reported, one
                                        // message per PDU.
                                        foreach (IPduInstance fxPduInstance in fxFrameTriggeringChA.Frame.PduInstances)
                                        {
                                            if (fxPduInstance.Pdu != null)
                                            {
                                                if (fxPduInstance.Pdu.PduType == PduType.Nm && fxPduInstance.Pdu.PduType != null)
                                                {
                                                    VConsole.WriteError("Dual channel frame {0} contains NM Pdu {1}", new object[] { pairA.Key, fxPduInstance.Pdu.ShortName });
                                                }
                                            }
                                        }

                                        // Warns about ECUs that receive the same dual-channel
                                        // frame on both channels; only ECUs with at least two
                                        // connectors are examined, and the match is on the exact
                                        // triggering objects from A and B.
                                        foreach (IECU fxECU in fxSystemManager.ECUs)
                                        {
                                            bool receivesChA = false;
                                            bool receivesChB = false;

                                            if (fxECU.Connectors.Count >= 2)
                                            {
                                                foreach (IConnector fxECUConnector in fxECU.Connectors)
                                                {
                                                    if (fxCluster.Channels.Contains(fxECUConnector.Channel))
                                                    {
                                                        foreach (IECUPort fxECUPort in fxECUConnector.InputPorts)
                                                        {
                                                            if (fxECUPort.FrameTriggering == fxFrameTriggeringChA)
                                                                receivesChA = true;

                                                            if (fxECUPort.FrameTriggering == fxFrameTriggeringChB)
                                                                receivesChB = true;
                                                        }
                                                    }
                                                }
                                            }

                                            if (receivesChA && receivesChB)
                                            {
                                                VConsole.WriteWarning("ECU {0} is receiving dual channel frame {1} on both channels", new object[] { fxECU.ShortName, pairA.Key });
                                            }
                                        }
                                    }
                                    else
                                    {
                                        VConsole.WriteError("Dual channel frame {0} has different timing for channels A and B", new object[] { pairA.Key });
                                    }
                                }
                            }
                        }

                        // Checks the key slot of each ECU with at least two connectors: connectors
                        // outside this cluster or without a controller are skipped, and any frame
                        // sent in the key slot must be a dual-channel frame.
                        foreach (IECU fxECU in fxSystemManager.ECUs)
                        {
                            if (fxECU.Connectors.Count < 2)
                                continue;

                            foreach (IConnector fxECUConnector in fxECU.Connectors)
                            {
                                if (!fxCluster.Channels.Contains(fxECUConnector.Channel) ||
                                    fxECUConnector.Controller == null)
                                    continue;

                                // Prefers the startup-sync key slot and falls back to the sync key
                                // slot; the trailing null is reached only when both are null, and
                                // such connectors are skipped.
                                long? keySlotID = fxECUConnector.Controller.KeySlotUsage_StartupSync != null ? fxECUConnector.Controller.KeySlotUsage_StartupSync :
                                                  (fxECUConnector.Controller.KeySlotUsage_Sync != null ? fxECUConnector.Controller.KeySlotUsage_Sync : (long?)null);
                                if (keySlotID == null)
                                    continue;

                                foreach (IECUPort fxECUPort in fxECUConnector.OutputPorts)
                                {
                                    // Only ports with a triggering and exactly one absolute timing
                                    // are checked.
                                    if (fxECUPort.FrameTriggering == null || fxECUPort.FrameTriggering.AbsolutelyScheduledTimings.Count != 1)
                                        continue;

                                    // keySlotID is non-null here, so a timing with a null SlotID
                                    // never matches.
                                    if (fxECUPort.FrameTriggering.AbsolutelyScheduledTimings[0].SlotID == keySlotID)
                                    {
                                        IFrame fibexFrame = fxECUPort.FrameTriggering.Frame;
                                        // A frame sent in the key slot whose name is not on both
                                        // channels is reported; dual-channel frames pass.
                                        if (fibexFrame != null && !dualChannelFrameDict.ContainsKey(fibexFrame.ShortName))
                                        {
                                            VConsole.WriteError("ECU {0} is sending single channel frame {1} on dual channel key slot 0x{2:X2}", new object[] { fxECU.ShortName, fibexFrame.ShortName, keySlotID });
                                        }
                                    }
                                }
                            }
                        }

                        // Visits PDU names present on both channels. Instances whose parent frame
                        // is a dual-channel frame set insideDualFrame, the others set containsChA
                        // or containsChB, and instances with no parent frame are ignored.
                        foreach (KeyValuePair<string, List<IPduInstance>> pair in chAPduInstancesDict)
                        {
                            if (chBPduInstancesDict.ContainsKey(pair.Key))
                            {
                                bool containsChA = false;
                                bool containsChB = false;
                                bool insideDualFrame = false;

                                foreach (IPduInstance fxPduInstance in pair.Value)
                                {
                                    if (fxPduInstance.ParentFrame != null)
                                    {
                                        if (dualChannelFrameDict.ContainsKey(fxPduInstance.ParentFrame.ShortName))
                                        {
                                            insideDualFrame = true;
                                        }
                                        else
                                        {
                                            containsChA = true;
                                        }
                                    }
                                }

                                foreach (IPduInstance fxPduInstance in chBPduInstancesDict[pair.Key])
                                {
                                    if (fxPduInstance.ParentFrame != null)
                                    {
                                        if (dualChannelFrameDict.ContainsKey(fxPduInstance.ParentFrame.ShortName))
                                        {
                                            insideDualFrame = true;
                                        }
                                        else
                                        {
                                            containsChB = true;
                                        }
                                    }
                                }

                                // A PDU carried in single-channel frames on both channels and also
                                // in a dual-channel frame is reported and not split.
                                if (containsChA && containsChB && insideDualFrame)
                                {
                                    VConsole.WriteError("Channel A/B pdu {0} is contained in dual channel frame", new object[] { pair.Key });
                                    continue;
                                }

                                // Only PDUs carried in single-channel frames on both A and B are
                                // split; a PDU found outside dual frames on just one side is left
                                // as it is.
                                if (containsChA && containsChB)
                                {
                                    VConsole.WriteInfo("Duplicate channel A/B pdu {0}", new object[] { pair.Key });

                                    // Instances were grouped by short name, so only those whose
                                    // Pdu is this same object are redirected below; an instance
                                    // pointing to another object with the same short name keeps
                                    // it.
                                    IPdu pdu = pair.Value[0].Pdu;
                                    // Split NM PDUs get extra checks for each ECU with at least
                                    // two connectors: receiving the PDU's frames on both channels
                                    // gives a warning, and for NMF_Sync PDUs so does sending on
                                    // just one channel.
                                    if (pdu.PduType == PduType.Nm && pdu.PduType != null)
                                    {
                                        foreach (IECU fxECU in fxSystemManager.ECUs)
                                        {
                                            if (fxECU.Connectors.Count >= 2)
                                            {
                                                bool receivesChA = false;
                                                bool receivesChB = false;
                                                bool sendsChA = false;
                                                bool sendsChB = false;

                                                foreach (IConnector fxECUConnector in fxECU.Connectors)
                                                {
                                                    if (fxCluster.Channels.Contains(fxECUConnector.Channel))
                                                    {
                                                        // Channel-A connectors are matched against the
                                                        // parent frames of channel-A instances and channel-B
                                                        // connectors against channel-B ones; frames are
                                                        // compared by object through each port's triggering.
                                                        if (fxECUConnector.Channel.FlexRayChannelName == "A")
                                                        {
                                                            foreach (IPduInstance fxPduInstance in pair.Value)
                                                            {
                                                                if (fxPduInstance.ParentFrame != null)
                                                                {
                                                                    foreach (IECUPort fxECUPort in fxECUConnector.InputPorts)
                                                                    {
                                                                        if (fxECUPort.FrameTriggering != null &&
                                                                            fxECUPort.FrameTriggering.Frame == fxPduInstance.ParentFrame)
                                                                        {
                                                                            receivesChA = true;
                                                                        }
                                                                    }
                                                                    foreach (IECUPort fxECUPort in fxECUConnector.OutputPorts)
                                                                    {
                                                                        if (fxECUPort.FrameTriggering != null &&
                                                                            fxECUPort.FrameTriggering.Frame == fxPduInstance.ParentFrame)
                                                                        {
                                                                            sendsChA = true;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        if (fxECUConnector.Channel.FlexRayChannelName == "B")
                                                        {
                                                            foreach (IPduInstance fxPduInstance in chBPduInstancesDict[pair.Key])
                                                            {
                                                                if (fxPduInstance.ParentFrame != null)
                                                                {
                                                                    foreach (IECUPort fxECUPort in fxECUConnector.InputPorts)
                                                                    {
                                                                        if (fxECUPort.FrameTriggering != null &&
                                                                            fxECUPort.FrameTriggering.Frame == fxPduInstance.ParentFrame)
                                                                        {
                                                                            receivesChB = true;
                                                                        }
                                                                    }
                                                                    foreach (IECUPort fxECUPort in fxECUConnector.OutputPorts)
                                                                    {
                                                                        if (fxECUPort.FrameTriggering != null &&
                                                                            fxECUPort.FrameTriggering.Frame == fxPduInstance.ParentFrame)
                                                                        {
                                                                            sendsChB = true;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            
                                                // Receiving on both channels needs a match on an A
                                                // connector and on a B connector of the same ECU.
                                                if (receivesChA && receivesChB)
                                                {
                                                    VConsole.WriteWarning("ECU {0} is receiving NM pdu {1} on both channels", new object[] { fxECU.ShortName, pair.Key });
                                                }

                                                // sendsChA != sendsChB is true only for sending on
                                                // exactly one channel; sending on neither or both
                                                // gives no warning.
                                                if (pair.Key.StartsWith("NMF_Sync"))
                                                {
                                                    if (sendsChA != sendsChB)
                                                    {
                                                        VConsole.WriteWarning("ECU {0} is sending NM Sync pdu {1} only on one channel", new object[] { fxECU.ShortName, pair.Key });
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    #region Create Dual Pdus

                                    // The channel-B copy is attempted only when the channel-A copy
                                    // was made, and instances are redirected only when both exist.
                                    // createDuplicatePdu returns null for a target already marked
                                    // Replicated, which also skips the bookkeeping below.
                                    IPdu fxPduA = createDuplicatePdu(fxSystemManager, pdu, "Ch_A");
                                    if (fxPduA != null)
                                    {
                                        IPdu fxPduB = createDuplicatePdu(fxSystemManager, pdu, "Ch_B");
                                        if (fxPduB != null)
                                        {
                                            // Channel-A instances are pointed at the A copy and
                                            // channel-B instances at the B copy; only the
                                            // referenced PDU changes.
                                            foreach (IPduInstance fxPduInstance in pair.Value)
                                            {
                                                if (fxPduInstance.Pdu == pdu)
                                                {
                                                    fxPduInstance.Pdu = fxPduA;
                                                }
                                            }

                                            foreach (IPduInstance fxPduInstance in chBPduInstancesDict[pair.Key])
                                            {
                                                if (fxPduInstance.Pdu == pdu)
                                                {
                                                    fxPduInstance.Pdu = fxPduB;
                                                }
                                            }

                                            // A PDU without multiplexers goes into
                                            // duplicatablePdusDict. A multiplexer PDU goes into
                                            // multiplexerPdusDict instead, and the sub-PDUs of its
                                            // first multiplexer go into duplicatablePdusDict under
                                            // their original names; their triggerings are switched
                                            // later only if a replicated copy is found for them.
                                            if (pdu.Multiplexers.Count == 0)
                                            {
                                                if (!duplicatablePdusDict.ContainsKey(pair.Key))
                                                {
                                                    duplicatablePdusDict.Add(pair.Key, pdu);
                                                }
                                            }
                                            else
                                            {
                                                if (!multiplexerPdusDict.ContainsKey(pair.Key))
                                                {
                                                    multiplexerPdusDict.Add(pair.Key, pdu);

                                                    IMultiplexer30 fxMux = pdu.Multiplexers[0];
                                                    // Only the first multiplexer is read, the same one
                                                    // createDuplicatePdu copies when a PDU has exactly
                                                    // one.
                                                    if (fxMux.DynamicPart != null)
                                                    {
                                                        foreach (ISwitchedPduInstance fxSwitchedPduInstance in fxMux.DynamicPart.SwitchedPduInstances)
                                                        {
                                                            if (fxSwitchedPduInstance.Pdu != null)
                                                            {
                                                                if (!duplicatablePdusDict.ContainsKey(fxSwitchedPduInstance.Pdu.ShortName))
                                                                {
                                                                    duplicatablePdusDict.Add(fxSwitchedPduInstance.Pdu.ShortName, fxSwitchedPduInstance.Pdu);
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // Static sub-PDUs are collected by the same rule as
                                                    // the dynamic ones above; a name already present is
                                                    // not added twice.
                                                    if (fxMux.StaticPart != null)
                                                    {
                                                        foreach (IStaticPduInstance fxStaticPduInstance in fxMux.StaticPart.StaticPduInstances)
                                                        {
                                                            if (fxStaticPduInstance.Pdu != null)
                                                            {
                                                                if (!duplicatablePdusDict.ContainsKey(fxStaticPduInstance.Pdu.ShortName))
                                                                {
                                                                    duplicatablePdusDict.Add(fxStaticPduInstance.Pdu.ShortName, fxStaticPduInstance.Pdu);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    #endregion
                                }
                            }
                        }

                        #region Update Cluster/ECUs/Routings/Configuration

                        // update pdu triggerings
                        foreach (IChannel fxChannel in fxCluster.Channels)
                        {
                            bool chA = (fxChannel.FlexRayChannelName == "A");
                            bool chB = (fxChannel.FlexRayChannelName == "B");
                            // Channels other than A and B keep their triggerings unchanged.
                            if (chA || chB)
                            {
                                string postfix = chA ? "Ch_A" : "Ch_B";
                                // Each triggering of a collected PDU on channel A or B is switched
                                // to the copy for that channel, looked up by the original ID with
                                // Ch_A or Ch_B appended without separator, e.g. ID P12 becomes
                                // P12Ch_A.
                                foreach (IPduTriggering fxPduTriggering in fxChannel.PduTriggerings)
                                {
                                    IPdu fxPdu = fxPduTriggering.Pdu;
                                    if (fxPdu != null && duplicatablePdusDict.ContainsKey(fxPdu.ShortName))
                                    {
                                        // The result of GetPdu is read without a null check, so
                                        // the lookup is relied on to return an object for that ID.
                                        IPdu fxPduReplicated = fxSystemManager.GetPdu(fxPdu.ID + postfix);
                                        // The swap happens only for a PDU flagged Replicated, so a
                                        // PDU whose copy was never built keeps its original
                                        // triggering. updatePduTriggering must run after the swap,
                                        // because it reads signal instances from
                                        // fxPduTriggering.Pdu.
                                        if (fxPduReplicated.Replicated == true)
                                        {
                                            fxPduTriggering.Pdu = fxPduReplicated;

                                            updatePduTriggering(fxPduTriggering, postfix);
                                        }
                                    }
                                }
                            }
                        }

                        // update mapping to channel ecu port
                        foreach (IECU fxECU in fxSystemManager.ECUs)
                        {
                            // Re-targets included signals on every input and output port of this
                            // cluster's A/B connectors. This runs after the triggering swap, since
                            // updateECUPort decides by the Replicated flag of the PDU the
                            // triggering now holds.
                            foreach (IConnector fxECUConnector in fxECU.Connectors)
                            {
                                if (fxCluster.Channels.Contains(fxECUConnector.Channel))
                                {
                                    bool chA = (fxECUConnector.Channel.FlexRayChannelName == "A");
                                    bool chB = (fxECUConnector.Channel.FlexRayChannelName == "B");
                                    if (chA || chB)
                                    {
                                        string postfix = chA ? "Ch_A" : "Ch_B";
                                        foreach (IECUPort fxECUPort in fxECUConnector.InputPorts)
                                        {
                                            updateECUPort(fxECUPort, postfix);
                                        }
                                        foreach (IECUPort fxECUPort in fxECUConnector.OutputPorts)
                                        {
                                            updateECUPort(fxECUPort, postfix);
                                        }
                                    }
                                }
                            }
                        }

                        // update gateway-routings
                        foreach (IGatewayRouting xtGatewayRouting in xtSystemManager.GatewayRoutings)
                        {
                            // Routings whose source or target is this cluster, matched by short
                            // name, with a non-empty channel have their IPdu references swapped by
                            // name: original short name plus _Ch_ plus the channel, e.g. Foo on
                            // channel A becomes Foo_Ch_A, the same short name createDuplicatePdu
                            // gives the FIBEX copy.
                            foreach (IPduRMessageRouting xtPduRMessageRouting in xtGatewayRouting.PduRMessageRoutings)
                            {
                                if (xtPduRMessageRouting.SourceFlexrayCluster != null && xtPduRMessageRouting.SourceFlexrayCluster.ShortName == fxCluster.ShortName && xtPduRMessageRouting.SourceFlexrayChannel != "")
                                {
                                    foreach (IIPduMapping xtIPduMapping in xtPduRMessageRouting.IPduMappings)
                                    {
                                        if (xtIPduMapping.SourceIPdu != null)
                                        {
                                            if (duplicatablePdusDict.ContainsKey(xtIPduMapping.SourceIPdu.ShortName) ||
                                                multiplexerPdusDict.ContainsKey(xtIPduMapping.SourceIPdu.ShortName))
                                            {
                                                xtIPduMapping.SourceIPdu = xtSystemManager.GetSignalIPdu(xtIPduMapping.SourceIPdu.ShortName + "_Ch_" + xtPduRMessageRouting.SourceFlexrayChannel);
                                            }
                                        }
                                    }
                                }
                                // The target side is handled separately from the source side, so a
                                // routing with both ends in this cluster can have both ends
                                // swapped.
                                if (xtPduRMessageRouting.TargetFlexrayCluster != null && xtPduRMessageRouting.TargetFlexrayCluster.ShortName == fxCluster.ShortName && xtPduRMessageRouting.TargetFlexrayChannel != "")
                                {
                                    foreach (IIPduMapping xtIPduMapping in xtPduRMessageRouting.IPduMappings)
                                    {
                                        if (xtIPduMapping.TargetIPdu != null)
                                        {
                                            if (duplicatablePdusDict.ContainsKey(xtIPduMapping.TargetIPdu.ShortName) ||
                                                multiplexerPdusDict.ContainsKey(xtIPduMapping.TargetIPdu.ShortName))
                                            {
                                                xtIPduMapping.TargetIPdu = xtSystemManager.GetSignalIPdu(xtIPduMapping.TargetIPdu.ShortName + "_Ch_" + xtPduRMessageRouting.TargetFlexrayChannel);
                                            }
                                        }
                                    }
                                }
                            }

                            // Com message routings get the same source and target swap as the PduR
                            // routings above.
                            foreach (IComMessageRouting xtComMessageRouting in xtGatewayRouting.ComMessageRoutings)
                            {
                                if (xtComMessageRouting.SourceFlexrayCluster != null && xtComMessageRouting.SourceFlexrayCluster.ShortName == fxCluster.ShortName && xtComMessageRouting.SourceFlexrayChannel != "")
                                {
                                    foreach (IIPduMapping xtIPduMapping in xtComMessageRouting.IPduMappings)
                                    {
                                        if (xtIPduMapping.SourceIPdu != null)
                                        {
                                            if (duplicatablePdusDict.ContainsKey(xtIPduMapping.SourceIPdu.ShortName) ||
                                                multiplexerPdusDict.ContainsKey(xtIPduMapping.SourceIPdu.ShortName))
                                            {
                                                xtIPduMapping.SourceIPdu = xtSystemManager.GetSignalIPdu(xtIPduMapping.SourceIPdu.ShortName + "_Ch_" + xtComMessageRouting.SourceFlexrayChannel);
                                            }
                                        }
                                    }
                                }
                                if (xtComMessageRouting.TargetFlexrayCluster != null && xtComMessageRouting.TargetFlexrayCluster.ShortName == fxCluster.ShortName && xtComMessageRouting.TargetFlexrayChannel != "")
                                {
                                    foreach (IIPduMapping xtIPduMapping in xtComMessageRouting.IPduMappings)
                                    {
                                        if (xtIPduMapping.TargetIPdu != null)
                                        {
                                            if (duplicatablePdusDict.ContainsKey(xtIPduMapping.TargetIPdu.ShortName) ||
                                                multiplexerPdusDict.ContainsKey(xtIPduMapping.TargetIPdu.ShortName))
                                            {
                                                xtIPduMapping.TargetIPdu = xtSystemManager.GetSignalIPdu(xtIPduMapping.TargetIPdu.ShortName + "_Ch_" + xtComMessageRouting.TargetFlexrayChannel);
                                            }
                                        }
                                    }
                                }
                            }

                            // Signal routings swap the IPdu references of their signal mappings by
                            // the same naming rule.
                            foreach (IComSignalRouting xtComSignalRouting in xtGatewayRouting.ComSignalRoutings)
                            {
                                if (xtComSignalRouting.SourceFlexrayCluster != null && xtComSignalRouting.SourceFlexrayCluster.ShortName == fxCluster.ShortName && xtComSignalRouting.SourceFlexrayChannel != "")
                                {
                                    foreach (ISignalMapping xtSignalMapping in xtComSignalRouting.SignalMappings)
                                    {
                                        if (xtSignalMapping.SourceIPdu != null)
                                        {
                                            if (duplicatablePdusDict.ContainsKey(xtSignalMapping.SourceIPdu.ShortName) ||
                                                multiplexerPdusDict.ContainsKey(xtSignalMapping.SourceIPdu.ShortName))
                                            {
                                                xtSignalMapping.SourceIPdu = xtSystemManager.GetSignalIPdu(xtSignalMapping.SourceIPdu.ShortName + "_Ch_" + xtComSignalRouting.SourceFlexrayChannel);
                                            }
                                        }
                                    }
                                }
                                if (xtComSignalRouting.TargetFlexrayCluster != null && xtComSignalRouting.TargetFlexrayCluster.ShortName == fxCluster.ShortName && xtComSignalRouting.TargetFlexrayChannel != "")
                                {
                                    foreach (ISignalMapping xtSignalMapping in xtComSignalRouting.SignalMappings)
                                    {
                                        if (xtSignalMapping.TargetIPdu != null)
                                        {
                                            if (duplicatablePdusDict.ContainsKey(xtSignalMapping.TargetIPdu.ShortName) ||
                                                multiplexerPdusDict.ContainsKey(xtSignalMapping.TargetIPdu.ShortName))
                                            {
                                                xtSignalMapping.TargetIPdu = xtSystemManager.GetSignalIPdu(xtSignalMapping.TargetIPdu.ShortName + "_Ch_" + xtComSignalRouting.TargetFlexrayChannel);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // update pnc-configurations
                        foreach (IPncConfiguration xtPncConfiguration in xtSystemManager.PncConfigurations)
                        {
                            // PNC groups of clusters matching this one by short name swap original
                            // PDUs for their channel copies. Each copy is added only if the ECU
                            // uses that channel for the PDU in the group's direction, so a group
                            // can end up with one, both or neither copy.
                            foreach (IPncCluster xtPncCluster in xtPncConfiguration.PncClusters)
                            {
                                // Clusters are matched by short name; a PNC cluster with no
                                // FlexRay cluster is skipped.
                                if (xtPncCluster.FlexrayCluster == null || xtPncCluster.FlexrayCluster.ShortName != fxCluster.ShortName)
                                    continue;

                                foreach (IPncEcu xtPncEcu in xtPncCluster.PncEcus)
                                {
                                    // The FIBEX ECU is looked up lazily on the first PDU that
                                    // needs it and reused for all groups of this PNC ECU; if none
                                    // matches, it stays null and the groups are left unchanged.
                                    IECU fxECU = null;

                                    foreach (IPncGroup xtPncGroup in xtPncEcu.PncGroups)
                                    {
                                        // Groups without a communication direction are skipped,
                                        // since the direction decides whether input or output
                                        // ports are checked.
                                        if (xtPncGroup.CommunicationDirection == null)
                                            continue;

                                        // Only PDUs in duplicatablePdusDict are swapped here;
                                        // multiplexer PDUs are handled in the loop below.
                                        foreach (ISignalIPdu xtSignalIPdu in xtPncGroup.SignalIPdus)
                                        {
                                            if (duplicatablePdusDict.ContainsKey(xtSignalIPdu.ShortName))
                                            {
                                                if (fxECU == null)
                                                    fxECU = getECU(xtPncEcu, fxSystemManager);

                                                if (fxECU != null)
                                                {
                                                    // The original is removed before any copy is added,
                                                    // so if neither channel matches, the PDU disappears
                                                    // from the group.
                                                    xtPncGroup.RemoveSignalIPdu(xtSignalIPdu);

                                                    // getPduInstances looks up the PDU's own channel
                                                    // instances first and falls back to its multiplexer
                                                    // parent's, so sub-PDUs are judged by the frames
                                                    // carrying the parent.
                                                    if (isChPdu(fxCluster, fxECU, true, xtPncGroup.CommunicationDirection.Value == CommunicationDirection.In, getPduInstances(chAPduInstancesDict, duplicatablePdusDict[xtSignalIPdu.ShortName])))
                                                    {
                                                        ISignalIPdu xtSignalIPduCh_A = xtSystemManager.GetSignalIPdu(xtSignalIPdu.ShortName + "_Ch_A");
                                                        xtPncGroup.AddSignalIPdu(xtSignalIPduCh_A);
                                                    }

                                                    if (isChPdu(fxCluster, fxECU, false, xtPncGroup.CommunicationDirection.Value == CommunicationDirection.In, getPduInstances(chBPduInstancesDict, duplicatablePdusDict[xtSignalIPdu.ShortName])))
                                                    {
                                                        ISignalIPdu xtSignalIPduCh_B = xtSystemManager.GetSignalIPdu(xtSignalIPdu.ShortName + "_Ch_B");
                                                        xtPncGroup.AddSignalIPdu(xtSignalIPduCh_B);
                                                    }
                                                }
                                            }
                                        }

                                        // Multiplexer PDUs are swapped for their copies fetched
                                        // with GetMultiplexedIPdu, under the same channel rule.
                                        foreach (IMultiplexedIPdu xtMultiplexedIPdu in xtPncGroup.MultiplexedIPdus)
                                        {
                                            if (multiplexerPdusDict.ContainsKey(xtMultiplexedIPdu.ShortName))
                                            {
                                                if (fxECU == null)
                                                    fxECU = getECU(xtPncEcu, fxSystemManager);

                                                if (fxECU != null)
                                                {
                                                    xtPncGroup.RemoveMultiplexedIPdu(xtMultiplexedIPdu);

                                                    // The direct indexer finds the key because every
                                                    // name in multiplexerPdusDict came from the
                                                    // channel-A dictionary and was checked to exist in
                                                    // the channel-B one.
                                                    if (isChPdu(fxCluster, fxECU, true, xtPncGroup.CommunicationDirection.Value == CommunicationDirection.In, chAPduInstancesDict[xtMultiplexedIPdu.ShortName]))
                                                    {
                                                        IMultiplexedIPdu xtMultiplexedIPduCh_A = xtSystemManager.GetMultiplexedIPdu(xtMultiplexedIPdu.ShortName + "_Ch_A");
                                                        xtPncGroup.AddMultiplexedIPdu(xtMultiplexedIPduCh_A);
                                                    }

                                                    if (isChPdu(fxCluster, fxECU, false, xtPncGroup.CommunicationDirection.Value == CommunicationDirection.In, chBPduInstancesDict[xtMultiplexedIPdu.ShortName]))
                                                    {
                                                        IMultiplexedIPdu xtMultiplexedIPduCh_B = xtSystemManager.GetMultiplexedIPdu(xtMultiplexedIPdu.ShortName + "_Ch_B");
                                                        xtPncGroup.AddMultiplexedIPdu(xtMultiplexedIPduCh_B);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Builds the copy of fxSourcePdu for one suffix, or returns null when the object found
        /// under ID plus suffix is already Replicated, so each source and suffix pair is copied at
        /// most once. The copy's short name is source name, underscore, suffix (Foo and Ch_A give
        /// Foo_Ch_A), while child IDs take the suffix without underscore. Copied signal instances
        /// share the source's signal objects. With exactly one multiplexer, the switch, segment
        /// positions and sub-PDUs are copied recursively; with more, only header and signals.
        /// </summary>
        private IPdu createDuplicatePdu(SystemManager fxSystemManager, IPdu fxSourcePdu, string suffix)
        {
            IPdu fxTargetPdu = fxSystemManager.GetPdu(fxSourcePdu.ID + suffix);
            // The result of GetPdu is dereferenced directly, so the lookup is relied on to return
            // an object for every ID plus suffix.
            if (fxTargetPdu.Replicated != true)
            {
                fxTargetPdu.ShortName = fxSourcePdu.ShortName + "_" + suffix;
                copyLongNameAndDesc(fxSourcePdu, fxTargetPdu);
                fxTargetPdu.ByteLength = fxSourcePdu.ByteLength;
                fxTargetPdu.PduType = fxSourcePdu.PduType;
                fxTargetPdu.FuncReq = fxSourcePdu.FuncReq;
                fxTargetPdu.PhysReq = fxSourcePdu.PhysReq;
                fxTargetPdu.PhysRsp = fxSourcePdu.PhysRsp;
                fxTargetPdu.Bidirectional = fxSourcePdu.Bidirectional;
                fxTargetPdu.ProxySendType = fxSourcePdu.ProxySendType;
                fxTargetPdu.ProxySendWithRepetition = fxSourcePdu.ProxySendWithRepetition;
                // Replicated is set before recursing into sub-PDUs, so a nested call that reaches
                // this same PDU and suffix again returns null instead of recursing without end.
                fxTargetPdu.Replicated = true;

                // Instances with no signal are not copied. updatePduTriggering and updateECUPort
                // later look instances up by ID plus suffix and ignore results whose Signal is
                // null.
                foreach (ISignalInstance fxSourceInstance in fxSourcePdu.SignalInstances)
                {
                    if (fxSourceInstance.Signal != null)
                    {
                        IFibexSignal fxSignal = fxSourceInstance.Signal;

                        ISignalInstance fxTargetInstance = fxTargetPdu.GetSignalInstance(fxSourceInstance.ID + suffix);
                        fxTargetInstance.BitPosition = fxSourceInstance.BitPosition;
                        fxTargetInstance.IsHighLowByteOrder = fxSourceInstance.IsHighLowByteOrder;
                        fxTargetInstance.Signal = fxSignal;
                        fxTargetInstance.SignalUpdateBitPosition = fxSourceInstance.SignalUpdateBitPosition;
                        fxTargetInstance.SignalGroupUpdateBitPosition = fxSourceInstance.SignalGroupUpdateBitPosition;
                        fxTargetInstance.IsProxySignal = fxSourceInstance.IsProxySignal;
                    }
                }

                // With several multiplexers the copy is returned without any multiplexer, and the
                // caller still treats it as a successful copy.
                if (fxSourcePdu.Multiplexers.Count > 1)
                {
                    // theoretically multiple multiplexers permitted but currently not supported

                    return fxTargetPdu;
                }
                else if (fxSourcePdu.Multiplexers.Count == 1)
                {
                    IMultiplexer30 fxSourceMultiplexer = fxSourcePdu.Multiplexers[0];
                    // A new multiplexer is created on the copy; the switch, dynamic part and
                    // static part are then fetched on it under their source ID plus suffix.
                    IMultiplexer30 fxTargetMultiplexer = fxTargetPdu.CreateMultiplexer();

                    if (fxSourceMultiplexer.Switch != null)
                    {
                        IMultiplexerSwitch fxSourceSwitch = fxSourceMultiplexer.Switch;
                        IMultiplexerSwitch fxTargetSwitch = fxTargetMultiplexer.GetSwitch(fxSourceSwitch.ID + suffix);
                        // The switch's short name gets an underscore before the suffix, like the
                        // PDU's; its bit position, byte order and bit length are copied.
                        fxTargetSwitch.ShortName = fxSourceSwitch.ShortName + "_" + suffix;
                        copyLongNameAndDesc(fxSourceSwitch, fxTargetSwitch);
                        fxTargetSwitch.BitPosition = fxSourceSwitch.BitPosition;
                        fxTargetSwitch.IsHighLowByteOrder = fxSourceSwitch.IsHighLowByteOrder;
                        fxTargetSwitch.BitLength = fxSourceSwitch.BitLength;
                    }

                    if (fxSourceMultiplexer.DynamicPart != null)
                    {
                        IDynamicPart fxSourceDynamicPart = fxSourceMultiplexer.DynamicPart;
                        IDynamicPart fxTargetDynamicPart = fxTargetMultiplexer.GetDynamicPart(fxSourceDynamicPart.ID + suffix);
                        fxTargetDynamicPart.ShortName = fxSourceDynamicPart.ShortName + "_" + suffix;
                        copyLongNameAndDesc(fxSourceDynamicPart, fxTargetDynamicPart);
                        foreach (ISegmentPosition fxSegmentPosition in fxSourceDynamicPart.SegmentPositions)
                        {
                            // Segment positions have no ID, so a new one is created on the copy
                            // for each source position.
                            ISegmentPosition fxTargetSegmentPosition = fxTargetDynamicPart.CreateSegmentPosition();
                            fxTargetSegmentPosition.BitPosition = fxSegmentPosition.BitPosition;
                            fxTargetSegmentPosition.IsHighLowByteOrder = fxSegmentPosition.IsHighLowByteOrder;
                            fxTargetSegmentPosition.BitLength = fxSegmentPosition.BitLength;
                        }
                        foreach (ISwitchedPduInstance fxSwitchedPduInstance in fxSourceDynamicPart.SwitchedPduInstances)
                        {
                            if (fxSwitchedPduInstance.Pdu != null)
                            {
                                // Sub-PDUs are copied with the same suffix and linked back through
                                // MultiplexerPdu. A sub-PDU already replicated for this suffix,
                                // for example one shared by two multiplexers, returns null and is
                                // not added to this part.
                                IPdu fxTargetMxDynamicPdu = createDuplicatePdu(fxSystemManager, fxSwitchedPduInstance.Pdu, suffix);
                                if (fxTargetMxDynamicPdu != null)
                                {
                                    fxTargetMxDynamicPdu.MultiplexerPdu = fxTargetPdu;

                                    // The switched instance keeps the source's switch code and
                                    // points to the copied sub-PDU.
                                    ISwitchedPduInstance fxTargetSwitchedPduInstance = fxTargetDynamicPart.GetSwitchedPduInstance(fxSwitchedPduInstance.ID + suffix);
                                    fxTargetSwitchedPduInstance.Pdu = fxTargetMxDynamicPdu;
                                    fxTargetSwitchedPduInstance.SwitchCode = fxSwitchedPduInstance.SwitchCode;
                                }
                            }
                        }
                    }

                    if (fxSourceMultiplexer.StaticPart != null)
                    {
                        IStaticPart fxSourceStaticPart = fxSourceMultiplexer.StaticPart;
                        IStaticPart fxTargetStaticPart = fxTargetMultiplexer.GetStaticPart(fxSourceStaticPart.ID + suffix);
                        fxTargetStaticPart.ShortName = fxSourceStaticPart.ShortName + "_" + suffix;
                        copyLongNameAndDesc(fxSourceStaticPart, fxTargetStaticPart);
                        foreach (ISegmentPosition fxSegmentPosition in fxSourceStaticPart.SegmentPositions)
                        {
                            ISegmentPosition fxTargetSegmentPosition = fxTargetStaticPart.CreateSegmentPosition();
                            fxTargetSegmentPosition.BitPosition = fxSegmentPosition.BitPosition;
                            fxTargetSegmentPosition.IsHighLowByteOrder = fxSegmentPosition.IsHighLowByteOrder;
                            fxTargetSegmentPosition.BitLength = fxSegmentPosition.BitLength;
                        }
                        foreach (IStaticPduInstance fxStaticPduInstance in fxSourceStaticPart.StaticPduInstances)
                        {
                            if (fxStaticPduInstance.Pdu != null)
                            {
                                // Static sub-PDUs follow the same rule as dynamic ones, without a
                                // switch code.
                                IPdu fxTargetMxStaticPdu = createDuplicatePdu(fxSystemManager, fxStaticPduInstance.Pdu, suffix);
                                if (fxTargetMxStaticPdu != null)
                                {
                                    fxTargetMxStaticPdu.MultiplexerPdu = fxTargetPdu;

                                    IStaticPduInstance fxTargetStaticPduInstance = fxTargetStaticPart.GetStaticPduInstance(fxStaticPduInstance.ID + suffix);
                                    fxTargetStaticPduInstance.Pdu = fxTargetMxStaticPdu;
                                }
                            }
                        }
                    }
                }
                return fxTargetPdu;
            }
            return null;
        }

        /// <summary>
        /// Repoints the signal triggers of each event-controlled send condition to the replica's
        /// signal instances. Triggers with an empty map are left alone; entries whose replica
        /// instance has no signal are dropped from the rebuilt map.
        /// </summary>
        private void updatePduTriggering(IPduTriggering fxPduTriggering, string suffix)
        {
            foreach (IEventControlledTiming fxEvtCtrlTimg in fxPduTriggering.EventControlledTimings)
            {
                foreach (ExecuteConditionSignalTrigger fxSignalTrigger in fxEvtCtrlTimg.SendCondition.SignalTriggers)
                {
                    if (fxSignalTrigger.SignalStatesAndInstances.Count > 0)
                    {
                        Dictionary<ExecuteConditionSignalState, ISignalInstance> dict = new Dictionary<ExecuteConditionSignalState, ISignalInstance>();
                        foreach (KeyValuePair<ExecuteConditionSignalState, ISignalInstance> pair in fxSignalTrigger.SignalStatesAndInstances)
                        {
                            // Looked up on fxPduTriggering.Pdu, which the caller has already
                            // swapped to the replica; the key is the old instance's ID plus
                            // suffix, the ID createDuplicatePdu gave the copied instance.
                            ISignalInstance fxSignalInstance = fxPduTriggering.Pdu.GetSignalInstance(pair.Value.ID + suffix);
                            if (fxSignalInstance.Signal != null)
                            {
                                dict.Add(pair.Key, fxSignalInstance);
                            }
                        }

                        // The old dictionary is emptied before the rebuilt one replaces it, so any
                        // other holder of that dictionary object also sees it empty.
                        fxSignalTrigger.SignalStatesAndInstances.Clear();
                        fxSignalTrigger.SignalStatesAndInstances = dict;
                    }
                }
            }
        }

        /// <summary>
        /// Ports that take the complete frame need no signal-level change and return at once. For
        /// every included PDU that is not complete and whose triggering now holds a replicated PDU,
        /// included signals switch to the replica's instance with the same ID plus suffix; a signal
        /// keeps its old instance when the replica's has no signal.
        /// </summary>
        private void updateECUPort(IECUPort fxECUPort, string suffix)
        {
            if (fxECUPort.CompleteFrame)
                return;

            foreach (IIncludedPdu fxIncludedPdu in fxECUPort.IncludedPdus)
            {
                // The Replicated test relies on the PDU triggering having been swapped before this
                // runs; an unswapped triggering still holds the original, which is not flagged.
                if (!fxIncludedPdu.CompletePdu &&
                    fxIncludedPdu.PduTriggering != null && fxIncludedPdu.PduTriggering.Pdu != null &&
                    fxIncludedPdu.PduTriggering.Pdu.Replicated == true)
                {
                    foreach (IIncludedSignal fxIncludedSignal in fxIncludedPdu.IncludedSignals)
                    {
                        if (fxIncludedSignal.SignalInstance != null)
                        {
                            ISignalInstance fxSignalInstance = fxIncludedPdu.PduTriggering.Pdu.GetSignalInstance(fxIncludedSignal.SignalInstance.ID + suffix);
                            if (fxSignalInstance.Signal != null)
                            {
                                fxIncludedSignal.SignalInstance = fxSignalInstance;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the FIBEX ECU whose short name equals the PNC ECU instance's; the first match
        /// wins, and null is returned when there is no instance or no match.
        /// </summary>
        private IECU getECU(IPncEcu xtPncEcu, SystemManager fxSystemManager)
        {
            if (xtPncEcu.EcuInstance == null)
                return null;

            foreach (IECU fxECU in fxSystemManager.ECUs)
            {
                if (fxECU.ShortName == xtPncEcu.EcuInstance.ShortName)
                {
                    return fxECU;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the channel's instances for the PDU's own short name, else for its multiplexer
        /// parent's, else a new empty list, so callers never get null; an empty list makes isChPdu
        /// return false.
        /// </summary>
        private List<IPduInstance> getPduInstances(SortedDictionary<string, List<IPduInstance>> chPduInstancesDict, IPdu fxPdu)
        {
            List<IPduInstance> fxPduInstances;
            if (chPduInstancesDict.TryGetValue(fxPdu.ShortName, out fxPduInstances))
                return fxPduInstances;
            if (fxPdu.MultiplexerPdu != null && chPduInstancesDict.TryGetValue(fxPdu.MultiplexerPdu.ShortName, out fxPduInstances))
                return fxPduInstances;
            return new List<IPduInstance>();
        }

        /// <summary>
        /// True when the ECU has a connector on this cluster's channel A (chA true) or B with a
        /// port whose triggering carries the parent frame of any given instance. Frames are
        /// compared by object, and instances without a parent frame are skipped.
        /// </summary>
        private bool isChPdu(ICluster fxCluster, IECU fxECU, bool chA, bool rx, List<IPduInstance> fxPduInstances)
        {
            foreach (IConnector fxECUConnector in fxECU.Connectors)
            {
                if (!fxCluster.Channels.Contains(fxECUConnector.Channel))
                    continue;

                if ((chA && fxECUConnector.Channel.FlexRayChannelName == "A") ||
                    (!chA && fxECUConnector.Channel.FlexRayChannelName == "B"))
                {
                    foreach (IPduInstance fxPduInstance in fxPduInstances)
                    {
                        if (fxPduInstance.ParentFrame == null)
                            continue;

                        // rx selects input ports; otherwise output ports are searched.
                        foreach (IECUPort fxECUPort in (rx ? fxECUConnector.InputPorts : fxECUConnector.OutputPorts))
                        {
                            if (fxECUPort.FrameTriggering != null && fxECUPort.FrameTriggering.Frame == fxPduInstance.ParentFrame)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the timing of a safety PDU's triggering: cyclic repeat ranges are blanked,
        /// existing event-controlled timings are emptied of debounce, repetition and all triggers,
        /// and two new event timings are appended. The first has zero debounce (PT0S in ISO 8601
        /// duration notation) and no final repetitions; the second has zero debounce, one final
        /// repetition and one signal trigger per signal instance.
        /// </summary>
        protected override void updateSafetyPduTiming(IPduTriggering fxPduTriggering)
        {
            // Cyclic timings are kept as objects but their repeating range becomes empty.
            foreach (ICyclicTiming fxCyclicTiming in fxPduTriggering.CyclicTimings)
            {
                fxCyclicTiming.RepeatingTimeRange.Value = "";
            }

            // Existing event timings stay in the list but lose debounce, final repetitions,
            // repeating range and every active and send trigger.
            foreach (IEventControlledTiming fxEventControlledTiming in fxPduTriggering.EventControlledTimings)
            {
                fxEventControlledTiming.DebounceTimeRange.Value = "";
                fxEventControlledTiming.FinalRepetitions = null;
                fxEventControlledTiming.RepeatingTimeRange.Value = "";
                fxEventControlledTiming.ActiveCondition.SystemTriggers.Clear();
                fxEventControlledTiming.SendCondition.SignalTriggers.Clear();
                fxEventControlledTiming.SendCondition.SystemTriggers.Clear();
            }

            {
                // If no event timing can be created, the method stops here, leaving the existing
                // timings cleared and nothing added.
                IEventControlledTiming fxEventControlledTiming = fxPduTriggering.CreateEventControlledTiming();
                if (fxEventControlledTiming == null)
                    return;

                fxEventControlledTiming.DebounceTimeRange.Value = "PT0S";
                fxEventControlledTiming.FinalRepetitions = null;
            }
            {
                IEventControlledTiming fxEventControlledTiming = fxPduTriggering.CreateEventControlledTiming();
                if (fxEventControlledTiming == null)
                    return;

                fxEventControlledTiming.DebounceTimeRange.Value = "PT0S";
                fxEventControlledTiming.FinalRepetitions = 1;
                // Reads signal instances from the PDU now on the triggering; instances without a
                // signal get no trigger.
                foreach (ISignalInstance fxSignalInstance in fxPduTriggering.Pdu.SignalInstances)
                {
                    IFibexSignal fxSignal = fxSignalInstance.Signal;
                    if (fxSignal != null)
                    {
                        // Protection signals are recognised by the same name suffixes and signal
                        // types as in SetManufacturerData, but all five tests are combined here,
                        // so any single match counts.
                        bool fxSignalFound = (fxSignal.ShortName.EndsWith("_CRC") ||
                                              fxSignal.ShortName.EndsWith("_CHK") ||
                                              fxSignal.ShortName.EndsWith("_BZ") ||
                                              (fxSignal.SignalType != null && fxSignal.SignalType.Type == SignalTypeType.Checksum) ||
                                              (fxSignal.SignalType != null && fxSignal.SignalType.Type == SignalTypeType.AliveCounter));

                        ExecuteConditionSignalTrigger fxSignalTrigger = new ExecuteConditionSignalTrigger();
                        // Protection signals get state Other and every other signal
                        // ValueNotChanged; each signal gets its own trigger holding one entry.
                        if (fxSignalFound)
                        {
                            fxSignalTrigger.SignalStatesAndInstances.Add(ExecuteConditionSignalState.Other, fxSignalInstance);
                        }
                        else
                        {
                            fxSignalTrigger.SignalStatesAndInstances.Add(ExecuteConditionSignalState.ValueNotChanged, fxSignalInstance);
                        }

                        fxEventControlledTiming.SendCondition.SignalTriggers.Add(fxSignalTrigger);
                    }
                }
            }
        }

        /// <summary>
        /// True for bit positions below 16 when NmNidPosition is 8, the layout setNmUserData
        /// chooses for PDUs with an SNI signal; signals there are not mapped as user data. With any
        /// other NID position no signal is excluded.
        /// </summary>
        private bool isNmSignal(Model.INmPdu arNmPdu, long bitPosition)
        {
            return bitPosition < 16 && arNmPdu.NmNidPosition != null && arNmPdu.NmNidPosition.Value == 8;
        }

        /// <summary>
        /// Gives a shift of 16 when NmNidPosition is 8 and 0 otherwise; for example, a signal at
        /// bit 24 in the NM PDU is placed at bit 8 of the user-data PDU.
        /// </summary>
        private long getNmOffset(Model.INmPdu arNmPdu, long bitPosition)
        {
            return (arNmPdu.NmNidPosition != null && arNmPdu.NmNidPosition.Value == 8) ? 16 : 0;
        }

        /// <summary>
        /// NMF_Sync PDUs are left without NM user-data settings. Otherwise the CBV and NID
        /// positions and the user-data length depend on containsSniSignal, and signal mappings are
        /// then built for the AR31 flag, the AR32 flag, or both, if set.
        /// </summary>
        protected override void setNmUserData(IPdu fxPdu, Model.INmPdu arNmPdu, Model.SystemManager arSystemManager)
        {
            if (fxPdu.ShortName.StartsWith("NMF_Sync"))
                return;

            // With an SNI signal the CBV goes to 0 and the NID to 8; without one both positions
            // are set to 0xFF and the full byte length is user data.
            if (containsSniSignal(fxPdu))
            {
                arNmPdu.NmCbvPosition = 0;
                arNmPdu.NmNidPosition = 8;
                // ByteLength.Value is read without a check, so the PDU must have a byte length. An
                // 8-byte PDU with an SNI signal gets 6 bytes of user data; a 2-byte one gets 0 and
                // returns here with only the positions set.
                arNmPdu.NmUserDataLength = fxPdu.ByteLength.Value - 2;
                if (arNmPdu.NmUserDataLength.Value <= 0)
                    return;
            }
            else
            {
                arNmPdu.NmCbvPosition = 0xFF;
                arNmPdu.NmNidPosition = 0xFF;
                arNmPdu.NmUserDataLength = fxPdu.ByteLength.Value;
            }

            // A replicated _Ch_B copy keeps the positions and length set above but gets no signal
            // mappings, so mappings are built once per A/B pair; Ch_B with a leading underscore is
            // the suffix createDuplicatePdu appends.
            if (fxPdu.Replicated == true && fxPdu.ShortName.EndsWith("_Ch_B"))
                return;

            // When AR31 is set, user data goes into a separate signal IPdu named after the PDU
            // plus _NMUD, with eight times the user-data byte count as its length argument (48 for
            // 6 bytes), and signal positions are shifted down by getNmOffset.
            if (arSystemManager.AR31)
            {
                string comSignalIPduShortName = fxPdu.ShortName + "_NMUD";
                // A null from CreateSignalIPdu ends the method, and so does a null from
                // CreateNmUserData below.
                Model.ISignalIPdu arSignalIPdu = arSystemManager.CreateSignalIPdu(PACKAGE_PDU, comSignalIPduShortName, "", "", 8 * arNmPdu.NmUserDataLength.Value, false);
                if (arSignalIPdu == null)
                    return;

                Model.INmUserData arNmUserData = arNmPdu.CreateNmUserData("", arSignalIPdu, false);
                if (arNmUserData == null)
                    return;

                // ISignals created here receive two underscores plus the user-data IPdu's short
                // name as their third argument, while the AR32 branch uses the NM PDU's short name
                // instead.
                string comApplicationDataShortName = "__" + arSignalIPdu.ShortName;
                foreach (ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
                {
                    // Hidden instances and instances lacking a bit position or byte order are not
                    // mapped; instances in the first 16 bits under the NID-at-8 layout are skipped
                    // as NM header.
                    if (!fxSignalInstance.Hidden &&
                        fxSignalInstance.BitPosition != null &&
                        fxSignalInstance.IsHighLowByteOrder != null)
                    {
                        long bitPosition = fxSignalInstance.BitPosition.Value;
                        if (isNmSignal(arNmPdu, bitPosition))
                            continue;

                        bitPosition -= getNmOffset(arNmPdu, bitPosition);

                        // The update bit is shifted by the same offset as the signal, e.g. 30
                        // becomes 14 when the offset is 16.
                        long? updateBitPosition = fxSignalInstance.SignalUpdateBitPosition;
                        if (updateBitPosition != null)
                        {
                            updateBitPosition = updateBitPosition.Value - getNmOffset(arNmPdu, updateBitPosition.Value);
                        }

                        IFibexSignal fxSignal = fxSignalInstance.Signal;
                        if (fxSignal != null)
                        {
                            // The system signal is looked up by the FIBEX signal's UniqueName; a
                            // signal with no match stays unmapped.
                            Model.ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(fxSignal.UniqueName);
                            if (arSystemSignal != null)
                            {
                                Model.IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, fxSignal.ShortName, comApplicationDataShortName, "", arSystemSignal);
                                if (arISignal != null)
                                {
                                    // The mapping uses the signal's short name and the shifted
                                    // positions; byte order comes from getByteOrder on the
                                    // instance's high-low flag.
                                    arSignalIPdu.CreateISignalToIPduMapping(fxSignal.ShortName, "", getByteOrder(fxSignalInstance.IsHighLowByteOrder), arISignal, bitPosition, updateBitPosition);
                                }
                            }
                        }
                    }
                }
            }

            // When AR32 is set, signals are mapped straight into the NM PDU at their original bit
            // and update-bit positions, with only the NM header range skipped.
            if (arSystemManager.AR32)
            {
                string comApplicationDataShortName = "__" + arNmPdu.ShortName;
                foreach (ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
                {
                    if (!fxSignalInstance.Hidden &&
                        fxSignalInstance.BitPosition != null &&
                        fxSignalInstance.IsHighLowByteOrder != null)
                    {
                        long bitPosition = fxSignalInstance.BitPosition.Value;
                        if (isNmSignal(arNmPdu, bitPosition))
                            continue;

                        IFibexSignal fxSignal = fxSignalInstance.Signal;
                        if (fxSignal != null)
                        {
                            Model.ISystemSignal arSystemSignal = arSystemManager.GetSystemSignal(fxSignal.UniqueName);
                            if (arSystemSignal != null)
                            {
                                Model.IISignal arISignal = arSystemManager.CreateISignal(PACKAGE_ISIGNAL, fxSignal.ShortName, comApplicationDataShortName, "", arSystemSignal);
                                if (arISignal != null)
                                {
                                    arNmPdu.CreateISignalToIPduMapping(fxSignal.ShortName, "", getByteOrder(fxSignalInstance.IsHighLowByteOrder), arISignal, bitPosition, fxSignalInstance.SignalUpdateBitPosition);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Examines the first visible instance at bit 8 with low-high order or bit 15 with high-low
        /// order and reports whether its signal's name ends in _SNI. The search stops at that
        /// instance either way, so a second instance at the same position is never checked, and one
        /// with no signal yields false.
        /// </summary>
        private bool containsSniSignal(IPdu fxPdu)
        {
            foreach (ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
            {
                if (!fxSignalInstance.Hidden)
                {
                    if (fxSignalInstance.BitPosition != null &&
                        fxSignalInstance.IsHighLowByteOrder != null &&
                        ((fxSignalInstance.IsHighLowByteOrder.Value == false && fxSignalInstance.BitPosition.Value == 8) ||
                         (fxSignalInstance.IsHighLowByteOrder.Value == true && fxSignalInstance.BitPosition.Value == 15) ))
                    {
                        IFibexSignal fxSignal = fxSignalInstance.Signal;
                        if (fxSignal != null)
                        {
                            return fxSignal.ShortName.EndsWith("_SNI");
                        }
                        break;
                    }
                }
            }
            return false;
        }
        #endregion


    }
}
