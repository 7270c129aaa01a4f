/*
 * Places a PDU inside a frame: which PDU and frame, its bit position, its byte order, and the bit
 * position of its update bit. All values are plain settable references or nullable numbers with no
 * validation, and unset values stay null.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel {
  internal class PduInstance : Element, IPduInstance {
    private IFrame parentFrame = null;
    private long? bitPosition = null;
    private bool? isHighLowByteOrder = null;
    private IPdu pdu = null;
    private long? pduUpdateBitPosition = null;

    public PduInstance(string id) : base(id) {}

    // BEGIN IPduInstance
    public IFrame ParentFrame {
      get {
        return parentFrame;
      }
      set {
        parentFrame = value;
      }
    }

    public IPdu Pdu {
      get {
        return pdu;
      }
      set {
        pdu = value;
      }
    }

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

    public long? PduUpdateBitPosition {
      get {
        return pduUpdateBitPosition;
      }
      set {
        pduUpdateBitPosition = value;
      }
    }
    // END IPduInstance
  }
}
