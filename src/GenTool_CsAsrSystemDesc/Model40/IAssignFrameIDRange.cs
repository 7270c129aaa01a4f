/*
 * A LIN configuration entry assigning frame PIDs from a start index, with the PIDs kept sorted by
 * key.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	public interface IAssignFrameIDRange : ILinConfigurationEntry, IScheduleTableEntry, IArObject
	{
		SortedDictionary<Int64, Int64> FramePIDs { get; }
		Int64 StartIndex { get; }
	}
}
