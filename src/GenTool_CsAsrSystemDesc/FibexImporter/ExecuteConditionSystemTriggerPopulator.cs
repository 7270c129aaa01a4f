/*
 * Creates one system trigger per instance and adds it to the owning execute condition during
 * construction. Its SYSTEM-STATE child element is handed to a dedicated populator, and other child
 * elements go to the base.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
  /// <summary>
  /// Populator that represents an EXECUTE-CONDITION-SYSTEM-TRIGGER.
  /// </summary>
  internal class ExecuteConditionSystemTriggerPopulator : PropertyPopulator
  {
    #region Constants
    const string SYSTEM_STATE = "SYSTEM-STATE";
    #endregion
    
    #region Members
    readonly ExecuteConditionSystemTrigger currentSystemTrigger;
    #endregion
    
    #region Constructors
    public ExecuteConditionSystemTriggerPopulator(ExecuteConditionType currentExecuteCondition)
    {
      // The trigger joins SystemTriggers before any child is read, so it stays in the list even if
      // the element has no SYSTEM-STATE child.
      currentSystemTrigger = new ExecuteConditionSystemTrigger();
      currentExecuteCondition.SystemTriggers.Add(currentSystemTrigger);
    }
    #endregion

    public override DataPopulator GetDataPopulator(string element)
    {
      if(currentSystemTrigger == null)
      {
        return null;
      }
      if(element == SYSTEM_STATE)
      {
        return new ExecuteConditionSystemStatePopulator(currentSystemTrigger);
      }
      return base.GetDataPopulator(element);
    }
  }
}
