/*
 * Holds a time value with optional absolute and relative tolerances, all null at first.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public class TimeRangeType
	{	
		public double? Value = null;
		public double? AbsoluteTolerance = null;
		public long? RelativeTolerance = null;
	}	
}
