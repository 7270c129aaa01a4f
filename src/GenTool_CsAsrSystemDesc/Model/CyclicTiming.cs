/*
 * Holds a cyclic timing: an optional count of final repetitions, plus repeating and starting times
 * that are each created empty.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	#pragma warning disable 0693

	// ======================================================
	// == CyclicTiming
	// ======================================================
	public class CyclicTiming
	{		
		public long? FinalRepetitions = null;
		public TimeRangeType RepeatingTime = new TimeRangeType();
		public TimeRangeType StartingTime = new TimeRangeType();
	}
}
