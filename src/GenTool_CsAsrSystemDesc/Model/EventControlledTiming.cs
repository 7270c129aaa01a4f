/*
 * Holds an optional repeat count and a repetition period that is created empty.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	#pragma warning disable 0693

	public class EventControlledTiming
	{
		public long? NumberOfRepeats = null;
		public TimeRangeType RepetitionPeriod = new TimeRangeType();
	}	
}
