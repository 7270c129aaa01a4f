/*
 * Groups the timing details of a request: a response time range, an active condition and an
 * optional description map.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class RequestControlledTiming : IRequestControlledTiming
    {
        /// <summary>
        /// Null until a caller assigns it, unlike the two readonly members, which exist from
        /// construction.
        /// </summary>
        private SortedDictionary<string, string> desc;
        private readonly TimeRangeType responseTimeRange = new TimeRangeType();
        private readonly ActiveConditionType activeCondition = new ActiveConditionType();

        public RequestControlledTiming()
        {
        }

        /// <summary>
        /// Returns the same instance every time, so callers fill it in place; it cannot be
        /// replaced.
        /// </summary>
        public TimeRangeType ResponseTimeRange
        {
            get
            {
                return this.responseTimeRange;
            }
        }

        public ActiveConditionType ActiveCondition
        {
            get
            {
                return this.activeCondition;
            }
        }

        public SortedDictionary<string, string> Desc
        {
            get { return this.desc; }
            set { this.desc = value; }
        }
    }
}
