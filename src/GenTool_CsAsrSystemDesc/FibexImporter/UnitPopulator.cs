/*
 * Fills a unit from a root-level element. The ID attribute fetches the unit from the
 * SystemManager, marks it resolved and, on first use, caches three property handles statically.
 * Children are then mapped by name: DISPLAY-NAME as text, the SI factor and offset as doubles, and
 * PHYSICAL-DIMENSION-REF through a populator that resolves the dimension; the rest go to the base.
 * Before the ID, no child populator is returned and other attributes are dropped.
 */
using System.Reflection;

using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
  /// <summary>
  /// Populator that represents UNIT.
  /// </summary>
  internal class UnitPopulator : RootObjectPopulator
  {
    #region Constants
    const string DISPLAY_NAME        = "DISPLAY-NAME";
    const string FACTOR_SI_TO_UNIT   = "FACTOR-SI-TO-UNIT";
    const string OFFSET_SI_TO_UNIT   = "OFFSET-SI-TO-UNIT";
    const string PHYSICAL_DIMENSION_REF = "PHYSICAL-DIMENSION-REF";
    #endregion
    
    #region Members
    /// <summary>
    /// These fields are shared across instances and taken from the first unit's runtime type.
    /// </summary>
    static PropertyInfo PROP_DISPLAY_NAME;
    static PropertyInfo PROP_FACTOR_SI_TO_UNIT;
    static PropertyInfo PROP_OFFSET_SI_TO_UNIT;

    /// <summary>
    /// Null until the ID attribute is read; replaced if another ID arrives.
    /// </summary>
    IUnit currentUnit;
    #endregion
    
    #region Constructors
    public UnitPopulator(SystemManager systemManager) : base(systemManager)
    {
    }
    #endregion
    
    protected override INamedElement CurrentObject
    {
      get
      {
        return currentUnit;
      }
    }
    
    public override DataPopulator GetDataPopulator(string element)
    {
      if(currentUnit == null)
      {
        return null;
      }
      if(element == DISPLAY_NAME)
      {
        return new StringValuePopulator(currentUnit, PROP_DISPLAY_NAME);
      }
      if(element == FACTOR_SI_TO_UNIT)
      {
        // Factor and offset go through DoubleValuePopulator, so their parsing rules are set there,
        // not here.
        return new DoubleValuePopulator(currentUnit, PROP_FACTOR_SI_TO_UNIT);
      }
      if(element == OFFSET_SI_TO_UNIT)
      {
        return new DoubleValuePopulator(currentUnit, PROP_OFFSET_SI_TO_UNIT);
      }
      if(element == PHYSICAL_DIMENSION_REF)
      {
        return new PhysicalDimensionRefPopulator(currentUnit, systemManager);
      }
      return base.GetDataPopulator(element);
    }
    
    public override string AttributeValue
    {
      set
      {
        if(attribute == ID)
        {
          currentUnit = systemManager.GetUnit(value);
          currentUnit.SetResolved();
          // PROP_DISPLAY_NAME serves as the flag for all three cached handles.
          if(PROP_DISPLAY_NAME != null)
          {
            return;
          }
          PROP_DISPLAY_NAME = currentUnit.GetType().GetProperty("DisplayName");
          PROP_FACTOR_SI_TO_UNIT = currentUnit.GetType().GetProperty("FactorSiToUnit");
          PROP_OFFSET_SI_TO_UNIT = currentUnit.GetType().GetProperty("OffsetSiToUnit");
          return;
        }
        if(currentUnit == null)
        {
          return;
        }
        base.AttributeValue = value;
      }
    }
  }
}
