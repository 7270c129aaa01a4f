using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > System.Signal (System.ISignal) -> Signal-To-I-PDU Mapping
	/// </summary>
	public interface IISignalToIPduMapping : IIdentifiable
	{
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > System.Signal (System.ISignal) -> Signal-To-I-PDU Mapping > instance ref: .../iPdu
		/// </summary>
		IPdu Parent { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > ISignal-To-I-PDU Mapping > Attributes > packingByteOrder
		/// </summary>
		ByteOrder PackingByteOrder { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > ISignal-To-I-PDU Mapping > Attributes > ref: ".../iSignal"
		/// </summary>
		IISignal Signal { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > ISignal-To-I-PDU Mapping > Attributes > startPosition
		/// </summary>
		long StartPosition { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > ISignal-To-I-PDU Mapping (@ I-Signal > Value triggered transmission) > Attributes > transferProperty
		/// </summary>
		Nullable<TransferProperty> TransferProperty { get; set; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > ISignal-To-I-PDU Mapping (transferProperty for specified Foreground) > Attributes > transferProperty
		/// </summary>
		Nullable<TransferProperty> TransferProperty31 { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > ISignal-To-I-PDU Mapping > Attributes > updateIndicationBitPosition
		/// </summary>
		Nullable<long> UpdateIndicationBitPosition { get; set; }
	}
}
