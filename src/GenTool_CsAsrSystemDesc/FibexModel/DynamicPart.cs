/*
 * Holds the segment positions and switched PDU instances of a dynamic part. Each
 * CreateSegmentPosition call adds one entry to a plain list. Switched PDU instances are created on
 * the first request for an id and reused afterwards. Both getters copy the stored items into a new
 * list.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel {
  internal class DynamicPart : NamedElement, IDynamicPart {
    private readonly List<SegmentPosition> allSegmentPositions = new List<SegmentPosition>();
    private readonly Dictionary<string, SwitchedPduInstance> allSwitchedPduInstances = new Dictionary<string,SwitchedPduInstance>();

    public DynamicPart(string id) : base(id) {}

    // BEGIN IDynamicPart
    public ISegmentPosition CreateSegmentPosition() {
      // Returns the stored object, so settings made on it afterwards show up in SegmentPositions.
      var result = new SegmentPosition();
      allSegmentPositions.Add(result);
      return result;
    }

    public List<ISegmentPosition> SegmentPositions {
      get {
        var result = new List<ISegmentPosition>();
        foreach (var v in allSegmentPositions) {
          result.Add(v);
        }
        return result;
      }
    }

    /// <summary>
    /// A known id returns the stored instance and an unknown id creates and stores a new one, so an
    /// id is never registered twice.
    /// </summary>
    public ISwitchedPduInstance GetSwitchedPduInstance(string id) {
      SwitchedPduInstance result;
      if (allSwitchedPduInstances.TryGetValue(id, out result)) {
        return result;
      }

      result = new SwitchedPduInstance(id);
      allSwitchedPduInstances.Add(id, result);
      return result;
    }

    public List<ISwitchedPduInstance> SwitchedPduInstances {
      get {
        var result = new List<ISwitchedPduInstance>();
        foreach (var v in allSwitchedPduInstances) {
          result.Add(v.Value);
        }
        return result;
      }
    }
    // END IDynamicPart
  }
}
