/*
 * Adds one ordered signal to a signal group per populator instance and fills it from child
 * elements. The bit position is read as a long, the byte order as a boolean, and the signal
 * reference is resolved through the SystemManager. Reflection handles for the two value properties
 * are cached in static fields, taken from the first ordered signal created.
 */
using System.Reflection;

using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
  /// <summary>
  /// Populator that represents ORDERED-SIGNAL.
  /// </summary>
  internal class OrderedSignalPopulator : ElementPopulator
  {
    #region Constants
    const string BIT_POSITION       = "BIT-POSITION";
    const string IS_HIGH_LOW_BYTE_ORDER = "IS-HIGH-LOW-BYTE-ORDER";
    const string SIGNAL_REF         = "SIGNAL-REF";
    #endregion
    
    #region Members
    static PropertyInfo PROP_BIT_POSITION;
    static PropertyInfo PROP_IS_HIGH_LOW_BYTE_ORDER;

    readonly IOrderedSignal currentOrderedSignal;
    readonly SystemManager systemManager;
    #endregion
    
    #region Constructors
    /// <summary>
    /// The ordered signal is created during construction, not on an ID attribute, so it exists in
    /// the group even if no child element follows.
    /// </summary>
    public OrderedSignalPopulator(ISignalGroup currentSignalGroup, SystemManager systemManager)
    {
      this.currentOrderedSignal = currentSignalGroup.CreateOrderedSignal();
      this.systemManager = systemManager;
      // PROP_BIT_POSITION serves as the flag that both handles are cached; all instances share
      // them.
      if(PROP_BIT_POSITION != null)
      {
        return;
      }
      PROP_BIT_POSITION = currentOrderedSignal.GetType().GetProperty("BitPosition");
      PROP_IS_HIGH_LOW_BYTE_ORDER = currentOrderedSignal.GetType().GetProperty("IsHighLowByteOrder");
    }
    #endregion
    
    public override DataPopulator GetDataPopulator(string element)
    {
      // Guards against a null result from CreateOrderedSignal.
      if(currentOrderedSignal == null)
      {
        return null;
      }
      if(element == BIT_POSITION)
      {
        return new LongValuePopulator(currentOrderedSignal, PROP_BIT_POSITION);
      }
      if(element == IS_HIGH_LOW_BYTE_ORDER)
      {
        return new BoolValuePopulator(currentOrderedSignal, PROP_IS_HIGH_LOW_BYTE_ORDER);
      }
      if(element == SIGNAL_REF)
      {
        return new SignalRefPopulator(currentOrderedSignal, systemManager);
      }
      return base.GetDataPopulator(element);
    }
  }
}
