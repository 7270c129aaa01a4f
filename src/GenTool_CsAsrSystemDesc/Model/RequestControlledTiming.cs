/*
 * Holds a response time that is created as an empty TimeRangeType.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	#pragma warning disable 0693

	public class RequestControlledTiming
	{
		public TimeRangeType ResponseTime = new TimeRangeType();
	}	
}
