/*
 * Helpers that FibexConverter uses to carry data from FibexModel objects into Model objects, or
 * from one FibexModel object to another, during conversion. getMultiplexorSignal and getIPduGroup
 * look an object up in a system manager and build it only when it is missing, so repeated calls
 * with the same inputs give back the same object. createMissingEcuPortSignalInstanceRefs walks
 * every ECU port and adds the signal instances of arrayed signal groups that the port does not yet
 * hold. The copy*Timings methods merge the timings of one frame triggering into the fixed slots of
 * a single I-PDU timing or FlexRay frame triggering. copyLongNameAndDesc, copyDesc and
 * copyLanguageTexts merge language-keyed texts under two-letter upper-case keys, and the remaining
 * copy methods duplicate time ranges and active or execute conditions.
 */
using System;
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Model;
using CommunicationDirection = GenTool_CsAsrSystemDesc.Model.CommunicationDirection;
using IEcuInstance = GenTool_CsAsrSystemDesc.Model.IEcuInstance;
using IMultiplexedIPdu = GenTool_CsAsrSystemDesc.Model.IMultiplexedIPdu;
using ISignalIPdu = GenTool_CsAsrSystemDesc.Model.ISignalIPdu;
using INPdu = GenTool_CsAsrSystemDesc.Model.INPdu;
using IFrame = GenTool_CsAsrSystemDesc.FibexModel.IFrame;
using IDcmIPdu = GenTool_CsAsrSystemDesc.Model.IDcmIPdu;
using IFrameTriggering = GenTool_CsAsrSystemDesc.FibexModel.IFrameTriggering;
using IIPduTiming = GenTool_CsAsrSystemDesc.Model.IIPduTiming;
using IIdentifiable = GenTool_CsAsrSystemDesc.Model.IIdentifiable;
using ICompuScale = GenTool_CsAsrSystemDesc.Model.ICompuScale;
using IPdu = GenTool_CsAsrSystemDesc.FibexModel.IPdu;
using IAbsolutelyScheduledTiming = GenTool_CsAsrSystemDesc.FibexModel.IAbsolutelyScheduledTiming;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    partial class FibexConverter
    {
        #region Protected methods
        /// <summary>
        /// Returns the multiplexor signal for a switch and a default value, and builds it on first
        /// use. The lookup key joins the switch name, the bit length and the default value, each
        /// value as hex: a 4-bit switch named Sw with default 3 gives Signal_Sw_0x04_Mx03. Because
        /// of this, each combination of switch, bit length and default value maps to one signal
        /// object.
        /// </summary>
        protected ISignal getMultiplexorSignal(IMultiplexerSwitch fxMultiplexerSwitch, long defaultValue, FibexModel.SystemManager fxSystemManager)
        {
            long bitLength = fxMultiplexerSwitch.BitLength.Value;
            // X2 pads to at least two hex digits: bit length 4 gives 0x04, 12 gives 0x0C and 300
            // gives 0x12C.
            string shortDefaultValue = "0x" + bitLength.ToString("X2");
            string shortDefaultValue2 = "Mx" + defaultValue.ToString("X2");

            // check if the signal is already existing
            ISignal fxMultiplexorSignal = fxSystemManager.GetSignal("Signal_" + fxMultiplexerSwitch.ShortName + "_" + shortDefaultValue + "_" + shortDefaultValue2);
            // This method itself fills in ShortName, so a non-empty ShortName means an earlier
            // call already set this signal up, and it is returned unchanged.
            if (fxMultiplexorSignal.ShortName != "")
            {
                return fxMultiplexorSignal;
            }

            fxMultiplexorSignal.ShortName = fxMultiplexerSwitch.ShortName;
            fxMultiplexorSignal.UniqueName = fxMultiplexerSwitch.ShortName + "_" + shortDefaultValue + "_" + shortDefaultValue2;
            fxMultiplexorSignal.DefaultValue = defaultValue;
            fxMultiplexorSignal.IsMultiplexorSignal = true;

            // The coding is keyed only by bit length, so every multiplexor signal of the same bit
            // length shares one coding. A named coding was set up by an earlier call and is kept
            // as it is. The signal's own fields are already set when this early return happens.
            fxMultiplexorSignal.Coding = fxSystemManager.GetCoding("Coding_" + shortDefaultValue);
            if (fxMultiplexorSignal.Coding.ShortName != "")
            {
                return fxMultiplexorSignal;
            }

            fxMultiplexorSignal.Coding.ShortName = "DT_" + shortDefaultValue;
            // Picks the smallest unsigned type that holds the bits: 8 gives UInt8, 12 gives
            // UInt16, 20 gives UInt32, and anything above 32 gives UInt64.
            fxMultiplexorSignal.Coding.BaseDataType = bitLength <= 8 ? BaseDataType.UInt8 :
               (bitLength <= 16 ? BaseDataType.UInt16 : (bitLength <= 32 ? BaseDataType.UInt32 : BaseDataType.UInt64));
            fxMultiplexorSignal.Coding.Category = CodingCategory.StandardLengthType;
            fxMultiplexorSignal.Coding.BitLength = bitLength;

            return fxMultiplexorSignal;
        }

        /// <summary>
        /// Visits every input and output port of every connector of every ECU and completes each
        /// port through the per-port overload below.
        /// </summary>
        protected void createMissingEcuPortSignalInstanceRefs(FibexModel.SystemManager fxSystemManager)
        {
            foreach (IECU fxEcu in fxSystemManager.ECUs)
            {
                foreach (IConnector fxConnector in fxEcu.Connectors)
                {
                    foreach (IECUPort fxEcuPort in fxConnector.InputPorts)
                    {
                        this.createMissingEcuPortSignalInstanceRefs(fxEcuPort);
                    }

                    foreach (IECUPort fxEcuPort in fxConnector.OutputPorts)
                    {
                        this.createMissingEcuPortSignalInstanceRefs(fxEcuPort);
                    }
                }
            }
        }

        /// <summary>
        /// Adds to one port those signal instances of its frame that belong to an arrayed signal
        /// group but are not on the port yet. A port with no frame triggering, or whose triggering
        /// resolves to no frame, is left untouched.
        /// </summary>
        private void createMissingEcuPortSignalInstanceRefs(IECUPort fxEcuPort)
        {
            IFrameTriggering fxFrameTriggering = fxEcuPort.FrameTriggering;
            if (fxFrameTriggering == null)
            {
                return;
            }

            // With a sub-frame, the owning frame is the sub-frame's parent. Otherwise the
            // triggering's own frame is used.
            IFrame fxFrame = fxFrameTriggering.SubFrame == null ? fxFrameTriggering.Frame : fxFrameTriggering.SubFrame.Parent;
            if (fxFrame == null)
            {
                return;
            }

            // remember all signal instances which reference a arrayed signal group
            Dictionary<ISignalGroup, List<ISignalInstance>> fxSignalGroupToSignalInstancesDictionary = new Dictionary<ISignalGroup, List<ISignalInstance>>();
            // An instance counts only when its SubFrame equals the triggering's SubFrame. When
            // neither has a sub-frame, both are null and the frame's instances without a sub-frame
            // are taken.
            foreach (ISignalInstance fxSignalInstance in fxFrame.SignalInstances)
            {
                // handle only signlas from the same frame trigger and with signal != null
                if (fxSignalInstance.SubFrame != fxFrameTriggering.SubFrame)
                {
                    continue;
                }

                ISignal fxSignal = fxSignalInstance.Signal;
                if (fxSignal == null)
                {
                    continue;
                }

                // A signal is treated as part of an arrayed group only when it sits in exactly one
                // ordered-signal slot. Signals in no slot or in several slots are skipped.
                if (fxSignal.OrderedSignals.Count == 0 || fxSignal.OrderedSignals.Count > 1)
                {
                    continue;
                }

                // Instances are grouped by the parent of that single slot. The Contains check
                // keeps an instance from being listed twice.
                ISignalGroup fxSignalGroup = fxSignal.OrderedSignals[0].Parent;
                if (!fxSignalGroupToSignalInstancesDictionary.ContainsKey(fxSignalGroup))
                {
                    fxSignalGroupToSignalInstancesDictionary.Add(fxSignalGroup, new List<ISignalInstance>());
                }

                if ((!fxSignalGroupToSignalInstancesDictionary[fxSignalGroup].Contains(fxSignalInstance)))
                {
                    fxSignalGroupToSignalInstancesDictionary[fxSignalGroup].Add(fxSignalInstance);
                }
            }

            // Quit if there is no arrayed signal contained in the frame
            if (fxSignalGroupToSignalInstancesDictionary.Count == 0)
            {
                return;
            }

            // remove signals which are already part of the ECU port...
            foreach (ISignalInstance fxSignalInstance in fxEcuPort.SignalInstances)
            {
                // Instances the port already holds are removed from the candidate lists. Their
                // group is found with the same single-slot rule.
                ISignal fxSignal = fxSignalInstance.Signal;
                if (fxSignal == null)
                {
                    continue;
                }

                if (fxSignal.OrderedSignals.Count == 0 || fxSignal.OrderedSignals.Count > 1)
                {
                    continue;
                }

                ISignalGroup fxSignalGroup = fxSignal.OrderedSignals[0].Parent;
                if (fxSignalGroupToSignalInstancesDictionary.ContainsKey(fxSignalGroup) && fxSignalGroupToSignalInstancesDictionary[fxSignalGroup].Contains(fxSignalInstance))
                {
                    fxSignalGroupToSignalInstancesDictionary[fxSignalGroup].Remove(fxSignalInstance);
                }
            }

        	// ...and insert the rest
        	foreach (KeyValuePair<ISignalGroup, List<ISignalInstance>> item in fxSignalGroupToSignalInstancesDictionary)
            {
                // BusWorks generates signals with number of ISignalInstances = ISignal.OrderedSignals.Count - 1
                // If an ISignalInstance is referencing the signal "SignalArrayLength" it will not be contained in
                // ISignal.OrderedSignals.
                // The ISignal "SignalArrayLength" shall not be added to ECU Port anyway.
                if (item.Key.OrderedSignals.Count != item.Value.Count)
                {
                    // The count is compared after removal. Take a group of 4 ordered signals. If
                    // the port holds 1 of 4 frame instances, it gets the other 3 (3 ≠ 4). If the
                    // port holds none, it gets nothing, because the remaining 4 equal the group
                    // size. If the frame has only 3 instances and the port is empty, all 3 are
                    // added.
                    foreach (ISignalInstance fxSignalInstance in item.Value)
                    {
                        fxEcuPort.AddSignalInstance(fxSignalInstance);
                    }
                }
            }
        }

        /// <summary>
        /// Puts the signal I-PDU into the ECU's I-PDU groups for one cluster and direction, and
        /// creates the groups on demand through getIPduGroup. The base name is ECU__cluster, plus
        /// _Ch and the channel name when the ECU's groups for that cluster are channel-specific,
        /// plus _Rx for In and _Tx for any other direction. For example, Ecu1, Can, channel A and
        /// In give Ecu1__Can_ChA_Rx, or Ecu1__Can_Rx when the groups are not channel-specific.
        /// </summary>
        protected void addIPduToIPduGroup(IEcuInstance arEcuInstance, string clName, string chName, CommunicationDirection direction, IMultiplexedIPdu arMultiplexedIPdu, ISignalIPdu arSignalIPdu, ISystemManager xtSystemManager, Model.SystemManager arSystemManager)
        {
            // Add signal to the corresponding PduGroup to the arEcuInstance created above
            string ipgName = (xtSystemManager.IsPduGroupChannelSpecific(arEcuInstance.ShortName, clName) ? arEcuInstance.ShortName + "__" + clName + "_Ch" + chName + (direction == CommunicationDirection.In ? "_Rx" : "_Tx") : arEcuInstance.ShortName + "__" + clName + (direction == CommunicationDirection.In ? "_Rx" : "_Tx"));
            // PDU groups listed for the multiplexed I-PDU take precedence. If there is no
            // multiplexed I-PDU, or it has no listed groups, the signal I-PDU's groups are used. A
            // null result sends the I-PDU into the base group alone. arSignalIPdu.ShortName is
            // read whenever the multiplexed branch is not taken.
            List<IPduGroup> xtPduGroups = arMultiplexedIPdu != null && xtSystemManager.HasPduGroupsMx(arMultiplexedIPdu.ShortName) ? xtSystemManager.GetPduGroupsMx(arMultiplexedIPdu.ShortName) : xtSystemManager.HasPduGroups(arSignalIPdu.ShortName) ? xtSystemManager.GetPduGroups(arSignalIPdu.ShortName) : null;
            if (xtPduGroups != null)
            {
                foreach (IPduGroup xtPduGroup in xtPduGroups)
                {
                    // Each listed group gets its own I-PDU group, named base, underscore, group
                    // name; for example Ecu1__Can_Rx plus Diag gives Ecu1__Can_Rx_Diag. The signal
                    // I-PDU is added even when the groups came from the multiplexed I-PDU.
                    string arIPdugName = ipgName + "_" + xtPduGroup.ShortName;
                    IIPduGroup arIPduGroup = getIPduGroup(arEcuInstance, arIPdugName, direction, arSystemManager);
                    // ContainsIPdu keeps the I-PDU from being added twice when the same
                    // combination is processed again. A group that could not be created (null) is
                    // skipped.
                    if (arIPduGroup != null && !arIPduGroup.ContainsIPdu(arSignalIPdu))
                    {
                        arIPduGroup.AddIPdu(arSignalIPdu);
                    }
                }
            }
            else
            {
                IIPduGroup arIPduGroup = getIPduGroup(arEcuInstance, ipgName, direction, arSystemManager);
                if (arIPduGroup != null && !arIPduGroup.ContainsIPdu(arSignalIPdu))
                {
                    arIPduGroup.AddIPdu(arSignalIPdu);
                }
            }
        }

        /// <summary>
        /// Returns the I-PDU group of that name from the system manager, or creates it in
        /// PACKAGE_IPDUGROUP with an empty third argument. Only a newly created group is linked to
        /// the ECU, in both directions. An existing group is returned as found, without registering
        /// this ECU on it.
        /// </summary>
        private IIPduGroup getIPduGroup(IEcuInstance arEcuInstance, string ipgName, CommunicationDirection direction, Model.SystemManager arSystemManager)
        {
            IIPduGroup arIPduGroup = arSystemManager.GetIPduGroup(ipgName);
            if (arIPduGroup != null)
            {
                return arIPduGroup;
            }

            arIPduGroup = arSystemManager.CreateIPduGroup(PACKAGE_IPDUGROUP, ipgName, "", direction);
            if (arIPduGroup == null)
            {
                return null;
            }

            arEcuInstance.AddAssociatedIPduGroup(arIPduGroup);
            arIPduGroup.RegisterEcu(arEcuInstance);

            return arIPduGroup;
        }

        /// <summary>
        /// Virtual hook with an empty default body, so no Dcm I-PDUs are created unless a derived
        /// class overrides it.
        /// </summary>
        protected virtual void createDcmIPdus(IFrame fxFrame, string dpBaseName, INPdu arNPdu, Model.SystemManager arSystemManager)
        {
            return;
        }

        /// <summary>
        /// The default returns a new empty list on each call, so callers can iterate it without a
        /// null check.
        /// </summary>
        protected virtual List<IDcmIPdu> getDcmIPdus(INPdu arNPdu, Model.SystemManager arSystemManager)
        {
            return new List<IDcmIPdu>();
        }

        /// <summary>
        /// Same default as getDcmIPdus: a fresh empty list, here for the receiving side of the
        /// given ECU.
        /// </summary>
        protected virtual List<IDcmIPdu> getRxDcmIPdus(IECU fxEcu, INPdu arNPdu, Model.SystemManager arSystemManager)
        {
            return new List<IDcmIPdu>();
        }

        /// <summary>
        /// Creates one absolutely scheduled timing on the FlexRay triggering for each source timing
        /// whose slot ID, base cycle and cycle repetition are all set and whose repetition is 1, 2,
        /// 4, 8, 16, 32 or 64. For example, base cycle 1, repetition 4 and slot 12 become
        /// CreateAbsolutelyScheduledTiming(1, CycleRepetition4, 12).
        /// </summary>
        protected void copyAbsolutelyScheduledTimings(IFrameTriggering fxFrameTriggering, IFlexRayFrameTriggering arFlexRayFrameTriggering)
        {
            foreach (IAbsolutelyScheduledTiming fxAbsolutelyScheduledTiming in fxFrameTriggering.AbsolutelyScheduledTimings)
            {
                if (!fxAbsolutelyScheduledTiming.SlotID.HasValue)
                {
                    continue;
                }

                if (!fxAbsolutelyScheduledTiming.BaseCycle.HasValue)
                {
                    continue;
                }

                if (!fxAbsolutelyScheduledTiming.CycleRepetition.HasValue)
                {
                    continue;
                }

                CycleRepetitionType arCycleRepetitionType;
                if (fxAbsolutelyScheduledTiming.CycleRepetition.Value == 1)
                {
                    arCycleRepetitionType = CycleRepetitionType.CycleRepetition1;
                }
                else if (fxAbsolutelyScheduledTiming.CycleRepetition.Value == 2)
                {
                    arCycleRepetitionType = CycleRepetitionType.CycleRepetition2;
                }
                else if (fxAbsolutelyScheduledTiming.CycleRepetition.Value == 4)
                {
                    arCycleRepetitionType = CycleRepetitionType.CycleRepetition4;
                }
                else if (fxAbsolutelyScheduledTiming.CycleRepetition.Value == 8)
                {
                    arCycleRepetitionType = CycleRepetitionType.CycleRepetition8;
                }
                else if (fxAbsolutelyScheduledTiming.CycleRepetition.Value == 16)
                {
                    arCycleRepetitionType = CycleRepetitionType.CycleRepetition16;
                }
                else if (fxAbsolutelyScheduledTiming.CycleRepetition.Value == 32)
                {
                    arCycleRepetitionType = CycleRepetitionType.CycleRepetition32;
                }
                else if (fxAbsolutelyScheduledTiming.CycleRepetition.Value == 64)
                {
                    arCycleRepetitionType = CycleRepetitionType.CycleRepetition64;
                }
                else
                {
                    // Any other repetition, such as 3 or 128, has no matching CycleRepetitionType,
                    // so that timing produces nothing.
                    continue;
                }

                arFlexRayFrameTriggering.CreateAbsolutelyScheduledTiming(fxAbsolutelyScheduledTiming.BaseCycle.Value, arCycleRepetitionType, fxAbsolutelyScheduledTiming.SlotID.Value);
            }
        }

        /// <summary>
        /// Merges the triggering's cyclic timings into two slots: the I-PDU's cyclic repeating time
        /// and its TxModeFalse repeating time. A value equal to one already held, including values
        /// set before this call, is skipped. The first new value fills the cyclic slot. The second
        /// fills the free slot so that the smaller value ends up cyclic and the larger in
        /// TxModeFalse. Once both slots are set, further values are ignored.
        /// </summary>
        private void copyCyclicTimings(IFrameTriggering fxFrameTriggering, IIPduTiming arIPduTiming)
        {
            Model.TimeRangeType arRepeatingTime = arIPduTiming.CyclicTiming.RepeatingTime;
            Model.TimeRangeType arTxOffTimeRange = arIPduTiming.TxModeFalse.CyclicTiming.RepeatingTime;
            foreach (ICyclicTiming fxCyclicTiming in fxFrameTriggering.CyclicTimings)
            {
                // A timing whose getSeconds result is null is skipped, so it neither fills nor
                // blocks a slot.
                double? repeatingTime = getSeconds(fxCyclicTiming.RepeatingTimeRange.Value);
                long? repeatingTimeRelativeTolerance = fxCyclicTiming.RepeatingTimeRange.ToleranceRelative;

                if (!repeatingTime.HasValue)
                {
                    continue;
                }

                if (arRepeatingTime.Value.HasValue && arRepeatingTime.Value == repeatingTime && repeatingTime.HasValue)
                {
                    continue;
                }

                if (arTxOffTimeRange.Value.HasValue && arTxOffTimeRange.Value == repeatingTime && repeatingTime.HasValue)
                {
                    continue;
                }

                if (!arRepeatingTime.Value.HasValue)
                {
                    arRepeatingTime.Value = repeatingTime;
                    arRepeatingTime.RelativeTolerance = repeatingTimeRelativeTolerance;
                    continue;
                }

                // Example with 0.5 s first and 0.1 s second: the test 0.5 < 0.1 fails, so 0.5 and
                // its tolerance move to TxModeFalse and 0.1 becomes the cyclic time. With 0.1
                // first and 0.5 second, 0.5 goes straight to TxModeFalse.
                if (!arTxOffTimeRange.Value.HasValue)
                {
                    if (arRepeatingTime.Value < repeatingTime && repeatingTime.HasValue)
                    {
                        arTxOffTimeRange.Value = repeatingTime;
                        arTxOffTimeRange.RelativeTolerance = repeatingTimeRelativeTolerance;
                    }
                    else
                    {
                        arTxOffTimeRange.Value = arRepeatingTime.Value;
                        arTxOffTimeRange.RelativeTolerance = arRepeatingTime.RelativeTolerance;

                        arRepeatingTime.Value = repeatingTime;
                        arRepeatingTime.RelativeTolerance = repeatingTimeRelativeTolerance;
                    }
                    continue;
                }
            }
        }

        /// <summary>
        /// Merges event-controlled timings. Those with positive final repetitions set the repeat
        /// count and the repetition period, and the others feed the I-PDU's minimum delay. With no
        /// event-controlled timing, the I-PDU timing is left unchanged. Otherwise any repeat count
        /// set before this call is discarded by the reset to -1.
        /// </summary>
        private void copyEventControlledTimings(IFrameTriggering fxFrameTriggering, IIPduTiming arIPduTiming)
        {
            if (fxFrameTriggering.EventControlledTimings.Count == 0)
            {
                return;
            }

            EventControlledTiming arEventControlledTiming = arIPduTiming.EventControlledTiming;

            // When numberOfRepeats is '-1' this means:
            // repeat transmissions have no fixed limit! They are repeated till the end of the actual stage, until the
            // application sets a new value. 
            // This means that "number = 1 + numberOfRepeats" is the highest possible value.
            arEventControlledTiming.NumberOfRepeats = -1;
            // Starting from -1, the timing whose getNumberOfRepeats result is largest, and greater
            // than -1, wins; a tie keeps the earlier timing. The repetition period and its
            // tolerance come from the winner's debounce time, which may be null.
            foreach (IEventControlledTiming fxEventControlledTiming in fxFrameTriggering.EventControlledTimings)
            {
                double? debounceTimeRange = getSeconds(fxEventControlledTiming.DebounceTimeRange.Value);
                long? debounceTimeRelativeTolerance = fxEventControlledTiming.DebounceTimeRange.ToleranceRelative;
                long? finalRepetitions = fxEventControlledTiming.FinalRepetitions;

                if (finalRepetitions.HasValue && finalRepetitions.Value > 0)
                {
                    if (arEventControlledTiming.NumberOfRepeats.Value < getNumberOfRepeats(finalRepetitions.Value))
                    {
                        arEventControlledTiming.NumberOfRepeats = getNumberOfRepeats(finalRepetitions.Value);
                        arEventControlledTiming.RepetitionPeriod.Value = debounceTimeRange;
                        arEventControlledTiming.RepetitionPeriod.RelativeTolerance = debounceTimeRelativeTolerance;
                    }
                }
                else
                {
                    if (!(debounceTimeRange.HasValue))
                    {
                        continue;
                    }

                    // The minimum delay ends as the largest debounce time among these timings,
                    // counting any value already set. For example, debounce times 0.01 and 0.02
                    // leave 0.02.
                    if (arIPduTiming.MinimumDelay.HasValue)
                    {
                        if (!(arIPduTiming.MinimumDelay.Value < debounceTimeRange.Value))
                        {
                            continue;
                        }
                    }
                    arIPduTiming.MinimumDelay = debounceTimeRange.Value;
                }
            }
        }

        /// <summary>
        /// Takes the first response time that getSeconds turns into a non-null value, with its
        /// relative tolerance, into the I-PDU's request-controlled response time if that slot is
        /// still empty. Later differing times are ignored, and a value set before this call is
        /// kept.
        /// </summary>
        private void copyRequestControlledTimings(IFrameTriggering fxFrameTriggering, IIPduTiming arIPduTiming)
        {
            Model.TimeRangeType arResponseTimeTimeRange = arIPduTiming.RequestControlledTiming.ResponseTime;
            foreach (IRequestControlledTiming fxRequestControlledTiming in fxFrameTriggering.RequestControlledTimings)
            {
                double? responseTimeRange = getSeconds(fxRequestControlledTiming.ResponseTimeRange.Value);
                long? responseTimeRelativeTolerance = fxRequestControlledTiming.ResponseTimeRange.ToleranceRelative;

                if (!responseTimeRange.HasValue)
                {
                    continue;
                }

                if (arResponseTimeTimeRange.Value.HasValue && arResponseTimeTimeRange.Value.Value == responseTimeRange && responseTimeRange.HasValue)
                {
                    continue;
                }

                if (!arResponseTimeTimeRange.Value.HasValue)
                {
                    arResponseTimeTimeRange.Value = responseTimeRange;
                    arResponseTimeTimeRange.RelativeTolerance = responseTimeRelativeTolerance;
                    continue;
                }
            }
        }

        private void checkCyclicTimings(IFrameTriggering fxFrameTriggering, IIPduTiming arIPduTiming)
        {
            Model.TimeRangeType arRepeatingTime = arIPduTiming.CyclicTiming.RepeatingTime;
            Model.TimeRangeType arTxOffTimeRange = arIPduTiming.TxModeFalse.CyclicTiming.RepeatingTime;
            bool matchRepeatingTime = false;
            bool matchTxOffTimeRange = false;
            foreach (ICyclicTiming fxCyclicTiming in fxFrameTriggering.CyclicTimings)
            {
                double? repeatingTime = getSeconds(fxCyclicTiming.RepeatingTimeRange.Value);

                if (!repeatingTime.HasValue)
                {
                    continue;
                }

                if (arRepeatingTime.Value.HasValue && arRepeatingTime.Value == repeatingTime && repeatingTime.HasValue)
                {
                    matchRepeatingTime = true;
                    continue;
                }

                if (arTxOffTimeRange.Value.HasValue && arTxOffTimeRange.Value == repeatingTime && repeatingTime.HasValue)
                {
                    matchTxOffTimeRange = true;
                }
            }
        }

        private void checkEventControlledTimings(IFrameTriggering fxFrameTriggering, IIPduTiming arIPduTiming)
        {
            Model.TimeRangeType arDebounceTime = arIPduTiming.EventControlledTiming.RepetitionPeriod;
            Model.TimeRangeType arTxOffDebounceTime = arIPduTiming.TxModeFalse.EventControlledTiming.RepetitionPeriod;
            bool matchDebounceTime = false;
            bool matchTxOffDebounceTime = false;
            foreach (IEventControlledTiming fxEventControlledTiming in fxFrameTriggering.EventControlledTimings)
            {
                double? debounceTimeRange = getSeconds(fxEventControlledTiming.DebounceTimeRange.Value);

                if (!debounceTimeRange.HasValue)
                {
                    continue;
                }

                if (arDebounceTime.Value.HasValue && arDebounceTime.Value == debounceTimeRange && debounceTimeRange.HasValue)
                {
                    matchDebounceTime = true;
                    continue;
                }

                if (arTxOffDebounceTime.Value.HasValue && arTxOffDebounceTime.Value == debounceTimeRange && debounceTimeRange.HasValue)
                {
                    matchTxOffDebounceTime = true;
                }
            }
        }

        private void checkRequestControlledTimings(IFrameTriggering fxFrameTriggering, IIPduTiming arIPduTiming)
        {
            Model.TimeRangeType arResponseTime = arIPduTiming.RequestControlledTiming.ResponseTime;
            bool matchResponseTime = false;
            foreach (IRequestControlledTiming fxRequestControlledTiming in fxFrameTriggering.RequestControlledTimings)
            {
                double? responseTimeRange = getSeconds(fxRequestControlledTiming.ResponseTimeRange.Value);

                if (!(responseTimeRange.HasValue && arResponseTime.Value.HasValue && arResponseTime.Value == responseTimeRange && responseTimeRange.HasValue))
                {
                    continue;
                }

                matchResponseTime = true;
            }
        }

        /// <summary>
        /// Copies long name and description from a FibexModel element to a Model identifiable. Each
        /// part is copied only when HasLongName or HasDesc is true, and SetLongName or SetDesc on
        /// the target is called before the texts are merged in. Existing target texts are merged by
        /// copyLanguageTexts, not replaced.
        /// </summary>
        protected void copyLongNameAndDesc(INamedElement fxElement, IIdentifiable arIdentifiable)
        {
            if (fxElement.HasLongName == true)
            {
                arIdentifiable.SetLongName();
                copyLanguageTexts(fxElement.LongName, arIdentifiable.LongName);
            }

            if (fxElement.HasDesc == true)
            {
                arIdentifiable.SetDesc();
                copyLanguageTexts(fxElement.Desc, arIdentifiable.Desc);
            }
        }

        /// <summary>
        /// Same as the overload above, with another FibexModel element as the target.
        /// </summary>
        protected void copyLongNameAndDesc(INamedElement fxSourceElement, INamedElement fxTargetElement)
        {
            if (fxSourceElement.HasLongName == true)
            {
                fxTargetElement.SetLongName();
                copyLanguageTexts(fxSourceElement.LongName, fxTargetElement.LongName);
            }

            if (fxSourceElement.HasDesc == true)
            {
                fxTargetElement.SetDesc();
                copyLanguageTexts(fxSourceElement.Desc, fxTargetElement.Desc);
            }
        }

        /// <summary>
        /// A null or empty description returns early, so SetDesc is not called and the identifiable
        /// keeps its current state.
        /// </summary>
        protected void copyDesc(System.Collections.Generic.SortedDictionary<string, string> desc, IIdentifiable arIdentifiable)
        {
            if ((desc == null) || (desc.Count == 0))
            {
                return;
            }

            arIdentifiable.SetDesc();
            copyLanguageTexts(desc, arIdentifiable.Desc);
        }

        /// <summary>
        /// A compu scale without a description gets a new sorted dictionary, and the texts are then
        /// merged into it.
        /// </summary>
        protected void copyDesc(System.Collections.Generic.SortedDictionary<string, string> desc, ICompuScale arCompuScale)
        {
            if ((desc == null) || (desc.Count == 0))
            {
                return;
            }

            if (arCompuScale.Desc == null)
            {
                arCompuScale.Desc = new System.Collections.Generic.SortedDictionary<string, string>();
            }
            copyLanguageTexts(desc, arCompuScale.Desc);
        }

        /// <summary>
        /// The three timing overloads follow one rule: a null or empty source description changes
        /// nothing, and a missing target dictionary is created before merging.
        /// </summary>
        protected void copyDesc(ICyclicTiming fxSourceCyclicTiming, ICyclicTiming fxTargetCyclicTiming)
        {
            if ((fxSourceCyclicTiming.Desc == null) || (fxSourceCyclicTiming.Desc.Count == 0))
            {
                return;
            }

            if (fxTargetCyclicTiming.Desc == null)
            {
                fxTargetCyclicTiming.Desc = new System.Collections.Generic.SortedDictionary<string, string>();
            }

            copyLanguageTexts(fxSourceCyclicTiming.Desc, fxTargetCyclicTiming.Desc);
        }

        protected void copyDesc(IEventControlledTiming fxSourceEventControlledTiming, IEventControlledTiming fxTargetEventControlledTiming)
        {
            if ((fxSourceEventControlledTiming.Desc == null) || (fxSourceEventControlledTiming.Desc.Count == 0))
            {
                return;
            }

            if (fxTargetEventControlledTiming.Desc == null)
            {
                fxTargetEventControlledTiming.Desc = new System.Collections.Generic.SortedDictionary<string, string>();
            }

            copyLanguageTexts(fxSourceEventControlledTiming.Desc, fxTargetEventControlledTiming.Desc);
        }

        protected void copyDesc(IRequestControlledTiming fxSourceRequestControlledTiming, IRequestControlledTiming fxTargetRequestControlledTiming)
        {
            if ((fxSourceRequestControlledTiming.Desc == null) || (fxSourceRequestControlledTiming.Desc.Count == 0))
            {
                return;
            }

            if (fxTargetRequestControlledTiming.Desc == null)
            {
                fxTargetRequestControlledTiming.Desc = new System.Collections.Generic.SortedDictionary<string, string>();
            }

            copyLanguageTexts(fxSourceRequestControlledTiming.Desc, fxTargetRequestControlledTiming.Desc);
        }

        /// <summary>
        /// Merges language-keyed texts into the target under two-letter upper-case keys: en becomes
        /// EN and en-GB becomes EN. Source texts are visited in the source's sorted key order. The
        /// first text for a key wins, and a later text that maps to a key already present is
        /// skipped whether or not it equals the stored one.
        /// </summary>
        protected void copyLanguageTexts(System.Collections.Generic.SortedDictionary<string, string> sourceTexts, System.Collections.Generic.SortedDictionary<string, string> targetTexts)
        {
            foreach (System.Collections.Generic.KeyValuePair<string, string> sourceText in sourceTexts)
            {
                // ignore texts without language
                if (targetTexts.ContainsKey(""))
                {
                    // Whenever the target holds an empty-key entry at the start of a pass, the
                    // whole target is cleared, including texts merged in earlier passes.
                    targetTexts.Clear();
                }

                // Keys of up to two characters are only upper-cased, so an empty or one-letter key
                // keeps its length.
                string lang = sourceText.Key.Length <= 2 ? sourceText.Key.ToUpper() : sourceText.Key.Substring(0, 2).ToUpper();
                // We allow language short forms like "EN-GB" to be fit into "EN"
                if (targetTexts.ContainsKey(lang))
                {
                    if (targetTexts[lang] == sourceText.Value)
                    {
                        continue;
                    }
                }
                else
                {
                    targetTexts.Add(lang, sourceText.Value);
                }
            }
        }

        /// <summary>
        /// Overwrites the target's value and all three tolerance fields with the source's values,
        /// whatever the target held before.
        /// </summary>
        protected void copyTimeRange(FibexModel.TimeRangeType fxSourceTimeRange, FibexModel.TimeRangeType fxTargetTimeRange)
        {
            fxTargetTimeRange.Value = fxSourceTimeRange.Value;
            fxTargetTimeRange.ToleranceRelative = fxSourceTimeRange.ToleranceRelative;
            fxTargetTimeRange.ToleranceMinValue = fxSourceTimeRange.ToleranceMinValue;
            fxTargetTimeRange.ToleranceMaxValue = fxSourceTimeRange.ToleranceMaxValue;
        }

        /// <summary>
        /// Appends one new system trigger to the target for each source trigger, filled with that
        /// trigger's system states as they are. Triggers already on the target are kept.
        /// </summary>
        protected void copyActiveCondition(ActiveConditionType fxSourceActiveCondition, ActiveConditionType fxTargetActiveCondition)
        {
            foreach (ActiveConditionSystemTrigger fxSourceSystemTrigger in fxSourceActiveCondition.SystemTriggers)
            {
                ActiveConditionSystemTrigger fxTargetSystemTrigger = new ActiveConditionSystemTrigger();
                fxTargetActiveCondition.SystemTriggers.Add(fxTargetSystemTrigger);

                foreach (ActiveConditionSystemState fxSignalState in fxSourceSystemTrigger.SystemStates)
                {
                    fxTargetSystemTrigger.SystemStates.Add(fxSignalState);
                }
            }
        }

        /// <summary>
        /// Copies system triggers the same way as copyActiveCondition, then rebuilds each signal
        /// trigger against the given PDU. Each source signal instance is swapped for the PDU's
        /// instance whose ID is the source ID followed by frameInstID; for example, SI_7 and _F2
        /// give SI_7_F2.
        /// </summary>
        protected void copyExecuteCondition(ExecuteConditionType fxSourceExecuteCondition, ExecuteConditionType fxTargetExecuteCondition, IPdu fxPdu, string frameInstID)
        {
            foreach (ExecuteConditionSystemTrigger fxSourceSystemTrigger in fxSourceExecuteCondition.SystemTriggers)
            {
                ExecuteConditionSystemTrigger fxTargetSystemTrigger = new ExecuteConditionSystemTrigger();
                fxTargetExecuteCondition.SystemTriggers.Add(fxTargetSystemTrigger);

                foreach (ExecuteConditionSystemState fxSignalState in fxSourceSystemTrigger.SystemStates)
                {
                    fxTargetSystemTrigger.SystemStates.Add(fxSignalState);
                }
            }


            foreach (ExecuteConditionSignalTrigger fxSourceSignalTrigger in fxSourceExecuteCondition.SignalTriggers)
            {
                ExecuteConditionSignalTrigger fxTargetSignalTrigger = new ExecuteConditionSignalTrigger();
                fxTargetExecuteCondition.SignalTriggers.Add(fxTargetSignalTrigger);

                foreach (System.Collections.Generic.KeyValuePair<ExecuteConditionSignalState, ISignalInstance> fxSignalStateAndSignalInstance in fxSourceSignalTrigger.SignalStatesAndInstances)
                {
                    ISignalInstance fxSignalInstance = fxPdu.GetSignalInstance(fxSignalStateAndSignalInstance.Value.ID + frameInstID);
                    // A found instance without a signal leaves its state out of the new trigger,
                    // so a target trigger can end up with fewer entries than its source.
                    if (fxSignalInstance.Signal != null)
                    {
                        fxTargetSignalTrigger.SignalStatesAndInstances.Add(fxSignalStateAndSignalInstance.Key, fxSignalInstance);
                    }
                }
            }
        }
        #endregion Protected methods
    }
}
