/*
 * Holds where a multiplexer switch field sits, as a start bit position, a bit length and a byte
 * order flag. Each value is nullable and stays null until set, and the setters do not check that
 * the values fit together.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel {
  internal class MultiplexerSwitch : NamedElement, IMultiplexerSwitch {
    private long? bitPosition = null;
    private bool? isHighLowByteOrder = null;
    private long? bitLength = null;

    public MultiplexerSwitch(string id) : base(id) {}

    // BEGIN IMultiplexerSwitch
    public long? BitPosition {
      get {
        return bitPosition;
      }

      set {
        bitPosition = value;
      }
    }

    public bool? IsHighLowByteOrder {
      get {
        return isHighLowByteOrder;
      }

      set {
        isHighLowByteOrder = value;
      }
    }

    public long? BitLength {
      get {
        return bitLength;
      }

      set {
        bitLength = value;
      }
    }
    // END IMultiplexerSwitch
  }
}
