/*
 * Builds one cyclic timing for a PDU or frame triggering from its FIBEX element. Each constructor
 * creates the timing on the triggering straight away and caches the reflection handle for
 * FinalRepetitions on first use. GetDataPopulator then hands each child to a populator bound to
 * the matching part of the timing: time ranges, the active, start and stop conditions, final
 * repetitions and the description.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System.Reflection;

    using GenTool_CsAsrSystemDesc.FibexModel;

    internal class CyclicTimingPopulator : ElementPopulator
    {
        private const string ACTIVE_CONDITION = "ACTIVE-CONDITION";
        private const string DESC = "DESC";
        private const string FINAL_REPETITIONS = "FINAL-REPETITIONS";
        private const string KEY_ACTIVE = "KEY-ACTIVE";
        private const string MANUFACTURER_EXTENSION = "MANUFACTURER-EXTENSION";
        private const string REPEATING_TIME_RANGE = "REPEATING-TIME-RANGE";
        private const string START_CONDITION = "START-CONDITION";
        private const string STARTING_TIME_RANGE = "STARTING-TIME-RANGE";
        private const string STOP_CONDITION = "STOP-CONDITION";

        /// <summary>
        /// Looked up from the runtime type of the first timing created and reused by all later
        /// instances.
        /// </summary>
        private static PropertyInfo PROP_FINAL_REPETITIONS;

        private readonly ICyclicTiming currentCyclicTiming;
        private readonly SystemManager systemManager;

        /// <summary>
        /// The timing is created here, before any child element is read, so a timing exists on the
        /// triggering even when the element has no children.
        /// </summary>
        public CyclicTimingPopulator(IPduTriggering currentPduTriggering, SystemManager systemManager)
        {
            this.currentCyclicTiming = currentPduTriggering.CreateCyclicTiming();
            this.systemManager = systemManager;
            if (PROP_FINAL_REPETITIONS == null)
            {
                PROP_FINAL_REPETITIONS = this.currentCyclicTiming.GetType().GetProperty("FinalRepetitions");
            }
        }

        public CyclicTimingPopulator(IFrameTriggering currentFrameTriggering, SystemManager systemManager)
        {
            this.currentCyclicTiming = currentFrameTriggering.CreateCyclicTiming();
            this.systemManager = systemManager;
            if (PROP_FINAL_REPETITIONS == null)
            {
                PROP_FINAL_REPETITIONS = this.currentCyclicTiming.GetType().GetProperty("FinalRepetitions");
            }
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            // Covers a triggering that returned no timing; in that case no child gets a populator.
            if (currentCyclicTiming == null)
            {
                return null;
            }

            // Ranges and conditions are handed over as the objects the timing already holds. If
            // ActiveCondition is null, ActiveConditionPopulator declines all of its children.
            if (element == REPEATING_TIME_RANGE)
            {
                return new TimeRangePopulator(currentCyclicTiming.RepeatingTimeRange);
            }
            else if (element == STARTING_TIME_RANGE)
            {
                return new TimeRangePopulator(currentCyclicTiming.StartingTimeRange);
            }
            else if (element == ACTIVE_CONDITION)
            {
                return new ActiveConditionPopulator(currentCyclicTiming.ActiveCondition);
            }
            else if (element == START_CONDITION)
            {
                return new ExecuteConditionPopulator(currentCyclicTiming.StartCondition, systemManager);
            }
            else if (element == STOP_CONDITION)
            {
                return new ExecuteConditionPopulator(currentCyclicTiming.StopCondition, systemManager);
            }
            else if (element == FINAL_REPETITIONS)
            {
                return new LongValuePopulator(currentCyclicTiming, PROP_FINAL_REPETITIONS);
            }
            else if (element == DESC)
            {
                return new DescPopulator(currentCyclicTiming);
            }
            else if (element == MANUFACTURER_EXTENSION)
            {
                // MANUFACTURER-EXTENSION is a wrapper: returning this lets its children be
                // dispatched by the same chain of checks.
                return this;
            }
            else if (element == KEY_ACTIVE)
            {
                // KEY-ACTIVE gets no populator and, unlike unmatched names, is not passed to the
                // base class.
                return null;
            }
            return base.GetDataPopulator(element);
        }
    }
}
