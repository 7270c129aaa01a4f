/*
 * Fills a signal instance that belongs either to a frame or to a PDU. The ID attribute looks the
 * instance up on that owner, marks it resolved and, on first use, caches reflection handles for
 * three value properties in static fields. Child elements then go to long, bool or reference
 * populators bound to the instance, with references resolved through the SystemManager. Before the
 * ID, no child populator is returned and other attributes are dropped.
 */
using System.Reflection;

using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
  /// <summary>
  /// Populator that represents SIGNAL-INSTANCE.
  /// </summary>
  internal class SignalInstancePopulator : ElementPopulator
  {
    #region Constants
    const string BIT_POSITION = "BIT-POSITION";
    const string IS_HIGH_LOW_BYTE_ORDER = "IS-HIGH-LOW-BYTE-ORDER";
    const string SIGNAL_REF = "SIGNAL-REF";
    const string SIGNAL_GROUP_REF = "SIGNAL-GROUP-REF";
    const string SIGNAL_UPDATE_BIT_POSITION = "SIGNAL-UPDATE-BIT-POSITION";
    const string SUB_FRAME_REF = "SUB-FRAME-REF";
    #endregion

    #region Members
    /// <summary>
    /// These fields are shared by every instance and filled from the first signal instance's
    /// runtime type, whether it came from a frame or a PDU.
    /// </summary>
    static PropertyInfo PROP_BIT_POSITION;
    static PropertyInfo PROP_IS_HIGH_LOW_BYTE_ORDER;
    static PropertyInfo PROP_SIGNAL_UPDATE_BIT_POSITION;

    /// <summary>
    /// One of currentFrame and currentPdu is set, depending on the constructor, and the ID lookup
    /// uses whichever one is non-null.
    /// </summary>
    readonly IFrame currentFrame;
    readonly IPdu currentPdu;
    ISignalInstance currentSignalInstance;

    readonly SystemManager systemManager;
    #endregion
    
    #region Constructors
    public SignalInstancePopulator(IFrame currentFrame, SystemManager systemManager)
    {
      this.currentFrame = currentFrame;
      this.systemManager = systemManager;
    }

    public SignalInstancePopulator(IPdu currentPdu, SystemManager systemManager)
    {
      this.currentPdu = currentPdu;
      this.systemManager = systemManager;
    }
    #endregion
    
    public override DataPopulator GetDataPopulator(string element)
    {
      if(currentSignalInstance == null)
      {
        return null;
      }
      if(element == BIT_POSITION)
      {
        // Both bit positions are parsed as longs. For example, the text "16" sets BitPosition to
        // 16, while non-numeric text leaves it unchanged.
        return new LongValuePopulator(currentSignalInstance, PROP_BIT_POSITION);
      }
      if(element == IS_HIGH_LOW_BYTE_ORDER)
      {
        return new BoolValuePopulator(currentSignalInstance, PROP_IS_HIGH_LOW_BYTE_ORDER);
      }
      // SIGNAL-REF and SIGNAL-GROUP-REF both bind to the same instance, and each resolves its
      // target through the SystemManager.
      if(element == SIGNAL_REF)
      {
        return new SignalRefPopulator(currentSignalInstance, systemManager);
      }
      if(element == SIGNAL_GROUP_REF)
      {
        return new SignalGroupRefPopulator(currentSignalInstance, systemManager);
      }
      if(element == SIGNAL_UPDATE_BIT_POSITION)
      {
        return new LongValuePopulator(currentSignalInstance, PROP_SIGNAL_UPDATE_BIT_POSITION);
      }
      if(element == SUB_FRAME_REF)
      {
        return new SubFrameRefPopulator(currentSignalInstance, systemManager);
      }
      return base.GetDataPopulator(element);
    }
    
    public override string AttributeValue
    {
      set
      {
        if(attribute == ID)
        {
          if(currentFrame != null)
          {
            // If both owners were set, the PDU lookup would win because it runs second; the
            // constructors set only one.
            currentSignalInstance = currentFrame.GetSignalInstance(value);
          }
          if(currentPdu != null)
          {
            currentSignalInstance = currentPdu.GetSignalInstance(value);
          }
          currentSignalInstance.SetResolved();
          // PROP_BIT_POSITION serves as the flag for all three cached handles.
          if(PROP_BIT_POSITION != null)
          {
            return;
          }
          PROP_BIT_POSITION = currentSignalInstance.GetType().GetProperty("BitPosition");
          PROP_IS_HIGH_LOW_BYTE_ORDER = currentSignalInstance.GetType().GetProperty("IsHighLowByteOrder");
          PROP_SIGNAL_UPDATE_BIT_POSITION = currentSignalInstance.GetType().GetProperty("SignalUpdateBitPosition");
          return;
        }
        if(currentSignalInstance == null)
        {
          return;
        }
        base.AttributeValue = value;
      }
    }
  }
}
