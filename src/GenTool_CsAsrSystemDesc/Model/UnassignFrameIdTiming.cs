/*
 * Adds to the AssignmentTimingType base the LIN frame triggering being unassigned; delay, table
 * position, schedule table and controller go to the base constructor, and only the triggering is
 * kept here, read-only.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
    class UnassignFrameIdTiming : AssignmentTimingType, IUnassignFrameIdTiming
    {
        private readonly ILinFrameTriggering unassignedFrameTriggering;

        public UnassignFrameIdTiming(
            Double delay,
            Int64 positionInTable,
            ILinScheduleTable scheduleTable,
            ICommunicationController assignedController,
            ILinFrameTriggering unassignedFrameTriggering)
            : base(delay, positionInTable, scheduleTable, assignedController)
        {
            this.unassignedFrameTriggering = unassignedFrameTriggering;
        }

        public ILinFrameTriggering UnassignedFrameTriggering
        {
            get { return this.unassignedFrameTriggering; }
        }
    }
}
