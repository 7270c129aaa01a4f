/*
 * Holds one assignment timing entry that also carries a NewNad value; delay, table position,
 * schedule table and controller go to the base class, and NewNad is fixed once built.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    internal class AssignNadTiming : AssignmentTimingType, IAssignNadTiming
    {
        private readonly long newNad; // o

        public AssignNadTiming(
            double delay,
            long positionInTable,
            ILinScheduleTable scheduleTable,
            ICommunicationController assignedController,
            long newNad)
            : base(delay, positionInTable, scheduleTable, assignedController)
        {
            this.newNad = newNad;
        }

        public long NewNad
        {
            get { return this.newNad; }
        }
    }
}
