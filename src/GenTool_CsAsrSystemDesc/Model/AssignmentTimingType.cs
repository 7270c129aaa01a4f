/*
 * Shared base for schedule-table assignment entries. It adds the communication controller to the
 * delay, table position and LIN schedule table that the relatively scheduled timing base keeps.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// AssignmentTimingType is the base class of
    /// - AssignChannelTiming,
    /// - AssignFrameIdRangeTiming and
    /// - AssignFrameIdTiming
    /// </summary>
    internal class AssignmentTimingType :
        RelativelyScheduledTiming, IAssignmentTimingType
    {
        public AssignmentTimingType(
                double delay,
                long positionInTable,
                ILinScheduleTable scheduleTable,
                ICommunicationController assignedController
            )
            : base(delay, positionInTable, scheduleTable)
        {
            // Stored without a null check and readonly, so subclasses cannot replace it and the
            // getter returns exactly what was passed.
            this.assignedController = assignedController;
        }

        public ICommunicationController AssignedController
        {
            get
            {
                return this.assignedController;
            }
        }

        private readonly ICommunicationController assignedController;
    }
}
