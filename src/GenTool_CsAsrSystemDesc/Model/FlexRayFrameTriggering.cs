/*
 * Adds absolutely scheduled timings to a FlexRay frame triggering. CreateAbsolutelyScheduledTiming
 * builds a text key from slot, base cycle and repetition, refuses a repeated key, and stores the
 * new timing in a sorted dictionary, which AbsolutelyScheduledTimings copies out in key order.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model {
    internal class FlexRayFrameTriggering : FrameTriggering, IFlexRayFrameTriggering {
        private readonly SortedDictionary<string, AbsolutelyScheduledTiming> allAbsolutelyScheduledTimings =
            new SortedDictionary<string, AbsolutelyScheduledTiming>();

        public FlexRayFrameTriggering(PhysicalChannel parent, string package, string shortName, string desc,
            IFrame frame)
            : base(parent, package, shortName, desc, frame) {
        }

        /// <summary>
        /// Returns null, and keeps the earlier entry, when the same slot, base cycle and repetition
        /// were already added, so callers must check the result for null.
        /// </summary>
        public IAbsolutelyScheduledTiming CreateAbsolutelyScheduledTiming(long baseCycle,
            CycleRepetitionType cycleRepetition, long slotID) {
            string basecycle = baseCycle.ToString("X2");
            string name = slotID.ToString("X4");
            string cyclerepetition;

            switch (cycleRepetition) {
                case CycleRepetitionType.CycleRepetition1:
                    cyclerepetition = "01";
                    break;
                case CycleRepetitionType.CycleRepetition2:
                    cyclerepetition = "02";
                    break;
                case CycleRepetitionType.CycleRepetition4:
                    cyclerepetition = "04";
                    break;
                case CycleRepetitionType.CycleRepetition8:
                    cyclerepetition = "08";
                    break;
                case CycleRepetitionType.CycleRepetition16:
                    // Repetition codes are two hexadecimal digits, so 16 becomes "10" and 32
                    // becomes "20"; any enum value not listed falls to "40".
                    cyclerepetition = "10";
                    break;
                case CycleRepetitionType.CycleRepetition32:
                    cyclerepetition = "20";
                    break;
                default:
                    cyclerepetition = "40";
                    break;
            }

            // Example: slotID 5, baseCycle 1 and CycleRepetition4 give "0005" + "01" + "04" =
            // "00050104"; X4 and X2 pad uppercase hex to at least four and two digits.
            string key = name + basecycle + cyclerepetition;
            AbsolutelyScheduledTiming timing;

            if (allAbsolutelyScheduledTimings.TryGetValue(key, out timing))
                return null;

            timing = new AbsolutelyScheduledTiming(baseCycle, cycleRepetition, slotID);
            allAbsolutelyScheduledTimings.Add(key, timing);
            return timing;
        }

        /// <summary>
        /// Builds a new list on every read, ordered by key (slot, then base cycle, then repetition)
        /// for slot IDs up to 0xFFFF and base cycles up to 0xFF; changing the list leaves the
        /// stored timings untouched.
        /// </summary>
        public List<IAbsolutelyScheduledTiming> AbsolutelyScheduledTimings {
            get {
                var result = new List<IAbsolutelyScheduledTiming>();

                foreach (var pair in allAbsolutelyScheduledTimings)
                    result.Add(pair.Value);

                return result;
            }
        }
    }
}
