using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    /// <summary>
    /// This implementation represents the ABSTRACT-CYCLIC-TIMING of the FIBEX-model.
    /// It is used for all subclasses (CYCLIC-TIMING, EVENT-CONTROLLED-TIMING, MACRO-TICK-CYCLIC-TIMING).
    /// The FIBEX-model-specification specifies some additional constrains in the chapter 3.3.11.2
    /// </summary>
    internal class CyclicTiming : ICyclicTiming
    {
        #region Fields

        /// <summary>
        /// STRING/text pairs with various descriptions.
        /// </summary>
        private SortedDictionary<string, string> desc = null;

        /// <summary>
        /// Used for cyclic transmission, containing the time window(start and stop time) for repetition.
        /// </summary>
        private readonly TimeRangeType repeatingTimeRange = new TimeRangeType();

        /// <summary>
        /// Used for cyclic transmission, containing the time window(start and stop time) for start of cyclic repetition.
        /// </summary>
        private readonly TimeRangeType startingTimeRange = new TimeRangeType();

        /// <summary>
        /// This condition is periodically tested until the transmission is enabled by a start condition (Used for FramTriggering).
        /// </summary>
        private readonly ActiveConditionType activeCondition = new ActiveConditionType();

        /// <summary>
        /// All start conditions have to be satisfied to start the transmission.
        /// </summary>
        private readonly ExecuteConditionType startCondition = new ExecuteConditionType();

        /// <summary>
        /// Any stop condition can be satisfied to end up the transmission.
        /// </summary>
        private readonly ExecuteConditionType stopCondition = new ExecuteConditionType();

        /// <summary>
        /// STOPCONDITION: Maximum number of cyclic repetition. This parameter is not defined for a persistent transmission.
        /// </summary>
        private long? finalRepetitions = null;

        #endregion

        #region .ctor

        /// <summary>
        /// Every member except Desc is created by a field initialiser, so a new instance already
        /// holds empty time ranges and conditions. Desc stays null until it is assigned.
        /// </summary>
        public CyclicTiming()
        {
        }

        #endregion

        /// <summary>
        /// Used for cyclic transmission, containing the time window(start and stop time) for repetition.
        /// </summary>
        public TimeRangeType RepeatingTimeRange
        {
            // Getter only, so callers fill the returned range in place. The instance is never
            // replaced, so references handed out earlier stay valid.
            get { return this.repeatingTimeRange; }
        }

        /// <summary>
        /// Used for cyclic transmission, containing the time window(start and stop time) for start of cyclic repetition.
        /// </summary>
        public TimeRangeType StartingTimeRange
        {
            get { return this.startingTimeRange; }
        }

        /// <summary>
        /// This condition is periodically tested until the transmission is enabled by a start condition (Used for FramTriggering).
        /// </summary>
        public ActiveConditionType ActiveCondition
        {
            // Readonly and created with the object, so this is never null, and populators add to
            // it directly.
            get { return this.activeCondition; }
        }

        /// <summary>
        /// All start conditions have to be satisfied to start the transmission.
        /// </summary>
        public ExecuteConditionType StartCondition
        {
            get { return this.startCondition; }
        }

        /// <summary>
        /// Any stop condition can be satisfied to end up the transmission.
        /// </summary>
        public ExecuteConditionType StopCondition
        {
            get { return this.stopCondition; }
        }

        /// <summary>
        /// STOPCONDITION: Maximum number of cyclic repetition. This parameter is not defined for a persistent transmission.
        /// </summary>
        public long? FinalRepetitions
        {
            // Null means no repetition limit was given, while zero is an explicit value of its
            // own.
            set { this.finalRepetitions = value; }
            get { return this.finalRepetitions; }
        }

        /// <summary>
        /// STRING/text pairs with various descriptions.
        /// </summary>
        public SortedDictionary<string, string> Desc
        {
            // Starts as null and can only be replaced as a whole through the setter, so readers
            // must handle null. Entries are kept ordered by key.
            set { this.desc = value; }
            get { return this.desc; }
        }

    }
}
