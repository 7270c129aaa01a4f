using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > AUTOSAR TEMPLATE > System Template > System Description > Diagnostic Communication Manager > DcmIPdu
	/// </summary>
	public interface IDcmIPdu : IIPdu, IPdu, IIdentifiable, IExtractable
	{
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Template > System Description > Diagnostic Communication Manager > DcmIPdu > Attributes > diagnosticPduType
		/// </summary>
		DiagnosticDirection Direction { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Template > System Description > Diagnostic Communication Manager > DcmIPdu > Attributes > tpNSdu
		/// </summary>
		TpCommunicationType CommunicationType { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Template > System Description > Diagnostic Communication Manager > DcmIPdu > Attributes > connectionId
		/// </summary>
		Nullable<long> ConnectionID { get; set; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Template > System Description > Diagnostic Communication Manager > DcmIPdu > Attributes > connectionName
		/// </summary>
		string ConnectionName { get; set; }
		/// <summary>
		/// diagnosticPduType
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Template > System Description > Diagnostic Communication Manager > DcmIPdu > Attributes > protocolType
		/// </summary>
		Nullable<DcmProtocolType> ProtocolType { get; set; }
		/// <summary>
		/// TransmitPdu and the address members below have setters, so they can be filled in after
		/// the PDU is created.
		/// </summary>
		INPdu TransmitPdu { get; set; }
		/// <summary>
		/// There is no setter and no Add method, so entries go into the list this property returns.
		/// </summary>
		List<long> ReceiveTpAddresses { get; }
		bool MulticastAddressing { get; set; }
		/// <summary>
		/// Nullable, so an unset address stays distinct from address 0. The same holds for
		/// TargetTpAddress.
		/// </summary>
		Nullable<long> SourceTpAddress { get; set; }
		Nullable<long> TargetTpAddress { get; set; }
	}
}
