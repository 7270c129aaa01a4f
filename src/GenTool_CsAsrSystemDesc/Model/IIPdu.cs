namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > I-PDU
	/// </summary>
	public interface IIPdu : IPdu, IIdentifiable, IExtractable
	{
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > DcmIPdu > Attributes > iPduLength (in bits), cf previous one "5. Interaction" below for XML-Code
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > I-PDUs > Attributes > iPduLength (in bits)
		/// </summary>
		long Length { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Routing Collection I-PDU > Attributes > routingSignature
		/// </summary>
		string RoutingSignature { get; set; }
	}
}
