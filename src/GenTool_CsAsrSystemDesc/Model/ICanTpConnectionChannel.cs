using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// CAN transport-protocol connection. It implements IExtractable, so ECUs can be registered
	/// against it through RegisterEcu.
	/// </summary>
	public interface ICanTpConnectionChannel : IExtractable
	{
		List<ICanTpNode> TargetTpNodes { get; }

		IPhysicalChannel Parent { get; }
		/// <summary>
		/// SHORT-NAME
		/// </summary>
		string ShortName { get; }
		/// <summary>
		/// CAN-TP-ADDRESSING-MODE
		/// </summary>
		CanTpAddressingFormat AddressingFormat { get; }
		/// <summary>
		/// CAN-TP-BS
		/// </summary>
		Nullable<long> BlockSize { get; }
		/// <summary>
		/// DATA-PDU: REF
		/// </summary>
		INPdu DataPdu { get; }
		/// <summary>
		/// FLOW-CONTROL-PDU: REF
		/// </summary>
		INPdu FlowControlPdu { get; }
		/// <summary>
		/// CAN-TP-STMIN >>> In seconds
		/// </summary>
		Nullable<double> MinimumSeparationTime { get; }
		/// <summary>
		/// MULTICAST-ADDRESSING
		/// </summary>
		bool MulticastAddressing { get; }
		/// <summary>
		/// Unlike most members of this interface, Multicast has a setter, so it can be assigned
		/// after the channel exists.
		/// </summary>
		ITpAddress Multicast { get; set; }
		/// <summary>
		/// PADDING-ACTIVATION
		/// </summary>
		Nullable<bool> PaddingActivation { get; }
		/// <summary>
		/// SOURCE-ADDR: REFGREF-CHASSIS-CAN-CLUSTER-INT-UDSonCAN-S1/S2-CONNECTOR-SOURCE
		/// </summary>
		ICommunicationConnector Source { get; }
		/// <summary>
		/// SOURCE-ADDR: UDP
		/// </summary>
		Nullable<long> SourceTpAddress { get; set; }
		ICanTpNode SourceTpNode { get; }
		/// <summary>
		/// N-TARGET-ADDRESS-TYPE
		/// </summary>
		Nullable<NetworkTargetAddressType> TaType { get; }
		/// <summary>
		/// TARGET-ADDR: REF
		/// </summary>
		ICommunicationConnector Target { get; }
		/// <summary>
		/// TARGET-ADDR: UDP
		/// </summary>
		Nullable<long> TargetTpAddress { get; set; }
		/// <summary>
		/// TP-SDU: REF
		/// </summary>
		IIPdu TpSdu { get; }

		/// <summary>
		/// ContainsTargetTpNode lets a caller test membership before adding. No duplicate rule is
		/// declared for AddTargetTpNode.
		/// </summary>
		void AddTargetTpNode(ICanTpNode targetTpNode);
		bool ContainsTargetTpNode(ICanTpNode targetTpNode);
	}
}
