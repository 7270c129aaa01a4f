/*
 * Checks and repairs a FIBEX 3.0 system model held by a SystemManager, reporting each finding
 * through VConsole as a warning or an error. It mostly edits the model in place: it fills defaults
 * into clusters that lack attributes, prunes ECU port entries that do not match their frame,
 * records which multiplexed PDU owns each part PDU, rewrites some timing values and derives a
 * controller ratio. The passes run in a fixed order, and later passes depend on earlier ones. The
 * protocol checks read cluster values that the default step has just filled in. The signal-group
 * count sees ports after pruning. The timing passes act only on PDUs whose MultiplexerPdu link was
 * set by the multiplexer pass. Three helper methods run last, on the fully adjusted model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using System.Diagnostics;

using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.FibexModel;
using GenTool_CsAsrSystemDesc.Logging;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    partial class FibexConverter30 : FibexConverter
    {
		/// <summary>
		/// Runs every pass once, top to bottom, over the whole model. Nothing is returned: the
		/// result is the changed model plus the messages written to VConsole. Most findings only
		/// produce a message. Model values change only where a default is filled in, a port entry
		/// is deleted, a link, timing value or ratio is written, or the Hidden and
		/// SegmentPositionsValid flags are set.
		/// </summary>
		public override void CheckConsistency(SystemManager fxSystemManager)
        {
            // Before any check runs, every signal group is unconditionally set to Hidden = false,
            // whatever value it was loaded with.
            foreach (
                ISignalGroup signalGroup in fxSystemManager.SignalGroups)
            {
                signalGroup.Hidden = false;
            }

            // The TP pass only reads the model. It walks every connection of every channel of
            // every TP configuration and writes no value back.
            foreach (
                ITpConfig tpConfig in fxSystemManager.TpConfigs)
            {
                foreach (
                    ITpChannel tpChannel in tpConfig.TpChannels)
                {
                    foreach (
                        ITpConnection tpConnection in tpChannel.TpConnections)
                    {
                        // The two flags add up over both the receiver and the transmitter nodes of
                        // one connection. A physical Rx node together with a functional Tx node
                        // therefore triggers the warning just as two mixed Rx nodes would.
                        bool hasPhysical = false;
                        bool hasFunctional = false;
                        foreach (
                            ITpNode tpNode in tpConnection.TpNodeRxs)
                        {
                            // A node with no addressing value is skipped, so it can never make the
                            // connection look mixed.
                            if (tpNode.Addressing != null)
                            {
                                if (tpNode.Addressing == AddressingType.Physical)
                                {
                                    hasPhysical = true;
                                }
                                if (tpNode.Addressing == AddressingType.Functional)
                                {
                                    hasFunctional = true;
                                }
                            }
                        }
                        foreach (
                            ITpNode tpNode in tpConnection.TpNodeTxs)
                        {
                            if (tpNode.Addressing != null)
                            {
                                if (tpNode.Addressing == AddressingType.Physical)
                                {
                                    hasPhysical = true;
                                }
                                if (tpNode.Addressing == AddressingType.Functional)
                                {
                                    hasFunctional = true;
                                }
                            }
                        }
						// The mixed case only produces a warning; the connection and its nodes
						// stay as they are.
						if (hasPhysical
							&&
							hasFunctional)
						{
							VConsole.WriteWarning(
							   "TP connection {0} has both physical and functional TP nodes",
							   tpConnection.ShortName);
						}
                    }
                }
            }

            // Missing cluster attributes are filled with defaults first, because the protocol
            // branches below read IsHighLowBitOrder.Value and BitCountingPolicy.Value directly and
            // need them to be set.
            foreach (
                ICluster cluster in fxSystemManager.Clusters)
            {
                // Each missing attribute produces an error, followed by an AppndError line that
                // names the value being substituted.
                if (cluster.IsHighLowBitOrder == null)
                {
                    VConsole.WriteError(
                       "Cluster {0} has no bit order",
                       cluster.ShortName);
                    VConsole.AppndError(
                       "The cluster obtains a decreasing bit order");
                    // True is the decreasing bit order, the same value the CAN, MOST and FlexRay
                    // checks below require.
                    cluster.IsHighLowBitOrder = true;
                }
                if (cluster.BitCountingPolicy == null)
                {
                    VConsole.WriteError(
                       "Cluster {0} has no bit counting policy",
                       cluster.ShortName);
                    VConsole.AppndError(
                       "The cluster obtains a sawtooth bit counting policy");
                    // Sawtooth is the policy the CAN, MOST and FlexRay branches expect. A LIN
                    // cluster that falls back to it will fail the monotone check further down.
                    cluster.BitCountingPolicy = BitCountingPolicy.Sawtooth;
                }
                if (cluster.ProtocolType == null)
                {
                    VConsole.WriteError(
                       "Cluster {0} has no protocol type", 
                       cluster.ShortName);
                    VConsole.AppndError(
                       "The cluster obtains FlexRay as protocol type");
                    // Once FlexRay is filled in, a cluster that had no protocol type goes through
                    // the FlexRay branch below, if that is the flag its protocol type sets.
                    cluster.ProtocolType = ProtocolType.FlexRay;
                }
                // The else-if chain tests CAN, LIN, MOST and FlexRay in that order, so each
                // cluster gets at most one protocol branch. These branches only report errors and
                // correct nothing. For example, a LIN cluster with no bit order gets true above
                // and then at once fails the increasing-order check here, so it produces two
                // errors.
                if (cluster.CAN)
                {
                    if (!cluster.IsHighLowBitOrder.Value)
                    {
                        VConsole.WriteError(
                               "CAN cluster {0} has no decreasing bit order",
                               cluster.ShortName);
                    }
                    if (cluster.BitCountingPolicy.Value != BitCountingPolicy.Sawtooth)
                    {
                        VConsole.WriteError(
                               "CAN cluster {0} has no sawtooth bit counting policy",
                               cluster.ShortName);
                    }
                }
                else
                if (cluster.LIN)
                {
                    // LIN is the only protocol that expects IsHighLowBitOrder to be false, the
                    // increasing order; true is reported.
                    if (cluster.IsHighLowBitOrder.Value)
                    {
                        VConsole.WriteError(
                               "LIN cluster {0} has no increasing bit order",
                               cluster.ShortName);
                    }
                    // LIN needs the Monotone policy, while every other protocol branch needs
                    // Sawtooth.
                    if (cluster.BitCountingPolicy.Value != BitCountingPolicy.Monotone)
                    {
                        VConsole.WriteError(
                               "LIN cluster {0} has no monotone bit counting policy",
                               cluster.ShortName);
                    }
                }
                else
                if (cluster.MOST)
                {
                    // MOST has the same requirements as CAN: decreasing bit order and sawtooth
                    // counting.
                    if (!cluster.IsHighLowBitOrder.Value)
                    {
                        VConsole.WriteError(
                               "MOST cluster {0} has no decreasing bit order",
                               cluster.ShortName);
                    }
                    if (cluster.BitCountingPolicy.Value != BitCountingPolicy.Sawtooth)
                    {
                        VConsole.WriteError(
                               "MOST cluster {0} has no sawtooth bit counting policy",
                               cluster.ShortName);
                    }
                }
                else
                if (cluster.FlexRay)
                {
                    // FlexRay also needs decreasing order and sawtooth counting, which are the two
                    // defaults filled in above.
                    if (!cluster.IsHighLowBitOrder.Value)
                    {
                        VConsole.WriteError(
                               "FlexRay cluster {0} has no decreasing bit order",
                               cluster.ShortName);
                    }
                    if (cluster.BitCountingPolicy.Value != BitCountingPolicy.Sawtooth)
                    {
                        VConsole.WriteError(
                               "FlexRay cluster {0} has no sawtooth bit counting policy",
                               cluster.ShortName);
                    }
                }
            }

            // The diagnostic address check is skipped for any ECU without a ResponseAddress30.
            // Otherwise each of its physical diagnostic addresses is compared with the response
            // address.
            foreach (
                IECU ecu in fxSystemManager.ECUs)
            {
                if (ecu.ResponseAddress30 != null)
                {
                    foreach (
                        KeyValuePair<ITpAddress, AddressingType> dia in ecu.DiagnosticAddresses30)
                    {
                        // The != test compares ITpAddress references, which is object identity, so
                        // a separate address object with an equal number still passes this test.
                        // Both numeric values must be present because the message reads
                        // Value.Value from each. Only Physical entries are compared; functional
                        // ones are ignored.
                        if (dia.Value == AddressingType.Physical
                            &&
                            dia.Key != ecu.ResponseAddress30
                            &&
                            dia.Key.Value != null
                            &&
                            ecu.ResponseAddress30.Value != null)
                        {
                            // X2 sets a minimum of two hex digits: a value of 5 prints as 0x05,
                            // and 0x7E0 prints in full as 0x7E0.
                            VConsole.WriteWarning(
                               "ECU {0} physical diagnostic address 0x{1:X2} is different from response address 0x{2:X2}",
                               ecu.ShortName,
                               dia.Key.Value.Value,
                               ecu.ResponseAddress30.Value.Value);
                        }
                    }
                }
            }

            // This pass prunes every ECU connector port, input and output alike. An included PDU
            // is dropped when the port's frame does not carry it. An included signal is dropped
            // when it is unresolved or belongs to a different PDU.
            foreach (
                IECU ecu in fxSystemManager.ECUs)
            {
                foreach (
                    IConnector connector in ecu.Connectors)
                {
                    foreach (
                        IECUPort inputPort in connector.InputPorts)
                    {
                        // A port with no frame triggering, or whose triggering has no frame, is
                        // left alone, since there is no frame to check it against.
                        IFrameTriggering frameTriggering = inputPort.FrameTriggering;
                        if (frameTriggering != null)
                        {
                            IFrame frame = frameTriggering.Frame;
                            if (frame != null)
                            {
                                // A port flagged CompleteFrame is not inspected at all, so its
                                // included PDUs and signals stay as they are.
                                if (inputPort.CompleteFrame)
                                {
                                    // no consistency check needed
                                }
                                else
                                {
                                    // Deletions are collected during the loop and applied after
                                    // it, so the IncludedPdus collection is not changed while the
                                    // foreach is still walking it.
                                    List<IIncludedPdu> pduCandidatesToDelete = new List<IIncludedPdu>();
                                    foreach (IIncludedPdu includedPdu in inputPort.IncludedPdus)
                                    {
                                        IPduTriggering pduTriggering = includedPdu.PduTriggering;
                                        // An included PDU with no triggering, or whose triggering
                                        // has no PDU, is neither checked nor deleted.
                                        if (pduTriggering != null)
                                        {
                                            IPdu pdu = pduTriggering.Pdu;
                                            if (pdu != null)
                                            {
                                                // The search runs over every PDU instance of the
                                                // frame and does not stop at the first hit; the flag
                                                // only goes from false to true.
                                                bool foundInFibexFrame = false;
                                                foreach (
                                                    IPduInstance pduInstance in frame.PduInstances)
                                                {
                                                    // For a plain PDU instance the test is a reference
                                                    // match on the PDU itself. For a multiplexed one,
                                                    // only its switched and static part PDUs are
                                                    // compared, and the container PDU is not. For
                                                    // example, a frame holding container M with switched
                                                    // parts A and B matches an included A or B, but not
                                                    // an included M.
                                                    if (pduInstance.Pdu.Multiplexers.Count == 0)
                                                    {
                                                        if (pduInstance.Pdu == pdu)
                                                        {
                                                            foundInFibexFrame = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Only the first multiplexer is searched. The PDU
                                                        // pass further down reports any PDU with more than
                                                        // one multiplexer as an error.
                                                        IMultiplexer30 multiplexer =
                                                            pduInstance.Pdu.Multiplexers[0];
                                                        // A multiplexer may have a dynamic part, a static
                                                        // part or both. Each part is searched only when it
                                                        // exists.
                                                        if (multiplexer.DynamicPart != null)
                                                        {
                                                            foreach (
                                                                ISwitchedPduInstance swichedPduInstance
                                                                    in multiplexer.DynamicPart.SwitchedPduInstances)
                                                            {
                                                                if (swichedPduInstance.Pdu == pdu)
                                                                {
                                                                    foundInFibexFrame = true;
                                                                }
                                                            }
                                                        }
                                                        if (multiplexer.StaticPart != null)
                                                        {
                                                            foreach (
                                                                IStaticPduInstance staticPduInstance
                                                                    in multiplexer.StaticPart.StaticPduInstances)
                                                            {
                                                                if (staticPduInstance.Pdu == pdu)
                                                                {
                                                                    foundInFibexFrame = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // An included PDU that is not found gets an error
                                                // naming the ECU, the frame instance ID, the frame
                                                // and the PDU. It is then queued for removal, and
                                                // its included signals are never examined.
                                                if (!foundInFibexFrame)
                                                {
                                                    VConsole.WriteError(
                                                       "ECU input port {0}.{1} refers to Fibex frame {2} and unassigned pdu {3}",
                                                       ecu.ShortName,
                                                       frameTriggering.FrameInstID,
                                                       frame.ShortName,
                                                       pdu.ShortName);
                                                    VConsole.AppndError(
                                                               "The pdu is removed from the input port");
                                                    pduCandidatesToDelete.Add(includedPdu);
                                                }
                                                else
                                                {
                                                    // A PDU that is found and flagged CompletePdu keeps
                                                    // all its signals unchecked.
                                                    if (includedPdu.CompletePdu)
                                                    {
                                                        // no consistency check needed
                                                    }
                                                    else
                                                    {
                                                        // Signal removals are also deferred and applied
                                                        // after the loop, so IncludedSignals is not changed
                                                        // while it is being walked.
                                                        List<IIncludedSignal> signalCandidatesToDelete = new List<IIncludedSignal>();
                                                        foreach (
                                                            IIncludedSignal includedSignal in includedPdu.IncludedSignals)
                                                        {
                                                            ISignalInstance signalInstance = includedSignal.SignalInstance;
                                                            // An included signal with no signal instance is kept
                                                            // untouched.
                                                            if (signalInstance != null)
                                                            {
                                                                // Unresolved signal instances are removed without
                                                                // any message, unlike the parent-mismatch case
                                                                // below.
                                                                if (!signalInstance.Resolved)
                                                                {
                                                                    signalCandidatesToDelete.Add(includedSignal);
                                                                }
                                                                else
                                                                {
                                                                    // A resolved instance must belong to the same PDU
                                                                    // that the triggering points to, again compared by
                                                                    // reference. The error prints the expected frame.pdu
                                                                    // pair next to the instance's actual
                                                                    // parentPdu.signal pair.
                                                                    if (signalInstance.ParentPdu != pdu)
                                                                    {
                                                                        VConsole.WriteError(
                                                                           "ECU input port {0}.{1} refers to pdu instance {2}.{3} and signal instance {4}.{5}",
                                                                           ecu.ShortName,
                                                                           frameTriggering.FrameInstID,
                                                                           frame.ShortName,
                                                                           pdu.ShortName,
                                                                           signalInstance.ParentPdu.ShortName,
                                                                           signalInstance.Signal.ShortName);
                                                                        VConsole.AppndError(
                                                                               "The signal instance is removed from the input port");
                                                                        signalCandidatesToDelete.Add(includedSignal);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        // Signals are deleted from this included PDU only,
                                                        // after all of its signals have been inspected.
                                                        foreach (IIncludedSignal includedSignal in signalCandidatesToDelete)
                                                        {
                                                            includedPdu.DeleteIncludedSignal(includedSignal);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Included PDUs are removed from the port only after the whole
                                    // list has been inspected, which also means removed PDUs took
                                    // no part in the signal pruning above.
                                    foreach (IIncludedPdu includedPdu in pduCandidatesToDelete)
                                    {
                                        inputPort.DeleteIncludedPdu(includedPdu);
                                    }
                                }
                            }
                        }
                    }
                    // Output ports go through the same pruning as input ports; only the message
                    // texts say output port instead of input port.
                    foreach (
                        IECUPort outputPort in connector.OutputPorts)
                    {
                        IFrameTriggering frameTriggering = outputPort.FrameTriggering;
                        if (frameTriggering != null)
                        {
                            IFrame frame = frameTriggering.Frame;
                            if (frame != null)
                            {
                                if (outputPort.CompleteFrame)
                                {
                                    // no consistency check needed
                                }
                                else
                                {
                                    List<IIncludedPdu> pduCandidatesToDelete = new List<IIncludedPdu>();
                                    foreach (IIncludedPdu includedPdu in outputPort.IncludedPdus)
                                    {
                                        IPduTriggering pduTriggering = includedPdu.PduTriggering;
                                        if (pduTriggering != null)
                                        {
                                            IPdu pdu = pduTriggering.Pdu;
                                            if (pdu != null)
                                            {
                                                // The frame search works as on the input side: a
                                                // reference match for plain PDUs, and only the first
                                                // multiplexer's switched and static part PDUs for
                                                // multiplexed ones.
                                                bool foundInFibexFrame = false;
                                                foreach (
                                                    IPduInstance pduInstance in frame.PduInstances)
                                                {
                                                    if (pduInstance.Pdu.Multiplexers.Count == 0)
                                                    {
                                                        if (pduInstance.Pdu == pdu)
                                                        {
                                                            foundInFibexFrame = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        IMultiplexer30 multiplexer =
                                                            pduInstance.Pdu.Multiplexers[0];
                                                        if (multiplexer.DynamicPart != null)
                                                        {
                                                            foreach (
                                                                ISwitchedPduInstance swichedPduInstance
                                                                    in multiplexer.DynamicPart.SwitchedPduInstances)
                                                            {
                                                                if (swichedPduInstance.Pdu == pdu)
                                                                {
                                                                    foundInFibexFrame = true;
                                                                }
                                                            }
                                                        }
                                                        if (multiplexer.StaticPart != null)
                                                        {
                                                            foreach (
                                                                IStaticPduInstance staticPduInstance
                                                                    in multiplexer.StaticPart.StaticPduInstances)
                                                            {
                                                                if (staticPduInstance.Pdu == pdu)
                                                                {
                                                                    foundInFibexFrame = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // Unmatched PDUs are reported and queued for removal
                                                // from this output port. Their signals are not
                                                // checked.
                                                if (!foundInFibexFrame)
                                                {
                                                    VConsole.WriteError(
                                                       "ECU output port {0}.{1} refers to Fibex frame {2} and unassigned pdu {3}",
                                                       ecu.ShortName,
                                                       frameTriggering.FrameInstID,
                                                       frame.ShortName,
                                                       pdu.ShortName);
                                                    VConsole.AppndError(
                                                                 "The pdu is removed from the output port");
                                                    pduCandidatesToDelete.Add(includedPdu);
                                                }
                                                else
                                                {
                                                    if (includedPdu.CompletePdu)
                                                    {
                                                        // no consistency check needed
                                                    }
                                                    else
                                                    {
                                                        List<IIncludedSignal> signalCandidatesToDelete = new List<IIncludedSignal>();
                                                        foreach (
                                                            IIncludedSignal includedSignal in includedPdu.IncludedSignals)
                                                        {
                                                            ISignalInstance signalInstance = includedSignal.SignalInstance;
                                                            if (signalInstance != null)
                                                            {
                                                                // As on the input side, unresolved signal instances
                                                                // are dropped from the output port without a
                                                                // message.
                                                                if (!signalInstance.Resolved)
                                                                {
                                                                    signalCandidatesToDelete.Add(includedSignal);
                                                                }
                                                                else
                                                                {
                                                                    // A signal instance whose parent PDU differs from
                                                                    // the triggered PDU is reported and removed from
                                                                    // this output port.
                                                                    if (signalInstance.ParentPdu != pdu)
                                                                    {
                                                                        VConsole.WriteError(
                                                                           "ECU output port {0}.{1} refers to pdu instance {2}.{3} and signal instance {4}.{5}",
                                                                           ecu.ShortName,
                                                                           frameTriggering.FrameInstID,
                                                                           frame.ShortName,
                                                                           pdu.ShortName,
                                                                           signalInstance.ParentPdu.ShortName,
                                                                           signalInstance.Signal.ShortName);
                                                                        VConsole.AppndError(
                                                                                "The signal instance is removed from the output port");
                                                                        signalCandidatesToDelete.Add(includedSignal);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        foreach (IIncludedSignal includedSignal in signalCandidatesToDelete)
                                                        {
                                                            includedPdu.DeleteIncludedSignal(includedSignal);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Deferred PDU removals for the output port run after its
                                    // included PDUs have all been inspected.
                                    foreach (IIncludedPdu includedPdu in pduCandidatesToDelete)
                                    {
                                        outputPort.DeleteIncludedPdu(includedPdu);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The signal-group completeness pass runs after pruning, so signals removed above
            // count as missing here. It only warns and changes nothing.
            foreach (
                IECU ecu in fxSystemManager.ECUs)
            {
                foreach (
                    IConnector connector in ecu.Connectors)
                {
                    foreach (
                        IECUPort inputPort in connector.InputPorts)
                    {
                        // Ports flagged CompleteFrame, and ports without a frame triggering, are
                        // not checked for completeness.
                        if (!inputPort.CompleteFrame)
                        {
                            IFrameTriggering frameTriggering = inputPort.FrameTriggering;
                            if (frameTriggering != null)
                            {
                                foreach (IIncludedPdu includedPdu in inputPort.IncludedPdus)
                                {
                                    // The check runs for each included PDU that is not flagged
                                    // CompletePdu.
                                    if (!includedPdu.CompletePdu)
                                    {
                                        // The map is rebuilt for each included PDU, so
                                        // completeness is judged within one PDU at a time. A group
                                        // whose signals are split across two included PDUs of the
                                        // same port is reported once for each PDU, each time with
                                        // that PDU's share.
                                        Dictionary<ISignalGroup, List<ISignalInstance>> signalGroupToSignalInstances =
                                            new Dictionary<ISignalGroup, List<ISignalInstance>>();
                                        foreach (
                                            IIncludedSignal includedSignal in includedPdu.IncludedSignals)
                                        {
                                            ISignalInstance signalInstance = includedSignal.SignalInstance;
                                            if (signalInstance != null)
                                            {
                                                ISignal signal = signalInstance.Signal;
                                                if (signal != null)
                                                {
                                                    // Only signals with exactly one OrderedSignals entry
                                                    // are counted. A signal with none belongs to no
                                                    // group. A signal with several entries is skipped,
                                                    // so it never counts toward any group.
                                                    if (signal.OrderedSignals.Count != 0)
                                                    {
                                                        if (signal.OrderedSignals.Count == 1)
                                                        {
                                                            // The single ordered-signal entry leads to its group
                                                            // through Parent, and that group becomes the key
                                                            // that collects this PDU's instances.
                                                            ISignalGroup signalGroup =
                                                                signal.OrderedSignals[0].Parent;
                                                            if (!signalGroupToSignalInstances.ContainsKey(signalGroup))
                                                            {
                                                                signalGroupToSignalInstances.Add(
                                                                   signalGroup,
                                                                   new List<ISignalInstance>());
                                                            }
                                                            // Contains stops the same signal instance from being
                                                            // counted twice when it is included more than once.
                                                            if (!signalGroupToSignalInstances[signalGroup].Contains(signalInstance))
                                                            {
                                                                signalGroupToSignalInstances[signalGroup].Add(signalInstance);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        foreach (
                                            KeyValuePair<ISignalGroup, List<ISignalInstance>> sgToSiDict in signalGroupToSignalInstances)
                                        {
                                            // Each group's collected count is compared with its
                                            // full OrderedSignals count. For example, a group of 4
                                            // ordered signals with 3 received instances gives
                                            // "receives only 3 of 4 signals".
                                            if (sgToSiDict.Key.OrderedSignals.Count != sgToSiDict.Value.Count)
                                            {
                                                VConsole.WriteWarning(
                                                   "ECU input port {0}.{1} receives only {2:D} of {3:D} signals of signal group {4}",
                                                   ecu.ShortName,
                                                   frameTriggering.FrameInstID,
                                                   sgToSiDict.Value.Count,
                                                   sgToSiDict.Key.OrderedSignals.Count,
                                                   sgToSiDict.Key.ShortName);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    foreach (
                        IECUPort outputPort in connector.OutputPorts)
                    {
                        // Output ports get the same per-PDU group count. The warning text says
                        // "sends" instead of "receives".
                        if (!outputPort.CompleteFrame)
                        {
                            IFrameTriggering frameTriggering = outputPort.FrameTriggering;
                            if (frameTriggering != null)
                            {
                                foreach (IIncludedPdu includedPdu in outputPort.IncludedPdus)
                                {
                                    if (!includedPdu.CompletePdu)
                                    {
                                        Dictionary<ISignalGroup, List<ISignalInstance>> signalGroupToSignalInstances =
                                            new Dictionary<ISignalGroup, List<ISignalInstance>>();
                                        foreach (
                                            IIncludedSignal includedSignal in includedPdu.IncludedSignals)
                                        {
                                            ISignalInstance signalInstance = includedSignal.SignalInstance;
                                            if (signalInstance != null)
                                            {
                                                ISignal signal = signalInstance.Signal;
                                                if (signal != null)
                                                {
                                                    // As on the input side, only signals with exactly
                                                    // one ordered-signal entry are counted toward a
                                                    // group.
                                                    if (signal.OrderedSignals.Count != 0)
                                                    {
                                                        if (signal.OrderedSignals.Count == 1)
                                                        {
                                                            ISignalGroup signalGroup =
                                                                signal.OrderedSignals[0].Parent;
                                                            if (!signalGroupToSignalInstances.ContainsKey(signalGroup))
                                                            {
                                                                signalGroupToSignalInstances.Add(
                                                                   signalGroup,
                                                                   new List<ISignalInstance>());
                                                            }
                                                            if (!signalGroupToSignalInstances[signalGroup].Contains(signalInstance))
                                                            {
                                                                signalGroupToSignalInstances[signalGroup].Add(signalInstance);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        foreach (
                                            KeyValuePair<ISignalGroup, List<ISignalInstance>> sgToSiDict in signalGroupToSignalInstances)
                                        {
                                            // Any group whose count of sent instances differs from
                                            // its OrderedSignals count gets a warning naming the
                                            // output port and the group.
                                            if (sgToSiDict.Key.OrderedSignals.Count != sgToSiDict.Value.Count)
                                            {
                                                VConsole.WriteWarning(
                                                   "ECU output port {0}.{1} sends only {2:D} of {3:D} signals of signal group {4}",
                                                   ecu.ShortName,
                                                   frameTriggering.FrameInstID,
                                                   sgToSiDict.Value.Count,
                                                   sgToSiDict.Key.OrderedSignals.Count,
                                                   sgToSiDict.Key.ShortName);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The multiplexer pass checks each multiplexed PDU's segment layout. It also links
            // every part PDU back to its container through MultiplexerPdu, and the timing passes
            // below rely on that link.
            foreach (
                IPdu pdu in fxSystemManager.Pdus)
            {
                if (pdu.Multiplexers.Count > 0)
                {
                    // A PDU with more than one multiplexer is reported and skipped entirely. Its
                    // segments are not checked and its parts get no MultiplexerPdu link.
                    if (pdu.Multiplexers.Count > 1)
                    {
                        VConsole.WriteError(
                           "Multiplexed pdu {0} contains {1:D} multiplexers",
                           pdu.ShortName,
                           pdu.Multiplexers.Count);
                    }
                    else
                    {
                        IMultiplexer30 multiplexer = pdu.Multiplexers[0];
                        IMultiplexerSwitch multiplexerSwitch = multiplexer.Switch;
                        // A part keeps its segment position only when it has exactly one. Zero or
                        // several segments produce a warning, mark SegmentPositionsValid false and
                        // leave the position null, so that part is left out of the overlap tests.
                        ISegmentPosition dynamicPartSegmentPosition = null;
                        if (multiplexer.DynamicPart != null)
                        {
                            if (multiplexer.DynamicPart.SegmentPositions.Count == 0)
                            {
                                VConsole.WriteWarning(
                                   "Multiplexed pdu {0} contains no dynamic part segments",
                                   pdu.ShortName);
                                multiplexer.SegmentPositionsValid = false;
                            }
                            else if (multiplexer.DynamicPart.SegmentPositions.Count > 1)
                            {
                                VConsole.WriteWarning(
                                   "Multiplexed pdu {0} contains {1:D} dynamic part segments",
                                   pdu.ShortName,
                                   multiplexer.DynamicPart.SegmentPositions.Count);
                                multiplexer.SegmentPositionsValid = false;
                            }
                            else
                            {
                                dynamicPartSegmentPosition = multiplexer.DynamicPart.SegmentPositions[0];
                            }
                            // Each switched PDU is linked to this container, even when the dynamic
                            // part's segment count was invalid.
                            foreach (ISwitchedPduInstance switchedPduInstance in multiplexer.DynamicPart.SwitchedPduInstances)
                            {
                                if (switchedPduInstance.Pdu != null)
                                {
                                    // An existing link is never overwritten. A PDU that is
                                    // switched in two containers therefore keeps the container
                                    // that comes first in fxSystemManager.Pdus.
                                    if (switchedPduInstance.Pdu.MultiplexerPdu == null)
                                    {
                                        switchedPduInstance.Pdu.MultiplexerPdu = pdu;
                                    }
                                }
                            }
                        }
                        // The static part follows the same rules as the dynamic part: it needs
                        // exactly one segment position, and each of its PDUs is linked to this
                        // container unless already linked.
                        ISegmentPosition staticPartSegmentPosition = null;
                        if (multiplexer.StaticPart != null)
                        {
                            if (multiplexer.StaticPart.SegmentPositions.Count == 0)
                            {
                                VConsole.WriteWarning(
                                   "Multiplexed pdu {0} contains no static part segments",
                                   pdu.ShortName);
                                multiplexer.SegmentPositionsValid = false;
                            }
                            else if (multiplexer.StaticPart.SegmentPositions.Count > 1)
                            {
                                VConsole.WriteWarning(
                                   "Multiplexed pdu {0} contains {1:D} static part segments",
                                   pdu.ShortName,
                                   multiplexer.StaticPart.SegmentPositions.Count);
                                multiplexer.SegmentPositionsValid = false;
                            }
                            else
                            {
                                staticPartSegmentPosition = multiplexer.StaticPart.SegmentPositions[0];
                            }
                            foreach (IStaticPduInstance staticPduInstance in multiplexer.StaticPart.StaticPduInstances)
                            {
                                if (staticPduInstance.Pdu != null)
                                {
                                    // As with switched PDUs, a static PDU that is already linked
                                    // to another container keeps that link.
                                    if (staticPduInstance.Pdu.MultiplexerPdu == null)
                                    {
                                        staticPduInstance.Pdu.MultiplexerPdu = pdu;
                                    }
                                }
                            }
                        }
                        // Up to three pairs are tested: switch against dynamic segment, switch
                        // against static segment, and dynamic against static. A pair is tested
                        // only when both of its positions exist. Each range is given to
                        // overlapping as bit position, byte-order flag and bit length.
                        if (multiplexerSwitch != null)
                        {
                            if (dynamicPartSegmentPosition != null)
                            {
                                if (overlapping(
                                     multiplexerSwitch.BitPosition,
                                     multiplexerSwitch.IsHighLowByteOrder,
                                     multiplexerSwitch.BitLength,
                                     dynamicPartSegmentPosition.BitPosition,
                                     dynamicPartSegmentPosition.IsHighLowByteOrder,
                                     dynamicPartSegmentPosition.BitLength))
                                {
                                    VConsole.WriteWarning(
                                       "Multiplexed pdu {0} switch and dynamic part segment are overlapping",
                                       pdu.ShortName);
                                    // Every overlap produces a warning and marks
                                    // SegmentPositionsValid false. Nothing in this method ever
                                    // sets it back to true.
                                    multiplexer.SegmentPositionsValid = false;
                                }
                            }
                            if (staticPartSegmentPosition != null)
                            {
                                if (overlapping(
                                     multiplexerSwitch.BitPosition,
                                     multiplexerSwitch.IsHighLowByteOrder,
                                     multiplexerSwitch.BitLength,
                                     staticPartSegmentPosition.BitPosition,
                                     staticPartSegmentPosition.IsHighLowByteOrder,
                                     staticPartSegmentPosition.BitLength))
                                {
                                    VConsole.WriteWarning(
                                       "Multiplexed pdu {0} switch and static part segment are overlapping",
                                       pdu.ShortName);
                                    multiplexer.SegmentPositionsValid = false;
                                }
                            }
                        }
                        if (dynamicPartSegmentPosition != null)
                        {
                            if (staticPartSegmentPosition != null)
                            {
                                if (overlapping(
                                     dynamicPartSegmentPosition.BitPosition,
                                     dynamicPartSegmentPosition.IsHighLowByteOrder,
                                     dynamicPartSegmentPosition.BitLength,
                                     staticPartSegmentPosition.BitPosition,
                                     staticPartSegmentPosition.IsHighLowByteOrder,
                                     staticPartSegmentPosition.BitLength))
                                {
                                    VConsole.WriteWarning(
                                       "Multiplexed pdu {0} dynamic part segment and static part segment are overlapping",
                                       pdu.ShortName);
                                    // Several overlaps on the same PDU each produce their own
                                    // warning, but the flag simply stays false.
                                    multiplexer.SegmentPositionsValid = false;
                                }
                            }
                        }
                    }
                }
            }

            // in FIBEX 3.0 explicitStartTP and explicitRepeating are not supported
            foreach (
                IChannel channel in fxSystemManager.Channels)
            {
                // Masking with 0x7ff keeps only the low 11 bits of each slot ID. For example, 2049
                // (0x801) becomes 1, while any value from 0 to 2047 is unchanged. Slot IDs that
                // are null are left null.
                foreach (
                    IFrameTriggering frameTriggering
                        in channel.FrameTriggerings)
                {
                    foreach (
                        IAbsolutelyScheduledTiming absolutelyScheduledTiming in frameTriggering.AbsolutelyScheduledTimings
                    )
                    {
                        if (absolutelyScheduledTiming.SlotID != null)
                        {
                            absolutelyScheduledTiming.SlotID = absolutelyScheduledTiming.SlotID.Value & 0x7ff;
                        }
                    }
                }
                 foreach (
                    IPduTriggering pduTriggering
                        in channel.PduTriggerings)
                {
                    // Only PDU triggerings whose PDU got a MultiplexerPdu link in the multiplexer
                    // pass are touched, so plain PDUs keep their timings as loaded.
                    if (pduTriggering.Pdu != null && pduTriggering.Pdu.MultiplexerPdu != null)
                    {
                         foreach (
                             ICyclicTiming cyclicTiming
                                in pduTriggering.CyclicTimings)
                        {
                            // on missing data FIBEX speciferd sender shall activate cyclic timing
                            if (cyclicTiming.RepeatingTimeRange.Value != "")
                            {
                                // When a repeating range is set but the starting range is an empty
                                // string, the start becomes "PT0S", an ISO 8601 duration of zero
                                // seconds. A start that already has a value is kept.
                                if (cyclicTiming.StartingTimeRange.Value == "")
                                {
                                    cyclicTiming.StartingTimeRange.Value = "PT0S";
                                }
                            }
                         }
                     }
                }
            }

            // The cycle pass runs only for clusters with a Cycle value. For each of their channels
            // it collects the frame triggerings that carry each PDU triggering. It derives the
            // controller ratio and then compares PDU periods with frame periods.
            foreach (
                ICluster cluster in fxSystemManager.Clusters)
            {
                if (cluster.Cycle != null)
                {
                    long clusterCycle = cluster.Cycle.Value;
                    foreach (
                        IChannel channel in cluster.Channels)
                    {
                        // The outer key is a PDU triggering ID and the inner key a frame
                        // triggering ID. The inner dictionary removes duplicates, so a frame
                        // triggering reached through several ports or ECUs is checked only once
                        // per PDU. Sorted keys make the warnings come out in ID order.
                        SortedDictionary<string, SortedDictionary<string, IFrameTriggering>> pduTrIdToFrTrsDict =
                           new SortedDictionary<string, SortedDictionary<string, IFrameTriggering>>();
                        foreach (
                            IECU ecu in fxSystemManager.ECUs)
                        {
                            foreach (
                                IConnector connector in ecu.Connectors)
                            {
                                // Only connectors attached to the current channel add entries, and
                                // only their controllers can get a derived ratio.
                                if (connector.Channel == channel)
                                {
                                    foreach (
                                        IECUPort inputPort in connector.InputPorts)
                                    {
                                        // Ports flagged CompleteFrame, or without a frame
                                        // triggering, add nothing to the map.
                                        if (!inputPort.CompleteFrame)
                                        {
                                            if (inputPort.FrameTriggering != null)
                                            {
                                                foreach (
                                                    IIncludedPdu includedPdu in inputPort.IncludedPdus)
                                                {
                                                    if (includedPdu.PduTriggering != null)
                                                    {
                                                        // An ID key is created on first sight. Later ports
                                                        // add their frame triggering to the same inner
                                                        // dictionary only if its ID is not there yet.
                                                        if (!pduTrIdToFrTrsDict.ContainsKey(includedPdu.PduTriggering.ID))
                                                        {
                                                            pduTrIdToFrTrsDict.Add(
                                                               includedPdu.PduTriggering.ID,
                                                               new SortedDictionary<string, IFrameTriggering>());
                                                        }
                                                        if (!pduTrIdToFrTrsDict[includedPdu.PduTriggering.ID].ContainsKey(inputPort.FrameTriggering.ID))
                                                        {
                                                            pduTrIdToFrTrsDict[includedPdu.PduTriggering.ID].Add(
                                                               inputPort.FrameTriggering.ID, inputPort.FrameTriggering);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    foreach (
                                        IECUPort outputPort in connector.OutputPorts)
                                    {
                                        // Output ports fill the same map as input ports, so a PDU
                                        // sent and received in the same frame triggering yields a
                                        // single entry.
                                        if (!outputPort.CompleteFrame)
                                        {
                                            if (outputPort.FrameTriggering != null)
                                            {
                                                foreach (
                                                    IIncludedPdu includedPdu in outputPort.IncludedPdus)
                                                {
                                                    if (includedPdu.PduTriggering != null)
                                                    {
                                                        if (!pduTrIdToFrTrsDict.ContainsKey(includedPdu.PduTriggering.ID))
                                                        {
                                                            pduTrIdToFrTrsDict.Add(
                                                               includedPdu.PduTriggering.ID,
                                                               new SortedDictionary<string, IFrameTriggering>());
                                                        }
                                                        if (!pduTrIdToFrTrsDict[includedPdu.PduTriggering.ID].ContainsKey(outputPort.FrameTriggering.ID))
                                                        {
                                                            pduTrIdToFrTrsDict[includedPdu.PduTriggering.ID].Add(
                                                               outputPort.FrameTriggering.ID, outputPort.FrameTriggering);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // The controller's MicroPerMacroNom is derived only when it is
                                    // missing, the microtick is set and nonzero, and the cluster
                                    // has a macrotick. It is the rounded quotient: 1000 / 25 gives
                                    // 40, and 1000 / 30 = 33.33 gives 33. Because it sits inside
                                    // the Cycle and channel loops, a cluster without a Cycle never
                                    // gets this value derived.
                                    IController controller = connector.Controller;
                                    if (controller != null)
                                    {
                                        if (controller.MicroPerMacroNom == null)
                                        {
                                            if (controller.Microtick != null)
                                            {
                                                if (controller.Microtick.Value != 0)
                                                {
                                                    if (cluster.Macrotick != null)
                                                    {
                                                        // The null guard above means the first channel that
                                                        // reaches this controller sets the value. Later
                                                        // channels of the same cluster leave it as it is.
                                                        controller.MicroPerMacroNom =
                                                            Math.Round(cluster.Macrotick.Value / controller.Microtick.Value);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        foreach (
                            KeyValuePair<string, SortedDictionary<string, IFrameTriggering>> pduIdToFrTrsDict in pduTrIdToFrTrsDict)
                        {
                            // The collected ID is looked up on the current channel to get back the
                            // PDU triggering and its cyclic timings.
                            IPduTriggering pduTriggering = channel.GetPduTriggering(pduIdToFrTrsDict.Key);
                            // The PDU's period is the smallest repeating range among its cyclic
                            // timings, converted to microseconds by getMicroSeconds. Timings for
                            // which that yields null are skipped. For example, 10 ms and 20 ms
                            // give 10000. If no timing gives a value, no frame is compared for
                            // this PDU.
                            long? minCycleTimeInUs = null;
                            foreach (
                                ICyclicTiming cyclicTiming
                                    in pduTriggering.CyclicTimings)
                            {
                                long? lCycleTimeInUs = 
                                   getMicroSeconds(cyclicTiming.RepeatingTimeRange.Value);
                                if (lCycleTimeInUs != null)
                                {
                                    if (minCycleTimeInUs == null || minCycleTimeInUs.Value > lCycleTimeInUs.Value)
                                    {
                                        minCycleTimeInUs = lCycleTimeInUs.Value;
                                    }
                                }
                            }
                            if (minCycleTimeInUs != null)
                            {
                                foreach (
                                    IFrameTriggering frameTriggering in pduIdToFrTrsDict.Value.Values)
                                {
                                    // Only frame triggerings with exactly one absolutely scheduled
                                    // timing, and a CycleRepetition on that timing, are compared.
                                    if (frameTriggering.AbsolutelyScheduledTimings.Count == 1)
                                    {
                                        IAbsolutelyScheduledTiming absoluteTiming = 
                                            frameTriggering.AbsolutelyScheduledTimings[0];
                                        if (absoluteTiming.CycleRepetition != null)
                                        {
                                            // The frame period is the cluster cycle times the
                                            // cycle repetition. For example, a 5000 µs cycle with
                                            // repetition 4 gives 20000 µs.
                                            long lTotalCycleTimeInUs =
                                               clusterCycle * absoluteTiming.CycleRepetition.Value;
                                            // A warning is given only when the PDU's period is not
                                            // a whole multiple of the frame period, the PDU is
                                            // linked to a multiplexer container, and the frame
                                            // exists. With a 20000 µs frame, a 10000 µs PDU gives
                                            // a remainder of 10000 and is reported, while a 40000
                                            // µs PDU gives a remainder of 0 and is not.
                                            if (minCycleTimeInUs.Value % lTotalCycleTimeInUs != 0
                                                &&
                                                pduTriggering.Pdu != null && pduTriggering.Pdu.MultiplexerPdu != null
                                                &&
                                                frameTriggering.Frame != null)
                                            {
                                                // Both periods are divided by 1000 as integers
                                                // before they are printed as milliseconds, so 2500
                                                // µs shows as 2 ms.
                                                VConsole.WriteWarning(
                                                   "{0:D}-ms pdu {1} is not multiple of {2:D}-ms Fibex frame {3}",
                                                   minCycleTimeInUs.Value / 1000,
                                                   pduTriggering.Pdu.ShortName,
                                                   lTotalCycleTimeInUs / 1000,
                                                   frameTriggering.Frame.ShortName);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The three helper calls run last, on the model after all the pruning, linking, timing
            // changes and validity flags set above.
            adjustMultiplexedParts(fxSystemManager);

            createMultiplexorSystemSignals(fxSystemManager);

            // The second argument passed to createMissingIncludedSignals is null.
            createMissingIncludedSignals(fxSystemManager, null);
        }
    }
}
