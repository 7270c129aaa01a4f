/*
 * Shared tools for FIBEX system managers. One tests whether a FIBEX 2.0.1 model puts all its frame
 * content in signal groups. Another rewrites such a model in place into PDUs, and the last one
 * cuts a model down to chosen clusters, channels and ECUs. The rewrite builds PDUs, PDU instances
 * and port references first, and only then removes the signal groups they were built from. After
 * that it marks the model as version 3.0.0.
 */
using System.Collections.Generic;

using GenTool_CsAsrSystemDesc.Logging;

using fx = GenTool_CsAsrSystemDesc.FibexModel;
using xt = GenTool_CsAsrSystemDesc.DbExtension;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    /// <summary>
    /// Stateless singleton: one instance is reached through Instance, and the private constructor
    /// blocks any other.
    /// </summary>
    internal sealed class FibexHelper
    {
        private static readonly FibexHelper instance = new FibexHelper();

        private FibexHelper()
        {
        }

        public static FibexHelper Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// True only for version 2.0.1 with no PDUs, at least one signal group, and frames whose
        /// signal instances all point to a group and never to a plain signal. A frame that has no
        /// signal instances does not change the result.
        /// </summary>
        public bool SignalGroupsArePdus(fx.SystemManager fxSystemManager)
        {
            if (fxSystemManager.Version != "2.0.1")
            {
                return false;
            }
            if (fxSystemManager.Pdus.Count > 0)
            {
                return false;
            }
            if (fxSystemManager.SignalGroups.Count == 0)
            {
                return false;
            }
            foreach (fx.IFrame frame in fxSystemManager.Frames)
            {
                foreach (fx.ISignalInstance signalInstance in frame.SignalInstances)
                {
                    if (signalInstance.Signal != null)
                    {
                        return false;
                    }
                    if (signalInstance.SignalGroup == null)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Each signal group becomes a PDU with the group's ID. Each frame signal instance that
        /// points to a group becomes a PDU instance, and each port reference to a group becomes an
        /// included PDU. The model is changed in place.
        /// </summary>
        public void SignalGroups2Pdus(fx.SystemManager fxSystemManager)
        {
            VConsole.WriteInfo("Transforming Fibex {0} SIGNAL-GROUPs to Fibex 3.0.0 PDUs", fxSystemManager.Version);

            // Name, long names, descriptions, byte length and signal layout are copied from the
            // group to the PDU of the same ID.
            foreach (fx.ISignalGroup signalGroup in fxSystemManager.SignalGroups)
            {
                fx.IPdu pdu = fxSystemManager.GetPdu(signalGroup.ID);
                pdu.SetResolved();
                pdu.ShortName = signalGroup.ShortName;
                if (signalGroup.HasLongName)
                {
                    foreach (KeyValuePair<string, string> longName in signalGroup.LongName)
                    {
                        pdu.AddLongName(longName.Key, longName.Value);
                    }
                }
                if (signalGroup.HasDesc)
                {
                    foreach (KeyValuePair<string, string> desc in signalGroup.Desc)
                    {
                        pdu.AddDesc(desc.Key, desc.Value);
                    }
                }
                if (signalGroup.BitLength.HasValue)
                {
                    // Rounds up to whole bytes. For example, 12 bits gives (12+7)/8 = 2 bytes, and
                    // 16 bits gives 2.
                    pdu.ByteLength = (signalGroup.BitLength.Value + 7L) / 8L;
                }
                // A PDU set to Nm here keeps that type, because the frame-type fallback below only
                // fills an unset type.
                if (signalGroup.ShortName.EndsWith("_NM_PDU"))
                {
                    pdu.PduType = fx.PduType.Nm;
                }
                foreach (fx.IOrderedSignal orderedSignal in signalGroup.OrderedSignals)
                {
                    // A member signal missing its position, byte order, signal, coding or coding
                    // bit length is left out of the PDU without any message.
                    if (orderedSignal.BitPosition.HasValue
                        && orderedSignal.IsHighLowByteOrder.HasValue
                        && orderedSignal.Signal != null
                        && orderedSignal.Signal.Coding != null
                        && orderedSignal.Signal.Coding.BitLength.HasValue)
                    {
                        fx.ISignalInstance signalInstance = pdu.GetSignalInstance(pdu.ID + "_" + orderedSignal.Signal.ID);
                        signalInstance.SetResolved();
                        long bitPosition = orderedSignal.BitPosition.Value;
                        // For high-low byte order, the position is changed by flipping the bit
                        // index within its byte (xor 7), moving back by length-1, and flipping
                        // again. Example: position 23 with length 16 gives 23^7=16, then
                        // 16-16+1=1, then 1^7=6. Low-high positions are kept unchanged.
                        signalInstance.BitPosition = orderedSignal.IsHighLowByteOrder.Value
                            ? (((bitPosition ^ 7L) - orderedSignal.Signal.Coding.BitLength.Value + 1L) ^ 7L)
                            : bitPosition;
                        signalInstance.IsHighLowByteOrder = orderedSignal.IsHighLowByteOrder;
                        signalInstance.Signal = orderedSignal.Signal;
                    }
                }
            }

            // Runs after all PDUs exist, so each new PDU instance can point to the PDU that was
            // built for its group.
            foreach (fx.IFrame frame in fxSystemManager.Frames)
            {
                foreach (fx.ISignalInstance signalInstance in frame.SignalInstances)
                {
                    if (signalInstance.SignalGroup != null)
                    {
                        // The PDU instance takes the signal instance's ID, bit position and byte
                        // order.
                        fx.IPduInstance pduInstance = frame.GetPduInstance(signalInstance.ID);
                        pduInstance.SetResolved();
                        pduInstance.Pdu = fxSystemManager.GetPdu(signalInstance.SignalGroup.ID);
                        pduInstance.BitPosition = signalInstance.BitPosition;
                        pduInstance.IsHighLowByteOrder = signalInstance.IsHighLowByteOrder;
                        if (frame.FrameType.HasValue && !pduInstance.Pdu.PduType.HasValue)
                        {
                            pduInstance.Pdu.PduType = toPduType(frame.FrameType.Value);
                        }
                    }
                }
                // Every signal instance in each frame is removed, including any that had no group.
                frame.ClearSignalInstances();
            }

            // Group data is cleared only here, because the loops above still read the groups and
            // their members.
            foreach (fx.ISignal signal in fxSystemManager.Signals)
            {
                signal.OrderedSignals.Clear();
            }
            fxSystemManager.ClearSignalGroups();

            foreach (fx.IECU ecu in fxSystemManager.ECUs)
            {
                foreach (fx.IConnector connector in ecu.Connectors)
                {
                    fx.IChannel channel = connector.Channel;
                    // Connectors with no channel get no included PDUs, and their port flags are
                    // left as they are.
                    if (channel == null)
                    {
                        continue;
                    }
                    foreach (fx.IECUPort inputPort in connector.InputPorts)
                    {
                        foreach (fx.ISignalInstance signalInstance in inputPort.SignalInstances)
                        {
                            if (signalInstance.SignalGroup != null)
                            {
                                fx.IIncludedPdu includedPdu = inputPort.CreateIncludedPdu();
                                // The PDU triggering ID is the channel ID, an underscore and the
                                // group ID, so every port that refers to the same group on one
                                // channel shares one triggering.
                                includedPdu.PduTriggering = channel.GetPduTriggering(channel.ID + "_" + signalInstance.SignalGroup.ID);
                                includedPdu.PduTriggering.Pdu = fxSystemManager.GetPdu(signalInstance.SignalGroup.ID);
                                includedPdu.CompletePdu = true;
                            }
                        }
                        // A port counts as complete-frame only when it ended up with no included
                        // PDUs.
                        inputPort.CompleteFrame = inputPort.IncludedPdus.Count == 0;
                    }
                    foreach (fx.IECUPort outputPort in connector.OutputPorts)
                    {
                        foreach (fx.ISignalInstance signalInstance in outputPort.SignalInstances)
                        {
                            if (signalInstance.SignalGroup != null)
                            {
                                fx.IIncludedPdu includedPdu = outputPort.CreateIncludedPdu();
                                includedPdu.PduTriggering = channel.GetPduTriggering(channel.ID + "_" + signalInstance.SignalGroup.ID);
                                includedPdu.PduTriggering.Pdu = fxSystemManager.GetPdu(signalInstance.SignalGroup.ID);
                                includedPdu.CompletePdu = true;
                            }
                        }
                        outputPort.CompleteFrame = outputPort.IncludedPdus.Count == 0;
                    }
                }
            }

            // Set last, after the model is in 3.0.0 form.
            fxSystemManager.Version = "3.0.0";
        }

        /// <summary>
        /// Keeps a cluster whose bus type and short name match a filter entry. For a CAN cluster
        /// all its channels are kept, and for a FlexRay cluster only the channel named in the
        /// entry. An ECU is kept if any of its connectors uses a kept channel. Each list holds no
        /// duplicates, and all three lists go to the system manager in one call.
        /// </summary>
        public void Filter(fx.SystemManager fxSystemManager, List<xt.IChannelFilter> xtChannelFilters)
        {
            List<fx.ICluster> clusters = new List<fx.ICluster>();
            List<fx.IChannel> channels = new List<fx.IChannel>();
            List<fx.IECU> ecus = new List<fx.IECU>();

            foreach (xt.IChannelFilter channelFilter in xtChannelFilters)
            {
                foreach (fx.ICluster cluster in fxSystemManager.Clusters)
                {
                    bool isCanMatch = cluster.CAN && channelFilter.CanCluster != null && cluster.ShortName == channelFilter.CanCluster.ShortName;
                    bool isFlexrayMatch = cluster.FlexRay && channelFilter.FlexrayCluster != null && cluster.ShortName == channelFilter.FlexrayCluster.ShortName;
                    if (!isCanMatch && !isFlexrayMatch)
                    {
                        continue;
                    }
                    if (!clusters.Contains(cluster))
                    {
                        clusters.Add(cluster);
                    }
                    foreach (fx.IChannel channel in cluster.Channels)
                    {
                        if (cluster.CAN || (cluster.FlexRay && channel.FlexRayChannelName == channelFilter.FlexrayChannel))
                        {
                            if (!channels.Contains(channel))
                            {
                                channels.Add(channel);
                            }
                        }
                    }
                }
            }

            foreach (fx.IECU ecu in fxSystemManager.ECUs)
            {
                foreach (fx.IConnector connector in ecu.Connectors)
                {
                    if (channels.Contains(connector.Channel) && !ecus.Contains(ecu))
                    {
                        ecus.Add(ecu);
                    }
                }
            }

            fxSystemManager.Filter(clusters, channels, ecus);
        }

        /// <summary>
        /// Each listed frame type maps to the PDU type of the same name. Any other value gives
        /// XcpRuntimeConfigured.
        /// </summary>
        private static fx.PduType toPduType(fx.FrameType frameType)
        {
            switch (frameType)
            {
                case fx.FrameType.Application:
                    return fx.PduType.Application;
                case fx.FrameType.Bap:
                    return fx.PduType.Bap;
                case fx.FrameType.Service:
                    return fx.PduType.Service;
                case fx.FrameType.Other:
                    return fx.PduType.Other;
                case fx.FrameType.Nm:
                    return fx.PduType.Nm;
                case fx.FrameType.DiagState:
                    return fx.PduType.DiagState;
                case fx.FrameType.DiagRequest:
                    return fx.PduType.DiagRequest;
                case fx.FrameType.DiagResponse:
                    return fx.PduType.DiagResponse;
                case fx.FrameType.Tpl:
                    return fx.PduType.Tpl;
                case fx.FrameType.XcpPreConfigured:
                    return fx.PduType.XcpPreConfigured;
                default:
                    return fx.PduType.XcpRuntimeConfigured;
            }
        }
    }
}
