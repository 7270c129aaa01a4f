/*
 * Models a signal: its default value, coding, CRC id, flags for request, multiplexor, safety, PDU
 * gap, hidden and replicated roles, per-state ECU sending behaviour, and activation flags keyed by
 * string. The signal type is created lazily by GetSignalType and read back through SignalType.
 * OrderedSignal registers itself here through AddOrderedSignal when its Signal is assigned.
 * OrderedSignal and SignalInstance read Hidden to derive their own Hidden.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel {
  internal class Signal : NamedElement, ISignal {
    private double? defaultValue = null;
    private ICoding coding = null;
    private bool? isRequest = null;
    private long? crcID = null;
    private string uniqueName = null;
    private SignalType signalType = null;
    private bool isMultiplexorSignal = false;
    private bool isSafetySignal = false;
    private bool isPduGapSignal = false;
    private bool hidden = false;
    /// <summary>
    /// Sorted by the system state key, so enumeration follows the key ordering rather than
    /// insertion order.
    /// </summary>
    private readonly SortedDictionary<EcuSendingBehaviorSystemState, EcuSendingBehaviorType> ecuSendingBehaviors = new SortedDictionary<EcuSendingBehaviorSystemState,EcuSendingBehaviorType>();
    private readonly Dictionary<string, bool> signalActivationPns = new Dictionary<string, bool>();
    private bool replicated = false;
    private readonly List<IOrderedSignal> refOrderedSignals = new List<IOrderedSignal>();

    public Signal(string id) : base(id) {}

    // BEGIN ISignal
    public double? DefaultValue {
      get {
        return defaultValue;
      }

      set {
        defaultValue = value;
      }
    }

    public ICoding Coding {
      get {
        return coding;
      }

      set {
        coding = value;
      }
    }

    public bool? IsRequest {
      get {
        return isRequest;
      }

      set {
        isRequest = value;
      }
    }

    public long? CrcID {
      get {
        return crcID;
      }

      set {
        crcID = value;
      }
    }

    public string UniqueName {
      get {
        // Falls back to ShortName while no unique name is set, and assigning null restores the
        // fallback. A signal with ShortName "X" and no unique name reports "X".
        if (uniqueName == null) {
          return ShortName;
        }
        return uniqueName;
      }
      set {
        uniqueName = value;
      }
    }

    public bool IsMultiplexorSignal {
      get {
        return isMultiplexorSignal;
      }

      set {
        isMultiplexorSignal = value;
      }
    }

    public bool IsSafetySignal {
      get {
        return isSafetySignal;
      }

      set {
        isSafetySignal = value;
      }
    }

    public bool IsPduGapSignal {
      get {
        return isPduGapSignal;
      }

      set {
        isPduGapSignal = value;
      }
    }

    public bool Hidden {
      get {
        return hidden;
      }
      set {
        hidden = value;
      }
    }

    public bool Replicated {
      get {
        return replicated;
      }

      set {
        replicated = value;
      }
    }

    public SortedDictionary<EcuSendingBehaviorSystemState, EcuSendingBehaviorType> EcuSendingBehaviors {
      get {
        return ecuSendingBehaviors;
      }
    }

    public Dictionary<string, bool> SignalActivationPns {
      get {
        return signalActivationPns;
      }
    }

    public ISignalType GetSignalType() {
      // Creates the type on the first call and returns that same object afterwards, so settings
      // made through it persist.
      if (signalType != null) {
        return signalType;
      }
      signalType = new SignalType();
      return signalType;
    }

    public ISignalType SignalType {
      get {
        // Stays null until GetSignalType has been called once.
        return signalType;
      }
    }

    public void AddOrderedSignal(IOrderedSignal orderedSignal) {
      refOrderedSignals.Add(orderedSignal);
    }

    public List<IOrderedSignal> OrderedSignals {
      get {
        // Returns the live list in registration order. One OrderedSignal may appear more than once
        // if its Signal was assigned repeatedly.
        return refOrderedSignals;
      }
    }
    // END ISignal
  }
}
