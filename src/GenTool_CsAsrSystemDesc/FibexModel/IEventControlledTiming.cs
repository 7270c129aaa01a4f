/*
 * Event-controlled sending settings: debounce and repeating time ranges, active, send and PN send
 * conditions, an optional final repetition count and per-language descriptions.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IEventControlledTiming
	{
		TimeRangeType DebounceTimeRange
		{
			get;
		}

		ActiveConditionType ActiveCondition
		{
			get;
		}

		ExecuteConditionType SendCondition
		{
			get;
		}

		/// <summary>
		/// Nullable, so null means no final repetition count was given, which differs from zero.
		/// </summary>
		System.Nullable<Int64> FinalRepetitions
		{
			get;
			set;
		}

		TimeRangeType RepeatingTimeRange
		{
			get;
		}

		/// <summary>
		/// Unlike INamedElement.Desc, this map has a setter and can be replaced whole.
		/// </summary>
		SortedDictionary<string, string> Desc
		{
			get;
			set;
		}

		PnSendConditionType PnSendCondition
		{
			get;
		}
	}
}
