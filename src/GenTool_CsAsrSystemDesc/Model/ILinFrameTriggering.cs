/*
 * Describes how a LIN frame is triggered on a channel through its identifier, an optional checksum
 * type and slave data keyed by number. Five kinds of schedule timing are each built by their own
 * Create method, which takes a delay, a position in the table and the schedule table. Each kind is
 * then kept in its own list.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ILinFrameTriggering : IFrameTriggering, IIdentifiable, IExtractable
	{
		Nullable<LinChecksumType> ChecksumType { get; }
		Int64 Identifier { get; }
		/// <summary>
		/// Sorted by key, so iteration visits slave entries in ascending key order.
		/// </summary>
		SortedDictionary<Int64, SlaveData> SlaveData { get; }
		IRelativelyScheduledTiming CreateRelativelyScheduledTiming(double delay, Int64 positionInTable, ILinScheduleTable scheduleTable);
		List<IRelativelyScheduledTiming> RelativelyScheduledTimings { get; }
		IAssignFrameIdTiming CreateAssignFrameIdTiming(double delay, Int64 positionInTable, ILinScheduleTable scheduleTable, ICommunicationController assignedController, ILinFrameTriggering assignedFrameTriggering);
		List<IAssignFrameIdTiming> AssignFrameIdTimings { get; }
		IUnassignFrameIdTiming CreateUnassignFrameIdTiming(double delay, Int64 positionInTable, ILinScheduleTable scheduleTable, ICommunicationController assignedController, ILinFrameTriggering unassignedFrameTriggering);
		List<IUnassignFrameIdTiming> UnassignFrameIdTimings { get; }
		IAssignNadTiming CreateAssignNadTiming(double delay, Int64 positionInTable, ILinScheduleTable scheduleTable, ICommunicationController assignedController, Int64 newNad);
		List<IAssignNadTiming> AssignNadTimings { get; }
		IDataTiming CreateDataTiming(double delay, Int64 positionInTable, ILinScheduleTable scheduleTable, Int64[] freeFormat);
		List<IDataTiming> DataTimings { get; }
	}
}
