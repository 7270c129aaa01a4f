/*
 * Describes a unit of measure with a display name, a physical dimension, and factor and offset
 * values for conversion from SI. The conversion values are only stored; no code here applies them.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel {
  internal class Unit : NamedElement, IUnit {
    private IPhysicalDimension physicalDimension = null;
    /// <summary>
    /// Starts as an empty string rather than null, while factor, offset and dimension start as null
    /// to mean unset.
    /// </summary>
    private string displayName = "";
    private double? factorSiToUnit = null;
    private double? offsetSiToUnit = null;

    public Unit(string id) : base(id) {}

    // BEGIN IUnit
    public string DisplayName {
      get {
        return displayName;
      }
      set {
        displayName = value;
      }
    }

    public double? FactorSiToUnit {
      get {
        return factorSiToUnit;
      }
      set {
        factorSiToUnit = value;
      }
    }

    public double? OffsetSiToUnit {
      get {
        return offsetSiToUnit;
      }
      set {
        offsetSiToUnit = value;
      }
    }

    public IPhysicalDimension PhysicalDimension {
      get {
        return physicalDimension;
      }
      set {
        physicalDimension = value;
      }
    }
    // END IUnit
  }
}
