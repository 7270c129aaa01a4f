/*
 * Fills in ECU port data while converting a FIBEX 3.0 model into an AUTOSAR system description. It
 * completes partially included PDUs with missing group, proxy and other ungrouped signals, builds
 * NM user-data signal mappings, copies cyclic, event-controlled and request-controlled FIBEX
 * timings into AUTOSAR IPdu timing slots, and collects the PDUs and signal instances a port
 * carries. The three completion methods share one pattern and change the FIBEX port model in
 * place: collect candidate signal instances of the PDU, remove those already listed as included,
 * then create included signals for the rest. The timing copiers merge several FIBEX timings into
 * fixed AUTOSAR slots: they keep matching values, fill empty slots and warn when no slot is left,
 * each using getAbsoluteTolerance to turn a FIBEX time range into one tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Model;
using GenTool_CsAsrSystemDesc.Logging;
using SystemManager = GenTool_CsAsrSystemDesc.Model.SystemManager;
using IPdu = GenTool_CsAsrSystemDesc.FibexModel.IPdu;
using IFrame = GenTool_CsAsrSystemDesc.FibexModel.IFrame;
using TimeRangeType = GenTool_CsAsrSystemDesc.FibexModel.TimeRangeType;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    partial class FibexConverter30 : FibexConverter
    {

        #region FIBEX meta model 3.0
        /// <summary>
        /// Adds included-signal entries for the missing members of signal groups that a partially
        /// included PDU covers only in part. For each incomplete included PDU it groups the PDU's
        /// signal instances by signal group, removes the instances already included, and creates
        /// included signals for what remains. A group with no included member is left out. With
        /// skipSafetyPduCompletion set, a safety group is also left out unless some included signal
        /// of that PDU is a safety signal. Ports whose frame is complete are left untouched.
        /// </summary>
        private void createMissingIncludedGroupSignals(IECUPort fxPort, bool skipSafetyPduCompletion)
        {
            /* In case of incomplete Pdus sometimes not all signals of a signal group are included in the PDU */
            if (fxPort.CompleteFrame)
            {
                return;
            }

            foreach (IIncludedPdu fxIncludedPdu in fxPort.IncludedPdus)
            {
                // A completely included PDU already carries all its signals, so only partial
                // inclusions need completion.
                if (fxIncludedPdu.CompletePdu)
                {
                    continue;
                }
                // Included PDUs without a triggering or a PDU have no signal instance list to
                // compare against and are skipped.
                var fxPduTriggering = fxIncludedPdu.PduTriggering;
                if (fxPduTriggering == null)
                {
                    continue;
                }
                var fxPdu = fxPduTriggering.Pdu;

                if (fxPdu == null)
                {
                    continue;
                }

                /* All signals of the signal group of the signal instances of the incomplete Pdu */
                Dictionary<ISignalGroup, List<ISignalInstance>> allGroupSignals = new Dictionary<ISignalGroup, List<ISignalInstance>>();

                // Builds a map from each group to the PDU's instances of that group's signals.
                foreach (ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
                {
                    /* Does the Pdu contain signal instances of a signal group? */
                    ISignal fxSignal = fxSignalInstance.Signal;

                    // Only signals with exactly one OrderedSignals entry count as group members
                    // here; a signal with none or with several entries is never completed by this
                    // method.
                    if (fxSignal == null || fxSignal.OrderedSignals.Count == 0 || fxSignal.OrderedSignals.Count > 1)
                    {
                        continue;
                    }
                    // The group is the parent of that single ordered-signal entry, so signals of
                    // the same group land in the same list.
                    ISignalGroup fxSignalGroup = fxSignal.OrderedSignals[0].Parent;
                    if (!allGroupSignals.ContainsKey(fxSignalGroup))
                    {
                        allGroupSignals.Add(fxSignalGroup, new List<ISignalInstance>());
                    }
                    // Contains keeps an instance from being listed twice if the PDU repeats it.
                    if (!allGroupSignals[fxSignalGroup].Contains(fxSignalInstance))
                    {
                        allGroupSignals[fxSignalGroup].Add(fxSignalInstance);
                    }
                }
                // A PDU without grouped signals has nothing to complete.
                if (allGroupSignals.Count == 0)
                {
                    continue;
                }

                /* All signals of the signal group of the included signal of the incomplete PduTriggering */
                bool signalIsSafetySignal = false;
                // Removes each instance that is already included, so each group's list ends up
                // holding only the members still missing.
                foreach (IIncludedSignal fxIncludedSignal in fxIncludedPdu.IncludedSignals)
                {
                    if (fxIncludedSignal.SignalInstance == null ||
                        fxIncludedSignal.SignalInstance.Signal == null)
                    {
                        continue;
                    }
                    ISignalInstance fxSignalInstance = fxIncludedSignal.SignalInstance;
                    ISignal fxSignal = fxIncludedSignal.SignalInstance.Signal;
                    // The flag is raised by any included safety signal of this PDU, grouped or
                    // not, because it is set before the group-membership check below.
                    if (fxSignal.IsSafetySignal)
                    {
                        signalIsSafetySignal = true;
                    }
                    if (fxSignal.OrderedSignals.Count == 0 || fxSignal.OrderedSignals.Count > 1)
                    {
                        continue;
                    }
                    ISignalGroup fxSignalGroup = fxSignal.OrderedSignals[0].Parent;
                    if (allGroupSignals.ContainsKey(fxSignalGroup) &&
                        allGroupSignals[fxSignalGroup].Contains(fxSignalInstance))
                    {
                        allGroupSignals[fxSignalGroup].Remove(fxSignalInstance);
                    }
                }

                /* Add included signals for signals which are not included in the incomplete PduTriggering */
                foreach (KeyValuePair<ISignalGroup, List<ISignalInstance>> groupSignalPair in allGroupSignals)
                {
                    // An unchanged list means no member of the group is included, so the group is
                    // skipped rather than added in full. Example: a group of 3 ordered signals,
                    // all present in the PDU, with 1 included leaves 2 in the list; 2 != 3, so 2
                    // included signals are created. With 0 included the list keeps 3 and the group
                    // is skipped. With all 3 included the list is empty and nothing is created.
                    if (groupSignalPair.Key.OrderedSignals.Count == groupSignalPair.Value.Count)
                    {
                        continue;
                    }
                    // With skipSafetyPduCompletion set, safety groups are completed only when the
                    // partial inclusion already holds at least one safety signal.
                    if (skipSafetyPduCompletion &&
                        groupSignalPair.Key.IsSafetyGroup && !signalIsSafetySignal)
                    {
                        continue;
                    }
                    // CreateIncludedSignal adds a new entry to the included PDU, which then only
                    // needs its signal instance set.
                    foreach (ISignalInstance fxSignalInstance in groupSignalPair.Value)
                    {
                        IIncludedSignal fxIncludedSignal = fxIncludedPdu.CreateIncludedSignal();
                        fxIncludedSignal.SignalInstance = fxSignalInstance;
                    }
                }
            }
        }

        /// <summary>
        /// Adds included-signal entries for every proxy signal instance of a partially included PDU
        /// that is not yet included. Only proxy instances whose signal exists and has no
        /// OrderedSignals entry are considered. Unlike the group completion, the missing ones are
        /// added even if none of them was included before. Ports whose frame is complete are left
        /// untouched.
        /// </summary>
        private void createMissingIncludedProxySignals(IECUPort fxPort)
        {
            /* In case of incomplete Pdus sometimes not all proxy signals of a proxy signal group are included in the PDU 
             * Under this condition config generator prints the warning: configuration size mismatch.
             * Add the associated unset signal configuration values of the proxy signal group to Pdu userdata signal in config generator. */
            if (fxPort.CompleteFrame)
            {
                return;
            }

            foreach (IIncludedPdu fxIncludedPdu in fxPort.IncludedPdus)
            {
                if (fxIncludedPdu.CompletePdu)
                {
                    continue;
                }
                var fxPduTriggering = fxIncludedPdu.PduTriggering;
                if (fxPduTriggering == null)
                {
                    continue;
                }
                var fxPdu = fxPduTriggering.Pdu;

                if (fxPdu == null)
                {
                    continue;
                }

                /* All proxy signal instances of Pdu */
                List<ISignalInstance> allProxySignalInstances = new List<ISignalInstance>();

                // Collects each distinct ungrouped proxy signal instance of the PDU as a
                // candidate.
                foreach (ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
                {
                    /* Does the Pdu contain proxy signal instances? */
                    if (fxSignalInstance.IsProxySignal)
                    {
                        ISignal fxSignal = fxSignalInstance.Signal;

                        if (fxSignal == null || fxSignal.OrderedSignals.Count != 0 || allProxySignalInstances.Contains(fxSignalInstance))
                        {
                            continue;
                        }
                        allProxySignalInstances.Add(fxSignalInstance);
                    }
                }

                /* All proxy signal instances which are excluded in the incomplete PduTriggering */
                foreach (IIncludedSignal fxIncludedSignal in fxIncludedPdu.IncludedSignals)
                {
                    ISignalInstance fxSignalInstance = fxIncludedSignal.SignalInstance;

                    if (fxSignalInstance != null && fxSignalInstance.IsProxySignal)
                    {
                        ISignal fxSignal = fxSignalInstance.Signal;

                        // Removal uses the same conditions as collection, so only candidates
                        // collected above are removed.
                        if (fxSignal != null && fxSignal.OrderedSignals.Count == 0 && allProxySignalInstances.Contains(fxSignalInstance))
                        {
                            allProxySignalInstances.Remove(fxSignalInstance);
                        }
                    }
                }

                /* Add included signals for proxy signals which are not included in the incomplete PduTriggering */
                foreach (ISignalInstance fxSignalInstance in allProxySignalInstances)
                {
                    // Every candidate still in the list is missing from the partial inclusion and
                    // gets a new included signal.
                    IIncludedSignal fxIncludedSignal = fxIncludedPdu.CreateIncludedSignal();
                    fxIncludedSignal.SignalInstance = fxSignalInstance;
                }
            }
        }

        /// <summary>
        /// Adds included-signal entries for the ungrouped signal instances of a partially included
        /// PDU that are not yet included. With inputPort true, only multiplexor signals are
        /// considered. Otherwise every signal instance whose signal has no OrderedSignals entry is
        /// a candidate. Candidates already included are removed and the rest are added, whether or
        /// not any of them was included before. Ports whose frame is complete are left untouched.
        /// </summary>
        private void createMissingIncludedSignals(IECUPort fxPort, bool inputPort)
        {
            /* For output ports: In case of incomplete Pdus sometimes not all signals of a signal group are included in the PDU 
             * For input ports: In case of incomplete Pdus sometimes not all multiplex signals are included in the PDU 
             */

            if (fxPort.CompleteFrame)
            {
                return;
            }
            foreach (IIncludedPdu fxIncludedPdu in fxPort.IncludedPdus)
            {
                if (fxIncludedPdu.CompletePdu)
                {
                    continue;
                }
                var fxPduTriggering = fxIncludedPdu.PduTriggering;
                if (fxPduTriggering == null)
                {
                    continue;
                }
                var fxPdu = fxPduTriggering.Pdu;

                if (fxPdu == null)
                {
                    continue;
                }

                /* All signal instances of Pdu */
                List<ISignalInstance> allSignalInstances = new List<ISignalInstance>();
                foreach (ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
                {
                    ISignal fxSignal = fxSignalInstance.Signal;
                    if (fxSignal == null)
                    {
                        continue;
                    }
                    // For input ports the candidates are narrowed to multiplexor signals; the same
                    // filter is repeated for the included signals below so both lists agree.
                    if (inputPort && !fxSignal.IsMultiplexorSignal)
                    {
                        continue;
                    }
                    // Signals with OrderedSignals entries are never candidates here; Contains
                    // keeps each instance in the list at most once.
                    if (fxSignal.OrderedSignals.Count == 0 && !allSignalInstances.Contains(fxSignalInstance))
                    {
                        allSignalInstances.Add(fxSignalInstance);
                    }
                }

                /* All signal instances which are excluded in the incomplete PduTriggering */
                foreach (IIncludedSignal fxIncludedSignal in fxIncludedPdu.IncludedSignals)
                {
                    ISignalInstance fxSignalInstance = fxIncludedSignal.SignalInstance;
                    if (fxSignalInstance == null)
                    {
                        continue;
                    }
                    ISignal fxSignal = fxSignalInstance.Signal;
                    if (fxSignal == null)
                    {
                        continue;
                    }
                    if (inputPort && !fxSignal.IsMultiplexorSignal)
                    {
                        continue;
                    }

                    if (fxSignal.OrderedSignals.Count == 0 && allSignalInstances.Contains(fxSignalInstance))
                    {
                        allSignalInstances.Remove(fxSignalInstance);
                    }
                }
                // Each remaining candidate is absent from the inclusion and gets a new included
                // signal entry.
                foreach (ISignalInstance fxSignalInstance in allSignalInstances)
                {
                    IIncludedSignal fxIncludedSignal = fxIncludedPdu.CreateIncludedSignal();
                    fxIncludedSignal.SignalInstance = fxSignalInstance;
                }
            }
        }


        /// <summary>
        /// Turns the NM PDU's user-data signals into AUTOSAR ISignals and signal-to-IPdu mappings,
        /// and does nothing unless the system manager is in AR32 mode. The user data length is the
        /// PDU length minus 2 bytes, and only signal instances starting at bit 16 or later are
        /// mapped. Each mapped signal needs a system signal already registered under its FIBEX
        /// unique name. Instances lacking a position, byte order, signal or system signal are
        /// skipped.
        /// </summary>
        protected virtual void setNmUserData(IPdu fxPdu, INmPdu arNmPdu, SystemManager arSystemManager)
        {
            if (!arSystemManager.AR32)
            {
                return;
            }
            // Prefix passed to CreateISignal for the user-data signals: a leading double
            // underscore followed by the NM PDU's short name.
            string userDataSignalPrefix = "__" + arNmPdu.ShortName;
            // ByteLength must be set here or .Value throws; an 8-byte PDU gives a user data length
            // of 6.
            arNmPdu.NmUserDataLength = fxPdu.ByteLength!.Value - 2;
            foreach (ISignalInstance fxSignalInstance in fxPdu.SignalInstances)
            {
                // Hidden instances are not turned into user-data signals.
                if (fxSignalInstance.Hidden)
                {
                    continue;
                }
                if (fxSignalInstance.BitPosition == null)
                {
                    continue;
                }
                if (fxSignalInstance.IsHighLowByteOrder == null)
                {
                    continue;
                }
                // Bits 0 to 15 span the two bytes that the length calculation above excludes. An
                // instance at bit 16 starts in the third byte and is mapped; one at bit 8 is
                // skipped.
                if (fxSignalInstance.BitPosition.Value < 16)
                {
                    continue;
                }

                ISignal? fxSignal = fxSignalInstance.Signal;
                if (fxSignal == null)
                {
                    continue;
                }
                // The ISignal refers to an existing system signal, so the lookup uses the FIBEX
                // unique name; signals without a system signal are skipped.
                ISystemSignal? arSystemSignal = arSystemManager.GetSystemSignal(fxSignal.UniqueName);
                if (arSystemSignal == null)
                {
                    continue;
                }

                /* Setup ISignal */
                IISignal? arISignal =
                    arSystemManager.CreateISignal(PACKAGE_ISIGNAL, fxSignal.ShortName, userDataSignalPrefix, "", arSystemSignal);
                // A failed ISignal creation skips the mapping. Otherwise the mapping gets the
                // FIBEX short name, the byte order from getByteOrder, and the bit position and
                // update bit position of the instance.
                if (arISignal == null)
                {
                    continue;
                }

                /* Define and map ISignalToIPduMapping(s) */
                arNmPdu.CreateISignalToIPduMapping(fxSignal.ShortName, "", getByteOrder(fxSignalInstance.IsHighLowByteOrder), arISignal, fxSignalInstance.BitPosition!.Value, fxSignalInstance.SignalUpdateBitPosition);
            }
        }

        /// <summary>
        /// Creates nothing for CAN frames here; being virtual, it can be overridden by a derived
        /// converter.
        /// </summary>
        protected virtual void createCanDcmIPdus(IFrame fxFrame, string dpBaseName, INPdu arNPdu, SystemManager arSystemManager)
        {
        }

        /// <summary>
        /// Creates nothing for FlexRay frames here; being virtual, it can be overridden by a
        /// derived converter.
        /// </summary>
        protected virtual void createFlexrayDcmIPdus(IFrame fxFrame, string dpBaseName, INPdu arNPdu, SystemManager arSystemManager)
        {
        }

        /// <summary>
        /// Returns a new empty list; being virtual, it can be overridden to supply DCM IPdus for a
        /// PDU.
        /// </summary>
        protected virtual List<IDcmIPdu> getDcmIPdus(IPdu fxPdu, SystemManager arSystemManager)
        {
            return new List<IDcmIPdu>();
        }

        /// <summary>
        /// Returns a new empty list for CAN receive DCM IPdus unless overridden.
        /// </summary>
        protected virtual List<IDcmIPdu> getCanRxDcmIPdus(IECU fxECU, IPdu fxPdu, SystemManager arSystemManager)
        {
            return new List<IDcmIPdu>();
        }

        /// <summary>
        /// Returns a new empty list for FlexRay receive DCM IPdus unless overridden.
        /// </summary>
        protected virtual List<IDcmIPdu> getFlexrayRxDcmIPdus(IECU fxECU, IPdu fxPdu, SystemManager arSystemManager)
        {
            return new List<IDcmIPdu>();
        }

        /// <summary>
        /// Returns a new empty list for CAN transmit DCM IPdus unless overridden.
        /// </summary>
        protected virtual List<IDcmIPdu> getCanTxDcmIPdus(IECU fxECU, IPdu fxPdu, SystemManager arSystemManager)
        {
            return new List<IDcmIPdu>();
        }

        /// <summary>
        /// Returns a new empty list for FlexRay transmit DCM IPdus unless overridden.
        /// </summary>
        protected virtual List<IDcmIPdu> getFlexrayTxDcmIPdus(IECU fxECU, IPdu fxPdu, SystemManager arSystemManager)
        {
            return new List<IDcmIPdu>();
        }

        /// <summary>
        /// Merges all cyclic timings of a FIBEX PDU triggering into two AUTOSAR slots: the IPdu
        /// timing's CyclicTiming and the CyclicTiming of its TxModeFalse. A timing whose period
        /// matches a filled slot, and whose start time and final repetitions also match, only
        /// merges tolerances into that slot. A new period fills the first empty slot, with the
        /// shorter period kept in CyclicTiming and the longer in TxModeFalse. A third distinct
        /// period produces a warning and is dropped.
        /// </summary>
        private void copyCyclicTimings(IPduTriggering fxPduTriggering, IIPduTiming arIPduTiming)
        {
            // The slot objects are read once up front, and all later writes go through these
            // references.
            var arCyclicTiming = arIPduTiming.CyclicTiming;
            var arCyclicTimingMode = arIPduTiming.TxModeFalse.CyclicTiming;
            var arRepeatingTime = arCyclicTiming.RepeatingTime;
            var arRepeatingTimeMode = arCyclicTimingMode.RepeatingTime;
            var arStartingTime = arCyclicTiming.StartingTime;
            var arStartingTimeMode = arCyclicTimingMode.StartingTime;
            foreach (ICyclicTiming fxCyclicTiming in fxPduTriggering.CyclicTimings)
            {
                // Value! only silences the nullable check. getSeconds returns a nullable value,
                // and a null period skips the timing at the check below.
                double? sec = getSeconds(fxCyclicTiming.RepeatingTimeRange.Value!);
                double? tol = getAbsoluteTolerance(fxCyclicTiming.RepeatingTimeRange);
                double? secInitial = getSeconds(fxCyclicTiming.StartingTimeRange.Value!);
                double? tolInitial = getAbsoluteTolerance(fxCyclicTiming.StartingTimeRange);
                long? repetitions = fxCyclicTiming.FinalRepetitions;
                if (sec == null)
                {

                }
                else if (arRepeatingTime.Value != null && arRepeatingTime.Value == sec)
                {
                    // A timing with a matching period but a different starting time or final
                    // repetition count ends in this branch and is then ignored, because the
                    // else-if chain never tries the other slot.
                    if (arStartingTime.Value == secInitial &&
                        arCyclicTiming.FinalRepetitions == repetitions)
                    {
                        if (tol != null)
                        {
                            if (arRepeatingTime.AbsoluteTolerance == null)
                            {
                                arRepeatingTime.AbsoluteTolerance = tol;
                            }
                            else if (arRepeatingTime.AbsoluteTolerance == tol)
                            {

                            }
                            else
                            {
                                // A different tolerance already stored is kept. continue moves on
                                // to the next timing, so the starting-time tolerance of this one
                                // is not merged either.
                                continue;
                                /* cannot set tolerance to absolute value tol,
                                 * because it is already set to other value */
                            }
                        }
                        if (tolInitial != null)
                        {
                            if (arStartingTime.AbsoluteTolerance == null)
                            {
                                arStartingTime.AbsoluteTolerance = tolInitial;
                            }
                            else if (arStartingTime.AbsoluteTolerance == tolInitial)
                            {

                            }
                            else
                            {
                                continue;
                                /* cannot set tolerance to absolute value tol,
                                 * because it is already set to other value */
                            }
                        }
                    }
                }
                else if (arRepeatingTimeMode.Value != null && arRepeatingTimeMode.Value == sec)
                {
                    // Same tolerance merge as above, applied to the TxModeFalse slot.
                    if (arStartingTimeMode.Value == secInitial &&
                        arCyclicTimingMode.FinalRepetitions == repetitions)
                    {
                        if (tol != null)
                        {
                            if (arRepeatingTimeMode.AbsoluteTolerance == null)
                            {
                                arRepeatingTimeMode.AbsoluteTolerance = tol;
                            }
                            else if (arRepeatingTimeMode.AbsoluteTolerance == tol)
                            {

                            }
                            else
                            {
                                continue;
                                /* cannot set tolerance to absolute value tol,
                                 * because it is already set to other value */
                            }
                        }
                        if (tolInitial != null)
                        {
                            if (arStartingTimeMode.AbsoluteTolerance == null)
                            {
                                arStartingTimeMode.AbsoluteTolerance = tolInitial;
                            }
                            else if (arStartingTimeMode.AbsoluteTolerance == tolInitial)
                            {

                            }
                            else
                            {
                                continue;
                                /* cannot set tolerance to absolute value tol,
                                 * because it is already set to other value */
                            }
                        }
                    }
                }
                else if (arRepeatingTime.Value == null)
                {
                    // First distinct period: the CyclicTiming slot takes all values of this
                    // timing.
                    arRepeatingTime.Value = sec;
                    arRepeatingTime.AbsoluteTolerance = tol;
                    arStartingTime.Value = secInitial;
                    arStartingTime.AbsoluteTolerance = tolInitial;
                    arCyclicTiming.FinalRepetitions = repetitions;
                }
                else if (arRepeatingTimeMode.Value == null)
                {
                    // Second distinct period: the shorter stays in CyclicTiming and the longer
                    // goes to TxModeFalse. Example: with 0.1 s stored and 0.5 s new, TxModeFalse
                    // gets 0.5 s. With 0.5 s stored and 0.1 s new, the 0.5 s values move to
                    // TxModeFalse and CyclicTiming gets 0.1 s.
                    if (arRepeatingTime.Value < sec)
                    {
                        arRepeatingTimeMode.Value = sec;
                        arRepeatingTimeMode.AbsoluteTolerance = tol;
                        arStartingTimeMode.Value = secInitial;
                        arStartingTimeMode.AbsoluteTolerance = tolInitial;
                        arCyclicTimingMode.FinalRepetitions = repetitions;
                    }
                    else
                    {
                        // The stored value, tolerances, start time and repetitions move as one set
                        // before being overwritten, so they stay with their period.
                        arRepeatingTimeMode.Value = arRepeatingTime.Value;
                        arRepeatingTimeMode.AbsoluteTolerance = arRepeatingTime.AbsoluteTolerance;
                        arStartingTimeMode.Value = arStartingTime.Value;
                        arStartingTimeMode.AbsoluteTolerance = arStartingTime.AbsoluteTolerance;
                        arCyclicTimingMode.FinalRepetitions = arCyclicTiming.FinalRepetitions;
                        arRepeatingTime.Value = sec;
                        arRepeatingTime.AbsoluteTolerance = tol;
                        arStartingTime.Value = secInitial;
                        arStartingTime.AbsoluteTolerance = tolInitial;
                        arCyclicTiming.FinalRepetitions = repetitions;
                    }
                }
                else
                {
                    // Both slots hold other periods, so this timing cannot be stored.
                    VConsole.WriteWarning("Fibex pdu {0} contains more than two cycle timings", fxPduTriggering.Pdu.ShortName);
                }
            }
        }

        /// <summary>
        /// Copies FIBEX event-controlled timings into the AUTOSAR event-controlled timing, the
        /// minimum delay and the per-signal transfer properties. Across all timings it keeps the
        /// largest repeat count with its repetition period, and the largest qualifying minimum
        /// delay. For signals named in send-condition signal triggers, it sets each mapping's
        /// transfer property from the trigger state and repeat count. Afterwards, proxy signal
        /// mappings get a PDU-wide property and signal group mappings are forced to Pending.
        /// </summary>
        private void copyEventControlledTimings(IPduTriggering fxPduTriggering, IIPduTiming arIPduTiming)
        {
            // Without event-controlled timings the AUTOSAR timing is left as it is, including its
            // repeat count.
            if (fxPduTriggering.EventControlledTimings.Count == 0)
            {
                return;
            }

            var arEventControlledTiming = arIPduTiming.EventControlledTiming;
            // -1 is the starting value for the maximum search: a first timing whose repeat count
            // is 0 or more replaces it. For example, a timing with a repetition period and no
            // final repetitions gives 0 > -1.
            arEventControlledTiming.NumberOfRepeats = -1;
            // PDU-wide property derived from the trigger signals. It only escalates from Pending
            // to TriggeredWithoutRepetition to Triggered, and it is applied to proxy signal
            // mappings at the end.
            TransferProperty pduProperty = TransferProperty.Pending;

            foreach (IEventControlledTiming fxEventControlledTiming in fxPduTriggering.EventControlledTimings)
            {
                double? minDelay = getSeconds(fxEventControlledTiming.DebounceTimeRange.Value!);
                double? minDelayTol = getAbsoluteTolerance(fxEventControlledTiming.DebounceTimeRange);
                long? finalRepetitions = fxEventControlledTiming.FinalRepetitions;
                double? repetitionPeriod = getSeconds(fxEventControlledTiming.RepeatingTimeRange.Value!);
                double? repetitionPeriodTol = getAbsoluteTolerance(fxEventControlledTiming.RepeatingTimeRange);

                // A missing final repetition count counts as 0 repeats; otherwise
                // getNumberOfRepeats converts it.
                long numRepeats = (finalRepetitions != null) ? getNumberOfRepeats(finalRepetitions.Value) : 0;
                // With a repetition period, the timing with more repeats wins and brings its
                // period and tolerance.
                if (repetitionPeriod != null)
                {
                    if (arEventControlledTiming.NumberOfRepeats!.Value < numRepeats)
                    {
                        arEventControlledTiming.NumberOfRepeats = numRepeats;
                        arEventControlledTiming.RepetitionPeriod.Value = repetitionPeriod;
                        arEventControlledTiming.RepetitionPeriod.AbsoluteTolerance = repetitionPeriodTol;
                    }
                }
                else if (finalRepetitions != null &&
                         finalRepetitions > 0 &&
                         arEventControlledTiming.NumberOfRepeats!.Value < numRepeats)
                {
                    // Without a repetition period but with positive final repetitions, the
                    // debounce time and its tolerance serve as the repetition period.
                    arEventControlledTiming.NumberOfRepeats = numRepeats;
                    arEventControlledTiming.RepetitionPeriod.Value = minDelay;
                    arEventControlledTiming.RepetitionPeriod.AbsoluteTolerance = minDelayTol;
                }

                // The debounce time becomes the minimum delay only for timings that have a
                // repetition period or no repeats, and the largest such value is kept.
                if (repetitionPeriod != null || numRepeats == 0)
                {
                    if (minDelay != null && 
                        (arIPduTiming.MinimumDelay == null || arIPduTiming.MinimumDelay.Value < minDelay.Value))
                    {
                        arIPduTiming.MinimumDelay = minDelay.Value;
                    }
                }

                // Trigger signals are matched to the signal IPdu's mappings by short name; signals
                // without a mapping are skipped.
                if (arIPduTiming.ParentSignalIPdu != null &&
                    arIPduTiming.ParentSignalIPdu.ISignalToIPduMappings.Count > 0)
                {
                    /* trigger update bit inside PDUs for signals that are trigger signals */
                    foreach (ExecuteConditionSignalTrigger signalTrigger in fxEventControlledTiming.SendCondition.SignalTriggers)
                    {
                        foreach (var signalStateAndInstance in signalTrigger.SignalStatesAndInstances)
                        {
                            ISignal? fxSignal = signalStateAndInstance.Value.Signal;
                            if (fxSignal == null) {
                                continue;
                            }
                            IISignalToIPduMapping? arSignalPduMapping =
                                arIPduTiming.ParentSignalIPdu.GetISignalToIPduMapping(fxSignal.ShortName);
                            if (arSignalPduMapping == null)
                            {
                                continue;
                            }
                            // The trigger's state and the repeat count choose the transfer
                            // property of the matched mapping.
                            arSignalPduMapping.TransferProperty = getTransferProperty(signalStateAndInstance.Key, numRepeats);

                            // Because && binds tighter than ||, Pending escalates to either
                            // triggered value, TriggeredWithoutRepetition escalates only to
                            // Triggered, and Triggered is never replaced.
                            if (pduProperty == TransferProperty.Pending &&
                                (arSignalPduMapping.TransferProperty == TransferProperty.TriggeredWithoutRepetition ||
                                 arSignalPduMapping.TransferProperty == TransferProperty.Triggered) ||
                                pduProperty == TransferProperty.TriggeredWithoutRepetition && 
                                 arSignalPduMapping.TransferProperty == TransferProperty.Triggered)
                            {
                                pduProperty = arSignalPduMapping.TransferProperty.Value;
                            }
                        }
                    }
                }
                else if (arIPduTiming.ParentIPduTriggering != null && 
                         arIPduTiming.ParentIPduTriggering.IPdu != null &&
                         arIPduTiming.ParentIPduTriggering.IPdu is INmPdu nmPdu &&
                         nmPdu.ISignalToIPduMappings.Count > 0)
                {
                    /* trigger update bit inside PDUs for signals that are trigger signals */
                    foreach (ExecuteConditionSignalTrigger signalTrigger in fxEventControlledTiming.SendCondition.SignalTriggers)
                    {
                        foreach (var signalStateAndInstance in signalTrigger.SignalStatesAndInstances)
                        {
                            ISignal? fxSignal = signalStateAndInstance.Value.Signal;
                            if (fxSignal == null)
                            {
                                continue;
                            }
                            // NM PDUs get the same per-signal transfer properties, but these do
                            // not change the PDU-wide property.
                            IISignalToIPduMapping? arSignalPduMapping = nmPdu.GetISignalToIPduMapping(fxSignal.ShortName);
                            if (arSignalPduMapping == null)
                            {
                                continue;
                            }
                            arSignalPduMapping.TransferProperty = getTransferProperty(signalStateAndInstance.Key, numRepeats);
                        }
                    }
                }
            }

            /* trigger update bit inside PDUs for proxy signals of the PDU */
            var fxProxySign = fxPduTriggering.Pdu.ProxySendType;
            // A proxy send type on the FIBEX PDU overrides whatever the trigger signals produced;
            // ProxySendWithRepetition passes 1 or 0 as the repeat count.
            if (fxProxySign != null)
            {
                pduProperty = getTransferProperty(fxPduTriggering.Pdu.ProxySendType!.Value,
                                                      fxPduTriggering.Pdu.ProxySendWithRepetition ? 1 : 0);
            }
            // Runs after all timings, so proxy mappings receive the final PDU-wide property.
            if (arIPduTiming.ParentSignalIPdu != null)
            {
                foreach (IISignalToIPduMapping arSignalPduMapping in arIPduTiming.ParentSignalIPdu.ISignalToIPduMappings)
                {
                    IISignal? arSignal = arSignalPduMapping.Signal;
                    if (arSignal == null)
                    {
                        continue;
                    }
                    if (arSignal.IsProxySignal)
                    {
                        arSignalPduMapping.TransferProperty = pduProperty;
                    }
                    // Checked after the proxy case, so a signal group mapping ends up Pending even
                    // if its signal is a proxy signal.
                    if (arSignal.SystemSignal is ISystemSignalGroup)
                    {
                        arSignalPduMapping.TransferProperty = TransferProperty.Pending;
                    }
                }
            }
        }

        /// <summary>
        /// Merges the request-controlled timings of a FIBEX PDU triggering into the single AUTOSAR
        /// response time. The first timing with a value fills it, and an equal value only adds a
        /// missing tolerance. Any other value raises a warning and is dropped.
        /// </summary>
        private void copyRequestControlledTimings(IPduTriggering fxPduTriggering, IIPduTiming arIPduTiming)
        {
            var arResponseTime = arIPduTiming.RequestControlledTiming.ResponseTime;
            foreach (IRequestControlledTiming fxRequestControlledTiming in fxPduTriggering.RequestControlledTimings)
            {
                double? sec = getSeconds(fxRequestControlledTiming.ResponseTimeRange.Value!);
                double? tol = getAbsoluteTolerance(fxRequestControlledTiming.ResponseTimeRange);
                if (sec == null)
                {
                }
                else if (arResponseTime.Value != null && arResponseTime.Value == sec)
                {
                    if (tol != null)
                    {
                        if (arResponseTime.AbsoluteTolerance == null)
                        {
                            arResponseTime.AbsoluteTolerance = tol;
                        }
                        else if (arResponseTime.AbsoluteTolerance == tol)
                        {

                        }
                        else
                        {
                            // A different tolerance already stored is kept, and this timing's
                            // tolerance is dropped.
                            continue;
                            /* cannot set tolerance to absolute value tol,
                             * because it is already set to other value */
                        }
                    }
                }
                else if (arResponseTime.Value == null)
                {
                    arResponseTime.Value = sec;
                    arResponseTime.AbsoluteTolerance = tol;
                }
                else
                {
                    VConsole.WriteWarning("Fibex pdu {0} contains more than one request controlled timing", fxPduTriggering.Pdu.ShortName);
                }
            }
        }
        /// <summary>
        /// Computes a start position from a PDU instance's bit position. For low-high byte order
        /// the FIBEX bit position is returned unchanged. For high-low order, XOR 7 mirrors the bit
        /// index within its byte, the PDU's length in bits is subtracted and 1 added, and XOR 7
        /// mirrors back. Example: BitPosition 31 and ByteLength 2 give 31^7 = 24, 24 - 16 + 1 = 9,
        /// 9^7 = 14.
        /// </summary>
        private long getStartPosition(IPduInstance fxPduInstance)
        {
            // IsHighLowByteOrder, BitPosition and the PDU's ByteLength must be set, or .Value
            // throws.
            if (fxPduInstance.IsHighLowByteOrder!.Value)
            {
                return (((fxPduInstance.BitPosition!.Value ^ 7) - 8 * fxPduInstance.Pdu.ByteLength!.Value) + 1) ^ 7;
            }
            else
            {
                return fxPduInstance.BitPosition!.Value;
            }
        }
        /// <summary>
        /// Maps each PDU carried by the ECU port to the signal instances the port uses from it. For
        /// a complete frame, every PDU of the frame is listed with all its signal instances,
        /// together with the switched and static PDUs of its first multiplexer. For a partial
        /// frame, only included PDUs are listed, with all their instances or just the included
        /// ones. A multiplexer PDU is then added with a null list when any of its switched or
        /// static PDUs is present, so callers must handle null values. The first entry for a PDU
        /// wins.
        /// </summary>
        public Dictionary<IPdu, List<ISignalInstance>> getPdusAndSignalInstances(IECUPort fxEcuPort)
        {
            var fxPdus = new Dictionary<IPdu, List<ISignalInstance>>();
            var fxFrameTriggering = fxEcuPort.FrameTriggering;
            // Without a frame triggering or a frame, an empty dictionary is returned.
            if (fxFrameTriggering == null)
            {
                return fxPdus;
            }
            var fxFrame = fxFrameTriggering.Frame;
            if (fxFrame == null)
            {
                return fxPdus;
            }
            if (fxEcuPort.CompleteFrame)
            {
                foreach (IPduInstance fxPduInstance in fxFrame.PduInstances)
                {
                    var fxPdu = fxPduInstance.Pdu;
                    if (fxPdu == null)
                    {
                        continue;
                    }

                    if (fxPdus.ContainsKey(fxPdu))
                    {
                        continue;
                    }
                    fxPdus.Add(fxPdu, fxPdu.SignalInstances);

                    if (fxPdu.Multiplexers.Count == 0)
                    {
                        continue;
                    }
                    // Only the first multiplexer of a PDU is expanded.
                    var fxMux = fxPduInstance.Pdu.Multiplexers[0];
                    if (fxMux.DynamicPart != null)
                    {
                        foreach (ISwitchedPduInstance switchedInstance in fxMux.DynamicPart.SwitchedPduInstances)
                        {
                            if (switchedInstance.Pdu == null)
                            {
                                continue;
                            }
                            if (fxPdus.ContainsKey(switchedInstance.Pdu))
                            {
                                continue;
                            }
                            fxPdus.Add(switchedInstance.Pdu, switchedInstance.Pdu.SignalInstances);
                        }
                    }
                    if (fxMux.StaticPart != null)
                    {
                        foreach (IStaticPduInstance staticInstance in fxMux.StaticPart.StaticPduInstances)
                        {
                            if (staticInstance.Pdu == null)
                            {
                                continue;
                            }
                            if (fxPdus.ContainsKey(staticInstance.Pdu))
                            {
                                continue;
                            }
                            fxPdus.Add(staticInstance.Pdu, staticInstance.Pdu.SignalInstances);
                        }
                    }
                }
            }
            else
            {
                foreach (IIncludedPdu fxIncludedPdu in fxEcuPort.IncludedPdus)
                {
                    IPduTriggering? fxPduTriggering = fxIncludedPdu.PduTriggering;
                    if (fxPduTriggering == null)
                    {
                        continue;
                    }

                    IPdu? fxPdu = fxPduTriggering.Pdu;
                    if (fxPdu != null && !fxPdus.ContainsKey(fxPdu))
                    {
                        // A completely included PDU contributes all its signal instances, a
                        // partial one only its included instances.
                        fxPdus.Add(fxPdu, fxIncludedPdu.CompletePdu ? fxPdu.SignalInstances : fxIncludedPdu.SignalInstances);
                    }
                }

                /* if any switched instance exists in fxPdus then add all pdus of other switched instances */
                foreach (IPduInstance fxPduInstance in fxFrame.PduInstances)
                {
                    IPdu fxPdu = fxPduInstance.Pdu;
                    if (fxPdu != null)
                    {
                        if (fxPdu.Multiplexers.Count == 0)
                        {
                            continue;
                        }
                        // Set when any switched or static PDU of this multiplexer is already
                        // listed from the included PDUs.
                        bool bFoundPdu = false;
                        var fxMux = fxPduInstance.Pdu.Multiplexers[0];
                        if (fxMux.DynamicPart != null)
                        {
                            foreach (ISwitchedPduInstance switchedInstance in fxMux.DynamicPart.SwitchedPduInstances)
                            {
                                if (switchedInstance.Pdu != null && fxPdus.ContainsKey(switchedInstance.Pdu))
                                {
                                    bFoundPdu = true;
                                }
                            }
                        }
                        if (fxMux.StaticPart != null)
                        {
                            foreach (IStaticPduInstance staticInstance in fxMux.StaticPart.StaticPduInstances)
                            {
                                if (staticInstance.Pdu != null && fxPdus.ContainsKey(staticInstance.Pdu))
                                {
                                    bFoundPdu = true;
                                }
                            }
                        }
                        if (bFoundPdu && !fxPdus.ContainsKey(fxPdu))
                        {
                            // The multiplexer PDU is listed with a null list, not with signal
                            // instances.
                            fxPdus.Add(fxPdu, null);
                        }
                    }
                }
            }
            return fxPdus;
        }
        /// <summary>
        /// Turns a time range into one absolute tolerance. getSecondsDiff computes the gap from the
        /// minimum to the value and from the value to the maximum. The smaller gap is returned when
        /// both exist, the one that exists otherwise, or null when neither does. Example: gaps of
        /// 0.01 and 0.005 give 0.005.
        /// </summary>
        public double? getAbsoluteTolerance(TimeRangeType timeRange)
        {
            double? helpMin = getSecondsDiff(timeRange.ToleranceMinValue, timeRange.Value);
            double? helpMax = getSecondsDiff(timeRange.Value, timeRange.ToleranceMaxValue);
            if (helpMin != null && helpMax != null)
            {
                // Taking the smaller gap keeps a single symmetric tolerance within both bounds of
                // an asymmetric range.
                return (helpMin.Value < helpMax.Value) ? helpMin : helpMax;
            }
            else if (helpMin != null)
            {
                return helpMin.Value;
            }
            else if (helpMax != null)
            {
                return helpMax.Value;
            }
            else
            {
                return null;
            }
        }
        #endregion
    }
}
