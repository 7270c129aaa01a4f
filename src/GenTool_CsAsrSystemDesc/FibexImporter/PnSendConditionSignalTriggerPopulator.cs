/*
 * Routes the SIGNAL-INSTANCE-REF child of a PnSendConditionType to a populator that resolves it
 * through the SystemManager; any other child goes to the base.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
  /// <summary>
  /// Populator that represents a SIGNAL-INSTANCE-REF.
  /// </summary>
  internal class PnSendConditionSignalTriggerPopulator : PropertyPopulator
  {
    #region Constants
    const string SIGNAL_INSTANCE_REF = "SIGNAL-INSTANCE-REF";
    #endregion
    
    #region Members
    readonly PnSendConditionType currentPnSendCondition;
    readonly SystemManager systemManager;
    #endregion
    
    #region Constructors
    public PnSendConditionSignalTriggerPopulator(PnSendConditionType currentPnSendCondition, SystemManager systemManager)
    {
      this.currentPnSendCondition = currentPnSendCondition;
      this.systemManager = systemManager;
    }
    #endregion
    
    /// <summary>
    /// Each SIGNAL-INSTANCE-REF gets a new populator bound to the same send condition given at
    /// construction.
    /// </summary>
    public override DataPopulator GetDataPopulator(string element)
    {
      if(element == SIGNAL_INSTANCE_REF)
      {
        return new SignalInstanceRefPopulator(this.currentPnSendCondition, systemManager);
      }
      return base.GetDataPopulator(element);
    }
  }
}
