/*
 * Models a PDU: its byte length, type, optional multiplexer PDU, diagnostic request and response
 * flags, proxy send settings and replication flag. Signal instances are fetched from the shared
 * SystemManager on the first request for an id, bound to this PDU through ParentPdu and cached, so
 * each id is resolved once per PDU. Multiplexers are appended as they are created, and the list
 * getters hand out copies. PduActivationPns exposes the live dictionary for callers to fill.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel {
  internal class Pdu : NamedElement, IPdu {
    private readonly SystemManager systemManager;
    private long? byteLength = null;
    private PduType? pduType = null;
    private IPdu multiplexerPdu = null;
    private bool funcReq = false;
    private bool physReq = false;
    private bool physRsp = false;
    private bool bidirectional = false;
    private ExecuteConditionSignalState? proxySendType = null;
    private bool proxySendWithRepetition = false;
    private bool replicated = false;
    private readonly Dictionary<string, bool> pduActivationPns = new Dictionary<string,bool>();
    /// <summary>
    /// Keyed by id, and filled only through GetSignalInstance.
    /// </summary>
    private readonly Dictionary<string, ISignalInstance> allSignalInstances = new Dictionary<string,ISignalInstance>();
    private readonly List<Multiplexer30> allMultiplexers = new List<Multiplexer30>();

    public Pdu(SystemManager systemManager, string id) : base(id) {
      this.systemManager = systemManager;
    }

    // BEGIN IPdu
    public long? ByteLength {
      get {
        return byteLength;
      }

      set {
        byteLength = value;
      }
    }

    public PduType? PduType {
      get {
        return pduType;
      }

      set {
        pduType = value;
      }
    }

    public IPdu MultiplexerPdu {
      get {
        return multiplexerPdu;
      }

      set {
        multiplexerPdu = value;
      }
    }

    /// <summary>
    /// Derived from the three request and response flags and true if any of them is set. A PDU with
    /// only PhysRsp true is diagnostic; it becomes non-diagnostic only when all three are false.
    /// </summary>
    public bool Diagnostic {
      get {
        return funcReq || physReq || physRsp;
      }
    }

    public bool FuncReq {
      get {
        return funcReq;
      }
      set {
        funcReq = value;
      }
    }

    public bool PhysReq {
      get {
        return physReq;
      }

      set {
        physReq = value;
      }
    }

    public bool PhysRsp {
      get {
        return physRsp;
      }

      set {
        physRsp = value;
      }
    }

    public bool Bidirectional {
      get {
        return bidirectional;
      }

      set {
        bidirectional = value;
      }
    }

    public ExecuteConditionSignalState? ProxySendType {
      get {
        return proxySendType;
      }

      set {
        proxySendType = value;
      }
    }

    public bool ProxySendWithRepetition {
      get {
        return proxySendWithRepetition;
      }

      set {
        proxySendWithRepetition = value;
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

    /// <summary>
    /// Returns the dictionary itself, so entries added by callers are stored on this PDU.
    /// </summary>
    public Dictionary<string, bool> PduActivationPns {
      get {
        return pduActivationPns;
      }
    }

    public ISignalInstance GetSignalInstance(string id) {
      ISignalInstance result;
      if (allSignalInstances.TryGetValue(id, out result)) {
        return result;
      }

      // On a miss the SystemManager supplies the instance, and its ParentPdu is pointed at this
      // PDU, which is what SignalInstance.ParentPdu later reports. A repeated id returns the
      // cached object without another lookup.
      result = systemManager.GetSignalInstance(id);
      result.ParentPdu = this;
      allSignalInstances.Add(id, result);
      return result;
    }

    public List<ISignalInstance> SignalInstances {
      get {
        var result = new List<ISignalInstance>();
        foreach (var v in allSignalInstances) {
          result.Add(v.Value);
        }
        return result;
      }
    }

    public IMultiplexer30 CreateMultiplexer() {
      // Each call appends a new multiplexer with no key, so a PDU can hold several.
      var result = new Multiplexer30();
      allMultiplexers.Add(result);
      return result;
    }

    public List<IMultiplexer30> Multiplexers {
      get {
        // Copies into a new list in creation order, so adding to the result does not add a
        // multiplexer.
        var result = new List<IMultiplexer30>();
        foreach (var v in allMultiplexers) {
          result.Add(v);
        }
        return result;
      }
    }
    // END IPdu
  }
}
