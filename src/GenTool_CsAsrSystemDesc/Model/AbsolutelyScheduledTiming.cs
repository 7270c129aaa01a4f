/*
 * Immutable value holder that pairs a base cycle, a cycle repetition and a slot ID; all three are
 * set once by the constructor and exposed through read-only properties.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
    class AbsolutelyScheduledTiming : IAbsolutelyScheduledTiming
    {
        private readonly Int64 baseCycle;
        private readonly CycleRepetitionType cycleRepetition;
        private readonly Int64 slotID;

        /// <summary>
        /// No range checks are made, so any Int64 base cycle or slot ID, including a negative one,
        /// is stored as given.
        /// </summary>
        public AbsolutelyScheduledTiming(Int64 baseCycle, CycleRepetitionType cycleRepetition, Int64 slotID)
        {
            this.baseCycle = baseCycle;
            this.cycleRepetition = cycleRepetition;
            this.slotID = slotID;
        }

        public Int64 BaseCycle
        {
            get { return this.baseCycle; }
        }

        public CycleRepetitionType CycleRepetition
        {
            get { return this.cycleRepetition; }
        }

        public Int64 SlotID
        {
            get { return this.slotID; }
        }
    }
}
