/*
 * Places an entry in a LIN schedule table by its position and delay.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IRelativelyScheduledTiming
	{
		double Delay { get; }
		Int64 PositionInTable { get; }
		ILinScheduleTable ScheduleTable { get; }
	}
}
