/*
 * Holds the segment positions and static PDU instances of a static part. Each
 * CreateSegmentPosition call appends one segment position. Static PDU instances are made on the
 * first request for an id and returned from the dictionary afterwards. The list getters copy into
 * new lists, so callers cannot add entries through them.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel {
  internal class StaticPart : NamedElement, IStaticPart {
    private readonly List<SegmentPosition> allSegmentPositions = new List<SegmentPosition>();
    private readonly Dictionary<string, StaticPduInstance> allStaticPduInstances = new Dictionary<string,StaticPduInstance>();

    public StaticPart(string id) : base(id) {}

    // BEGIN IStaticPart
    public ISegmentPosition CreateSegmentPosition() {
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

    public IStaticPduInstance GetStaticPduInstance(string id) {
      StaticPduInstance result;
      // An unknown id creates and stores a new instance, and a known id returns the stored one.
      if (allStaticPduInstances.TryGetValue(id, out result)) {
        return result;
      }

      result = new StaticPduInstance(id);
      allStaticPduInstances.Add(id, result);
      return result;
    }

    public List<IStaticPduInstance> StaticPduInstances {
      get {
        var result = new List<IStaticPduInstance>();
        foreach (var v in allStaticPduInstances) {
          result.Add(v.Value);
        }
        return result;
      }
    }
    // END IStaticPart
  }
}
