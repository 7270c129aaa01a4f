/*
 * Adapts the FIBEX converter to the Ixvivan OEM by reworking the loaded FIBEX model in place and
 * by supplying the diagnostic IPdu hooks. SetManufacturerData unhides selected signal groups,
 * marks TPL frames as physical request, physical response or functional request from their slot
 * IDs, gives diagnostic TPL frames their tester addresses, and copies ECU diagnostic addresses.
 * ReplicateServiceNmTplFrames gives each FlexRay triggering with a frame instance ID its own copy
 * of a Service, Nm or TPL frame, using createDuplicateFrame, and then refreshes the ECU ports that
 * reach those copies. Replication skips frames by their FuncReq flag and copies the
 * request/response flags and tester addresses, and createDcmIPdus reads them as well. Because
 * SetManufacturerData is what sets them, the copies and PDUs carry them only if it runs first.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Model;
using IFrame = GenTool_CsAsrSystemDesc.FibexModel.IFrame;
using INPdu = GenTool_CsAsrSystemDesc.Model.INPdu;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model.IDcmIPdu;
using IFrameTriggering = GenTool_CsAsrSystemDesc.FibexModel.IFrameTriggering;
using IAbsolutelyScheduledTiming = GenTool_CsAsrSystemDesc.FibexModel.IAbsolutelyScheduledTiming;

#endregion

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    /// <summary>
    /// Overrides the base converter's DCM IPdu hooks and repeat count; the two public methods are
    /// extra passes over the FIBEX model.
    /// </summary>
    class FibexConverter4IXVIVAN : FibexConverter
    {
        #region Construction and Destruction

        /// <summary>
        /// Fixes the OEM passed to the base converter to Ixvivan.
        /// </summary>
        public FibexConverter4IXVIVAN()
            : base(Model.Oem.Ixvivan)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs several independent passes over the FIBEX model, changing frames, signal groups and
        /// ECUs in place; xtSystemManager is read only for its SafetyPdus count.
        /// </summary>
        public void SetManufacturerData(FibexModel.SystemManager fxSystemManager, DbExtension.ISystemManager xtSystemManager)
        {
            // Only when the extension model lists no safety PDUs are CRC signals considered here;
            // with any safety PDU present this first pass is skipped entirely.
            if (xtSystemManager.SafetyPdus.Count == 0)
            {
                // workaround for IXVIVAN I Cluster (do not optimize out. Solution: a. get CRC length from db, b. ignore always-0 function counters)
                foreach (IFrame fxFrame in fxSystemManager.Frames)
                {
                    foreach (ISignalInstance signalInstance in fxFrame.SignalInstances)
                    {
                        // Signal instances may have no signal attached; those are skipped rather
                        // than dereferenced.
                        ISignal fxSignal = signalInstance.Signal;
                        if (fxSignal == null)
                        {
                            continue;
                        }
                        if (fxSignal.ShortName.StartsWith("CRC_"))
                        {
                            // Count <= 1 together with Count != 0 means exactly one ordered
                            // signal, so a signal that sits in several groups is left alone and
                            // one in no group has nothing to unhide.
                            if (signalInstance.Signal.OrderedSignals.Count <= 1 && signalInstance.Signal.OrderedSignals.Count != 0)
                            {
                                IOrderedSignal fxOrderedSignal = signalInstance.Signal.OrderedSignals[0];
                                ISignalGroup fxSignalGroup = fxOrderedSignal.Parent;
                                // The passes here only ever set Hidden to false, so reaching the
                                // same group from several signals or passes changes nothing
                                // further.
                                fxSignalGroup.Hidden = false;
                            }
                        }
                    }
                }

            }
            foreach (IFrame fxFrame in fxSystemManager.Frames)
            {
                // The same two-sided test as above, here applied to multiplexers: only frames with
                // exactly one multiplexer are examined.
                if (fxFrame.Multiplexers.Count <= 1 && fxFrame.Multiplexers.Count != 0)
                {
                    foreach (ISignalInstance signalInstance in fxFrame.SignalInstances)
                    {
                        // Instances outside any subframe belong to the static part of the frame
                        // and are not touched by this pass.
                        if (signalInstance.SubFrame == null)
                        {
                            continue;
                        }
                        // Only subframes whose switch code is 30, 31, 32 or 34 qualify; any other
                        // switch code skips the instance.
                        if (!(signalInstance.SubFrame.SwitchCode == 30 || signalInstance.SubFrame.SwitchCode == 31 || signalInstance.SubFrame.SwitchCode == 32 || signalInstance.SubFrame.SwitchCode == 34))
                        {
                            continue;
                        }
                        // Unlike the CRC pass, the null signal check is folded into this condition
                        // together with the exactly-one-group test.
                        if (signalInstance.Signal != null && signalInstance.Signal.OrderedSignals.Count <= 1 && signalInstance.Signal.OrderedSignals.Count != 0)
                        {
                            IOrderedSignal fxOrderedSignal = signalInstance.Signal.OrderedSignals[0];
                            ISignalGroup fxSignalGroup = fxOrderedSignal.Parent;
                            fxSignalGroup.Hidden = false;
                        }
                    }
                }
            }

            foreach (IFrame fxFrame in fxSystemManager.Frames)
            {
                // The match is an exact, case-sensitive comparison on the short name; every other
                // frame is skipped.
                if (fxFrame.ShortName != "FAHRGESTELLNUMMER")
                {
                    continue;
                }
                foreach (ISignalInstance signalInstance in fxFrame.SignalInstances)
                {
                    // In this frame every signal that belongs to exactly one group has that group
                    // unhidden, with no name or switch-code filter.
                    if (signalInstance.Signal != null && signalInstance.Signal.OrderedSignals.Count <= 1 && signalInstance.Signal.OrderedSignals.Count != 0)
                    {
                        IOrderedSignal fxOrderedSignal = signalInstance.Signal.OrderedSignals[0];
                        ISignalGroup fxSignalGroup = fxOrderedSignal.Parent;
                        fxSignalGroup.Hidden = false;
                    }
                }
            }

            // mark TPL frames as physical request, physical response or functional request by slot ID
            foreach (IChannel fxChannel in fxSystemManager.Channels)
            {
                foreach (IFrameTriggering fxFrameTriggering in fxChannel.FrameTriggerings)
                {
                    // A triggering that points at a subframe is resolved to its parent frame, so
                    // multiplexed triggerings classify the whole frame.
                    IFrame fxFrame = fxFrameTriggering.SubFrame == null ? fxFrameTriggering.Frame : fxFrameTriggering.SubFrame.Parent;
                    if (fxFrame == null || fxFrame.FrameType == null || fxFrame.FrameType != FrameType.Tpl)
                    {
                        continue;
                    }
                    // Each timing is checked against three slot ranges: 138 to 172 sets PhysReq
                    // with length 254, 174 to 208 sets PhysRsp with length 32, and 209 to 213 sets
                    // FuncReq with length 32. For example, slot 150 gives PhysReq true and length
                    // 254, while slot 173 matches no range. A frame with timings in two ranges
                    // gets both flags, and the last matching timing decides MaxFrameLength.
                    foreach (IAbsolutelyScheduledTiming fxAbsolutelyScheduledTiming in fxFrameTriggering.AbsolutelyScheduledTimings)
                    {
                        // Timings without a slot ID cannot be classified and are skipped.
                        if (fxAbsolutelyScheduledTiming.SlotID == null)
                        {
                            continue;
                        }
                        if (fxAbsolutelyScheduledTiming.SlotID >= 138 && fxAbsolutelyScheduledTiming.SlotID <= 172)
                        {
                            fxFrame.PhysReq = true;
                            fxFrame.MaxFrameLength = 254;
                        }
                        if (fxAbsolutelyScheduledTiming.SlotID >= 174 && fxAbsolutelyScheduledTiming.SlotID <= 208)
                        {
                            fxFrame.PhysRsp = true;
                            fxFrame.MaxFrameLength = 32;
                        }
                        if (fxAbsolutelyScheduledTiming.SlotID >= 209 && fxAbsolutelyScheduledTiming.SlotID <= 213)
                        {
                            fxFrame.FuncReq = true;
                            fxFrame.MaxFrameLength = 32;
                        }
                    }
                }
            }

            foreach (IFrame fxFrame in fxSystemManager.Frames)
            {
                if (fxFrame.FrameType == null)
                {
                    continue;
                }

                // Diagnostic TPL frames get the 14 tester addresses 240 to 253 inclusive;
                // createDcmIPdus later builds one PDU per address.
                if (fxFrame.FrameType == FrameType.Tpl && fxFrame.Diagnostic)
                {
                    for (long i = 240; i <= 253; i++)
                    {
                        fxFrame.TesterAddresses.Add(i);
                    }
                }
            }

            // copy diagnostic addresses from ECU
            foreach (IECU fxECU in fxSystemManager.ECUs)
            {
                // The last entry of each addressing type in enumeration order wins; entries of any
                // other AddressingType are ignored.
                foreach (KeyValuePair<long, AddressingType> pair in fxECU.DiagnosticAddresses)
                {
                    if (pair.Value == AddressingType.Physical)
                    {
                        fxECU.PhysicalAddress = pair.Key;
                    }
                    if (pair.Value == AddressingType.Functional)
                    {
                        fxECU.FunctionalAddress = pair.Key;
                    }
                }
            }
        }

        /// <summary>
        /// For FlexRay triggerings of Service, Nm or TPL frames that are not functional requests,
        /// this points the triggering at a per-instance copy whose ID is the source ID followed by
        /// the triggering's FrameInstID. For example, ID FR_10 with instance B gives FR_10B. It
        /// then refreshes the ECU ports that reference copied frames.
        /// </summary>
        public void ReplicateServiceNmTplFrames(FibexModel.SystemManager fxSystemManager)
        {
            foreach (IChannel fxChannel in fxSystemManager.Channels)
            {
                if (!fxChannel.FlexRay)
                {
                    continue;
                }
                foreach (IFrameTriggering fxFrameTriggering in fxChannel.FrameTriggerings)
                {
                    IFrame fxFrame = fxFrameTriggering.SubFrame == null ? fxFrameTriggering.Frame : fxFrameTriggering.SubFrame.Parent;

					if (fxFrame == null || fxFrame.FrameType == null)
					{
						continue;
					}

					// Frames of other types keep being shared by all their triggerings.
					if (!(fxFrame.FrameType == FrameType.Service || fxFrame.FrameType == FrameType.Nm || fxFrame.FrameType == FrameType.Tpl))
					{
						continue;
					}

					// Functional request frames are never replicated, so all their triggerings
					// keep the original frame.
					if (fxFrame.FuncReq)
					{
						continue;
					}

					if (fxFrameTriggering.SubFrame == null)
					{
						// The frame under the composite ID is fetched and its Replicated flag
						// decides whether it still has to be filled. A second triggering with the
						// same FrameInstID therefore reuses the copy that is already filled.
						IFrame fxOtherFrame = fxSystemManager.GetFrame(fxFrame.ID + fxFrameTriggering.FrameInstID);
						if (!fxOtherFrame.Replicated)
						{
							// createDuplicateFrame returns null for an empty FrameInstID; the null
							// check below then leaves the triggering on the original frame.
							fxOtherFrame = createDuplicateFrame(fxSystemManager, fxFrame, fxFrameTriggering.FrameInstID);
						}
						if (fxOtherFrame != null)
						{
							fxFrameTriggering.Frame = fxOtherFrame;
						}
					}
					else
					{
						// A subframe triggering needs the whole parent frame copied before the
						// matching subframe of the copy can be selected.
						IFrame fxOtherFrame = fxSystemManager.GetFrame(fxFrame.ID + fxFrameTriggering.FrameInstID);
						if (!fxOtherFrame.Replicated)
						{
							fxOtherFrame = createDuplicateFrame(fxSystemManager, fxFrame, fxFrameTriggering.FrameInstID);
							// Without a copy there is no subframe to switch to, so the triggering
							// keeps its original subframe.
							if (fxOtherFrame == null)
							{
								continue;
							}
						}
						// The copy's subframe carries the same instance suffix on its ID, matching
						// the IDs that createDuplicateFrame gives subframes.
						ISubFrame fxOtherSubFrame = fxOtherFrame.GetSubFrame(fxFrameTriggering.SubFrame.ID + fxFrameTriggering.FrameInstID);
						fxFrameTriggering.SubFrame = fxOtherSubFrame;
					}
                }
            }

			// update IECUPort list of SignalInstances for replicated TPL, Service and Nm frames
            foreach (IECU fxECU in fxSystemManager.ECUs)
            {
                // This has to follow the repointing loop above: ports are refreshed only once
                // their triggerings already resolve to replicated frames. Both output and input
                // ports get the same treatment.
                foreach (IConnector fxConnector in fxECU.Connectors)
                {
                    foreach (IECUPort fxECUPort in fxConnector.OutputPorts)
                    {
                        IFrameTriggering fxFrameTriggering = fxECUPort.FrameTriggering;
                        if (fxFrameTriggering != null)
                        {
                            // Resolving through SubFrame.Parent reaches the copied frame, because
                            // createDuplicateFrame sets each copied subframe's Parent to the copy.
                            IFrame fxFrame = fxFrameTriggering.SubFrame == null ? fxFrameTriggering.Frame : fxFrameTriggering.SubFrame.Parent;
                            if (fxFrame != null && fxFrame.Replicated)
                            {
                                fxECUPort.UpdateSignalInstances();
                            }
                        }
                    }

                    foreach (IECUPort fxECUPort in fxConnector.InputPorts)
                    {
                        IFrameTriggering fxFrameTriggering = fxECUPort.FrameTriggering;
                        if (fxFrameTriggering != null)
                        {
                            IFrame fxFrame = fxFrameTriggering.SubFrame == null ? fxFrameTriggering.Frame : fxFrameTriggering.SubFrame.Parent;
                            if (fxFrame != null && fxFrame.Replicated)
                            {
                                fxECUPort.UpdateSignalInstances();
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Non-Public Methods

        /// <summary>
        /// Fills the frame stored under the source ID plus frameInstID with the source frame's
        /// header data, signal instances and a single multiplexer. It returns null for an empty
        /// instance ID or for a target that is already replicated.
        /// </summary>
        private IFrame createDuplicateFrame(FibexModel.SystemManager fxSystemManager, IFrame fxSourceFrame, string frameInstID)
        {
            if (frameInstID == "")
            {
                return null;
            }
            IFrame fxTargetFrame = fxSystemManager.GetFrame(fxSourceFrame.ID + frameInstID);
            // A second call for the same target returns null instead of filling it again.
            if (fxTargetFrame.Replicated)
            {
                return null;
            }


            // replicate frame with proper FrameType, MaxFrameLength, and TesterAddresses
            fxTargetFrame.ShortName = fxSourceFrame.ShortName + "_" + frameInstID;
            // The short name set just above takes an underscore plus the instance ID, so DiagReq
            // with instance B becomes DiagReq_B, whereas IDs take the bare suffix.
            copyLongNameAndDesc(fxSourceFrame, fxTargetFrame);
            fxTargetFrame.ByteLength = fxSourceFrame.ByteLength;
            fxTargetFrame.FrameType = fxSourceFrame.FrameType;
            fxTargetFrame.FuncReq = fxSourceFrame.FuncReq;
            fxTargetFrame.PhysReq = fxSourceFrame.PhysReq;
            fxTargetFrame.PhysRsp = fxSourceFrame.PhysRsp;
            fxTargetFrame.MaxFrameLength = fxSourceFrame.MaxFrameLength;
            // Replicated is the marker that ReplicateServiceNmTplFrames, the port refresh loop and
            // this method's own guard all test.
            fxTargetFrame.Replicated = true;
            foreach (long testerAddress in fxSourceFrame.TesterAddresses)
            {
                fxTargetFrame.TesterAddresses.Add(testerAddress);
            }

            // replicate signal instances and signals
            foreach (ISignalInstance fxSourceSignalInstance in fxSourceFrame.SignalInstances)
            {
                // Instances without a signal, or whose signal could not be duplicated, are left
                // out of the copy.
                if (fxSourceSignalInstance.Signal == null)
                {
                    continue;
                }
                ISignal fxTargetSignal = createDuplicateSignal(fxSystemManager, fxSourceSignalInstance.Signal, frameInstID);
                if (fxTargetSignal == null)
                {
                    continue;
                }
                // Target instance IDs use the same bare suffix as the frame, so ID SI1 with
                // instance B becomes SI1B.
                ISignalInstance fxTargetSignalInstance = fxTargetFrame.GetSignalInstance(fxSourceSignalInstance.ID + frameInstID);
                fxTargetSignalInstance.BitPosition = fxSourceSignalInstance.BitPosition;
                fxTargetSignalInstance.IsHighLowByteOrder = fxSourceSignalInstance.IsHighLowByteOrder;
                fxTargetSignalInstance.Signal = fxTargetSignal;
                fxTargetSignalInstance.SignalUpdateBitPosition = fxSourceSignalInstance.SignalUpdateBitPosition;
                fxTargetSignalInstance.SignalGroupUpdateBitPosition = fxSourceSignalInstance.SignalGroupUpdateBitPosition;
                fxTargetSignalInstance.IsProxySignal = fxSourceSignalInstance.IsProxySignal;
                if (fxSourceSignalInstance.SubFrame != null)
                {
                    fxTargetSignalInstance.SubFrame = fxTargetFrame.GetSubFrame(fxSourceSignalInstance.SubFrame.ID + frameInstID);
                }
                // A signal that belongs to exactly one group also gets that group duplicated under
                // the group ID plus the suffix. The Replicated check makes several instances that
                // share one group produce a single copy.
                if (fxSourceSignalInstance.Signal.OrderedSignals.Count <= 1 && fxSourceSignalInstance.Signal.OrderedSignals.Count != 0)
                {
                    IOrderedSignal fxSourceOrderedSignal = fxSourceSignalInstance.Signal.OrderedSignals[0];
                    ISignalGroup fxSourceSignalGroup = fxSourceOrderedSignal.Parent;
                    ISignalGroup fxTargetSignalGroup = fxSystemManager.GetSignalGroup(fxSourceSignalGroup.ID + frameInstID);
                    if (!fxTargetSignalGroup.Replicated)
                    {
                        fxTargetSignalGroup = createDuplicateSignalGroup(fxSystemManager, fxSourceSignalGroup, frameInstID);
                    }
                }

            }

            // For frames with more than one multiplexer only the header and signal instances are
            // copied; no multiplexer is built.
            if (fxSourceFrame.Multiplexers.Count > 1)
            {
                return fxTargetFrame;
            }

            if (fxSourceFrame.Multiplexers.Count != 0)
            {
                IMultiplexer fxSourceMultiplexer = fxSourceFrame.Multiplexers[0];
                // Exactly one multiplexer remains at this point, and a fresh one is created on the
                // copy to receive its switch and data.
                IMultiplexer fxTargetMultiplexer = fxTargetFrame.CreateMultiplexer();

                // replicate switch
                if (fxSourceMultiplexer.Switch != null)
                {
                    IMultiplexerSwitch fxSourceMultiplexerSwitch = fxSourceMultiplexer.Switch;
                    IMultiplexerSwitch fxTargetMultiplexerSwitch = fxTargetMultiplexer.GetSwitch(fxSourceMultiplexerSwitch.ID + frameInstID);
                    fxTargetMultiplexerSwitch.ShortName = fxSourceMultiplexerSwitch.ShortName + "_" + frameInstID;
                    copyLongNameAndDesc(fxSourceMultiplexerSwitch, fxTargetMultiplexerSwitch);
                    fxTargetMultiplexerSwitch.BitPosition = fxSourceMultiplexerSwitch.BitPosition;
                    fxTargetMultiplexerSwitch.IsHighLowByteOrder = fxSourceMultiplexerSwitch.IsHighLowByteOrder;
                    fxTargetMultiplexerSwitch.BitLength = fxSourceMultiplexerSwitch.BitLength;
                }

                // replicate data
                if (fxSourceMultiplexer.Data != null)
                {
                    IMultiplexerData fxSourceMultiplexerData = fxSourceMultiplexer.Data;
                    IMultiplexerData fxTargetMultiplexerData = fxTargetMultiplexer.GetData(fxSourceMultiplexerData.ID + frameInstID);
                    fxTargetMultiplexerData.ShortName = fxSourceMultiplexerData.ShortName + "_" + frameInstID;
                    copyLongNameAndDesc(fxSourceMultiplexerData, fxTargetMultiplexerData);
                    fxTargetMultiplexerData.BitPosition = fxSourceMultiplexerData.BitPosition;
                    fxTargetMultiplexerData.IsHighLowByteOrder = fxSourceMultiplexerData.IsHighLowByteOrder;
                    fxTargetMultiplexerData.BitLength = fxSourceMultiplexerData.BitLength;

                    // replicate subframes
                    foreach (ISubFrame fxSourceSubFrame in fxSourceMultiplexerData.SubFrames)
                    {
                        ISubFrame fxTargetSubFrame = fxTargetMultiplexerData.GetSubFrame(fxSourceSubFrame.ID + frameInstID);
                        fxTargetSubFrame.ShortName = fxSourceSubFrame.ShortName + "_" + frameInstID;
                        copyLongNameAndDesc(fxSourceSubFrame, fxTargetSubFrame);
                        // The copied subframe's Parent points at the copy, which lets triggerings
                        // that select this subframe resolve to the replicated frame.
                        fxTargetSubFrame.Parent = fxTargetFrame;
                        fxTargetSubFrame.SwitchCode = fxSourceSubFrame.SwitchCode;
                    }
                }
            }
            return fxTargetFrame;
        }


        /// <summary>
        /// Creates DCM IPdus for a frame flagged FuncReq, PhysReq or PhysRsp, tested in that order,
        /// so a frame with several flags is handled only as the first one. One PDU is built per
        /// tester address, named dpBaseName plus _Tx or _Rx plus the address in two-digit uppercase
        /// hex; tester 240 gives F0 and tester 253 gives FD. A frame with none of the flags, or
        /// with no tester addresses, creates nothing.
        /// </summary>
        protected override void createDcmIPdus(IFrame fxFrame, String dpBaseName, INPdu arNPdu, Model.SystemManager arSystemManager)
        {
            if (fxFrame.FuncReq)
            {
                // Functional requests use only the first target ECU, and need both its functional
                // and its response address; if any is missing nothing is created.
                if (fxFrame.TargetECUs.Count == 0)
                {
                    return;
                }
                long? functionalAddress = fxFrame.TargetECUs[0].FunctionalAddress;
                if (functionalAddress == null)
                {
                    return;
                }
                long? responseAddress = fxFrame.TargetECUs[0].ResponseAddress;
                if (responseAddress == null)
                {
                    return;
                }

                // The length passed to CreateDcmIPdu is 64 for functional requests, against 524280
                // for both physical cases.
                long fnLength = 64;

                foreach (long testerAddress in fxFrame.TesterAddresses)
                {
                    String pdu = dpBaseName + "_Tx" + testerAddress.ToString("X2");
                    // A PDU that already exists under this name is left unchanged, so calling this
                    // again adds no duplicates.
                    IDcmIPdu arIPdu = arSystemManager.GetDcmIPdu(pdu, "");
                    if (arIPdu == null)
                    {
                        arIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, pdu, "", "", fnLength, DiagnosticDirection.Request, TpCommunicationType.Functional);
                        // CreateDcmIPdu may return null, in which case that tester address is
                        // simply skipped.
                        if (arIPdu != null)
                        {
                            // Multicast is on, the tester is the source and the ECU's functional
                            // address the target; the casts follow the null checks above.
                            arIPdu.MulticastAddressing = true;
                            arIPdu.SourceTpAddress = testerAddress;
                            arIPdu.TargetTpAddress = (long)fxFrame.TargetECUs[0].FunctionalAddress;
                            arIPdu.TransmitPdu = arNPdu;
                            arIPdu.ReceiveTpAddresses.Add((long)fxFrame.TargetECUs[0].ResponseAddress);
                        }
                    }
                }
            }
            else if (fxFrame.PhysReq)
            {
                if (fxFrame.TargetECUs.Count == 0)
                {
                    return;
                }
                // Physical requests need exactly one target ECU; zero or several create nothing.
                if (fxFrame.TargetECUs.Count > 1)
                {
                    return;
                }
                long? physicalAddress = fxFrame.TargetECUs[0].PhysicalAddress;
                if (physicalAddress == null)
                {
                    return;
                }
                long? responseAddress = fxFrame.TargetECUs[0].ResponseAddress;
                if (responseAddress == null)
                {
                    return;
                }

                long fnLength = 524280;

                foreach (long testerAddress in fxFrame.TesterAddresses)
                {
                    String pdu = dpBaseName + "_Tx" + testerAddress.ToString("X2");
                    IDcmIPdu arIPdu = arSystemManager.GetDcmIPdu(pdu, "");
                    if (arIPdu == null)
                    {
                        arIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, pdu, "", "", fnLength, DiagnosticDirection.Request, TpCommunicationType.Physical);
                        if (arIPdu != null)
                        {
                            // Same layout as the functional case, but unicast and targeting the
                            // ECU's physical address.
                            arIPdu.MulticastAddressing = false;
                            arIPdu.SourceTpAddress = testerAddress;
                            arIPdu.TargetTpAddress = (long)fxFrame.TargetECUs[0].PhysicalAddress;
                            arIPdu.TransmitPdu = arNPdu;
                            arIPdu.ReceiveTpAddresses.Add((long)fxFrame.TargetECUs[0].ResponseAddress);
                        }
                    }
                }
            }
            else if (fxFrame.PhysRsp)
            {
                // Physical responses need exactly one source ECU with a physical address; no
                // response address is required here.
                if (fxFrame.SourceECUs.Count == 0)
                {
                    return;
                }
                if (fxFrame.SourceECUs.Count > 1)
                {
                    return;
                }
                long? physicalAddress = fxFrame.SourceECUs[0].PhysicalAddress;
                if (physicalAddress == null)
                {
                    return;
                }

                long fnLength = 524280;

                foreach (long testerAddress in fxFrame.TesterAddresses)
                {
                    String pdu = dpBaseName + "_Rx" + testerAddress.ToString("X2");
                    IDcmIPdu arIPdu = arSystemManager.GetDcmIPdu(pdu, "");
                    if (arIPdu == null)
                    {
                        arIPdu = arSystemManager.CreateDcmIPdu(PACKAGE_PDU, pdu, "", "", fnLength, DiagnosticDirection.Response, TpCommunicationType.Physical);
                        if (arIPdu != null)
                        {
                            arIPdu.MulticastAddressing = false;
                            // Directions are reversed: the ECU's physical address is the source
                            // and the tester the target.
                            arIPdu.SourceTpAddress = (long)fxFrame.SourceECUs[0].PhysicalAddress;
                            arIPdu.TargetTpAddress = testerAddress;
                            arIPdu.TransmitPdu = arNPdu;

                            // Every target ECU that has a response address adds it to the receive
                            // list; ECUs without one are skipped.
                            foreach (IECU fxECU in fxFrame.TargetECUs)
                            {
                                if (fxECU.ResponseAddress != null)
                                {
                                    arIPdu.ReceiveTpAddresses.Add((long)fxECU.ResponseAddress);
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Collects every DCM IPdu whose TransmitPdu is this NPdu, compared by reference, and
        /// returns an empty list when there is none.
        /// </summary>
        protected override List<IDcmIPdu> getDcmIPdus(INPdu arNPdu, Model.SystemManager arSystemManager)
        {
            List<IDcmIPdu> arIPdus = new List<IDcmIPdu>();
            foreach (IDcmIPdu arModIPdu in arSystemManager.DcmIPdus)
            {
                if (arModIPdu.TransmitPdu == arNPdu)
                {
                    arIPdus.Add(arModIPdu);
                }
            }
            return arIPdus;
        }

        /// <summary>
        /// Narrows the same reference match to PDUs whose receive list holds this ECU's response
        /// address. For example, response address 5 matches a PDU with ReceiveTpAddresses
        /// containing 5, and an ECU without a response address gets an empty list.
        /// </summary>
        protected override List<IDcmIPdu> getRxDcmIPdus(IECU fxECU, INPdu arNPdu, Model.SystemManager arSystemManager)
        {
            List<IDcmIPdu> arIPdus = new List<IDcmIPdu>();
            if (fxECU.ResponseAddress == null)
            {
                return arIPdus;
            }
            foreach (IDcmIPdu arModIPdu in arSystemManager.DcmIPdus)
            {
                if (arModIPdu.TransmitPdu == arNPdu)
                {
                    if (arModIPdu.ReceiveTpAddresses.Contains((long)fxECU.ResponseAddress))
                    {
                        arIPdus.Add(arModIPdu);
                    }
                }
            }
            return arIPdus;
        }


        /// <summary>
        /// The repetition count is passed through unchanged.
        /// </summary>
        protected override long getNumberOfRepeats(long finalRepetitions)
        {
            return finalRepetitions;
        }

        #endregion
    }
}
