/*
 * Builds an event-controlled timing for either a PDU triggering or a frame triggering, then routes
 * the timing's child elements to populators that fill its parts. Both constructors create the
 * timing on their owner and share one dispatch method. SystemManager is kept only to pass on to
 * the send-condition and PN send-condition populators.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;
    using System.Reflection;
    using FibexModel;

    internal class EventControlledTimingPopulator : ElementPopulator
    {
        private const String ACTIVE_CONDITION = "ACTIVE-CONDITION";
        private const String DEBOUNCE_TIME_RANGE = "DEBOUNCE-TIME-RANGE";
        private const String DESC = "DESC";
        private const String FINAL_REPETITIONS = "FINAL-REPETITIONS";
        private const String MANUFACTURER_EXTENSION = "MANUFACTURER-EXTENSION";
        private const String REPEATING_TIME_RANGE = "REPEATING-TIME-RANGE";
        private const String PN_SEND_CONDITION = "PN-SEND-CONDITION";
        private const String SEND_CONDITION = "SEND-CONDITION";

        /// <summary>
        /// This handle is shared by all instances. It is looked up once, from the runtime type of
        /// the first timing created by either constructor.
        /// </summary>
        private static PropertyInfo PROP_FINAL_REPETITIONS;

        private readonly IEventControlledTiming currentEventControlledTiming;
        private readonly SystemManager systemManager;

        public EventControlledTimingPopulator(IPduTriggering currentPduTriggering, SystemManager systemManager)
        {
            this.currentEventControlledTiming = currentPduTriggering.CreateEventControlledTiming();
            this.systemManager = systemManager;
            if (PROP_FINAL_REPETITIONS == null)
            {
                PROP_FINAL_REPETITIONS = this.currentEventControlledTiming.GetType().GetProperty("FinalRepetitions");
            }
        }

        /// <summary>
        /// This constructor works like the PDU one, except that the timing is created on a frame
        /// triggering. The static property cache is shared between the two.
        /// </summary>
        public EventControlledTimingPopulator(IFrameTriggering currentFrameTriggering, SystemManager systemManager)
        {
            this.currentEventControlledTiming = currentFrameTriggering.CreateEventControlledTiming();
            this.systemManager = systemManager;
            if (PROP_FINAL_REPETITIONS == null)
            {
                PROP_FINAL_REPETITIONS = this.currentEventControlledTiming.GetType().GetProperty("FinalRepetitions");
            }
        }


        public override DataPopulator GetDataPopulator(String element)
        {
            // If the owner's factory gave no timing, every child element yields null.
            if (this.currentEventControlledTiming == null)
            {
                return null;
            }
            if (element == DEBOUNCE_TIME_RANGE)
            {
                // The debounce range and the repeating range both use TimeRangePopulator, each
                // bound to a different range object on the timing.
                return new TimeRangePopulator(this.currentEventControlledTiming.DebounceTimeRange);
            }
            else if (element == ACTIVE_CONDITION)
            {
                return new ActiveConditionPopulator(this.currentEventControlledTiming.ActiveCondition);
            }
            else if (element == SEND_CONDITION)
            {
                // The send condition object belongs to the timing. ExecuteConditionPopulator
                // appends triggers to it rather than replacing it.
                return new ExecuteConditionPopulator(this.currentEventControlledTiming.SendCondition, systemManager);
            }
            else if (element == FINAL_REPETITIONS)
            {
                // FINAL-REPETITIONS is written reflectively as a long through the cached
                // FinalRepetitions property.
                return new LongValuePopulator(this.currentEventControlledTiming, PROP_FINAL_REPETITIONS);
            }
            else if (element == REPEATING_TIME_RANGE)
            {
                return new TimeRangePopulator(this.currentEventControlledTiming.RepeatingTimeRange);
            }
            else if (element == DESC)
            {
                return new DescPopulator(this.currentEventControlledTiming);
            }
            else if (element == MANUFACTURER_EXTENSION)
            {
                // Returning this keeps the elements nested inside MANUFACTURER-EXTENSION in this
                // same dispatch method.
                return this;
            }
            else if (element == PN_SEND_CONDITION)
            {
                return new PnSendConditionPopulator(this.currentEventControlledTiming.PnSendCondition, systemManager);
            }
            else
            {
                // Names not listed here fall to the ElementPopulator base.
                return base.GetDataPopulator(element);
            }
        }
    }
}
