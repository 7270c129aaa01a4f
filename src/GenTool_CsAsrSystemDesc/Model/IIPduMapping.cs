namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// Maps one I-PDU triggering to another. Each triggering has its own Parent channel, so source
	/// and target may sit on different physical channels. Default values are int arrays.
	/// </summary>
	public interface IIPduMapping
	{
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Gateway > Attributes > signalIPduMapping/sourceDefaultValue
		/// </summary>
		int[] SourceDefaultValue { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Gateway > instance ref: ecuInstance/communicationConnector/physicalChannel/pduTriggering
		/// </summary>
		IIPduTriggering SourceIPdu { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Gateway > Attributes > signalIPduMapping/targetDefaultValue
		/// </summary>
		int[] TargetDefaultValue { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Gateway > instance ref: ecuInstance/communicationConnector/physicalChannel/pduTriggering
		/// </summary>
		IIPduTriggering TargetIPdu { get; }
	}
}
