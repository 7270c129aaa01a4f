using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// One FlexRay TP connection inside a channel: a single source node, any number of target nodes
	/// and transmit N-PDUs, and one flow-control N-PDU. Of its members, only SourceTpAddress and
	/// TargetTpAddress have setters.
	/// </summary>
	public interface IFlexRayTpConnection : IExtractable
	{
		/// <summary>
		/// Target nodes are added one by one, so a connection created with a single target can gain
		/// more.
		/// </summary>
		void AddTargetTpNode(IFlexRayTpNode targetTpNode);
		List<IFlexRayTpNode> TargetTpNodes { get; }
		/// <summary>
		/// Transmit N-PDUs form a list, unlike FlowControlPdu, which is a single N-PDU.
		/// </summary>
		void AddTransmitPdu(INPdu nPdu);
		List<INPdu> TransmitPdus { get; }

		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > FlexRay Tp Connection > parent instance ref: /flexRayPhysicalChannel/flexRayTpConnection
		/// </summary>
		IFlexRayTpChannel Parent { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > FlexRay Tp Connection > Attributes > shortName
		/// </summary>
		string ShortName { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > FlexRay Tp Connection > Attributes > directTpSdu <ref-type=PDU>
		/// </summary>
		IIPdu DirectTpSdu { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > FlexRay Tp Connection > Attributes > flowControlPdu <ref-type=PDU>
		/// </summary>
		INPdu FlowControlPdu { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > FlexRay Tp Connection > Attributes > multicastAddressing (Iso TP transmission method)
		/// </summary>
		bool MulticastAddressing { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > FlexRay Tp Connection > instance ref: /flexRayPhysicalChannel/flexRayTpConnection/multicast
		/// </summary>
		ITpAddress Multicast { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > FlexRay Tp Connection > Attributes > reversedTpSdu <ref-type=PDU>
		/// </summary>
		IIPdu ReversedTpSdu { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > FlexRay Tp Connection > FlexRayTp Connection > Attributes > source <ref-type=Communication Connector>
		/// </summary>
		ICommunicationConnector Source { get; }
		/// <summary>
		/// INETRODUCTION > SYSTEM TEMPLATE > FlexRay Tp Connection > Attributes > flexRayTpConnection/sourceTpAddress <ref-type=FlexRay Tp Address/TpPhysicalAddress>
		/// </summary>
		Nullable<long> SourceTpAddress { get; set; }
		/// <summary>
		/// INETRODUCTION > SYSTEM TEMPLATE > FlexRay Tp Connection > instance ref: /flexRayPhysicalChannel/flexRayTpConnection/sourceTpNode
		/// </summary>
		IFlexRayTpNode SourceTpNode { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > FlexRay Tp Connection > FlexRayTp Connection > Attributes > target <ref-type=Communication Connector>
		/// </summary>
		ICommunicationConnector Target { get; }
		/// <summary>
		/// INETRODUCTION > SYSTEM TEMPLATE > FlexRay Tp Connection > Attributes > flexRayTpConnection/targetTpAddress <ref-type=FlexRay Tp Address/TpPhysicalAddress>
		/// </summary>
		Nullable<long> TargetTpAddress { get; set; }
	}
}
