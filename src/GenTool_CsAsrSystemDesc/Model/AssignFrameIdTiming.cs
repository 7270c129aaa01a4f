/*
 * Holds one frame-ID assignment entry of a LIN schedule table. It passes delay, position in table,
 * schedule table and controller up to the assignment-timing base unchanged, and keeps only the LIN
 * frame triggering it refers to.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// ASSIGN-FRAME-ID-TIMING > ASSIGNMENT-TIMING-TYPE
    ///  - type -
    /// </summary>
    internal class AssignFrameIdTiming :
        AssignmentTimingType, IAssignFrameIdTiming
    {
        public AssignFrameIdTiming(
                double delay,
                long positionInTable,
                ILinScheduleTable scheduleTable,
                ICommunicationController assignedController,
                ILinFrameTriggering assignedFrameTriggering
            )
            : base(delay, positionInTable, scheduleTable, assignedController)
        {
            // The triggering is set once here and never changed. A null argument is stored as is
            // and is then what AssignedFrameTriggering returns.
            this.assignedFrameTriggering = assignedFrameTriggering;
        }

        public ILinFrameTriggering AssignedFrameTriggering
        {
            get
            {
                return this.assignedFrameTriggering;
            }
        }

        private readonly ILinFrameTriggering assignedFrameTriggering;
    }

}
