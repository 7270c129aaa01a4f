/*
 * Connects a PDU to a channel and holds the timing descriptions under which it is sent: cyclic,
 * event-controlled and request-controlled. Each timing kind has its own list, which grows by one
 * new object per Create call and is read back as a fresh copy. Callers therefore configure a
 * timing through the object that Create returns. Parent and Pdu are plain settable references that
 * start as null.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel {

  internal class PduTriggering : Element, IPduTriggering {
    private IChannel parent = null;
    private IPdu pdu = null;
    /// <summary>
    /// The three lists are independent, so a triggering can hold any number of each timing kind,
    /// including none.
    /// </summary>
    private readonly List<CyclicTiming> allCyclicTimings = new List<CyclicTiming>();
    private readonly List<EventControlledTiming> allEventControlledTimings = new List<EventControlledTiming>();
    private readonly List<RequestControlledTiming> allRequestControlledTimings = new List<RequestControlledTiming>();

    public PduTriggering(string id) : base(id) {}

    // BEGIN IPduTriggering
    public IChannel Parent {
      get {
        return parent;
      }
      set {
        parent = value;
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

    public ICyclicTiming CreateCyclicTiming() {
      // The returned object is the stored one, so settings applied to it after the call are
      // visible through CyclicTimings.
      var result = new CyclicTiming();
      allCyclicTimings.Add(result);
      return result;
    }

    public List<ICyclicTiming> CyclicTimings {
      get {
        // Builds a new list on each read, in creation order, so adding to it does not add a
        // timing.
        var result = new List<ICyclicTiming>();
        foreach (var v in allCyclicTimings) {
          result.Add(v);
        }
        return result;
      }
    }

    public IEventControlledTiming CreateEventControlledTiming() {
      var result = new EventControlledTiming();
      allEventControlledTimings.Add(result);
      return result;
    }

    public List<IEventControlledTiming> EventControlledTimings {
      get {
        var result = new List<IEventControlledTiming>();
        foreach (var v in allEventControlledTimings) {
          result.Add(v);
        }
        return result;
      }
    }

    public IRequestControlledTiming CreateRequestControlledTiming() {
      var result = new RequestControlledTiming();
      allRequestControlledTimings.Add(result);
      return result;
    }

    public List<IRequestControlledTiming> RequestControlledTimings {
      get {
        var result = new List<IRequestControlledTiming>();
        foreach (var v in allRequestControlledTimings) {
          result.Add(v);
        }
        return result;
      }
    }
    // END IPduTriggering
  }
}
