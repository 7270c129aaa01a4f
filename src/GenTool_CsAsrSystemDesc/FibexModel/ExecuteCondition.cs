/*
 * Plain data holders for condition settings. Active and execute conditions each keep lists of
 * system triggers, and each trigger keeps its own list of states. Execute conditions can also hold
 * signal triggers, and PN send conditions pair names with flags. All collections start empty, so
 * callers can add to them right away without null checks.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    public class ActiveConditionSystemTrigger
    {
        public List<ActiveConditionSystemState> SystemStates = new List<ActiveConditionSystemState>();
    }

    public class ActiveConditionType
    {
        public List<ActiveConditionSystemTrigger> SystemTriggers = new List<ActiveConditionSystemTrigger>();
    }

    public class ExecuteConditionSystemTrigger
    {
        public List<ExecuteConditionSystemState> SystemStates = new List<ExecuteConditionSystemState>();
    }

    public class ExecuteConditionSignalTrigger
    {
        /// <summary>
        /// Keyed by signal state, so each state maps to exactly one signal instance. Adding the
        /// same state twice throws, so use the indexer to replace an entry.
        /// </summary>
        public Dictionary<ExecuteConditionSignalState, ISignalInstance> SignalStatesAndInstances =
            new Dictionary<ExecuteConditionSignalState, ISignalInstance>();
    }

    public class ExecuteConditionType
    {
        public List<ExecuteConditionSystemTrigger> SystemTriggers = new List<ExecuteConditionSystemTrigger>();
        public List<ExecuteConditionSignalTrigger> SignalTriggers = new List<ExecuteConditionSignalTrigger>();
    }

    public class PnSendConditionType
    {
        /// <summary>
        /// Keyed by string, so each name carries one flag and repeated names must overwrite rather
        /// than add.
        /// </summary>
        public Dictionary<string, bool> SystemTriggersPn = new Dictionary<string, bool>();
        public List<ISignalInstance> SignalTriggersOnValueChanged = new List<ISignalInstance>();
    }
}
