/*
 * Records which PDU triggering an ECU port includes and which of its signals are included. A flag
 * can mark the whole PDU as included. Signal entries are created and deleted through this object,
 * and their signal instances can be collected in one pass.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel {
  internal class IncludedPdu : IIncludedPdu {
    private readonly ECUPort parent;
    private IPduTriggering pduTriggering = null;
    private bool completePdu = false;
    private readonly List<IncludedSignal> allIncludedSignals = new List<IncludedSignal>();

    public IncludedPdu(ECUPort parent) {
      this.parent = parent;
    }

    // BEGIN IIncludedPdu
    public IECUPort Parent {
      get {
        return parent;
      }
    }

    public IPduTriggering PduTriggering {
      get {
        return pduTriggering;
      }
      set {
        pduTriggering = value;
      }
    }

    public bool CompletePdu {
      get {
        return completePdu;
      }

      set {
        completePdu = value;
      }
    }

    public IIncludedSignal CreateIncludedSignal() {
      var result = new IncludedSignal();
      allIncludedSignals.Add(result);
      return result;
    }

    /// <summary>
    /// Compares by reference and removes only the first match. An entry that is not in the list is
    /// ignored.
    /// </summary>
    public void DeleteIncludedSignal(IIncludedSignal includedSignal) {
      foreach (var v in allIncludedSignals) {
        if (v == includedSignal) {
          allIncludedSignals.Remove(v);
          // Returning right after Remove stops the foreach before it advances, which would
          // otherwise throw because the list changed during enumeration.
          return;
        }
      }
    }

    public List<IIncludedSignal> IncludedSignals {
      get {
        var result = new List<IIncludedSignal>();
        // When the whole PDU is included, no individual signals are reported, even if entries were
        // created.
        if (completePdu) {
          return result;
        }

        foreach (var v in allIncludedSignals) {
          result.Add(v);
        }
        return result;
      }
    }

    public List<ISignalInstance> SignalInstances {
      get {
        var result = new List<ISignalInstance>();
        // This path does not check CompletePdu, and it skips entries whose SignalInstance is still
        // null.
        foreach (var v in allIncludedSignals) {
          if (v.SignalInstance != null) {
            result.Add(v.SignalInstance);
          }
        }
        return result;
      }
    }
    // END IIncludedPdu
  }
}
