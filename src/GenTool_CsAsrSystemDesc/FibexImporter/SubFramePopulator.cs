/*
 * Fills a sub-frame of a multiplexer. The ID attribute fetches the sub-frame from the multiplexer
 * data, marks it resolved and, on first use, caches the SwitchCode property handle statically.
 * SWITCH-CODE is then parsed as a long, and other children and attributes go to the base. Until
 * the ID arrives, no child populator is returned and other attributes are dropped.
 */
using System.Reflection;

using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
  /// <summary>
  /// Populator that represents SUB-FRAME.
  /// </summary>
  internal class SubFramePopulator : ObjectPopulator
  {
    #region Constants
    const string SWITCH_CODE = "SWITCH-CODE";
    #endregion
    
    #region Members
    static PropertyInfo PROP_SWITCH_CODE;

    readonly IMultiplexerData currentData;
    ISubFrame currentSubFrame;
    #endregion
    
    #region Constructors
    public SubFramePopulator(IMultiplexerData currentData)
    {
      this.currentData = currentData;
    }
    #endregion
    
    /// <summary>
    /// Exposes the resolved sub-frame to the base class; it is null before the ID.
    /// </summary>
    protected override INamedElement CurrentObject
    {
      get
      {
        return currentSubFrame;
      }
    }
    
    public override DataPopulator GetDataPopulator(string element)
    {
      if(currentSubFrame == null)
      {
        return null;
      }

      if(element == SWITCH_CODE)
      {
        // Non-numeric switch-code text leaves SwitchCode as it was, because LongValuePopulator
        // skips text that fails to parse.
        return new LongValuePopulator(currentSubFrame, PROP_SWITCH_CODE);
      }
      return base.GetDataPopulator(element);
    }
    
    public override string AttributeValue
    {
      set
      {
        if(attribute == ID)
        {
          // The id is looked up on the multiplexer data passed in, not in the SystemManager.
          currentSubFrame = currentData.GetSubFrame(value);
          currentSubFrame.SetResolved();
          if(PROP_SWITCH_CODE != null)
          {
            return;
          }
          PROP_SWITCH_CODE = currentSubFrame.GetType().GetProperty("SwitchCode");
          return;
        }
        if(currentSubFrame == null)
        {
          return;
        }
        base.AttributeValue = value;
      }
    }
  }
}
