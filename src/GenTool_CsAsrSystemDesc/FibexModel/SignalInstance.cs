/*
 * Places a signal or signal group inside a frame or PDU, with its bit position, byte order, update
 * bit positions for the signal and the group, a proxy flag and an optional subframe.
 * Pdu.GetSignalInstance sets ParentPdu when it takes the instance into its cache. Otherwise the
 * properties are plain storage, and Hidden is derived from the referenced signal.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel {
  internal class SignalInstance : Element, ISignalInstance {
    private IFrame parentFrame = null;
    /// <summary>
    /// Parent frame and parent PDU are separate references, and either may be null.
    /// </summary>
    private IPdu parentPdu = null;
    private long? bitPosition = null;
    private bool? isHighLowByteOrder = null;
    private ISignal signal = null;
    private ISignalGroup signalGroup = null;
    /// <summary>
    /// The signal and the signal group keep separate update bit positions, each null when unset.
    /// </summary>
    private long? signalUpdateBitPosition = null;
    private long? signalGroupUpdateBitPosition = null;
    private bool isProxySignal = false;
    private ISubFrame subFrame = null;

    public SignalInstance(string id) : base(id) {}

    // BEGIN ISignalInstance
    public IFrame ParentFrame {
      get {
        return parentFrame;
      }
      set {
        parentFrame = value;
      }
    }

    public IPdu ParentPdu {
      get {
        return parentPdu;
      }
      set {
        parentPdu = value;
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
      }
    }

    public ISignalGroup SignalGroup {
      get {
        return signalGroup;
      }

      set {
        signalGroup = value;
      }
    }

    public long? SignalUpdateBitPosition {
      get {
        return signalUpdateBitPosition;
      }

      set {
        signalUpdateBitPosition = value;
      }
    }

    public long? SignalGroupUpdateBitPosition {
      get {
        return signalGroupUpdateBitPosition;
      }

      set {
        signalGroupUpdateBitPosition = value;
      }
    }

    public bool IsProxySignal {
      get {
        return isProxySignal;
      }

      set {
        isProxySignal = value;
      }
    }

    public ISubFrame SubFrame {
      get {
        return subFrame;
      }

      set {
        subFrame = value;
      }
    }

    public bool Hidden {
      get {
        // False when no signal is set, which includes instances that reference only a signal
        // group.
        return signal != null && signal.Hidden;
      }
    }
    // END ISignalInstance
  }
}
