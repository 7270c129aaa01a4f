/*
 * Places one signal inside a signal group at a bit position with a byte order, and registers
 * itself with the signal it refers to.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel {
  internal class OrderedSignal : IOrderedSignal {
    private readonly SignalGroup parent;
    private ISignal signal = null;
    private long? bitPosition = null;
    private bool? isHighLowByteOrder = null;

    public OrderedSignal(SignalGroup parent) {
      this.parent = parent;
    }

    // BEGIN IOrderedSignal
    public ISignalGroup Parent {
      get {
        return parent;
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

    public ISignal Signal {
      get {
        return signal;
      }

      set {
        signal = value;
        // Registers this entry with the assigned signal, so a null value throws here. Each
        // assignment appends again, and a previously assigned signal keeps its entry.
        signal.AddOrderedSignal(this);
      }
    }

    public bool Hidden {
      get {
        // Reports false while no signal is set.
        return signal != null && signal.Hidden;
      }
    }
    // END IOrderedSignal
  }
}
