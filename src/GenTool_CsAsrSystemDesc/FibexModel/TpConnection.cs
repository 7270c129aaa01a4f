/*
 * Records a transport protocol connection within its channel: its PDU usages, its flow-control PDU
 * usages, and its transmitting and receiving nodes. Each reference kind has an Add method that
 * appends to its list, and the getters return those lists directly rather than copies.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel {

  internal class TpConnection : NamedElement, ITpConnection {
    private readonly TpChannel parent;
    private readonly List<ITpPduUsage> refTpPduUsages = new List<ITpPduUsage>();
    private readonly List<ITpFcPduUsage> refTpFcPduUsages = new List<ITpFcPduUsage>();
    private readonly List<ITpNode> refTpNodeTxs = new List<ITpNode>();
    private readonly List<ITpNode> refTpNodeRxs = new List<ITpNode>();

    public TpConnection(TpChannel parent, string id) : base(id) {
      this.parent = parent;
    }

    // BEGIN ITpConnection
    public ITpChannel Parent {
      get {
        return parent;
      }
    }

    public void AddTpPduUsage(ITpPduUsage tpPduUsage) {
      // Appends without checks, so duplicates and null are kept.
      refTpPduUsages.Add(tpPduUsage);
    }

    public List<ITpPduUsage> TpPduUsages {
      get {
        return refTpPduUsages;
      }
    }

    public void AddTpFcPduUsage(ITpFcPduUsage tpFcPduUsage) {
      refTpFcPduUsages.Add(tpFcPduUsage);
    }

    public List<ITpFcPduUsage> TpFcPduUsages {
      get {
        return refTpFcPduUsages;
      }
    }

    public void AddTpNodeTx(ITpNode tpNodeTx) {
      refTpNodeTxs.Add(tpNodeTx);
    }

    public List<ITpNode> TpNodeTxs {
      get {
        // Returns the live list. Transmit and receive nodes are kept apart, so one node may appear
        // in both.
        return refTpNodeTxs;
      }
    }

    public void AddTpNodeRx(ITpNode tpNodeRx) {
      refTpNodeRxs.Add(tpNodeRx);
    }

    public List<ITpNode> TpNodeRxs {
      get {
        return refTpNodeRxs;
      }
    }
    // END ITpConnection
  }
}
