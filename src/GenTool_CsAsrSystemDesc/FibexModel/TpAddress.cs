/*
 * Wraps one transport protocol address as a nullable number.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel {
  internal class TpAddress : Element, ITpAddress {
    /// <summary>
    /// Named value_ because value is the setter's implicit parameter.
    /// </summary>
    private long? value_ = null;
    public TpAddress(string id) : base(id) {}

    // BEGIN ITpAddress
    public long? Value {
      get {
        return value_;
      }
      set {
        value_ = value;
      }
    }
    // END ITpAddress
  }
}
