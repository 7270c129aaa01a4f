/*
 * Turns a controller reference attribute into a controller of the connector's parent and stores it
 * on the connector; other attributes fall through to the base populator.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
  /// <summary>
  /// Populator that represents a reference to a CONTROLLER.
  /// </summary>
  internal class ControllerRefPopulator : PropertyPopulator
  {
    #region Members
    readonly IConnector currentConnector;
    #endregion
    
    #region Constructors
    public ControllerRefPopulator(IConnector currentConnector)
    {
      this.currentConnector = currentConnector;
    }
    #endregion
    
    public override string AttributeValue
    {
      set
      {
        if(attribute == ID_REF)
        {
          // The id is resolved through the connector's Parent, not through a SystemManager, so the
          // lookup is scoped to that parent.
          currentConnector.Controller = currentConnector.Parent.GetController(value);
          return;
        }
        base.AttributeValue = value;
      }
    }
  }
}
