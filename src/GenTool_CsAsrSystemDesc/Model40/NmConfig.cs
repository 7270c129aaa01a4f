/*
 * Holds a network management configuration: the CAN, J1939 and FlexRay NM clusters, the CAN and
 * FlexRay cluster couplings, and the NM ECUs. Clusters and NM ECUs are kept in sorted dictionaries
 * keyed by short name. Their Create methods return null for a name already used, and their Get
 * methods return null for an unknown one. Each new cluster and NM ECU receives this configuration
 * as parent along with its Package. Couplings are kept in lists with no duplicate check, and
 * MaxNmChannelID scans all three cluster stores for the highest set channel ID.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
  class NmConfig : Identifiable, INmConfig
  {
    /// <summary>
    /// The Extractable has no dependents, so registering an ECU here doesn't reach the clusters or
    /// NM ECUs.
    /// </summary>
    private readonly Extractable extractable;

    public NmConfig(
      string package,
      string shortName,
      string desc
      ) : base(package, shortName, desc)
    {
      extractable = new Extractable();
    }

    public void RegisterEcu(IEcuInstance ecuInstance)
    {
      extractable.RegisterEcu(ecuInstance);
    }

    public List<IEcuInstance> RegisteredEcus
    {
      get { return extractable.RegisteredEcus; }
    }

    //
    // NmChannelID
    //
    public long MaxNmChannelID
    {
      get
      {
        // The scan starts at -1, which is returned when no cluster has a channel ID. For example,
        // CAN clusters with IDs 2 and null plus a FlexRay cluster with ID 5 give 5.
        long maxNmChannelID = -1;
        
        foreach (KeyValuePair<string, CanNmCluster> kvp in allCanNmClusters)
        {
          // The ID is nullable, and unset IDs are skipped before the cast, which would throw on
          // null.
          if (kvp.Value.NmChannelID != null)
          {
            if (maxNmChannelID < (long)kvp.Value.NmChannelID)
            {
              maxNmChannelID = (long)kvp.Value.NmChannelID;
            }
          }
        }

        // The maximum is taken over all three cluster kinds together, not per bus type.
        foreach (KeyValuePair<string, J1939NmCluster> kvp in allJ1939NmClusters)
        {
          if (kvp.Value.NmChannelID != null)
          {
            if (maxNmChannelID < (long)kvp.Value.NmChannelID)
            {
              maxNmChannelID = (long)kvp.Value.NmChannelID;
            }
          }
        }

        foreach (KeyValuePair<string, FlexrayNmCluster> kvp in allFlexrayNmClusters)
        {
          if (kvp.Value.NmChannelID != null)
          {
            if (maxNmChannelID < (long)kvp.Value.NmChannelID)
            {
              maxNmChannelID = (long)kvp.Value.NmChannelID;
            }
          }
        }

        return maxNmChannelID;
      }
    }

    //
    // CanNmCluster
    //
    public ICanNmCluster CreateCanNmCluster(
      string shortName,
      string desc,
      ICommunicationCluster communicationCluster
      )
    {
      CanNmCluster canNmCluster;
      // Names are unique only within CAN clusters, so a J1939 or FlexRay cluster may use the same
      // short name; a null short name makes the dictionary throw.
      if (allCanNmClusters.TryGetValue(shortName, out canNmCluster))
      {
        return null; // already exists
      }

      // add
      canNmCluster = new CanNmCluster(
        this,
        Package,
        shortName,
        desc,
        communicationCluster
        );
      // The cluster is stored under the short name checked above; it was built with this
      // configuration as parent and with its Package.
      allCanNmClusters.Add(shortName, canNmCluster);

      return canNmCluster;
    }

    public ICanNmCluster GetCanNmCluster(string shortName)
    {
      CanNmCluster theElem;
      // An unknown name leaves the out value null, and that null is returned.
      allCanNmClusters.TryGetValue(shortName, out theElem);
      return theElem;
    }

    public List<ICanNmCluster> CanNmClusters
    {
      get 
      {
        // A new list in ascending short-name order is built on each read, so changing it does not
        // change the stored clusters.
        List<ICanNmCluster> lst = new List<ICanNmCluster>();
        foreach (KeyValuePair<string, CanNmCluster> kvp in allCanNmClusters)
        {
          lst.Add(kvp.Value);
        }
        return lst;
      }
    }
    private readonly SortedDictionary<string, CanNmCluster> allCanNmClusters = new SortedDictionary<string, CanNmCluster>();

    //
    // J1939NmCluster
    //
    public IJ1939NmCluster CreateJ1939NmCluster(
      string shortName,
      string desc,
      ICommunicationCluster communicationCluster
      )
    {
      J1939NmCluster j1939NmCluster;
      // This follows the same pattern as CreateCanNmCluster, with names checked only against other
      // J1939 clusters.
      if (allJ1939NmClusters.TryGetValue(shortName, out j1939NmCluster))
      {
        return null; // already exists
      }

      // add
      j1939NmCluster = new J1939NmCluster(
        this,
        Package,
        shortName,
        desc,
        communicationCluster
        );
      allJ1939NmClusters.Add(shortName, j1939NmCluster);

      return j1939NmCluster;
    }

    public IJ1939NmCluster GetJ1939NmCluster(string shortName)
    {
      J1939NmCluster theElem;
      allJ1939NmClusters.TryGetValue(shortName, out theElem);
      return theElem;
    }

    public List<IJ1939NmCluster> J1939NmClusters
    {
      get 
      {
        List<IJ1939NmCluster> lst = new List<IJ1939NmCluster>();
        foreach (KeyValuePair<string, J1939NmCluster> kvp in allJ1939NmClusters)
        {
          lst.Add(kvp.Value);
        }
        return lst;
      }
    }
    private readonly SortedDictionary<string, J1939NmCluster> allJ1939NmClusters = new SortedDictionary<string, J1939NmCluster>();



    //
    // FlexrayNmClusters
    //
    public IFlexrayNmCluster CreateFlexrayNmCluster(
      string shortName,
      string desc,
      ICommunicationCluster communicationCluster
      )
    {
      FlexrayNmCluster flexrayNmCluster;
      // The same pattern again, with FlexRay names unique only among FlexRay clusters.
      if (allFlexrayNmClusters.TryGetValue(shortName, out flexrayNmCluster))
      {
        return null; // already exists
      }

      // add
      flexrayNmCluster = new FlexrayNmCluster(
        this,
        Package,
        shortName,
        desc,
        communicationCluster
        );
      allFlexrayNmClusters.Add(shortName, flexrayNmCluster);

      return flexrayNmCluster;
    }

    public IFlexrayNmCluster GetFlexrayNmCluster(string shortName)
    {
      FlexrayNmCluster theElem;
      allFlexrayNmClusters.TryGetValue(shortName, out theElem);
      return theElem;
    }

    public List<IFlexrayNmCluster> FlexrayNmClusters
    {
      get 
      {
        List<IFlexrayNmCluster> lst = new List<IFlexrayNmCluster>();
        foreach (KeyValuePair<string, FlexrayNmCluster> kvp in allFlexrayNmClusters)
        {
          lst.Add(kvp.Value);
        }
        return lst;
      }
    }
    private readonly SortedDictionary<string, FlexrayNmCluster> allFlexrayNmClusters = new SortedDictionary<string, FlexrayNmCluster>();

    //
    // CanNmClusterCoupling
    //
    public ICanNmClusterCoupling CreateCanNmClusterCoupling()
    {
      // Couplings have no name and no duplicate check; each call appends a new coupling that the
      // caller fills through the returned interface.
      CanNmClusterCoupling canNmClusterCoupling = new CanNmClusterCoupling();
      allCanNmClusterCouplings.Add(canNmClusterCoupling);
      return canNmClusterCoupling;
    }

    public List<ICanNmClusterCoupling> CanNmClusterCouplings
    {
      get
      {
        List<ICanNmClusterCoupling> lst = new List<ICanNmClusterCoupling>();
        foreach (CanNmClusterCoupling canNmClusterCoupling in allCanNmClusterCouplings)
        {
          lst.Add(canNmClusterCoupling);
        }
        return lst;
      }
    }
    private readonly List<CanNmClusterCoupling> allCanNmClusterCouplings = new List<CanNmClusterCoupling>();

    public IFlexrayNmClusterCoupling CreateFlexrayNmClusterCoupling()
    {
      // As with CAN couplings, each call appends without checks, and the list is read back in
      // creation order.
      FlexrayNmClusterCoupling flexrayNmClusterCoupling = new FlexrayNmClusterCoupling();
      allFlexrayNmClusterCouplings.Add(flexrayNmClusterCoupling);
      return flexrayNmClusterCoupling;
    }

    public List<IFlexrayNmClusterCoupling> FlexrayNmClusterCouplings
    {
      get
      {
        List<IFlexrayNmClusterCoupling> lst = new List<IFlexrayNmClusterCoupling>();
        foreach (FlexrayNmClusterCoupling flexrayNmClusterCoupling in allFlexrayNmClusterCouplings)
        {
          lst.Add(flexrayNmClusterCoupling);
        }
        return lst;
      }
    }
    private readonly List<FlexrayNmClusterCoupling> allFlexrayNmClusterCouplings = new List<FlexrayNmClusterCoupling>();
    //
    // NmEcu
    //
    public INmEcu CreateNmEcu(
      string shortName,
      string desc,
      bool canNm,
      bool j1939Nm,
      bool frNm,
      IEcuInstance ecuInstance
      )
    {
      NmEcu nmEcu;
      // NM ECU names are unique only among NM ECUs, so a cluster may share the same name.
      if (allNmEcus.TryGetValue(shortName, out nmEcu))
      {
        return null; // already exists
      }

      // add
      nmEcu = new NmEcu(
        this,
        Package,
        shortName,
        desc,
        canNm,
        j1939Nm,
        frNm,
        ecuInstance
        );
      // The three flags and the ECU instance are not checked here, so all flags may be false and
      // the ECU instance may be null.
      allNmEcus.Add(shortName, nmEcu);

      return nmEcu;
    }

    public INmEcu GetNmEcu(string shortName)
    {
      NmEcu theElem;
      allNmEcus.TryGetValue(shortName, out theElem);
      return theElem;
    }

    public List<INmEcu> NmEcus
    {
      get 
      {
        List<INmEcu> lst = new List<INmEcu>();
        foreach (KeyValuePair<string, NmEcu> kvp in allNmEcus)
        {
          lst.Add(kvp.Value);
        }
        return lst;
      }
    }
    private readonly SortedDictionary<string, NmEcu> allNmEcus = new SortedDictionary<string, NmEcu>();

  }
}
