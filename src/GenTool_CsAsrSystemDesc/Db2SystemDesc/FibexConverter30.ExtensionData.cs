/*
 * Applies the settings held by an extension system manager to a converted FIBEX model, and records
 * which ECUs send and receive TPL frames. SetExtensionData works through a fixed order. It indexes
 * PDUs by short name, renames clusters and ECUs, swaps renamed signal copies into PDUs, and builds
 * extension signal groups. It then handles safety and bidirectional PDUs, sets update bit
 * positions, prepares COM-routed PDUs and flags PNC signals. Each step runs only when its
 * extension collection is non-empty. The gateway step reads the update bit positions written just
 * before it, so the order of the steps matters.
 */
using System;
using System.Collections.Generic;

using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Logging;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    partial class FibexConverter30 : FibexConverter
    {
        /// <summary>
        /// The model is changed in place, and every lookup goes by the names as they stand at that
        /// moment. Clusters and ECUs are renamed first. As a result, the routing query in the
        /// safety step and the PNC query at the end both receive the new cluster and ECU short
        /// names.
        /// </summary>
        public override void SetExtensionData(SystemManager fxSystemManager, GenTool_CsAsrSystemDesc.DbExtension.ISystemManager xtSystemManager)
        {
            // When the extension has no content at all, the method returns before building any
            // lookup table and leaves the model untouched.
            if (xtSystemManager.CanClusterNames.Count == 0 &&
                xtSystemManager.FlexrayClusterNames.Count == 0 &&
                xtSystemManager.EcuInstanceNames.Count == 0 &&
                xtSystemManager.SystemSignalNames.Count == 0 &&
                xtSystemManager.SystemSignalGroups.Count == 0 &&
                xtSystemManager.SafetyPdus.Count == 0 &&
                xtSystemManager.BidirectionalPdus.Count == 0 &&
                xtSystemManager.SignalUpdateDefinitions.Count == 0 &&
                xtSystemManager.GatewayRoutings.Count == 0 &&
                xtSystemManager.PncConfigurations.Count == 0)
            {
                return;
            }

            // find all pdus by short name
            SortedDictionary<string, IPdu> allPdus = new SortedDictionary<string, IPdu>();
            // Only the first PDU seen for a short name is indexed, so a later PDU with the same
            // short name cannot be reached by any constraint below. The index is built once here
            // and is not refreshed afterwards.
            foreach (IPdu fxPdu in fxSystemManager.Pdus)
            {
                if (!allPdus.ContainsKey(fxPdu.ShortName))
                {
                    allPdus.Add(fxPdu.ShortName, fxPdu);
                }
            }

            // modify can cluster short names
            if (xtSystemManager.CanClusterNames.Count != 0)
            {
                // A CAN cluster takes the new name from the first constraint that matches its
                // current short name and has a CanCluster set. Constraints with a null CanCluster
                // are passed over, so a later matching constraint can still apply.
                foreach (ICluster fxCluster in fxSystemManager.Clusters)
                {
                    if (fxCluster.CAN)
                    {
                        foreach (ICanClusterName xtNameConstraint in xtSystemManager.CanClusterNames)
                        {
                            if (xtNameConstraint.ShortName == fxCluster.ShortName && xtNameConstraint.CanCluster != null)
                            {
                                fxCluster.ShortName = xtNameConstraint.CanCluster.ShortName;
                                break;
                            }
                        }
                    }
                }
            }

            // modify flexray cluster short names
            if (xtSystemManager.FlexrayClusterNames.Count != 0)
            {
                // FlexRay clusters follow the same first-match rule as CAN clusters. A cluster
                // with both flags set is visited by both loops, and the FlexRay loop then compares
                // against the name the CAN loop may already have changed.
                foreach (ICluster fxCluster in fxSystemManager.Clusters)
                {
                    if (fxCluster.FlexRay)
                    {
                        foreach (IFlexrayClusterName xtNameConstraint in xtSystemManager.FlexrayClusterNames)
                        {
                            if (xtNameConstraint.ShortName == fxCluster.ShortName && xtNameConstraint.FlexrayCluster != null)
                            {
                                fxCluster.ShortName = xtNameConstraint.FlexrayCluster.ShortName;
                                break;
                            }
                        }
                    }
                }
            }

            // modify ECU short names
            if (xtSystemManager.EcuInstanceNames.Count != 0)
            {
                // ECUs are renamed by the same first-match rule. An ECU with no matching
                // constraint keeps its name.
                foreach (IECU fxECU in fxSystemManager.ECUs)
                {
                    foreach (IEcuInstanceName xtNameConstraint in xtSystemManager.EcuInstanceNames)
                    {
                        if (fxECU.ShortName == xtNameConstraint.ShortName && xtNameConstraint.EcuInstance != null)
                        {
                            fxECU.ShortName = xtNameConstraint.EcuInstance.ShortName;
                            break;
                        }
                    }
                }
            }

            // modify signal names
            if (xtSystemManager.SystemSignalNames.Count != 0)
            {
                // Each constraint names a PDU and a system signal inside it. Only the first
                // instance in that PDU carrying a signal with that short name gets a renamed copy.
                // Other instances and the original signal keep their old name.
                foreach (ISystemSignalName xtNameConstraint in xtSystemManager.SystemSignalNames)
                {
                    if (xtNameConstraint.SignalIPdu != null && xtNameConstraint.SystemSignal != null)
                    {
                        // A constraint naming a PDU that is not in the index is ignored without
                        // any message.
                        string tpName = xtNameConstraint.SignalIPdu.ShortName;
                        IPdu fxTargetPdu;
                        if (allPdus.TryGetValue(tpName, out fxTargetPdu))
                        {
                            foreach (ISignalInstance fxSignalInstance in fxTargetPdu.SignalInstances)
                            {
                                ISignal fxTargetSignal = fxSignalInstance.Signal;
                                if (fxTargetSignal != null && fxTargetSignal.ShortName == xtNameConstraint.SystemSignal.ShortName)
                                {
                                    // The copy is found or made by an ID built from the source
                                    // signal's ID plus the new name. Two constraints that give the
                                    // same signal the same new name in different PDUs therefore
                                    // share one copy.
                                    fxSignalInstance.Signal = createDuplicateSignalNewName(fxSystemManager, fxTargetSignal, xtNameConstraint.ShortName);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // create system signal groups
            if (xtSystemManager.SystemSignalGroups.Count != 0)
            {
                // Signals are indexed by UniqueName but looked up below with the extension
                // signal's ShortName, so a signal is found only when those two strings are equal.
                // The first signal for each unique name wins.
                SortedDictionary<string, ISignal> allSignals = new SortedDictionary<string, ISignal>();
                foreach (ISignal fxSignal in fxSystemManager.Signals)
                {
                    if (!allSignals.ContainsKey(fxSignal.UniqueName))
                    {
                        allSignals.Add(fxSignal.UniqueName, fxSignal);
                    }
                }
                // Existing groups are indexed by short name. An extension group whose prefixed
                // name already exists is skipped silently rather than rebuilt.
                SortedDictionary<string, ISignalGroup> allSignalGroups = new SortedDictionary<string, ISignalGroup>();
                foreach (ISignalGroup fxSignalGroup in fxSystemManager.SignalGroups)
                {
                    if (!allSignalGroups.ContainsKey(fxSignalGroup.ShortName))
                    {
                        allSignalGroups.Add(fxSignalGroup.ShortName, fxSignalGroup);
                    }
                }
                foreach (ISystemSignalGroup xtSgCSS in xtSystemManager.SystemSignalGroups)
                {
                    // get signal group name with proper prefix
                    string sgName = getSignalGroupName(xtSgCSS.ShortName);

                    // if not contained, create it
                    if (!allSignalGroups.ContainsKey(sgName))
                    {
                        // doRename stays true only while none of the group's signals has been
                        // found. A group is created only when at least one signal exists and none
                        // of the found signals already sits in a signal group. Example: signal A
                        // is found and ungrouped, and signal B is missing; this yields a group
                        // holding A plus an error for B.
                        bool doRename = true;
                        bool isErrorsReported = false;
                        foreach (ISystemSignal xtSignalCSS in xtSgCSS.SystemSignals)
                        {
                            string signalName = xtSignalCSS.ShortName;
                            // verify the signal is defined in that cluster and is not already in a signal group
                            ISignal fxSignal;
                            if (allSignals.TryGetValue(signalName, out fxSignal))
                            {
                                doRename = false;
                                // Only the first signal that already belongs to a group triggers
                                // the warning pair. isErrorsReported then suppresses further
                                // warnings and blocks creation of the whole group.
                                if (!isErrorsReported && fxSignal.OrderedSignals.Count >= 1)
                                {
                                    VConsole.WriteWarning("Signal {0} is contained in signal group {1}", signalName, fxSignal.OrderedSignals[0].Parent.ShortName);
                                    VConsole.AppndWarning("Cannot create extension signal group {0}", sgName);
                                    isErrorsReported = true;
                                }
                            }
                        }
                        // create signal group
                        if (!doRename && !isErrorsReported)
                        {
                            // The group ID is built from the prefixed name minus its first three
                            // characters, so the name needs at least three characters. For
                            // example, 'ABCSpeed' gives the ID 'SignalGroup_Speed'. The short name
                            // is then set to the full prefixed name, and the group is made
                            // visible.
                            ISignalGroup fxSignalGroup = fxSystemManager.GetSignalGroup("SignalGroup_" + sgName.Substring(3));
                            fxSignalGroup.ShortName = sgName;
                            fxSignalGroup.Hidden = false;
                            fxSignalGroup.AddDesc("", DESC_EXTENSION_SIGNAL_GROUP);
                            // Signals are added in the order the extension lists them, each as its
                            // own ordered-signal entry. Unlike the first pass, a missing signal is
                            // now reported as an error, but the remaining signals are still added.
                            foreach (ISystemSignal xtSignalCSS in xtSgCSS.SystemSignals)
                            {
                                string signalName = xtSignalCSS.ShortName;
                                // verify the signal is defined in that cluster
                                ISignal fxSignal;
                                if (!allSignals.TryGetValue(signalName, out fxSignal))
                                {
                                    VConsole.WriteError("Signal {0} not found", signalName);
                                    VConsole.AppndError("Cannot add signal to extension signal group {0}", sgName);
                                }
                                else
                                {
                                    IOrderedSignal fxOrderedSignal = fxSignalGroup.CreateOrderedSignal();
                                    fxOrderedSignal.Signal = fxSignal;
                                }
                            }
                        }
                    }
                }
            }

            // set PDU hiding to over-write default hiding mechanism
            if (xtSystemManager.SafetyPdus.Count != 0)
            {
                // This map is keyed by PDU ID rather than short name, because the channel loop
                // below matches triggerings through their PDU's ID.
                SortedDictionary<string, IPdu> safetyPdus = new SortedDictionary<string,IPdu>();
                foreach (ISafetyPdu xtPduCSP in xtSystemManager.SafetyPdus)
                {
                    // verify the pdu is defined in that cluster
                    ISignalIPdu xtPdu = xtPduCSP.SignalIPdu;
                    // Safety entries with no PDU, or naming a PDU absent from the index, are
                    // ignored without a message.
                    if (xtPdu != null)
                    {
                        string pduName = xtPdu.ShortName;
                        IPdu fxTargetPdu;
                        if (allPdus.TryGetValue(pduName, out fxTargetPdu))
                        {
                            // A multiplexed PDU that requests gap signals is warned about and
                            // skipped entirely. It gets no safety signal group, is not added to
                            // safetyPdus, and never reaches the timing hook.
                            if (xtPduCSP.CreatePduGapSignals)
                            {
                                if (fxTargetPdu.MultiplexerPdu != null)
                                {
                                    VConsole.WriteWarning("Multiplexed pdu {0} cannot be filled with gap signals", fxTargetPdu.ShortName);
                                    continue;
                                }
                                createPduGapSignals(fxTargetPdu, false, fxSystemManager);
                            }

                            // Each accepted safety PDU gets a signal group flagged as a safety
                            // group. When requested, gap signals are created before this group is
                            // built.
                            ISignalGroup fxSignalGroup = createPduSignalGroup(fxTargetPdu, fxSystemManager);
                            fxSignalGroup.IsSafetyGroup = true;

                            // remember the safety pdu by its ID
                            if (!safetyPdus.ContainsKey(fxTargetPdu.ID))
                            {
                                safetyPdus.Add(fxTargetPdu.ID, fxTargetPdu);
                            }
                        }
                    }
                }

                // fix safety PduTriggering timing if PDU is not COM routed from flexray to CAN
                foreach (IChannel fxChannel in fxSystemManager.Channels)
                {
                    // Only channels that belong to exactly one cluster are checked, since the
                    // routing query needs one cluster short name. Triggerings on channels with
                    // zero or several clusters keep their timing.
                    List<ICluster> fxClusters = fxSystemManager.GetClusters(fxChannel);
                    if (fxClusters.Count == 1)
                    {
                        ICluster fxCluster = fxClusters[0];
                        foreach (IPduTriggering fxPduTriggering in fxChannel.PduTriggerings)
                        {
                            // check if is safety
                            if (fxPduTriggering.Pdu != null && safetyPdus.ContainsKey(fxPduTriggering.Pdu.ID))
                            {
                                // check if senders channels are flexray and PDU is routed
                                if (!xtSystemManager.IsGatewayRoutingFlexrayTxComPdu(fxCluster.ShortName, fxChannel.FlexRayChannelName, fxPduTriggering.Pdu.ShortName))
                                {
                                    // The timing hook runs for a safety PDU triggering unless the
                                    // extension reports that PDU as a COM-routed FlexRay transmit
                                    // PDU for this cluster and channel.
                                    updateSafetyPduTiming(fxPduTriggering);
                                }
                            }
                        }

                    }
                }

                // create missing RTE_SignalIPdu in senderPdu
                createMissingIncludedSignals(fxSystemManager, xtSystemManager);
            }
            
            // apply bidirectional PDUs
            if (xtSystemManager.BidirectionalPdus.Count != 0)
            {
                // Bidirectional marking only sets a flag on the indexed PDU. Entries without a
                // PDU, or naming an unknown one, are skipped silently.
                foreach (IBidirectionalPdu xtPduBP in xtSystemManager.BidirectionalPdus)
                {
                    // verify the pdu is defined in that cluster
                    ISignalIPdu xtPdu = xtPduBP.SignalIPdu;
                    if (xtPdu != null)
                    {
                        string pduName = xtPdu.ShortName;
                        IPdu fxTargetPdu;
                        if (allPdus.TryGetValue(pduName, out fxTargetPdu))
                        {
                            fxTargetPdu.Bidirectional = true;
                        }
                    }
                }
            }
            
            // apply PDU  update signals
            if (xtSystemManager.SignalUpdateDefinitions.Count != 0)
            {
                // Each definition names a PDU, the signal carrying the update bit, and the signals
                // and groups that bit covers. Definitions missing the PDU or the update signal are
                // skipped silently.
                foreach (ISignalUpdateDefinition xtSuDef in xtSystemManager.SignalUpdateDefinitions)
                {
                    ISignalIPdu xtPdu = xtSuDef.SignalIPdu;
                    if (xtPdu != null)
                    {
                        ISystemSignal xtUpdateSignal = xtSuDef.UpdateIndicationSignal;
                        if (xtUpdateSignal != null)
                        {
                            // get IDs from constraints
                            string pduName = xtPdu.ShortName;
                            string updateSignalName = xtUpdateSignal.ShortName;

                            // get PDU described
                            IPdu fxTargetPdu;
                            if (allPdus.TryGetValue(pduName, out fxTargetPdu))
                            {
                                // iterate and apply constraints
                                long? updateBitPosition = null;
                                // allSignalInstances maps each signal short name to its first
                                // instance in this PDU. allSignalGroupInstances collects those
                                // first instances per signal group, using only the first group
                                // each signal is ordered in.
                                SortedDictionary<string, ISignalInstance> allSignalInstances = new SortedDictionary<string, ISignalInstance>();
                                SortedDictionary<string, List<ISignalInstance>> allSignalGroupInstances = new SortedDictionary<string, List<ISignalInstance>>();
                                foreach (ISignalInstance fxSingalInstance in fxTargetPdu.SignalInstances)
                                {
                                    ISignal fxSignal = fxSingalInstance.Signal;
                                    if (fxSignal != null)
                                    {
                                        if (fxSignal.ShortName == updateSignalName)
                                        {
                                            // Every instance carrying the update signal hides that
                                            // signal, and the last one's bit position wins. An
                                            // instance with no bit position leaves the value null,
                                            // which is then reported as not found.
                                            updateBitPosition = fxSingalInstance.BitPosition;
                                            fxSignal.Hidden = true; // this is the update signal and should be hidden
                                        }
                                        if (!allSignalInstances.ContainsKey(fxSignal.ShortName))
                                        {
                                            allSignalInstances.Add(fxSignal.ShortName, fxSingalInstance);
                                            if (fxSignal.OrderedSignals.Count != 0)
                                            {
                                                ISignalGroup fxSignalGroup = fxSignal.OrderedSignals[0].Parent;
                                                if (!allSignalGroupInstances.ContainsKey(fxSignalGroup.ShortName))
                                                {
                                                    allSignalGroupInstances.Add(fxSignalGroup.ShortName, new List<ISignalInstance>());
                                                }
                                                allSignalGroupInstances[fxSignalGroup.ShortName].Add(fxSingalInstance);
                                            }
                                        }
                                    }
                                }

                                // verify update bit what found
                                if (!updateBitPosition.HasValue)
                                {
                                    VConsole.WriteError("Signal {0} not found", updateSignalName);
                                    VConsole.AppndError("Cannot define update indication signal {0}.{1}", pduName, updateSignalName);
                                }
                                else
                                {
                                    // iterate through signal constraints and set update bit position
                                    foreach (ISystemSignal xtSignal in xtSuDef.UpdatedSignals)
                                    {
                                        ISignalInstance fxSiginalInstance;
                                        // Updated signals are looked up by short name among the
                                        // first instances of this PDU. A name that is not present
                                        // is reported, and the other names are still processed.
                                        if (!allSignalInstances.TryGetValue(xtSignal.ShortName, out fxSiginalInstance))
                                        {
                                            VConsole.WriteError("Signal {0} not found", xtSignal.ShortName);
                                            VConsole.AppndError("Cannot select updated signal {0}.{1}", pduName, xtSignal.ShortName);
                                        }
                                        else
                                        {
                                            // Example: an update signal at bit 12 gives every
                                            // listed updated signal a SignalUpdateBitPosition of
                                            // 12.
                                            fxSiginalInstance.SignalUpdateBitPosition = updateBitPosition;
                                        }
                                    }

                                    // iterate through group constraints and set group update bit position
                                    foreach (ISystemSignalGroup xtSignalGroup in xtSuDef.UpdatedSignalGroups)
                                    {
                                        // Group names go through the same prefixing as group
                                        // creation. Every collected instance of a matching group
                                        // in this PDU gets the group update bit position.
                                        string groupName = getSignalGroupName(xtSignalGroup.ShortName);
                                        if (!allSignalGroupInstances.ContainsKey(groupName))
                                        {
                                            VConsole.WriteError("Signal group {0} not found", groupName);
                                            VConsole.AppndError("Cannot select updated signal group {0}.{1}", pduName, groupName);
                                        }
                                        else
                                        {
                                            foreach (ISignalInstance siginst in allSignalGroupInstances[groupName])
                                            {
                                                siginst.SignalGroupUpdateBitPosition = updateBitPosition;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            
            // apply gateway routings
            if (xtSystemManager.GatewayRoutings.Count > 0)
            {
                // check sender and receiver channels
                SortedDictionary<string, List<string>> comSenders = new SortedDictionary<string, List<string>>();
                // comSenders maps each source or target PDU short name to the cluster labels it is
                // mapped on, without repeats. comSenderTypes records send types for target PDUs
                // only.
                SortedDictionary<string, SignalSendType> comSenderTypes = new SortedDictionary<string, SignalSendType>();
                foreach (IGatewayRouting xtGatewayRouting in xtSystemManager.GatewayRoutings)
                {
                    foreach (IComMessageRouting xtComMsgRouting in xtGatewayRouting.ComMessageRoutings)
                    {
                        // combine sender with all pdus mapped
                        if (xtComMsgRouting.SourceFlexrayCluster != null)
                        {
                            // The label is the cluster name, followed by the channel in
                            // parentheses when one is given. For example, cluster FR1 with channel
                            // A gives 'FR1(A)', and an empty channel gives just 'FR1'.
                            string senderCluster = xtComMsgRouting.SourceFlexrayChannel == ""
                                ? xtComMsgRouting.SourceFlexrayCluster.ShortName
                                : xtComMsgRouting.SourceFlexrayCluster.ShortName + "(" + xtComMsgRouting.SourceFlexrayChannel + ")";

                            foreach (IIPduMapping xtIPduMapping in xtComMsgRouting.IPduMappings)
                            {
                                if (xtIPduMapping.SourceIPdu != null)
                                {
                                    if (!comSenders.ContainsKey(xtIPduMapping.SourceIPdu.ShortName))
                                    {
                                        comSenders.Add(xtIPduMapping.SourceIPdu.ShortName, new List<string>());
                                    }
                                    if (!comSenders[xtIPduMapping.SourceIPdu.ShortName].Contains(senderCluster))
                                    {
                                        comSenders[xtIPduMapping.SourceIPdu.ShortName].Add(senderCluster);
                                    }
                                }
                            }
                        }

                        // combine target with all pdus mapped
                        if (xtComMsgRouting.TargetFlexrayCluster != null)
                        {
                            // Target labels are built the same way as source labels and go into
                            // the same map. From here on, source and target PDUs are treated
                            // alike.
                            string targetCluster = xtComMsgRouting.TargetFlexrayChannel == ""
                                ? xtComMsgRouting.TargetFlexrayCluster.ShortName
                                : xtComMsgRouting.TargetFlexrayCluster.ShortName + "(" + xtComMsgRouting.TargetFlexrayChannel + ")";

                            foreach (IIPduMapping xtIPduMapping in xtComMsgRouting.IPduMappings)
                            {
                                if (xtIPduMapping.TargetIPdu != null)
                                {
                                    if (!comSenders.ContainsKey(xtIPduMapping.TargetIPdu.ShortName))
                                    {
                                        comSenders.Add(xtIPduMapping.TargetIPdu.ShortName, new List<string>());
                                    }
                                    if (!comSenders[xtIPduMapping.TargetIPdu.ShortName].Contains(targetCluster))
                                    {
                                        comSenders[xtIPduMapping.TargetIPdu.ShortName].Add(targetCluster);
                                        // A send type is recorded only when this target label is
                                        // first added for the PDU. A later mapping to a different
                                        // target label overwrites it, so the last newly added
                                        // target that has a send type decides.
                                        if (xtIPduMapping.SendType.HasValue)
                                        {
                                            comSenderTypes[xtIPduMapping.TargetIPdu.ShortName] = xtIPduMapping.SendType.Value;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // verify all type of pdus, signals
                foreach (KeyValuePair<string, List<string>> senderPduCluster in comSenders)
                {
                    // check broadcast pdu
                    IPdu fxTargetPdu;
                    // A routed PDU name that is not in the index is skipped without a message.
                    if (allPdus.TryGetValue(senderPduCluster.Key, out fxTargetPdu))
                    {
                        // error for multiplexed pdu
                        if (fxTargetPdu.MultiplexerPdu != null)
                        {
                            // A multiplexed PDU is reported and skipped. It keeps its proxy
                            // settings and gets no proxy signals.
                            VConsole.WriteError("Multiplexed pdu {0} cannot be COM routed", fxTargetPdu.ShortName);
                            continue;
                        }

                        // error for update pdu
                        bool isUpdate = false;
                        // This check reads the update bit positions set by the update-definition
                        // step above. A PDU with update signals is rejected only because that step
                        // runs first.
                        foreach (ISignalInstance fxSignalInstance in fxTargetPdu.SignalInstances)
                        {
                            if (fxSignalInstance.SignalUpdateBitPosition != null || fxSignalInstance.SignalGroupUpdateBitPosition != null)
                            {
                                isUpdate = true;
                                break;
                            }
                        }
                        if (isUpdate)
                        {
                            VConsole.WriteError("Pdu {0} with update signal cannot be COM routed", fxTargetPdu.ShortName);
                            continue;
                        }

                        // create proxy signals
                        // set trigger for signal send
                        if (comSenderTypes.ContainsKey(senderPduCluster.Key))
                        {
                            // Cyclic clears the proxy send trigger. OnWrite variants map to Other
                            // and OnChange variants to ValueChanged, and repetition is set only
                            // for the WithRepetition variants. With no recorded send type, the
                            // PDU's proxy settings stay as they were.
                            if (comSenderTypes[senderPduCluster.Key] == SignalSendType.Cyclic)
                            {
                                fxTargetPdu.ProxySendType = null;
                                fxTargetPdu.ProxySendWithRepetition = false;
                            }
                            if (comSenderTypes[senderPduCluster.Key] == SignalSendType.OnWrite)
                            {
                                fxTargetPdu.ProxySendType = ExecuteConditionSignalState.Other;
                                fxTargetPdu.ProxySendWithRepetition = false;
                            }
                            if (comSenderTypes[senderPduCluster.Key] == SignalSendType.OnWriteWithRepetition)
                            {
                                fxTargetPdu.ProxySendType = ExecuteConditionSignalState.Other;
                                fxTargetPdu.ProxySendWithRepetition = true;
                            }
                            if (comSenderTypes[senderPduCluster.Key] == SignalSendType.OnChange)
                            {
                                fxTargetPdu.ProxySendType = ExecuteConditionSignalState.ValueChanged;
                                fxTargetPdu.ProxySendWithRepetition = false;
                            }
                            if (comSenderTypes[senderPduCluster.Key] == SignalSendType.OnChangeWithRepetition)
                            {
                                fxTargetPdu.ProxySendType = ExecuteConditionSignalState.ValueChanged;
                                fxTargetPdu.ProxySendWithRepetition = true;
                            }
                        }
                        // Proxy signals are created for every routed PDU that passed both checks,
                        // whether or not a send type was recorded.
                        createPduProxySignals(fxTargetPdu, fxSystemManager);
                    }
                }

                // create missing RTE_SignalIPdu in senderPdu
                createMissingIncludedSignals(fxSystemManager, xtSystemManager);
            }
            
            // apply PNC configurations
            if (xtSystemManager.PncConfigurations.Count > 0)
            {
                // iterate on ECU output ports
                foreach (IECU fxECU in fxSystemManager.ECUs)
                {
                    // Only output ports are scanned, so PNC flags are derived from each sending
                    // ECU's view of its NM PDUs.
                    foreach (IConnector fxConnector in fxECU.Connectors)
                    {
                        foreach (IECUPort fxECU2ECUPort in fxConnector.OutputPorts)
                        {
                            // Each PDU on the port is paired with its signal instances. Null PDUs
                            // and PDUs that are not NM PDUs are skipped.
                            Dictionary<IPdu, List<ISignalInstance>> pdusAndSignalInstances = getPdusAndSignalInstances(fxECU2ECUPort);
                            foreach (KeyValuePair<IPdu, List<ISignalInstance>> pduAndSignalInstances in pdusAndSignalInstances)
                            {
                                IPdu fxPdu = pduAndSignalInstances.Key;
                                if (fxPdu != null && fxPdu.PduType == PduType.Nm)
                                {
                                    List<ISignalInstance> fxSignalInstances = pduAndSignalInstances.Value;
                                    foreach (ISignalInstance fxSignalInstance in fxSignalInstances)
                                    {
                                        // Hidden instances are skipped. So are instances lacking a
                                        // bit position or byte order, because the PNC start bit
                                        // cannot be computed without both.
                                        if (!fxSignalInstance.Hidden && fxSignalInstance.BitPosition.HasValue && fxSignalInstance.IsHighLowByteOrder.HasValue)
                                        {
                                            // check if pnc bit
                                            ISignal fxSignal = fxSignalInstance.Signal;
                                            if (fxSignal != null)
                                            {
                                                ICoding fxCoding = fxSignal.Coding;
                                                if (fxCoding != null && fxCoding.BitLength.HasValue)
                                                {
                                                    // For high-low byte order, the bit index is mirrored
                                                    // inside its byte by XOR with 7: bit 10 becomes 13,
                                                    // and bit 8 becomes 15. Other byte orders use the
                                                    // position unchanged. The start bit and the coding's
                                                    // bit length are then checked against this ECU's
                                                    // current short name.
                                                    long pncBit = fxSignalInstance.IsHighLowByteOrder.Value ? (fxSignalInstance.BitPosition.Value ^ 0x07) : fxSignalInstance.BitPosition.Value;
                                                    long pncLen = fxCoding.BitLength.Value;
                                                    if (xtSystemManager.IsPncSignal(fxECU.ShortName, pncBit, pncLen))
                                                    {
                                                        // A match only ever sets the flag. A coding flagged
                                                        // earlier is never cleared here.
                                                        fxCoding.IsPncSignal = true;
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
        /// Called for each safety PDU triggering that is not COM-routed FlexRay transmit. The body
        /// is empty, so triggering timing stays unchanged unless a derived converter overrides this
        /// method.
        /// </summary>
        protected virtual void updateSafetyPduTiming(IPduTriggering fxPduTriggering)
        {
        }

        private ISignal createDuplicateSignalNewName(SystemManager fxSystemManager, ISignal fxSourceSignal, string siName)
        {
            // The copy is requested by an ID made from the source ID and the new name; for
            // example, source ID 'S1' and name 'SpeedRear' give 'S1_SpeedRear'. A signal under
            // that ID that already has a non-empty short name is returned unchanged, so repeated
            // renames reuse it.
            ISignal fxSignal = fxSystemManager.GetSignal(fxSourceSignal.ID + "_" + siName);
            if (fxSignal.ShortName != "")
            {
                return  fxSignal;
            }
            // A signal without a short name yet takes the new name. It also takes the source's
            // long name and description, default value, coding, request and CRC settings, hidden
            // flag, and ECU sending behaviours.
            fxSignal.ShortName = siName;
            copyLongNameAndDesc(fxSourceSignal, fxSignal);
            fxSignal.DefaultValue = fxSourceSignal.DefaultValue;
            fxSignal.Coding = fxSourceSignal.Coding;
            fxSignal.IsRequest = fxSourceSignal.IsRequest;
            fxSignal.CrcID = fxSourceSignal.CrcID;
            fxSignal.Hidden = fxSourceSignal.Hidden;
            foreach (KeyValuePair<EcuSendingBehaviorSystemState, EcuSendingBehaviorType> kvp in fxSourceSignal.EcuSendingBehaviors)
            {
                fxSignal.EcuSendingBehaviors.Add(kvp.Key, kvp.Value);
            }
            // Only the Type of the signal type is copied, into a signal type obtained from the new
            // signal. When the source has no signal type, none is requested for the copy.
            if (fxSourceSignal.SignalType != null)
            {
                ISignalType fxSignalType = fxSignal.GetSignalType();
                fxSignalType.Type = fxSourceSignal.SignalType.Type;
            }
            return fxSignal;
        }

        // change default mapping of receivers for frames
        // this is needed for the bidirectional feature configured in ECU Extract
        public override void SetSourceTargetECUs(SystemManager fxSystemManager)
        {
            // For each ECU, TPL frames on its input ports gain the ECU as a target, and TPL frames
            // on its output ports gain it as a source. Frames of other types, or with no frame
            // type, are left unchanged.
            foreach (IECU fxECU in fxSystemManager.ECUs)
            {
                foreach (IConnector fxConnector in fxECU.Connectors)
                {
                    foreach (IECUPort fxECUPort in fxConnector.InputPorts)
                    {
                        // Ports without a frame triggering or a frame are skipped.
                        IFrameTriggering fxFrameTriggering = fxECUPort.FrameTriggering;
                        if (fxFrameTriggering != null)
                        {
                            IFrame fxFrame = fxFrameTriggering.Frame;
                            if (fxFrame != null)
                            {
                                FrameType? fxFrameType = fxFrame.FrameType;
                                if (fxFrameType != null)
                                {
                                    if (fxFrame.FrameType == FrameType.Tpl)
                                    {
                                        // The Contains check keeps a frame from listing the same
                                        // ECU twice when several input ports carry it.
                                        if (!fxFrame.TargetECUs.Contains(fxECU))
                                        {
                                            fxFrame.AddTargetECU(fxECU);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Output ports mirror the input pass but add the ECU to SourceECUs, again only
                    // once per frame.
                    foreach (IECUPort fxECUPort in fxConnector.OutputPorts)
                    {
                        IFrameTriggering fxFrameTriggering = fxECUPort.FrameTriggering;
                        if (fxFrameTriggering != null)
                        {
                            IFrame fxFrame = fxFrameTriggering.Frame;
                            if (fxFrame != null)
                            {
                                FrameType? fxFrameType = fxFrame.FrameType;
                                if (fxFrameType != null)
                                {
                                    if (fxFrame.FrameType == FrameType.Tpl)
                                    {
                                        if (!fxFrame.SourceECUs.Contains(fxECU))
                                        {
                                            fxFrame.AddSourceECU(fxECU);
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
