namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Signal-To-I-PDU Mapping > Multiplexed I-PDU > DynamicPart
	/// </summary>
	public interface IDynamicPartAlternative
	{
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Signal-To-I-PDU Mapping > Multiplexed I-PDU > DynamicPart > Attributes > initialDynamicPart
		/// </summary>
		ISignalIPdu IPdu { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Signal-To-I-PDU Mapping > Multiplexed I-PDU > DynamicPart > Attributes > initialDynamicPart
		/// </summary>
		bool InitialDynamicPart { get; set; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Signal-To-I-PDU Mapping > Multiplexed I-PDU > DynamicPart > Attributes > selectorFieldCode
		/// </summary>
		long SelectorFieldCode { get; }
	}
}
