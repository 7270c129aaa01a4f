/*
 * Resolves a coding reference attribute into a coding object from the shared SystemManager and
 * attaches it to a signal or a datatype, whichever this instance was built for. Any other
 * attribute goes to the base populator.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
  /// <summary>
  /// Populator that represents a reference to a COMPU-METHOD.
  /// </summary>
  internal class CodingRefPopulator : PropertyPopulator
  {
    #region Members
    /// <summary>
    /// Exactly one of currentSignal and currentDatatype is set, depending on the constructor used;
    /// the other stays null.
    /// </summary>
    readonly ISignal currentSignal;
    readonly IDatatype currentDatatype;
    
    readonly SystemManager systemManager;
    #endregion
    
    #region Constructors
    public CodingRefPopulator(ISignal currentSignal, SystemManager systemManager)
    {
      this.currentSignal = currentSignal;
      this.systemManager = systemManager;
    }
    
    public CodingRefPopulator(IDatatype currentDatatype, SystemManager systemManager)
    {
      this.currentDatatype = currentDatatype;
      this.systemManager = systemManager;
    }
    #endregion
    
    public override string AttributeValue
    {
      set
      {
        // The reference id is looked up with GetCoding and assigned, and the setter returns here,
        // so the id is not also handed to the base setter.
        if(attribute == ID_REF)
        {
          if(currentSignal != null)
          {
            currentSignal.Coding = systemManager.GetCoding(value);
          }
          if(currentDatatype != null)
          {
            currentDatatype.Coding = systemManager.GetCoding(value);
          }
          return;
        }
        base.AttributeValue = value;
      }
    }
  }
}
