
/*
 * Immutable value holding a FlexRay frame's absolute schedule: base cycle, cycle repetition and
 * slot ID. All three are set once in the constructor and exposed read-only, with no range checks
 * on the numbers.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    class FlexrayAbsolutelyScheduledTiming : IFlexrayAbsolutelyScheduledTiming
    {
        private readonly long baseCycle;
        private readonly CycleRepetitionType cycleRepetition;
        private readonly long slotID;

        public FlexrayAbsolutelyScheduledTiming(long baseCycle, CycleRepetitionType cycleRepetition, long slotID)
        {
            this.baseCycle = baseCycle;
            this.cycleRepetition = cycleRepetition;
            this.slotID = slotID;
        }

        public long BaseCycle
        {
            get { return this.baseCycle; }
        }
        public CycleRepetitionType CycleRepetition
        {
            get { return this.cycleRepetition; }
        }

        public long SlotID
        {
            get { return this.slotID; }
        }
    }
}
