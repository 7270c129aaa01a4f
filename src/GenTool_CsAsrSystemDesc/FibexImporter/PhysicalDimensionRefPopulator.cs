/*
 * Resolves a physical-dimension reference attribute through the SystemManager and stores the
 * result on a unit; other attributes go to the base populator.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
  /// <summary>
  /// Populator that represents a reference to a PHYSICAL-DIMENSION.
  /// </summary>
  internal class PhysicalDimensionRefPopulator : PropertyPopulator
  {
    #region Members
    readonly IUnit currentUnit;
    readonly SystemManager systemManager;
    #endregion
    
    #region Constructors
    public PhysicalDimensionRefPopulator(IUnit currentUnit, SystemManager systemManager)
    {
      this.currentUnit = currentUnit;
      this.systemManager = systemManager;
    }
    #endregion
    
    public override string AttributeValue
    {
      set
      {
        if(attribute == ID_REF)
        {
          // In UnitPopulator this populator is created only after the unit is known, so
          // currentUnit is non-null there.
          currentUnit.PhysicalDimension = systemManager.GetPhysicalDimension(value);
          return;
        }
        base.AttributeValue = value;
      }
    }
  }
}
