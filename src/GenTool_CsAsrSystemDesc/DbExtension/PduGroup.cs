/*
 * Collects the signal I-PDUs and multiplexed I-PDUs of one group, each in its own dictionary keyed
 * by short name. A later PDU whose short name is already present is dropped, and the first one is
 * kept. On every read, the list properties copy the dictionary values into a new list ordered by
 * short name, so changing that list leaves the group untouched.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
  class PduGroup : Identifiable, IPduGroup
  {
    public PduGroup(ISortedIdentifiables allPduGroups)
      : base(allPduGroups)
    {
    }

    public PduGroup(ISortedIdentifiables allPduGroups, string shortName)
      : base(allPduGroups, shortName)
    {
    }

    public void AddSignalIPdu(ISignalIPdu signalIPdu)
    {
      // A null ShortName makes the sorted dictionary throw ArgumentNullException, so callers must
      // set it before adding.
      if (this.refSignalIPdus.ContainsKey(signalIPdu.ShortName)) {
        return;
      }
      this.refSignalIPdus.Add(signalIPdu.ShortName, signalIPdu);
    }

    public List<ISignalIPdu> SignalIPdus
    {
      get
      {
        List<ISignalIPdu> list = new List<ISignalIPdu>();
        foreach (KeyValuePair<string, ISignalIPdu> pair in this.refSignalIPdus)
        {
          list.Add(pair.Value);
        }
        return list;
      }
    }

    public void AddMultiplexedIPdu(IMultiplexedIPdu multiplexedIPdu)
    {
      if (this.refMultiplexedIPdus.ContainsKey(multiplexedIPdu.ShortName))
      {
        return;
      }
      this.refMultiplexedIPdus.Add(multiplexedIPdu.ShortName, multiplexedIPdu);
    }

    public List<IMultiplexedIPdu> MultiplexedIPdus
    {
      get
      {
        List<IMultiplexedIPdu> list = new List<IMultiplexedIPdu>();
        foreach (KeyValuePair<string, IMultiplexedIPdu> pair in this.refMultiplexedIPdus)
        {
          list.Add(pair.Value);
        }
        return list;
      }
    }

    private readonly SortedDictionary<string, ISignalIPdu> refSignalIPdus = new SortedDictionary<string, ISignalIPdu>();

    private readonly SortedDictionary<string, IMultiplexedIPdu> refMultiplexedIPdus = new SortedDictionary<string, IMultiplexedIPdu>();
  }
}
