namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Manifestation > I-Signal Timing > DataRelativelyScheduledTiming > Attributes > freeFormat
	/// </summary>
	public interface IDataTiming : IRelativelyScheduledTiming
	{
		/// <summary>
		/// An array, so it may be empty. No length or value range is declared.
		/// </summary>
		long[] FreeFormat { get; }
	}
}
