/*
 * Groups the settings of event-driven timing: debounce and repeating time ranges, active, send and
 * PN send conditions, a final repetition count and a description map. The condition and range
 * objects are created with the timing, are readonly and have getters only, so callers fill them in
 * place instead of replacing them. Only FinalRepetitions and Desc can be reassigned, and both
 * start null.
 */
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class EventControlledTiming : IEventControlledTiming
    {
        /// <summary>
        /// Stays null until set, so readers must check for null before looking up keys. Once set,
        /// keys enumerate in sorted order.
        /// </summary>
        private SortedDictionary<string, string> desc = null;
        private readonly TimeRangeType debounceTimeRange = new TimeRangeType();
        private readonly ActiveConditionType activeCondition = new ActiveConditionType();
        private readonly ExecuteConditionType sendCondition = new ExecuteConditionType();
        /// <summary>
        /// Null means no count was given, which differs from a count of zero.
        /// </summary>
        private long? finalRepetitions = null;
        private readonly TimeRangeType repeatingTimeRange = new TimeRangeType();
        private readonly PnSendConditionType pnSendCondition = new PnSendConditionType();

        public EventControlledTiming()
        {
        }

        public TimeRangeType DebounceTimeRange
        {
            get
            {
                return debounceTimeRange;
            }
        }

        public ActiveConditionType ActiveCondition
        {
            get
            {
                return activeCondition;
            }
        }

        public ExecuteConditionType SendCondition
        {
            get
            {
                return sendCondition;
            }
        }

        public long? FinalRepetitions
        {
            get
            {
                return finalRepetitions;
            }
            set
            {
                finalRepetitions = value;
            }
        }

        public TimeRangeType RepeatingTimeRange
        {
            get
            {
                return repeatingTimeRange;
            }
        }

        public SortedDictionary<string, string> Desc
        {
            get
            {
                return desc;
            }
            set
            {
                desc = value;
            }
        }

        public PnSendConditionType PnSendCondition
        {
            get
            {
                return pnSendCondition;
            }
        }
    }
}
