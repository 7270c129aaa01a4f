/*
 * Request-controlled timing: a response time range, an active condition, and a replaceable
 * per-language description map.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IRequestControlledTiming
	{
		TimeRangeType ResponseTimeRange
		{
			get;
		}

		ActiveConditionType ActiveCondition
		{
			get;
		}

		SortedDictionary<string, string> Desc
		{
			get;
			set;
		}
	}
}
