/*
 * Owns and creates everything bound to one physical channel of a communication cluster. That
 * covers CAN, LIN and FlexRay frame triggerings, I-PDU and I-signal triggerings, transport
 * addresses, TP channels and connections, and TP nodes. Most kinds follow a Create, Get and list
 * pattern in which Get looks up by short name. TP addresses and nodes created here are the objects
 * passed into the node, channel and connection Create methods, so they have to exist before those
 * calls.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IPhysicalChannel : IIdentifiable, IExtractable
	{
		ICommunicationCluster Parent { get; }
		ICanFrameTriggering CreateCanFrameTriggering(string shortName, string desc, IFrame frame, CanAddressingMode addressingMode, Int64 identifier);
		ICanFrameTriggering GetCanFrameTriggering(string shortName);
		/// <summary>
		/// This second lookup for CAN triggerings uses the numeric frame identifier instead of the
		/// short name.
		/// </summary>
		ICanFrameTriggering GetCanFrameTriggering(Int64 identifier);
		List<ICanFrameTriggering> CanFrameTriggerings { get; }
		ILinFrameTriggering CreateLinFrameTriggering(string shortName, string desc, IFrame frame, Nullable<LinChecksumType> checksumType, Int64 identifier);
		ILinFrameTriggering GetLinFrameTriggering(string shortName);
		List<ILinFrameTriggering> LinFrameTriggerings { get; }
		IFlexRayFrameTriggering CreateFlexRayFrameTriggering(string shortName, string desc, IFrame frame);
		IFlexRayFrameTriggering GetFlexRayFrameTriggering(string shortName);
		List<IFlexRayFrameTriggering> FlexRayFrameTriggerings { get; }
		IIPduTriggering CreateIPduTriggering(string shortName, string desc, IPdu iPdu);
		IIPduTriggering GetIPduTriggering(string shortName);
		List<IIPduTriggering> IPduTriggerings { get; }
		IISignalTriggering CreateISignalTriggering(string shortName, string desc, IISignal iSignal);
		IISignalTriggering GetISignalTriggering(string shortName);
		List<IISignalTriggering> ISignalTriggerings { get; }
		/// <summary>
		/// Takes the numeric address; the returned ITpAddress is what the node and channel
		/// factories expect as input.
		/// </summary>
		ITpAddress CreateTpAddress(string shortName, string desc, Int64 tpAddress);
		ITpAddress GetTpAddress(string shortName);
		List<ITpAddress> TpAddresss { get; }
		/// <summary>
		/// This overload builds a CAN TP channel with communication connectors as endpoints, with
		/// no short name, multicast address or target address type.
		/// </summary>
		ICanTpConnectionChannel CreateCanTpConnectionChannel(CanTpAddressingFormat addressingFormat, Nullable<Int64> blockSize, INPdu dataPdu, INPdu flowControlPdu, Nullable<double> minimumSeparationTime, bool multicastAddressing, Nullable<bool> paddingActivation, ICommunicationConnector source, ICommunicationConnector target, IIPdu tpSdu);
		/// <summary>
		/// This overload names the channel and uses CAN TP nodes as endpoints, adding a multicast
		/// address and an optional target address type.
		/// </summary>
		ICanTpConnectionChannel CreateCanTpConnectionChannel(string shortName, CanTpAddressingFormat addressingFormat, Nullable<Int64> blockSize, INPdu dataPdu, INPdu flowControlPdu, Nullable<double> minimumSeparationTime, bool multicastAddressing, ITpAddress multicast, Nullable<bool> paddingActivation, ICanTpNode sourceTpNode, Nullable<NetworkTargetAddressType> taType, ICanTpNode targetTpNode, IIPdu tpSdu);
		/// <summary>
		/// Finds a CAN TP channel by multicast flag, both endpoint nodes and the transported SDU,
		/// not by name.
		/// </summary>
		ICanTpConnectionChannel GetCanTpConnectionChannel(bool multicastAddressing, ICanTpNode sourceTpNode, ICanTpNode targetTpNode, IIPdu tpSdu);
		/// <summary>
		/// Returns a list, so one short name can match several CAN TP channels.
		/// </summary>
		List<ICanTpConnectionChannel> GetCanTpConnectionChannels(string shortName);
		List<ICanTpConnectionChannel> CanTpConnectionChannels { get; }
		/// <summary>
		/// FlexRay ISO TP connections have no name and no Get method here, so they are reached only
		/// through the list.
		/// </summary>
		IFlexRayIsoTpConnection CreateFlexRayIsoTpConnection(Nullable<bool> bandwidthLimitation, IIPdu directTpSdu, ITpAddress multicast, IIPdu reversedTpSdu, IFlexRayIsoTpPduPool rxPduPool, IFlexRayIsoTpConnectionControl tpConnectionControl, IFlexRayIsoTpNode transmitter, IFlexRayIsoTpPduPool txPduPool);
		List<IFlexRayIsoTpConnection> FlexRayIsoTpConnections { get; }
		IFlexRayTpChannel CreateFlexRayTpChannel(string shortName, Nullable<TpAckType> ackType, Nullable<bool> extendedAddressing, Nullable<Int64> maxBs, Nullable<Int64> maxRetries, Nullable<TpMaximumMessageLengthType> maximumMessageLength, Nullable<double> minimumSeparationTime, Nullable<bool> multicastSegmentation, Nullable<double> timeCs, Nullable<double> timeoutBs, Nullable<double> timeoutCr, Nullable<bool> transmitCancellation);
		List<IFlexRayTpChannel> FlexRayTpChannels { get; }
		/// <summary>
		/// Takes one target node; further targets are added to the returned channel through
		/// AddTargetTpNode.
		/// </summary>
		ILinTpChannel CreateLinTpChannel(string shortName, INPdu dataPdu, Nullable<bool> dropNotRequestedNad, INPdu flowControlPdu, IIPdu linTpNSdu, ITpAddress multicast, ILinTpNode sourceTpNode, ILinTpNode targetTpNode);
		/// <summary>
		/// Matches on multicast address, source node, target node and transported SDU.
		/// </summary>
		ILinTpChannel GetLinTpChannel(ITpAddress multicast, ILinTpNode sourceTpNode, ILinTpNode targetTpNode, IIPdu linTpNSdu);
		List<ILinTpChannel> GetLinTpChannels(string shortName);
		List<ILinTpChannel> LinTpChannels { get; }
		/// <summary>
		/// CAN and FlexRay TP nodes take a second tpAddressFunc address, which the ISO and LIN
		/// nodes do not.
		/// </summary>
		ICanTpNode CreateCanTpNode(string shortName, string desc, ITpAddress tpAddress, ITpAddress tpAddressFunc);
		ICanTpNode GetCanTpNode(string shortName);
		List<ICanTpNode> CanTpNodes { get; }
		IFlexRayTpNode CreateFlexRayTpNode(string shortName, string desc, ITpAddress tpAddress, ITpAddress tpAddressFunc);
		IFlexRayTpNode GetFlexRayTpNode(string shortName);
		List<IFlexRayTpNode> FlexRayTpNodes { get; }
		IFlexRayIsoTpNode CreateFlexRayIsoTpNode(string shortName, string desc, ITpAddress tpAddress);
		IFlexRayIsoTpNode GetFlexRayIsoTpNode(string shortName);
		List<IFlexRayIsoTpNode> FlexRayIsoTpNodes { get; }
		ILinTpNode CreateLinTpNode(string shortName, string desc, ITpAddress tpAddress);
		ILinTpNode GetLinTpNode(string shortName);
		List<ILinTpNode> LinTpNodes { get; }
	}
}
