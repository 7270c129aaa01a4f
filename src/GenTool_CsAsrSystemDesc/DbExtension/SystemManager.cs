/*
 * Keeps, in one shared instance, the system-description objects the rest of the program builds and
 * queries. Objects are stored in two kinds of collection: keyed collections, which the Get methods
 * look up by short name, and plain lists, to which the Create methods append. The Is/Has/Skip
 * query methods walk these collections and match objects by exact ShortName strings. Backup copies
 * the membership of every live collection into a parallel org set, and Reset copies it back.
 * CurrentClusterName is shared state that Reset clears and that the CAN and LIN TP connection
 * checks read.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
  /// <summary>
  /// Singleton reached through Instance. The private constructor keeps other code from creating a
  /// second manager, so every caller shares the same live collections, saved collections and
  /// CurrentClusterName.
  /// </summary>
  internal sealed class SystemManager : ISystemManager
  {
    //The singleton instance of this class.
    private static readonly SystemManager instance = new SystemManager();

    // ===========================================================================

    private SystemManager()
    {

    }

    // ===========================================================================

    public bool SkipComMessageRoutings
    {
      get { return skipComMessageRoutings; }
      set { skipComMessageRoutings = value; }
    }

    /// <summary>
    /// Cluster short name that IsCanTpConnectionDataPdu and both IsLinTpConnectionDataPdu overloads
    /// compare connections against. The empty string is the initial value and the one Reset writes;
    /// it makes those checks answer true without looking at any connection. A null value is not
    /// treated as empty by those checks and goes into the connection scan instead.
    /// </summary>
    public string CurrentClusterName
    {
      get { return currentClusterName; }
      set { currentClusterName = value; }
    }

    /// <summary>
    /// Asks the ImportManager singleton for an extension import command built from the file path
    /// and this manager, then runs it. No check of the path happens here, and any exception the
    /// command throws reaches the caller.
    /// </summary>
    public void LoadExtensionFile(string extensionFile)
    {
      ImportManager importManager = ImportManager.Instance;

      IImportCommand extensionImportCommand = importManager.GetExtensionImportCommand(extensionFile,
                                                                                      this);
      // Execute reports its outcome as a bool. On false the method returns, and on true it reaches
      // its end as well, so the caller gets no indication of either outcome.
      if (!extensionImportCommand.Execute())
      {
        return;
      }
    }

    /// <summary>
    /// Saves the current membership of every live collection into the matching org collection.
    /// Before that, it swaps short names between each CAN, LIN, FlexRay and ECU name record and the
    /// object the record points to. Each org collection is cleared before refilling, so a second
    /// Backup replaces the earlier snapshot rather than merging with it. Unknown elements,
    /// CurrentClusterName and SkipComMessageRoutings are not saved.
    /// </summary>
    public void Backup()
    {
      //Exchange short names in Can name classes
      foreach (CanClusterName clusterName in allCanClusterNames)
      {
        // Swap between a name record and its cluster. The cluster takes the record's ShortName and
        // the record takes the cluster's old one; for example, record 'A' pointing at cluster 'B'
        // becomes record 'B' and cluster 'A'. Running Backup twice swaps the names back, and Reset
        // does not undo the swap. Records whose cluster is null keep their name.
        if (clusterName.CanCluster != null)
        {
          string tmpStr = clusterName.CanCluster.ShortName;
          clusterName.CanCluster.ShortName = clusterName.ShortName;
          clusterName.ShortName = tmpStr;
        }
      }

      //Exchange short names in Lin name classes
      foreach (LinClusterName clusterName in allLinClusterNames)
      {
        // Same swap for LIN name records. J1939 name records are copied into the saved list
        // further down but take part in no name swap.
        if (clusterName.LinCluster != null)
        {
          string tmpStr = clusterName.LinCluster.ShortName;
          clusterName.LinCluster.ShortName = clusterName.ShortName;
          clusterName.ShortName = tmpStr;
        }
      }

      //Exchange short names in Flexray name classes
      foreach (FlexrayClusterName clusterName in allFlexrayClusterNames)
      {
        // Same swap for FlexRay name records. This method does not re-key allFlexrayClusters or
        // any other keyed collection, so their keys keep the names the objects had before the
        // swap.
        if (clusterName.FlexrayCluster != null)
        {
          string tmpStr = clusterName.FlexrayCluster.ShortName;
          clusterName.FlexrayCluster.ShortName = clusterName.ShortName;
          clusterName.ShortName = tmpStr;
        }
      }

      //Exchange short names in Ecu Instances
      foreach (EcuInstanceName ecuName in allEcuInstanceNames)
      {
        // Same swap for ECU name records against their EcuInstance. The ECU objects stored in
        // allEcuInstances are the same ones the records reference, so their new names also show
        // through the EcuInstances list.
        if (ecuName.EcuInstance != null)
        {
          string tmpStr = ecuName.EcuInstance.ShortName;
          ecuName.EcuInstance.ShortName = ecuName.ShortName;
          ecuName.ShortName = tmpStr;
        }
      }

      {
        // Each keyed collection is emptied and refilled with the same key/value pairs as its live
        // counterpart. The values themselves are stored, not copies. Later changes to an entry's
        // own properties therefore also appear in the saved collection, and Reset restores only
        // which entries a collection holds.
        orgSystemSignals.Clear();
        foreach (KeyValuePair<string, SystemSignal> kvp in allSystemSignals)
        {
          orgSystemSignals.Add(kvp.Key, kvp.Value);
        }
      }
      {
        orgSystemSignalGroups.Clear();
        foreach (KeyValuePair<string, SystemSignalGroup> kvp in allSystemSignalGroups)
        {
          orgSystemSignalGroups.Add(kvp.Key, kvp.Value);
        }
      }
      {
        orgSignalIPdus.Clear();
        foreach (KeyValuePair<string, SignalIPdu> kvp in allSignalIPdus)
        {
          orgSignalIPdus.Add(kvp.Key, kvp.Value);
        }
      }
      {
        orgMultiplexedIPdus.Clear();
        foreach (KeyValuePair<string, MultiplexedIPdu> kvp in allMultiplexedIPdus)
        {
          orgMultiplexedIPdus.Add(kvp.Key, kvp.Value);
        }
      }
      {
        orgDcmIPdus.Clear();
        foreach (KeyValuePair<string, DcmIPdu> kvp in allDcmIPdus)
        {
          orgDcmIPdus.Add(kvp.Key, kvp.Value);
        }
      }
      {
        orgNPdus.Clear();
        foreach (KeyValuePair<string, NPdu> kvp in allNPdus)
        {
          orgNPdus.Add(kvp.Key, kvp.Value);
        }
      }
      {
        // List collections are copied element by element in their current order, so the saved list
        // keeps the live list's order and any repeated entries.
        orgChannelFilters.Clear();
        foreach (ChannelFilter f in allChannelFilters)
        {
          orgChannelFilters.Add(f);
        }
      }
      {
        orgCanClusterNames.Clear();
        foreach (CanClusterName f in allCanClusterNames)
        {
          orgCanClusterNames.Add(f);
        }
      }
      {
        // J1939 name records are saved here like the others, even though the swap above left their
        // names unchanged.
        orgJ1939ClusterNames.Clear();
        foreach (J1939ClusterName f in allJ1939ClusterNames)
        {
          orgJ1939ClusterNames.Add(f);
        }
      }
      {
        orgLinClusterNames.Clear();
        foreach (LinClusterName f in allLinClusterNames)
        {
          orgLinClusterNames.Add(f);
        }
      }
      {
        orgFlexrayClusterNames.Clear();
        foreach (FlexrayClusterName f in allFlexrayClusterNames)
        {
          orgFlexrayClusterNames.Add(f);
        }
      }
      {
        orgEcuInstanceNames.Clear();
        foreach (EcuInstanceName f in allEcuInstanceNames)
        {
          orgEcuInstanceNames.Add(f);
        }
      }
      {
        orgSystemSignalNames.Clear();
        foreach (SystemSignalName f in allSystemSignalNames)
        {
          orgSystemSignalNames.Add(f);
        }
      }
      {
        orgSafetyPdus.Clear();
        foreach (SafetyPdu f in allSafetyPdus)
        {
          orgSafetyPdus.Add(f);
        }
      }
      {
        orgSkipSafetyPduCompletions.Clear();
        foreach (SkipSafetyPduCompletion f in allSkipSafetyPduCompletions)
        {
          orgSkipSafetyPduCompletions.Add(f);
        }
      }
      {
        orgBidirectionalPdus.Clear();
        foreach (BidirectionalPdu f in allBidirectionalPdus)
        {
          orgBidirectionalPdus.Add(f);
        }
      }
      {
        orgPduGroups.Clear();
        foreach (KeyValuePair<string, PduGroup> kvp in allPduGroups)
        {
          orgPduGroups.Add(kvp.Key, kvp.Value);
        }
      }
      {
        orgPduGroupDefinitions.Clear();
        foreach (PduGroupDefinition f in allPduGroupDefinitions)
        {
          orgPduGroupDefinitions.Add(f);
        }
      }
      {
        orgSignalUpdateDefinitions.Clear();
        foreach (SignalUpdateDefinition f in allSignalUpdateDefinitions)
        {
          orgSignalUpdateDefinitions.Add(f);
        }
      }
      {
        // Timings are handled differently from every other collection: what is stored is the
        // result of copy(), both here and in Reset.
        orgIPduTimings.Clear();
        foreach (IPduTiming f in allIPduTimings)
        {
          // The saved list receives the value copy() returns for each live timing, not the live
          // timing itself.
          orgIPduTimings.Add(f.copy());
        }
      }
      {
        orgSubClusters.Clear();
        foreach (SubCluster f in allSubClusters)
        {
          orgSubClusters.Add(f);
        }
      }
      {
        orgCanTpConnections.Clear();
        foreach (KeyValuePair<string, CanTpConnection> kvp in allCanTpConnections)
        {
          orgCanTpConnections.Add(kvp.Key, kvp.Value);
        }
      }
      {
        orgLinTpConnections.Clear();
        foreach (KeyValuePair<string, LinTpConnection> kvp in allLinTpConnections)
        {
          orgLinTpConnections.Add(kvp.Key, kvp.Value);
        }
      }
      {
        orgFlexrayTpConnections.Clear();
        foreach (KeyValuePair<string, FlexrayTpConnection> kvp in allFlexrayTpConnections)
        {
          orgFlexrayTpConnections.Add(kvp.Key, kvp.Value);
        }
      }
      {
        orgSkipTpDerivations.Clear();
        foreach (SkipTpDerivation f in allSkipTpDerivations)
        {
          orgSkipTpDerivations.Add(f);
        }
      }
      {
        orgGatewayRoutings.Clear();
        foreach (GatewayRouting f in allGatewayRoutings)
        {
          orgGatewayRoutings.Add(f);
        }
      }
      {
        orgPncConfigurations.Clear();
        foreach (PncConfiguration f in allPncConfigurations)
        {
          orgPncConfigurations.Add(f);
        }
      }
      {
        // Cluster and ECU collections are copied after the swap above. Their values therefore
        // carry the swapped ShortNames, while their keys remain the names used when they were
        // added.
        orgCanClusters.Clear();
        foreach (KeyValuePair<string, CanCluster> kvp in allCanClusters)
        {
          orgCanClusters.Add(kvp.Key, kvp.Value);
        }
      }
      {
        orgJ1939Clusters.Clear();
        foreach (KeyValuePair<string, J1939Cluster> kvp in allJ1939Clusters)
        {
          orgJ1939Clusters.Add(kvp.Key, kvp.Value);
        }
      }
      {
        orgLinClusters.Clear();
        foreach (KeyValuePair<string, LinCluster> kvp in allLinClusters)
        {
          orgLinClusters.Add(kvp.Key, kvp.Value);
        }
      }
      {
        orgFlexrayClusters.Clear();
        foreach (KeyValuePair<string, FlexrayCluster> kvp in allFlexrayClusters)
        {
          orgFlexrayClusters.Add(kvp.Key, kvp.Value);
        }
      }
      {
        orgEcuInstances.Clear();
        foreach (KeyValuePair<string, EcuInstance> kvp in allEcuInstances)
        {
          orgEcuInstances.Add(kvp.Key, kvp.Value);
        }
      }
    }

    /// <summary>
    /// Mirror of Backup: refills every live collection from its org counterpart and clears
    /// CurrentClusterName. The org collections are only read, so Reset can be called any number of
    /// times and each call returns to the same saved membership. Without a prior Backup, the org
    /// collections hold only what Backup(IPncConfiguration) added, or nothing. Reset then leaves
    /// the live collections with just that content. Unknown elements, SkipComMessageRoutings and
    /// the name swap made by Backup are left as they are.
    /// </summary>
    public void Reset()
    {
      // Back to the empty cluster name, so the TP connection checks answer true until a caller
      // sets a cluster again.
      currentClusterName = "";

      {
        // Each live collection is emptied first. Objects fetched or created after Backup therefore
        // disappear from it, and the entries put back are the same objects Backup saved.
        allSystemSignals.Clear();
        foreach (KeyValuePair<string, SystemSignal> kvp in orgSystemSignals)
        {
          allSystemSignals.Add(kvp.Key, kvp.Value);
        }
      }
      {
        allSystemSignalGroups.Clear();
        foreach (KeyValuePair<string, SystemSignalGroup> kvp in orgSystemSignalGroups)
        {
          allSystemSignalGroups.Add(kvp.Key, kvp.Value);
        }
      }
      {
        allSignalIPdus.Clear();
        foreach (KeyValuePair<string, SignalIPdu> kvp in orgSignalIPdus)
        {
          allSignalIPdus.Add(kvp.Key, kvp.Value);
        }
      }
      {
        allMultiplexedIPdus.Clear();
        foreach (KeyValuePair<string, MultiplexedIPdu> kvp in orgMultiplexedIPdus)
        {
          allMultiplexedIPdus.Add(kvp.Key, kvp.Value);
        }
      }
      {
        allDcmIPdus.Clear();
        foreach (KeyValuePair<string, DcmIPdu> kvp in orgDcmIPdus)
        {
          allDcmIPdus.Add(kvp.Key, kvp.Value);
        }
      }
      {
        allNPdus.Clear();
        foreach (KeyValuePair<string, NPdu> kvp in orgNPdus)
        {
          allNPdus.Add(kvp.Key, kvp.Value);
        }
      }
      {
        // List collections come back in the order Backup stored them.
        allChannelFilters.Clear();
        foreach (ChannelFilter f in orgChannelFilters)
        {
          allChannelFilters.Add(f);
        }
      }
      {
        allCanClusterNames.Clear();
        foreach (CanClusterName f in orgCanClusterNames)
        {
          allCanClusterNames.Add(f);
        }
      }
      {
        allJ1939ClusterNames.Clear();
        foreach (J1939ClusterName f in orgJ1939ClusterNames)
        {
          allJ1939ClusterNames.Add(f);
        }
      }
      {
        allLinClusterNames.Clear();
        foreach (LinClusterName f in orgLinClusterNames)
        {
          allLinClusterNames.Add(f);
        }
      }
      {
        allFlexrayClusterNames.Clear();
        foreach (FlexrayClusterName f in orgFlexrayClusterNames)
        {
          allFlexrayClusterNames.Add(f);
        }
      }
      {
        allEcuInstanceNames.Clear();
        foreach (EcuInstanceName f in orgEcuInstanceNames)
        {
          allEcuInstanceNames.Add(f);
        }
      }
      {
        allSystemSignalNames.Clear();
        foreach (SystemSignalName f in orgSystemSignalNames)
        {
          allSystemSignalNames.Add(f);
        }
      }
      {
        allSafetyPdus.Clear();
        foreach (SafetyPdu f in orgSafetyPdus)
        {
          allSafetyPdus.Add(f);
        }
      }
      {
        allSkipSafetyPduCompletions.Clear();
        foreach (SkipSafetyPduCompletion f in orgSkipSafetyPduCompletions)
        {
          allSkipSafetyPduCompletions.Add(f);
        }
      }
      {
        allBidirectionalPdus.Clear();
        foreach (BidirectionalPdu f in orgBidirectionalPdus)
        {
          allBidirectionalPdus.Add(f);
        }
      }
      {
        allPduGroups.Clear();
        foreach (KeyValuePair<string, PduGroup> kvp in orgPduGroups)
        {
          allPduGroups.Add(kvp.Key, kvp.Value);
        }
      }
      {
        allPduGroupDefinitions.Clear();
        foreach (PduGroupDefinition f in orgPduGroupDefinitions)
        {
          allPduGroupDefinitions.Add(f);
        }
      }
      {
        allSignalUpdateDefinitions.Clear();
        foreach (SignalUpdateDefinition f in orgSignalUpdateDefinitions)
        {
          allSignalUpdateDefinitions.Add(f);
        }
      }
      {
        // Timings are again copied on the way back, so the saved timing entries are not placed
        // into the live list themselves. Provided copy() returns a distinct object, a second Reset
        // starts from the same saved values.
        allIPduTimings.Clear();
        foreach (IPduTiming f in orgIPduTimings)
        {
          allIPduTimings.Add(f.copy());
        }
      }
      {
        allSubClusters.Clear();
        foreach (SubCluster f in orgSubClusters)
        {
          allSubClusters.Add(f);
        }
      }
      {
        allCanTpConnections.Clear();
        foreach (KeyValuePair<string, CanTpConnection> kvp in orgCanTpConnections)
        {
          allCanTpConnections.Add(kvp.Key, kvp.Value);
        }
      }
      {
        allLinTpConnections.Clear();
        foreach (KeyValuePair<string, LinTpConnection> kvp in orgLinTpConnections)
        {
          allLinTpConnections.Add(kvp.Key, kvp.Value);
        }
      }
      {
        allFlexrayTpConnections.Clear();
        foreach (KeyValuePair<string, FlexrayTpConnection> kvp in orgFlexrayTpConnections)
        {
          allFlexrayTpConnections.Add(kvp.Key, kvp.Value);
        }
      }
      {
        allSkipTpDerivations.Clear();
        foreach (SkipTpDerivation f in orgSkipTpDerivations)
        {
          allSkipTpDerivations.Add(f);
        }
      }
      {
        allGatewayRoutings.Clear();
        foreach (GatewayRouting f in orgGatewayRoutings)
        {
          allGatewayRoutings.Add(f);
        }
      }
      {
        // This can include configurations that Backup(IPncConfiguration) appended to the saved
        // list after the last full Backup.
        allPncConfigurations.Clear();
        foreach (PncConfiguration f in orgPncConfigurations)
        {
          allPncConfigurations.Add(f);
        }
      }
      {
        // The saved cluster and ECU collections may also hold entries that
        // Backup(IPncConfiguration) added, and those entries now become live.
        allCanClusters.Clear();
        foreach (KeyValuePair<string, CanCluster> kvp in orgCanClusters)
        {
          allCanClusters.Add(kvp.Key, kvp.Value);
        }
      }
      {
        allJ1939Clusters.Clear();
        foreach (KeyValuePair<string, J1939Cluster> kvp in orgJ1939Clusters)
        {
          allJ1939Clusters.Add(kvp.Key, kvp.Value);
        }
      }
      {
        allLinClusters.Clear();
        foreach (KeyValuePair<string, LinCluster> kvp in orgLinClusters)
        {
          allLinClusters.Add(kvp.Key, kvp.Value);
        }
      }
      {
        allFlexrayClusters.Clear();
        foreach (KeyValuePair<string, FlexrayCluster> kvp in orgFlexrayClusters)
        {
          allFlexrayClusters.Add(kvp.Key, kvp.Value);
        }
      }
      {
        allEcuInstances.Clear();
        foreach (KeyValuePair<string, EcuInstance> kvp in orgEcuInstances)
        {
          allEcuInstances.Add(kvp.Key, kvp.Value);
        }
      }
    }

    /// <summary>
    /// Adds one PNC configuration, and the CAN and FlexRay clusters, ECUs and IPdus it refers to,
    /// to the saved org collections, so a later Reset brings them back. The live collections are
    /// not touched. Entries already saved are kept: the configuration is found with List.Contains,
    /// and the others by their short-name key. A saved object with the same ShortName therefore
    /// wins over the one referenced here. The casts to concrete types throw InvalidCastException
    /// for any other implementation of the interfaces.
    /// </summary>
    public void Backup(IPncConfiguration pncConfiguration)
    {
      // Contains compares using PncConfiguration's Equals, so passing the same configuration twice
      // stores it once.
      if (!orgPncConfigurations.Contains((PncConfiguration)pncConfiguration))
      {
        orgPncConfigurations.Add((PncConfiguration)pncConfiguration);
      }

      // Walks from clusters to ECUs to groups. A PNC cluster may contribute both a CAN and a
      // FlexRay cluster; a null one of either kind is skipped. No LIN or J1939 cluster is read
      // here.
      foreach (IPncCluster pncCluster in pncConfiguration.PncClusters)
      {
        if (pncCluster.CanCluster != null)
        {
          // The key is the cluster's current ShortName. After Backup's swap, that may differ from
          // the key under which the same cluster sits in the live collection.
          if (!orgCanClusters.ContainsKey(pncCluster.CanCluster.ShortName))
          {
            orgCanClusters.Add(pncCluster.CanCluster.ShortName, (CanCluster)pncCluster.CanCluster);
          }
        }
        if (pncCluster.FlexrayCluster != null)
        {
          if (!orgFlexrayClusters.ContainsKey(pncCluster.FlexrayCluster.ShortName))
          {
            orgFlexrayClusters.Add(pncCluster.FlexrayCluster.ShortName, (FlexrayCluster)pncCluster.FlexrayCluster);
          }
        }
        foreach (IPncEcu pncEcu in pncCluster.PncEcus)
        {
          // A null EcuInstance skips the whole ECU, including the IPdus of its groups.
          if (pncEcu.EcuInstance != null)
          {
            if (!orgEcuInstances.ContainsKey(pncEcu.EcuInstance.ShortName))
            {
              orgEcuInstances.Add(pncEcu.EcuInstance.ShortName, (EcuInstance)pncEcu.EcuInstance);
            }
            // IPdus of every group are saved whatever the group's CommunicationDirection.
            foreach (IPncGroup pncGroup in pncEcu.PncGroups)
            {
              foreach (ISignalIPdu signalIPdu in pncGroup.SignalIPdus)
              {
                if (!orgSignalIPdus.ContainsKey(signalIPdu.ShortName))
                {
                  orgSignalIPdus.Add(signalIPdu.ShortName, (SignalIPdu)signalIPdu);
                }
              }
              foreach (IMultiplexedIPdu multiplexedIPdu in pncGroup.MultiplexedIPdus)
              {
                if (!orgMultiplexedIPdus.ContainsKey(multiplexedIPdu.ShortName))
                {
                  orgMultiplexedIPdus.Add(multiplexedIPdu.ShortName, (MultiplexedIPdu)multiplexedIPdu);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns the stored signal for the name when there is one. Otherwise it returns a new
    /// SystemSignal constructed with the live collection and the name. This method does not add the
    /// new signal itself, so whether later lookups for the same name find it rests with that
    /// constructor. The lookup is an exact match on the key string.
    /// </summary>
    public ISystemSignal GetSystemSignal(string shortName)
    {
      SystemSignal systemSignal;
      if (allSystemSignals.TryGetValue(shortName, out systemSignal))
      {
        return systemSignal;
      }
      return new SystemSignal(allSystemSignals, shortName);
    }
    /// <summary>
    /// Builds a new list on each read, in the collection's enumeration order. Adding to or removing
    /// from the returned list does not change the manager, but the signals in it are the stored
    /// objects.
    /// </summary>
    public List<ISystemSignal> SystemSignals
    {
      get
      {
        List<ISystemSignal> systemSignalList = new List<ISystemSignal>();
        foreach (KeyValuePair<string, SystemSignal> kvp in allSystemSignals)
        {
          systemSignalList.Add(kvp.Value);
        }
        return systemSignalList;
      }
    }

    /// <summary>
    /// Constructs a group with the live collection but no name and adds nothing itself. The
    /// list-based Create methods further down work differently: they append the new object before
    /// returning it.
    /// </summary>
    public ISystemSignalGroup CreateSystemSignalGroup()
    {
      return new SystemSignalGroup(allSystemSignalGroups);
    }
    /// <summary>
    /// Same get-or-construct lookup as GetSystemSignal, applied to the signal-group collection.
    /// </summary>
    public ISystemSignalGroup GetSystemSignalGroup(string shortName)
    {
      SystemSignalGroup systemSignalGroup;
      if (allSystemSignalGroups.TryGetValue(shortName, out systemSignalGroup))
      {
        return systemSignalGroup;
      }
      return new SystemSignalGroup(allSystemSignalGroups, shortName);
    }
    /// <summary>
    /// Snapshot list of the stored signal groups; changes to the list itself do not reach the
    /// manager.
    /// </summary>
    public List<ISystemSignalGroup> SystemSignalGroups
    {
      get
      {
        List<ISystemSignalGroup> systemSignalGroupList = new List<ISystemSignalGroup>();
        foreach (KeyValuePair<string, SystemSignalGroup> kvp in allSystemSignalGroups)
        {
          systemSignalGroupList.Add(kvp.Value);
        }
        return systemSignalGroupList;
      }
    }

    /// <summary>
    /// Get-or-construct by short name for signal IPdus. A miss yields a SignalIPdu constructed with
    /// the live collection, which this method does not add.
    /// </summary>
    public ISignalIPdu GetSignalIPdu(string shortName)
    {
      SignalIPdu signalIPdu;
      if (allSignalIPdus.TryGetValue(shortName, out signalIPdu))
      {
        return signalIPdu;
      }
      return new SignalIPdu(allSignalIPdus, shortName);
    }
    public List<ISignalIPdu> SignalIPdus
    {
      get
      {
        List<ISignalIPdu> signalIPduList = new List<ISignalIPdu>();
        foreach (KeyValuePair<string, SignalIPdu> kvp in allSignalIPdus)
        {
          signalIPduList.Add(kvp.Value);
        }
        return signalIPduList;
      }
    }

    /// <summary>
    /// Get-or-construct by short name for multiplexed IPdus, following the same rule as the signal
    /// IPdu lookup.
    /// </summary>
    public IMultiplexedIPdu GetMultiplexedIPdu(string shortName)
    {
      MultiplexedIPdu multiplexedIPdu;
      if (allMultiplexedIPdus.TryGetValue(shortName, out multiplexedIPdu))
      {
        return multiplexedIPdu;
      }
      return new MultiplexedIPdu(allMultiplexedIPdus, shortName);
    }
    public List<IMultiplexedIPdu> MultiplexedIPdus
    {
      get
      {
        List<IMultiplexedIPdu> multiplexedIPduList = new List<IMultiplexedIPdu>();
        foreach (KeyValuePair<string, MultiplexedIPdu> kvp in allMultiplexedIPdus)
        {
          multiplexedIPduList.Add(kvp.Value);
        }
        return multiplexedIPduList;
      }
    }

    /// <summary>
    /// Get-or-construct by short name for DCM IPdus; on a miss, the constructor receives the live
    /// collection and the name.
    /// </summary>
    public IDcmIPdu GetDcmIPdu(string shortName)
    {
      DcmIPdu dcmIPdu;
      if (allDcmIPdus.TryGetValue(shortName, out dcmIPdu))
      {
        return dcmIPdu;
      }
      return new DcmIPdu(allDcmIPdus, shortName);
    }
    public List<IDcmIPdu> DcmIPdus
    {
      get
      {
        List<IDcmIPdu> dcmIPduList = new List<IDcmIPdu>();
        foreach (KeyValuePair<string, DcmIPdu> kvp in allDcmIPdus)
        {
          dcmIPduList.Add(kvp.Value);
        }
        return dcmIPduList;
      }
    }

    /// <summary>
    /// Get-or-construct by short name for N-PDUs; names are compared exactly, so differing case
    /// gives a miss.
    /// </summary>
    public INPdu GetNPdu(string shortName)
    {
      NPdu nPdu;
      if (allNPdus.TryGetValue(shortName, out nPdu))
      {
        return nPdu;
      }
      return new NPdu(allNPdus, shortName);
    }
    public List<INPdu> NPdus
    {
      get
      {
        List<INPdu> nPduList = new List<INPdu>();
        foreach (KeyValuePair<string, NPdu> kvp in allNPdus)
        {
          nPduList.Add(kvp.Value);
        }
        return nPduList;
      }
    }

    /// <summary>
    /// Creates an empty filter and appends it to the live list before returning it. It therefore
    /// counts in ChannelFilters and in the next Backup even if the caller never fills it in.
    /// </summary>
    public IChannelFilter CreateChannelFilter()
    {
      ChannelFilter f = new ChannelFilter();
      allChannelFilters.Add(f);
      return f;
    }
    /// <summary>
    /// New list in insertion order on each read.
    /// </summary>
    public List<IChannelFilter> ChannelFilters
    {
      get
      {
        List<IChannelFilter> channelFilterList = new List<IChannelFilter>();
        foreach (ChannelFilter f in allChannelFilters)
        {
          channelFilterList.Add(f);
        }
        return channelFilterList;
      }
    }

    /// <summary>
    /// Each call appends a new, separate name record. Nothing stops two records from carrying the
    /// same name. Backup swaps each record's name with the CanCluster it points to, if any.
    /// </summary>
    public ICanClusterName CreateCanClusterName()
    {
      CanClusterName clusterName = new CanClusterName();
      allCanClusterNames.Add(clusterName);
      return clusterName;
    }
    public List<ICanClusterName> CanClusterNames
    {
      get
      {
        List<ICanClusterName> canClusterNameList = new List<ICanClusterName>();
        foreach (CanClusterName clusterName in allCanClusterNames)
        {
          canClusterNameList.Add(clusterName);
        }
        return canClusterNameList;
      }
    }

    /// <summary>
    /// J1939 name records are stored, saved and restored like the others, but Backup swaps no names
    /// for them.
    /// </summary>
    public IJ1939ClusterName CreateJ1939ClusterName()
    {
      J1939ClusterName clusterName = new J1939ClusterName();
      allJ1939ClusterNames.Add(clusterName);
      return clusterName;
    }
    public List<IJ1939ClusterName> J1939ClusterNames
    {
      get
      {
        List<IJ1939ClusterName> j1939ClusterNameList = new List<IJ1939ClusterName>();
        foreach (J1939ClusterName clusterName in allJ1939ClusterNames)
        {
          j1939ClusterNameList.Add(clusterName);
        }
        return j1939ClusterNameList;
      }
    }

    /// <summary>
    /// Appends a new LIN name record that takes part in Backup's name swap with its LinCluster.
    /// </summary>
    public ILinClusterName CreateLinClusterName()
    {
      LinClusterName clusterName = new LinClusterName();
      allLinClusterNames.Add(clusterName);
      return clusterName;
    }
    public List<ILinClusterName> LinClusterNames
    {
      get
      {
        List<ILinClusterName> linClusterNameList = new List<ILinClusterName>();
        foreach (LinClusterName clusterName in allLinClusterNames)
        {
          linClusterNameList.Add(clusterName);
        }
        return linClusterNameList;
      }
    }

    /// <summary>
    /// Appends a new FlexRay name record that takes part in Backup's name swap with its
    /// FlexrayCluster.
    /// </summary>
    public IFlexrayClusterName CreateFlexrayClusterName()
    {
      FlexrayClusterName clusterName = new FlexrayClusterName();
      allFlexrayClusterNames.Add(clusterName);
      return clusterName;
    }
    public List<IFlexrayClusterName> FlexrayClusterNames
    {
      get
      {
        List<IFlexrayClusterName> flexrayClusterNameList = new List<IFlexrayClusterName>();
        foreach (FlexrayClusterName clusterName in allFlexrayClusterNames)
        {
          flexrayClusterNameList.Add(clusterName);
        }
        return flexrayClusterNameList;
      }
    }

    /// <summary>
    /// Appends a new ECU name record; Backup swaps its name with the EcuInstance it references.
    /// </summary>
    public IEcuInstanceName CreateEcuInstanceName()
    {
      EcuInstanceName ecuName = new EcuInstanceName();
      allEcuInstanceNames.Add(ecuName);
      return ecuName;
    }
    public List<IEcuInstanceName> EcuInstanceNames
    {
      get
      {
        List<IEcuInstanceName> ecuInstanceNameList = new List<IEcuInstanceName>();
        foreach (EcuInstanceName ecuName in allEcuInstanceNames)
        {
          ecuInstanceNameList.Add(ecuName);
        }
        return ecuInstanceNameList;
      }
    }

    /// <summary>
    /// Appends a new system signal name record to the live list; this method stores it and nothing
    /// more.
    /// </summary>
    public ISystemSignalName CreateSystemSignalName()
    {
      SystemSignalName systemSignalName = new SystemSignalName();
      allSystemSignalNames.Add(systemSignalName);
      return systemSignalName;
    }
    public List<ISystemSignalName> SystemSignalNames
    {
      get
      {
        List<ISystemSignalName> systemSignalNameList = new List<ISystemSignalName>();
        foreach (SystemSignalName systemSignalName in allSystemSignalNames)
        {
          systemSignalNameList.Add(systemSignalName);
        }
        return systemSignalNameList;
      }
    }

    /// <summary>
    /// Appends a new safety PDU record to the live list and returns it for the caller to fill in.
    /// </summary>
    public ISafetyPdu CreateSafetyPdu()
    {
      SafetyPdu f = new SafetyPdu();
      allSafetyPdus.Add(f);
      return f;
    }
    public List<ISafetyPdu> SafetyPdus
    {
      get
      {
        List<ISafetyPdu> pduList = new List<ISafetyPdu>();
        foreach (SafetyPdu f in allSafetyPdus)
        {
          pduList.Add(f);
        }
        return pduList;
      }
    }

    /// <summary>
    /// Appends a new record to the list that SkipSafetyPduCompletion(string) searches.
    /// </summary>
    public ISkipSafetyPduCompletion CreateSkipSafetyPduCompletion()
    {
      SkipSafetyPduCompletion f = new SkipSafetyPduCompletion();
      allSkipSafetyPduCompletions.Add(f);
      return f;
    }
    public List<ISkipSafetyPduCompletion> SkipSafetyPduCompletions
    {
      get
      {
        List<ISkipSafetyPduCompletion> skipList = new List<ISkipSafetyPduCompletion>();
        foreach (SkipSafetyPduCompletion f in allSkipSafetyPduCompletions)
        {
          skipList.Add(f);
        }
        return skipList;
      }
    }
    /// <summary>
    /// True as soon as one record's EcuInstance has the given ShortName; records without an
    /// EcuInstance never match. The comparison is the ordinal, case-sensitive string ==, so 'Ecu1'
    /// does not match 'ECU1'. An empty list gives false.
    /// </summary>
    public bool SkipSafetyPduCompletion(string ecuShortName)
    {
      foreach (SkipSafetyPduCompletion skipSafetyPduCompletion in allSkipSafetyPduCompletions)
      {
        if (skipSafetyPduCompletion.EcuInstance != null)
        {
          if (skipSafetyPduCompletion.EcuInstance.ShortName == ecuShortName)
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Appends a new bidirectional PDU record to the live list.
    /// </summary>
    public IBidirectionalPdu CreateBidirectionalPdu()
    {
      BidirectionalPdu f = new BidirectionalPdu();
      allBidirectionalPdus.Add(f);
      return f;
    }
    public List<IBidirectionalPdu> BidirectionalPdus
    {
      get
      {
        List<IBidirectionalPdu> pduList = new List<IBidirectionalPdu>();
        foreach (BidirectionalPdu f in allBidirectionalPdus)
        {
          pduList.Add(f);
        }
        return pduList;
      }
    }

    /// <summary>
    /// Constructs an unnamed group with the live collection; as with CreateSystemSignalGroup, this
    /// method adds nothing itself.
    /// </summary>
    public IPduGroup CreatePduGroup()
    {
      return new PduGroup(allPduGroups);
    }
    /// <summary>
    /// Get-or-construct by short name for PDU groups.
    /// </summary>
    public IPduGroup GetPduGroup(string shortName)
    {
      PduGroup pduGroup;
      if (allPduGroups.TryGetValue(shortName, out pduGroup))
      {
        return pduGroup;
      }
      return new PduGroup(allPduGroups, shortName);
    }
    public List<IPduGroup> PduGroups
    {
      get
      {
        List<IPduGroup> pduGroupList = new List<IPduGroup>();
        foreach (KeyValuePair<string, PduGroup> kvp in allPduGroups)
        {
          pduGroupList.Add(kvp.Value);
        }
        return pduGroupList;
      }
    }
    /// <summary>
    /// Scans the SignalIPdus of every group for a short-name match and stops at the first hit. It
    /// gives false when there are no groups or when none of them lists the IPdu.
    /// </summary>
    public bool HasPduGroups(string signalIPduShortName)
    {
      foreach (KeyValuePair<string, PduGroup> kvp in allPduGroups)
      {
        foreach (ISignalIPdu signalIPdu in kvp.Value.SignalIPdus)
        {
          if (signalIPdu.ShortName == signalIPduShortName)
          {
            return true;
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Collects every group that lists the IPdu, in the collection's enumeration order; the result
    /// is empty rather than null when there is no match.
    /// </summary>
    public List<IPduGroup> GetPduGroups(string signalIPduShortName)
    {
      List<IPduGroup> pduGroupList = new List<IPduGroup>();
      foreach (KeyValuePair<string, PduGroup> kvp in allPduGroups)
      {
        foreach (ISignalIPdu signalIPdu in kvp.Value.SignalIPdus)
        {
          if (signalIPdu.ShortName == signalIPduShortName)
          {
            pduGroupList.Add(kvp.Value);
            // Ends the scan of this group after its first match, so a group that lists the IPdu
            // twice is added once. The outer loop still checks the remaining groups.
            break;
          }
        }
      }
      return pduGroupList;
    }
    /// <summary>
    /// Counterpart of HasPduGroups that reads each group's MultiplexedIPdus instead of its
    /// SignalIPdus.
    /// </summary>
    public bool HasPduGroupsMx(string multiplexedIPduShortName)
    {
      foreach (KeyValuePair<string, PduGroup> kvp in allPduGroups)
      {
        foreach (IMultiplexedIPdu multiplexedIPdu in kvp.Value.MultiplexedIPdus)
        {
          if (multiplexedIPdu.ShortName == multiplexedIPduShortName)
          {
            return true;
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Counterpart of GetPduGroups for multiplexed IPdus, with the same one-entry-per-group rule.
    /// </summary>
    public List<IPduGroup> GetPduGroupsMx(string multiplexedIPduShortName)
    {
      List<IPduGroup> pduGroupList = new List<IPduGroup>();
      foreach (KeyValuePair<string, PduGroup> kvp in allPduGroups)
      {
        foreach (IMultiplexedIPdu multiplexedIPdu in kvp.Value.MultiplexedIPdus)
        {
          if (multiplexedIPdu.ShortName == multiplexedIPduShortName)
          {
            pduGroupList.Add(kvp.Value);
            break;
          }
        }
      }
      return pduGroupList;
    }

    /// <summary>
    /// Appends a new definition to the list that IsPduGroupChannelSpecific searches.
    /// </summary>
    public IPduGroupDefinition CreatePduGroupDefinition()
    {
      PduGroupDefinition f = new PduGroupDefinition();
      allPduGroupDefinitions.Add(f);
      return f;
    }
    public List<IPduGroupDefinition> PduGroupDefinitions
    {
      get
      {
        List<IPduGroupDefinition> pduGroupDefinitionsList = new List<IPduGroupDefinition>();
        foreach (PduGroupDefinition f in allPduGroupDefinitions)
        {
          pduGroupDefinitionsList.Add(f);
        }
        return pduGroupDefinitionsList;
      }
    }
    /// <summary>
    /// Finds the first definition whose FlexRay cluster and ECU short names both match, and returns
    /// its ChannelSpecific flag. Definitions without a FlexRay cluster or an ECU never match. The
    /// first match decides, even if a later definition for the same pair differs. No match gives
    /// false.
    /// </summary>
    public bool IsPduGroupChannelSpecific(string ecuShortName, string clusterShortName)
    {
      foreach (PduGroupDefinition pduGroupDefinition in allPduGroupDefinitions)
      {
        if (pduGroupDefinition.FlexrayCluster != null)
        {
          if (pduGroupDefinition.FlexrayCluster.ShortName == clusterShortName)
          {
            if (pduGroupDefinition.EcuInstance != null)
            {
              if (pduGroupDefinition.EcuInstance.ShortName == ecuShortName)
              {
                // A null ChannelSpecific counts as false. For example, a matching definition with
                // the flag unset returns false without looking at later definitions.
                return pduGroupDefinition.ChannelSpecific ?? false;
              }
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Appends a new definition to the list that GetSignalUpdateDefinition searches.
    /// </summary>
    public ISignalUpdateDefinition CreateSignalUpdateDefinition()
    {
      SignalUpdateDefinition f = new SignalUpdateDefinition();
      allSignalUpdateDefinitions.Add(f);
      return f;
    }
    /// <summary>
    /// Returns the first definition whose SignalIPdu and UpdateIndicationSignal short names both
    /// match, or null. Unlike the Get methods for keyed collections, nothing is constructed on a
    /// miss, so callers must handle null.
    /// </summary>
    public ISignalUpdateDefinition GetSignalUpdateDefinition(string signalIPduShortName,
                                                             string updateIndicationSignalShortName)
    {
      foreach (SignalUpdateDefinition signalUpdateDefinition in allSignalUpdateDefinitions)
      {
        if (signalUpdateDefinition.SignalIPdu != null)
        {
          if (signalUpdateDefinition.SignalIPdu.ShortName == signalIPduShortName)
          {
            if (signalUpdateDefinition.UpdateIndicationSignal != null)
            {
              if (signalUpdateDefinition.UpdateIndicationSignal.ShortName == updateIndicationSignalShortName)
              {
                return signalUpdateDefinition;
              }
            }
          }
        }
      }
      return null;
    }

    public List<ISignalUpdateDefinition> SignalUpdateDefinitions
    {
      get
      {
        List<ISignalUpdateDefinition> signalUpdateDefinitionList = new List<ISignalUpdateDefinition>();
        foreach (SignalUpdateDefinition f in allSignalUpdateDefinitions)
        {
          signalUpdateDefinitionList.Add(f);
        }
        return signalUpdateDefinitionList;
      }
    }

    /// <summary>
    /// Appends a new timing object to the live list; Backup and Reset store copy() results of these
    /// timings.
    /// </summary>
    public IIPduTiming CreateIPduTiming()
    {
      IPduTiming f = new IPduTiming();
      allIPduTimings.Add(f);
      return f;
    }
    public List<IIPduTiming> IPduTimings
    {
      get
      {
        List<IIPduTiming> iPduTimingList = new List<IIPduTiming>();
        foreach (IPduTiming f in allIPduTimings)
        {
          iPduTimingList.Add(f);
        }
        return iPduTimingList;
      }
    }

    /// <summary>
    /// Appends a new sub-cluster record to the live list.
    /// </summary>
    public ISubCluster CreateSubCluster()
    {
      SubCluster f = new SubCluster();
      allSubClusters.Add(f);
      return f;
    }
    public List<ISubCluster> SubClusters
    {
      get
      {
        List<ISubCluster> subClusterList = new List<ISubCluster>();
        foreach (SubCluster f in allSubClusters)
        {
          subClusterList.Add(f);
        }
        return subClusterList;
      }
    }

    /// <summary>
    /// Constructs an unnamed CAN TP connection with the live collection and adds nothing itself.
    /// </summary>
    public ICanTpConnection CreateCanTpConnection()
    {
      return new CanTpConnection(allCanTpConnections);
    }
    /// <summary>
    /// Get-or-construct by short name for CAN TP connections.
    /// </summary>
    public ICanTpConnection GetCanTpConnection(string shortName)
    {
      CanTpConnection canTpConnection;
      if (allCanTpConnections.TryGetValue(shortName, out canTpConnection))
      {
        return canTpConnection;
      }
      return new CanTpConnection(allCanTpConnections, shortName);
    }
    public List<ICanTpConnection> CanTpConnections
    {
      get
      {
        List<ICanTpConnection> canTpConnectionList = new List<ICanTpConnection>();
        foreach (KeyValuePair<string, CanTpConnection> kvp in allCanTpConnections)
        {
          canTpConnectionList.Add(kvp.Value);
        }
        return canTpConnectionList;
      }
    }
    /// <summary>
    /// Decides whether a TP SDU name is the data PDU of a CAN TP connection on the current cluster.
    /// Otherwise the answer is true only when some connection's CanCluster short name equals
    /// CurrentClusterName and its DataPdu short name equals the argument. For example, with
    /// CurrentClusterName 'C1' and a connection on 'C1' whose data PDU is 'P', the result is true
    /// for 'P' and false for 'Q'.
    /// </summary>
    public bool IsCanTpConnectionDataPdu(string tpSduShortName)
    {
      // No current cluster: every SDU is accepted without a search.
      if (currentClusterName == "")
      {
        return true;
      }
      // An empty connection set gives the same answer as having no current cluster: every SDU is
      // accepted.
      if (allCanTpConnections.Count == 0)
      {
        return true;
      }

      foreach (KeyValuePair<string, CanTpConnection> kvp in allCanTpConnections)
      {
        // CanCluster and DataPdu are read without null checks, so every connection scanned here
        // must have both set.
        if (kvp.Value.CanCluster.ShortName == currentClusterName)
        {
          if (kvp.Value.DataPdu.ShortName == tpSduShortName)
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Constructs an unnamed LIN TP connection with the live collection and adds nothing itself.
    /// </summary>
    public ILinTpConnection CreateLinTpConnection()
    {
      return new LinTpConnection(allLinTpConnections);
    }
    /// <summary>
    /// Get-or-construct by short name for LIN TP connections.
    /// </summary>
    public ILinTpConnection GetLinTpConnection(string shortName)
    {
      LinTpConnection linTpConnection;
      if (allLinTpConnections.TryGetValue(shortName, out linTpConnection))
      {
        return linTpConnection;
      }
      return new LinTpConnection(allLinTpConnections, shortName);
    }
    public List<ILinTpConnection> LinTpConnections
    {
      get
      {
        List<ILinTpConnection> linTpConnectionList = new List<ILinTpConnection>();
        foreach (KeyValuePair<string, LinTpConnection> kvp in allLinTpConnections)
        {
          linTpConnectionList.Add(kvp.Value);
        }
        return linTpConnectionList;
      }
    }
    /// <summary>
    /// LIN variant for a given slave. It returns true for no current cluster or no connections;
    /// otherwise it needs a connection on the current cluster whose LinSlave and DataPdu short
    /// names both match.
    /// </summary>
    public bool IsLinTpConnectionDataPdu(string linSlaveShortName, string tpSduShortName)
    {
      if (currentClusterName == "")
      {
        return true;
      }
      if (allLinTpConnections.Count == 0)
      {
        return true;
      }
      foreach (KeyValuePair<string, LinTpConnection> kvp in allLinTpConnections)
      {
        if (kvp.Value.LinCluster.ShortName == currentClusterName)
        {
          // Connections without a LinSlave are skipped in this overload; the overload without a
          // slave name is the one that matches them.
          if (kvp.Value.LinSlave != null && kvp.Value.LinSlave.ShortName == linSlaveShortName)
          {
            if (kvp.Value.DataPdu.ShortName == tpSduShortName)
            {
              return true;
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// LIN variant without a slave, with the same two early true cases as the slave overload.
    /// </summary>
    public bool IsLinTpConnectionDataPdu(string tpSduShortName)
    {
      if (currentClusterName == "")
      {
        return true;
      }
      if (allLinTpConnections.Count == 0)
      {
        return true;
      }
      foreach (KeyValuePair<string, LinTpConnection> kvp in allLinTpConnections)
      {
        if (kvp.Value.LinCluster.ShortName == currentClusterName)
        {
          // Only connections with no LinSlave are considered here, so a connection bound to a
          // slave never matches, even when its cluster and data PDU agree.
          if (kvp.Value.LinSlave == null)
          {
            if (kvp.Value.DataPdu.ShortName == tpSduShortName)
            {
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Get-or-construct by short name for FlexRay TP connections; there is no Create counterpart
    /// here.
    /// </summary>
    public IFlexrayTpConnection GetFlexrayTpConnection(string shortName)
    {
      FlexrayTpConnection flexrayTpConnection;
      if (allFlexrayTpConnections.TryGetValue(shortName, out flexrayTpConnection))
      {
        return flexrayTpConnection;
      }
      return new FlexrayTpConnection(allFlexrayTpConnections, shortName);
    }
    public List<IFlexrayTpConnection> FlexrayTpConnections
    {
      get
      {
        List<IFlexrayTpConnection> flexrayTpConnectionList = new List<IFlexrayTpConnection>();
        foreach (KeyValuePair<string, FlexrayTpConnection> kvp in allFlexrayTpConnections)
        {
          flexrayTpConnectionList.Add(kvp.Value);
        }
        return flexrayTpConnectionList;
      }
    }

    /// <summary>
    /// Appends a new record to the list that SkipTpDerivation(string) searches.
    /// </summary>
    public ISkipTpDerivation CreateSkipTpDerivation()
    {
      SkipTpDerivation f = new SkipTpDerivation();
      allSkipTpDerivations.Add(f);
      return f;
    }
    public List<ISkipTpDerivation> SkipTpDerivations
    {
      get
      {
        List<ISkipTpDerivation> skipList = new List<ISkipTpDerivation>();
        foreach (SkipTpDerivation f in allSkipTpDerivations)
        {
          skipList.Add(f);
        }
        return skipList;
      }
    }
    /// <summary>
    /// True if any record's CanCluster has the given short name. Only the CAN cluster is looked at,
    /// and records without one never match. An empty list gives false.
    /// </summary>
    public bool SkipTpDerivation(string clusterShortName)
    {
      foreach (SkipTpDerivation skipTpDerivation in allSkipTpDerivations)
      {
        if (skipTpDerivation.CanCluster != null)
        {
          if (skipTpDerivation.CanCluster.ShortName == clusterShortName)
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Appends a new gateway routing; every IsGatewayRouting query walks these in list order.
    /// </summary>
    public IGatewayRouting CreateGatewayRouting()
    {
      GatewayRouting f = new GatewayRouting();
      allGatewayRoutings.Add(f);
      return f;
    }
    public List<IGatewayRouting> GatewayRoutings
    {
      get
      {
        List<IGatewayRouting> routingList = new List<IGatewayRouting>();
        foreach (GatewayRouting f in allGatewayRoutings)
        {
          routingList.Add(f);
        }
        return routingList;
      }
    }
    /// <summary>
    /// True when any TP low-level routing, in any gateway routing, is on the given ECU, takes the
    /// given CAN cluster as its source and maps a source N-PDU with the given name. Routings with a
    /// null ECU, source cluster or source N-PDU are passed over. For example, a routing on 'E1'
    /// from 'C1' mapping 'Tp1' to 'Tp2' gives true for (E1, C1, Tp1) and false for (E1, C1, Tp2).
    /// </summary>
    public bool IsGatewayRoutingCanRxTpPdu(string ecuShortName, string clusterShortName, string tpPduShortName)
    {
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (ITpLowLevelRouting tpLowLevelRouting in gatewayRouting.TpLowLevelRoutings)
        {
          if (tpLowLevelRouting.EcuInstance != null)
          {
            if (tpLowLevelRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (tpLowLevelRouting.SourceCanCluster != null)
              {
                if (tpLowLevelRouting.SourceCanCluster.ShortName == clusterShortName)
                {
                  foreach (INPduMapping nPduMapping in tpLowLevelRouting.NPduMappings)
                  {
                    if (nPduMapping.SourceNPdu != null)
                    {
                      if (nPduMapping.SourceNPdu.ShortName == tpPduShortName)
                      {
                        return true;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// True only when some PduR message routing on the ECU, from the CAN cluster, maps the IPdu as
    /// its source with an empty SourceSignals list, and no disqualifying match exists. Two things
    /// are disqualifying: a matching PduR mapping that lists source signals, and any matching COM
    /// message routing. Either one returns false at once, even after a clean match was recorded.
    /// </summary>
    public bool IsGatewayRoutingCanRxApplPdu(string ecuShortName, string clusterShortName, string signalIPduShortName)
    {
      // Records a clean PduR match while the search goes on; it becomes the result only if the
      // loops finish without an early false.
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IPduRMessageRouting pduRMessageRouting in gatewayRouting.PduRMessageRoutings)
        {
          if (pduRMessageRouting.EcuInstance != null)
          {
            if (pduRMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (pduRMessageRouting.SourceCanCluster != null)
              {
                if (pduRMessageRouting.SourceCanCluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in pduRMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.SourceIPdu != null)
                    {
                      if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                      {
                        //Skipped gateway routings cannot be accepted
                        if (iPduMapping.SourceSignals.Count > 0)
                        {
                          return false;
                        }
                        // For example, suppose one gateway routing has a matching PduR mapping
                        // with no source signals, so the flag is set. If any gateway routing also
                        // has a COM message routing for the same ECU, cluster and IPdu, the result
                        // is still false.
                        isGatewayRouting = true;
                      }
                    }
                  }
                }
              }
            }
          }
        }
        // COM message routings are checked after the PduR routings of the same gateway routing.
        // Every early exit returns false, so the order of routings does not change the result.
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.EcuInstance != null)
          {
            if (comMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (comMessageRouting.SourceCanCluster != null)
              {
                if (comMessageRouting.SourceCanCluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.SourceIPdu != null)
                    {
                      if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                      {
                        //All com routings cannot be accepted as lower interface module UpIPduRouting
                        return false;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// Same rule as IsGatewayRoutingCanRxApplPdu, with the source cluster taken from
    /// SourceJ1939Cluster on both kinds of routing.
    /// </summary>
    public bool IsGatewayRoutingJ1939RxApplPdu(string ecuShortName, string clusterShortName, string signalIPduShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IPduRMessageRouting pduRMessageRouting in gatewayRouting.PduRMessageRoutings)
        {
          if (pduRMessageRouting.EcuInstance != null)
          {
            if (pduRMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (pduRMessageRouting.SourceJ1939Cluster != null)
              {
                if (pduRMessageRouting.SourceJ1939Cluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in pduRMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.SourceIPdu != null)
                    {
                      if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                      {
                        //Skipped gateway routings cannot be accepted
                        if (iPduMapping.SourceSignals.Count > 0)
                        {
                          return false;
                        }
                        isGatewayRouting = true;
                      }
                    }
                  }
                }
              }
            }
          }
        }
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.EcuInstance != null)
          {
            if (comMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (comMessageRouting.SourceJ1939Cluster != null)
              {
                if (comMessageRouting.SourceJ1939Cluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.SourceIPdu != null)
                    {
                      if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                      {
                        //All com routings cannot be accepted as lower interface module UpIPduRouting
                        return false;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// Target-side check for J1939. A PduR message routing with matching ECU, target J1939 cluster
    /// and target IPdu sets the flag, and its target signals are not consulted. A COM message
    /// routing with the same match returns false. Unlike the Rx variants, a signal list on a PduR
    /// mapping does not disqualify it.
    /// </summary>
    public bool IsGatewayRoutingJ1939TxApplPdu(string ecuShortName, string clusterShortName, string signalIPduShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IPduRMessageRouting pduRMessageRouting in gatewayRouting.PduRMessageRoutings)
        {
          if (pduRMessageRouting.EcuInstance != null)
          {
            if (pduRMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (pduRMessageRouting.TargetJ1939Cluster != null)
              {
                if (pduRMessageRouting.TargetJ1939Cluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in pduRMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.TargetIPdu != null)
                    {
                      if (iPduMapping.TargetIPdu.ShortName == signalIPduShortName)
                      {
                        isGatewayRouting = true;
                      }
                    }
                  }
                }
              }
            }
          }
        }
        // A matching COM message routing ends the search with false, whatever the PduR routings
        // above found.
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.EcuInstance != null)
          {
            if (comMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (comMessageRouting.TargetJ1939Cluster != null)
              {
                if (comMessageRouting.TargetJ1939Cluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.TargetIPdu != null)
                    {
                      if (iPduMapping.TargetIPdu.ShortName == signalIPduShortName)
                      {
                        //All com routings cannot be accepted as lower interface module DownIPduRouting
                        return false;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// Tells whether a signal of a routed IPdu is left out of the routing. A mapping that matches
    /// the ECU, the source CAN cluster and the source IPdu sets the flag, and the answer is false
    /// as soon as such a mapping lists the signal in SourceSignals. Both PduR and COM message
    /// routings are examined. For example, with a mapping for IPdu 'P' whose SourceSignals are
    /// {'S1'}, asking for 'S1' gives false and 'S2' gives true. An IPdu with no mapping gives
    /// false.
    /// </summary>
    public bool IsGatewayRoutingCanRxSkippedSignal(string ecuShortName, string clusterShortName, string signalIPduShortName, string systemSignalShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IPduRMessageRouting pduRMessageRouting in gatewayRouting.PduRMessageRoutings)
        {
          if (pduRMessageRouting.EcuInstance != null)
          {
            if (pduRMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (pduRMessageRouting.SourceCanCluster != null)
              {
                if (pduRMessageRouting.SourceCanCluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in pduRMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.SourceIPdu != null)
                    {
                      if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                      {
                        isGatewayRouting = true;
                        // A matching mapping with an empty SourceSignals list sets the flag but
                        // cannot, by itself, produce false for any signal.
                        foreach (ISystemSignal systemSignal in iPduMapping.SourceSignals)
                        {
                          if (systemSignal.ShortName == systemSignalShortName)
                          {
                            return false;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
        // COM message routings apply the same test as the PduR routings above. Here, unlike in the
        // ApplPdu checks, a COM match does not end the search by itself.
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.EcuInstance != null)
          {
            if (comMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (comMessageRouting.SourceCanCluster != null)
              {
                if (comMessageRouting.SourceCanCluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.SourceIPdu != null)
                    {
                      if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                      {
                        isGatewayRouting = true;
                        foreach (ISystemSignal systemSignal in iPduMapping.SourceSignals)
                        {
                          if (systemSignal.ShortName == systemSignalShortName)
                          {
                            return false;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// Same skipped-signal rule as the CAN variant, with matching on SourceJ1939Cluster in both
    /// PduR and COM message routings.
    /// </summary>
    public bool IsGatewayRoutingJ1939RxSkippedSignal(string ecuShortName, string clusterShortName, string signalIPduShortName, string systemSignalShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IPduRMessageRouting pduRMessageRouting in gatewayRouting.PduRMessageRoutings)
        {
          if (pduRMessageRouting.EcuInstance != null)
          {
            if (pduRMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (pduRMessageRouting.SourceJ1939Cluster != null)
              {
                if (pduRMessageRouting.SourceJ1939Cluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in pduRMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.SourceIPdu != null)
                    {
                      if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                      {
                        isGatewayRouting = true;
                        foreach (ISystemSignal systemSignal in iPduMapping.SourceSignals)
                        {
                          if (systemSignal.ShortName == systemSignalShortName)
                          {
                            return false;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.EcuInstance != null)
          {
            if (comMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (comMessageRouting.SourceJ1939Cluster != null)
              {
                if (comMessageRouting.SourceJ1939Cluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.SourceIPdu != null)
                    {
                      if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                      {
                        isGatewayRouting = true;
                        foreach (ISystemSignal systemSignal in iPduMapping.SourceSignals)
                        {
                          if (systemSignal.ShortName == systemSignalShortName)
                          {
                            return false;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// Target-side mirror of IsGatewayRoutingCanRxTpPdu. The ECU, the TargetCanCluster and a
    /// mapping's TargetNPdu must all match, and the first hit returns true.
    /// </summary>
    public bool IsGatewayRoutingCanTxTpPdu(string ecuShortName, string clusterShortName, string tpPduShortName)
    {
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (ITpLowLevelRouting tpLowLevelRouting in gatewayRouting.TpLowLevelRoutings)
        {
          if (tpLowLevelRouting.EcuInstance != null)
          {
            if (tpLowLevelRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (tpLowLevelRouting.TargetCanCluster != null)
              {
                if (tpLowLevelRouting.TargetCanCluster.ShortName == clusterShortName)
                {
                  foreach (INPduMapping nPduMapping in tpLowLevelRouting.NPduMappings)
                  {
                    if (nPduMapping.TargetNPdu != null)
                    {
                      if (nPduMapping.TargetNPdu.ShortName == tpPduShortName)
                      {
                        return true;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Takes no ECU. Any COM message routing or COM signal routing whose target CAN cluster matches
    /// and that maps the IPdu as its target gives true. No case returns false early, so the loops
    /// run to the end even after a match. For example, a signal routing into IPdu 'P' on cluster
    /// 'C1' gives true for (C1, P) whichever ECU owns it.
    /// </summary>
    public bool IsGatewayRoutingCanTxComPdu(string clusterShortName, string signalIPduShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.TargetCanCluster != null)
          {
            if (comMessageRouting.TargetCanCluster.ShortName == clusterShortName)
            {
              foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
              {
                if (iPduMapping.TargetIPdu != null)
                {
                  if (iPduMapping.TargetIPdu.ShortName == signalIPduShortName)
                  {
                    isGatewayRouting = true;
                  }
                }
              }
            }
          }
        }
        // Signal routings are matched through the TargetIPdu of their SignalMappings rather than
        // through IPdu mappings.
        foreach (IComSignalRouting comSignalRouting in gatewayRouting.ComSignalRoutings)
        {
          if (comSignalRouting.TargetCanCluster != null)
          {
            if (comSignalRouting.TargetCanCluster.ShortName == clusterShortName)
            {
              foreach (ISignalMapping signalMapping in comSignalRouting.SignalMappings)
              {
                if (signalMapping.TargetIPdu != null)
                {
                  if (signalMapping.TargetIPdu.ShortName == signalIPduShortName)
                  {
                    isGatewayRouting = true;
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// Target-side check for CAN. A PduR message routing with matching ECU, target CAN cluster and
    /// target IPdu sets the flag; a matching COM message routing returns false straight away. PduR
    /// target signals are not consulted.
    /// </summary>
    public bool IsGatewayRoutingCanTxApplPdu(string ecuShortName, string clusterShortName, string signalIPduShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IPduRMessageRouting pduRMessageRouting in gatewayRouting.PduRMessageRoutings)
        {
          if (pduRMessageRouting.EcuInstance != null)
          {
            if (pduRMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (pduRMessageRouting.TargetCanCluster != null)
              {
                if (pduRMessageRouting.TargetCanCluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in pduRMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.TargetIPdu != null)
                    {
                      if (iPduMapping.TargetIPdu.ShortName == signalIPduShortName)
                      {
                        isGatewayRouting = true;
                      }
                    }
                  }
                }
              }
            }
          }
        }
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.EcuInstance != null)
          {
            if (comMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (comMessageRouting.TargetCanCluster != null)
              {
                if (comMessageRouting.TargetCanCluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.TargetIPdu != null)
                    {
                      if (iPduMapping.TargetIPdu.ShortName == signalIPduShortName)
                      {
                        //All com routings cannot be accepted as lower interface module DownIPduRouting
                        return false;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// Only PduR message routings are examined here, while IsGatewayRoutingCanTxSkippedSignal reads
    /// only COM message routings. A matching mapping sets the flag, and the answer is false if its
    /// TargetSignals lists the signal.
    /// </summary>
    public bool IsGatewayRoutingJ1939TxSkippedSignal(string ecuShortName, string clusterShortName, string signalIPduShortName, string systemSignalShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IPduRMessageRouting pduRMessageRouting in gatewayRouting.PduRMessageRoutings)
        {
          if (pduRMessageRouting.EcuInstance != null)
          {
            if (pduRMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (pduRMessageRouting.TargetJ1939Cluster != null)
              {
                if (pduRMessageRouting.TargetJ1939Cluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in pduRMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.TargetIPdu != null)
                    {
                      if (iPduMapping.TargetIPdu.ShortName == signalIPduShortName)
                      {
                        isGatewayRouting = true;
                        foreach (ISystemSignal systemSignal in iPduMapping.TargetSignals)
                        {
                          if (systemSignal.ShortName == systemSignalShortName)
                          {
                            return false;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// Only COM message routings with matching ECU, target CAN cluster and target IPdu count. Such
    /// a mapping sets the flag, and false is returned once its TargetSignals holds the signal's
    /// short name.
    /// </summary>
    public bool IsGatewayRoutingCanTxSkippedSignal(string ecuShortName, string clusterShortName, string signalIPduShortName, string systemSignalShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.EcuInstance != null)
          {
            if (comMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (comMessageRouting.TargetCanCluster != null)
              {
                if (comMessageRouting.TargetCanCluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.TargetIPdu != null)
                    {
                      if (iPduMapping.TargetIPdu.ShortName == signalIPduShortName)
                      {
                        isGatewayRouting = true;
                        foreach (ISystemSignal systemSignal in iPduMapping.TargetSignals)
                        {
                          if (systemSignal.ShortName == systemSignalShortName)
                          {
                            return false;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// Same rule as IsGatewayRoutingCanRxApplPdu, with the source cluster read from
    /// SourceLinCluster. A clean PduR match is needed, and a source-signal list or any COM match
    /// forces false.
    /// </summary>
    public bool IsGatewayRoutingLinRxApplPdu(string ecuShortName, string clusterShortName, string signalIPduShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IPduRMessageRouting pduRMessageRouting in gatewayRouting.PduRMessageRoutings)
        {
          if (pduRMessageRouting.EcuInstance != null)
          {
            if (pduRMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (pduRMessageRouting.SourceLinCluster != null)
              {
                if (pduRMessageRouting.SourceLinCluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in pduRMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.SourceIPdu != null)
                    {
                      if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                      {
                        //Skipped gateway routings cannot be accepted
                        if (iPduMapping.SourceSignals.Count > 0)
                        {
                          return false;
                        }
                        isGatewayRouting = true;
                      }
                    }
                  }
                }
              }
            }
          }
        }
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.EcuInstance != null)
          {
            if (comMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (comMessageRouting.SourceLinCluster != null)
              {
                if (comMessageRouting.SourceLinCluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.SourceIPdu != null)
                    {
                      if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                      {
                        //All com routings cannot be accepted as lower interface module UpIPduRouting
                        return false;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// Skipped-signal test on the LIN source side. Both PduR and COM message routings set the flag
    /// on a match, and either returns false when its SourceSignals lists the signal.
    /// </summary>
    public bool IsGatewayRoutingLinRxSkippedSignal(string ecuShortName, string clusterShortName, string signalIPduShortName, string systemSignalShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IPduRMessageRouting pduRMessageRouting in gatewayRouting.PduRMessageRoutings)
        {
          if (pduRMessageRouting.EcuInstance != null)
          {
            if (pduRMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (pduRMessageRouting.SourceLinCluster != null)
              {
                if (pduRMessageRouting.SourceLinCluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in pduRMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.SourceIPdu != null)
                    {
                      if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                      {
                        isGatewayRouting = true;
                        foreach (ISystemSignal systemSignal in iPduMapping.SourceSignals)
                        {
                          if (systemSignal.ShortName == systemSignalShortName)
                          {
                            return false;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.EcuInstance != null)
          {
            if (comMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (comMessageRouting.SourceLinCluster != null)
              {
                if (comMessageRouting.SourceLinCluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.SourceIPdu != null)
                    {
                      if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                      {
                        isGatewayRouting = true;
                        foreach (ISystemSignal systemSignal in iPduMapping.SourceSignals)
                        {
                          if (systemSignal.ShortName == systemSignalShortName)
                          {
                            return false;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// LIN target-side check: a PduR message routing with matching ECU, target LIN cluster and
    /// target IPdu sets the flag, and a matching COM message routing returns false.
    /// </summary>
    public bool IsGatewayRoutingLinTxApplPdu(string ecuShortName, string clusterShortName, string signalIPduShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IPduRMessageRouting pduRMessageRouting in gatewayRouting.PduRMessageRoutings)
        {
          if (pduRMessageRouting.EcuInstance != null)
          {
            if (pduRMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (pduRMessageRouting.TargetLinCluster != null)
              {
                if (pduRMessageRouting.TargetLinCluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in pduRMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.TargetIPdu != null)
                    {
                      if (iPduMapping.TargetIPdu.ShortName == signalIPduShortName)
                      {
                        isGatewayRouting = true;
                      }
                    }
                  }
                }
              }
            }
          }
        }
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.EcuInstance != null)
          {
            if (comMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (comMessageRouting.TargetLinCluster != null)
              {
                if (comMessageRouting.TargetLinCluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.TargetIPdu != null)
                    {
                      if (iPduMapping.TargetIPdu.ShortName == signalIPduShortName)
                      {
                        //All com routings cannot be accepted as lower interface module DownIPduRouting
                        return false;
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// Skipped-signal test on the LIN target side, reading only COM message routings and their
    /// TargetSignals.
    /// </summary>
    public bool IsGatewayRoutingLinTxSkippedSignal(string ecuShortName, string clusterShortName, string signalIPduShortName, string systemSignalShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.EcuInstance != null)
          {
            if (comMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (comMessageRouting.TargetLinCluster != null)
              {
                if (comMessageRouting.TargetLinCluster.ShortName == clusterShortName)
                {
                  foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                  {
                    if (iPduMapping.TargetIPdu != null)
                    {
                      if (iPduMapping.TargetIPdu.ShortName == signalIPduShortName)
                      {
                        isGatewayRouting = true;
                        foreach (ISystemSignal systemSignal in iPduMapping.TargetSignals)
                        {
                          if (systemSignal.ShortName == systemSignalShortName)
                          {
                            return false;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// FlexRay variant of the Rx ApplPdu rule, with an extra channel filter applied to both kinds
    /// of routing before their mappings are read.
    /// </summary>
    public bool IsGatewayRoutingFlexrayRxApplPdu(string ecuShortName, string clusterShortName, string channelName, string signalIPduShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IPduRMessageRouting pduRMessageRouting in gatewayRouting.PduRMessageRoutings)
        {
          if (pduRMessageRouting.EcuInstance != null)
          {
            if (pduRMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (pduRMessageRouting.SourceFlexrayCluster != null)
              {
                if (pduRMessageRouting.SourceFlexrayCluster.ShortName == clusterShortName)
                {
                  // An empty routing channel matches any requested channel; otherwise the names
                  // must be equal. For example, routing channel '' accepts 'A' and 'B', while
                  // routing channel 'A' accepts only 'A'. A null routing channel passes neither
                  // test.
                  if (pduRMessageRouting.SourceFlexrayChannel == "" ||
                      pduRMessageRouting.SourceFlexrayChannel == channelName)
                  {
                    foreach (IIPduMapping iPduMapping in pduRMessageRouting.IPduMappings)
                    {
                      if (iPduMapping.SourceIPdu != null)
                      {
                        if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                        {
                          //Skipped gateway routings cannot be accepted
                          if (iPduMapping.SourceSignals.Count > 0)
                          {
                            return false;
                          }
                          isGatewayRouting = true;
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.EcuInstance != null)
          {
            if (comMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (comMessageRouting.SourceFlexrayCluster != null)
              {
                if (comMessageRouting.SourceFlexrayCluster.ShortName == clusterShortName)
                {
                  if (comMessageRouting.SourceFlexrayChannel == "" ||
                      comMessageRouting.SourceFlexrayChannel == channelName)
                  {
                    foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                    {
                      if (iPduMapping.SourceIPdu != null)
                      {
                        if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                        {
                          //All com routings cannot be accepted as lower interface module UpIPduRouting
                          return false;
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// FlexRay skipped-signal test on the source side. It applies the same channel rule, where an
    /// empty routing channel matches any channel, to PduR and COM message routings.
    /// </summary>
    public bool IsGatewayRoutingFlexrayRxSkippedSignal(string ecuShortName, string clusterShortName, string channelName, string signalIPduShortName, string systemSignalShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IPduRMessageRouting pduRMessageRouting in gatewayRouting.PduRMessageRoutings)
        {
          if (pduRMessageRouting.EcuInstance != null)
          {
            if (pduRMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (pduRMessageRouting.SourceFlexrayCluster != null)
              {
                if (pduRMessageRouting.SourceFlexrayCluster.ShortName == clusterShortName)
                {
                  if (pduRMessageRouting.SourceFlexrayChannel == "" ||
                      pduRMessageRouting.SourceFlexrayChannel == channelName)
                  {
                    foreach (IIPduMapping iPduMapping in pduRMessageRouting.IPduMappings)
                    {
                      if (iPduMapping.SourceIPdu != null)
                      {
                        if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                        {
                          isGatewayRouting = true;
                          foreach (ISystemSignal systemSignal in iPduMapping.SourceSignals)
                          {
                            if (systemSignal.ShortName == systemSignalShortName)
                            {
                              return false;
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.EcuInstance != null)
          {
            if (comMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (comMessageRouting.SourceFlexrayCluster != null)
              {
                if (comMessageRouting.SourceFlexrayCluster.ShortName == clusterShortName)
                {
                  if (comMessageRouting.SourceFlexrayChannel == "" ||
                      comMessageRouting.SourceFlexrayChannel == channelName)
                  {
                    foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                    {
                      if (iPduMapping.SourceIPdu != null)
                      {
                        if (iPduMapping.SourceIPdu.ShortName == signalIPduShortName)
                        {
                          isGatewayRouting = true;
                          foreach (ISystemSignal systemSignal in iPduMapping.SourceSignals)
                          {
                            if (systemSignal.ShortName == systemSignalShortName)
                            {
                              return false;
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// FlexRay counterpart of IsGatewayRoutingCanTxComPdu. It takes no ECU, and the routing's
    /// target channel must be empty or equal to channelName.
    /// </summary>
    public bool IsGatewayRoutingFlexrayTxComPdu(string clusterShortName, string channelName, string signalIPduShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.TargetFlexrayCluster != null)
          {
            if (comMessageRouting.TargetFlexrayCluster.ShortName == clusterShortName)
            {
              if (comMessageRouting.TargetFlexrayChannel == "" ||
                  comMessageRouting.TargetFlexrayChannel == channelName)
              {
                foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                {
                  if (iPduMapping.TargetIPdu != null)
                  {
                    if (iPduMapping.TargetIPdu.ShortName == signalIPduShortName)
                    {
                      isGatewayRouting = true;
                    }
                  }
                }
              }
            }
          }
        }
        // Signal routings use their own TargetFlexrayChannel with the same empty-matches-all rule.
        foreach (IComSignalRouting comSignalRouting in gatewayRouting.ComSignalRoutings)
        {
          if (comSignalRouting.TargetFlexrayCluster != null)
          {
            if (comSignalRouting.TargetFlexrayCluster.ShortName == clusterShortName)
            {
              if (comSignalRouting.TargetFlexrayChannel == "" ||
                  comSignalRouting.TargetFlexrayChannel == channelName)
              {
                foreach (ISignalMapping signalMapping in comSignalRouting.SignalMappings)
                {
                  if (signalMapping.TargetIPdu != null)
                  {
                    if (signalMapping.TargetIPdu.ShortName == signalIPduShortName)
                    {
                      isGatewayRouting = true;
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// FlexRay target-side check. The channel filter applies to both kinds of routing: a clean PduR
    /// match sets the flag, and a COM match returns false.
    /// </summary>
    public bool IsGatewayRoutingFlexrayTxApplPdu(string ecuShortName, string clusterShortName, string channelName, string signalIPduShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IPduRMessageRouting pduRMessageRouting in gatewayRouting.PduRMessageRoutings)
        {
          if (pduRMessageRouting.EcuInstance != null)
          {
            if (pduRMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (pduRMessageRouting.TargetFlexrayCluster != null)
              {
                if (pduRMessageRouting.TargetFlexrayCluster.ShortName == clusterShortName)
                {
                  if (pduRMessageRouting.TargetFlexrayChannel == "" ||
                      pduRMessageRouting.TargetFlexrayChannel == channelName)
                  {
                    foreach (IIPduMapping iPduMapping in pduRMessageRouting.IPduMappings)
                    {
                      if (iPduMapping.TargetIPdu != null)
                      {
                        if (iPduMapping.TargetIPdu.ShortName == signalIPduShortName)
                        {
                          isGatewayRouting = true;
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.EcuInstance != null)
          {
            if (comMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (comMessageRouting.TargetFlexrayCluster != null)
              {
                if (comMessageRouting.TargetFlexrayCluster.ShortName == clusterShortName)
                {
                  if (comMessageRouting.TargetFlexrayChannel == "" ||
                      comMessageRouting.TargetFlexrayChannel == channelName)
                  {
                    foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                    {
                      if (iPduMapping.TargetIPdu != null)
                      {
                        if (iPduMapping.TargetIPdu.ShortName == signalIPduShortName)
                        {
                          //All com routings cannot be accepted as lower interface module DownIPduRouting
                          return false;
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }
    /// <summary>
    /// FlexRay skipped-signal test on the target side. It reads only COM message routings, filters
    /// them by channel, and answers false when TargetSignals lists the signal.
    /// </summary>
    public bool IsGatewayRoutingFlexrayTxSkippedSignal(string ecuShortName, string clusterShortName, string channelName, string signalIPduShortName, string systemSignalShortName)
    {
      bool isGatewayRouting = false;
      foreach (GatewayRouting gatewayRouting in allGatewayRoutings)
      {
        foreach (IComMessageRouting comMessageRouting in gatewayRouting.ComMessageRoutings)
        {
          if (comMessageRouting.EcuInstance != null)
          {
            if (comMessageRouting.EcuInstance.ShortName == ecuShortName)
            {
              if (comMessageRouting.TargetFlexrayCluster != null)
              {
                if (comMessageRouting.TargetFlexrayCluster.ShortName == clusterShortName)
                {
                  if (comMessageRouting.TargetFlexrayChannel == "" ||
                      comMessageRouting.TargetFlexrayChannel == channelName)
                  {
                    foreach (IIPduMapping iPduMapping in comMessageRouting.IPduMappings)
                    {
                      if (iPduMapping.TargetIPdu != null)
                      {
                        if (iPduMapping.TargetIPdu.ShortName == signalIPduShortName)
                        {
                          isGatewayRouting = true;
                          foreach (ISystemSignal systemSignal in iPduMapping.TargetSignals)
                          {
                            if (systemSignal.ShortName == systemSignalShortName)
                            {
                              return false;
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return isGatewayRouting;
    }

    /// <summary>
    /// Appends a new configuration, which IsPncSignal and the isPnc searches read from the live
    /// list.
    /// </summary>
    public IPncConfiguration CreatePncConfiguration()
    {
      PncConfiguration f = new PncConfiguration();
      allPncConfigurations.Add(f);
      return f;
    }
    public List<IPncConfiguration> PncConfigurations
    {
      get
      {
        List<IPncConfiguration> pncConfigurationList = new List<IPncConfiguration>();
        foreach (PncConfiguration f in allPncConfigurations)
        {
          pncConfigurationList.Add(f);
        }
        return pncConfigurationList;
      }
    }
    /// <summary>
    /// True when a signal at bit position posn with bit length length exactly covers the PNC vector
    /// of some configuration that has the ECU in any of its clusters. The vector's length and
    /// offset are multiplied by 8 before comparison. For example, PncVectorLength 4 and
    /// PncVectorOffset 2 match length 32 and posn 16, while length 31 does not. The signal's
    /// cluster is not compared.
    /// </summary>
    public bool IsPncSignal(string ecuShortName, long posn, long length)
    {
      foreach (PncConfiguration pncConfiguration in allPncConfigurations)
      {
        if (length == 8 * pncConfiguration.PncVectorLength)
        {
          if (posn == 8 * pncConfiguration.PncVectorOffset)
          {
            foreach (IPncCluster pncCluster in pncConfiguration.PncClusters)
            {
              foreach (IPncEcu pncEcu in pncCluster.PncEcus)
              {
                if (pncEcu.EcuInstance != null)
                {
                  if (pncEcu.EcuInstance.ShortName == ecuShortName)
                  {
                    return true;
                  }
                }
              }
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Rx and Tx wrappers pass CommunicationDirection.In or Out to the shared search below. The Mx
    /// variants search multiplexed IPdus instead of signal IPdus.
    /// </summary>
    public bool IsPncCanRxPdu(string ecuShortName, string clusterShortName, string signalIPduShortName)
    {
      return isPncCanPdu(ecuShortName, clusterShortName, CommunicationDirection.In, signalIPduShortName);
    }
    public bool IsPncCanRxPduMx(string ecuShortName, string clusterShortName, string multiplexedIPduShortName)
    {
      return isPncCanPduMx(ecuShortName, clusterShortName, CommunicationDirection.In, multiplexedIPduShortName);
    }
    public bool IsPncCanTxPdu(string ecuShortName, string clusterShortName, string signalIPduShortName)
    {
      return isPncCanPdu(ecuShortName, clusterShortName, CommunicationDirection.Out, signalIPduShortName);
    }
    public bool IsPncCanTxPduMx(string ecuShortName, string clusterShortName, string multiplexedIPduShortName)
    {
      return isPncCanPduMx(ecuShortName, clusterShortName, CommunicationDirection.Out, multiplexedIPduShortName);
    }
    /// <summary>
    /// Searches, in clusters whose CAN cluster matches, for a PNC group with the given direction on
    /// the given ECU, and answers true on the first IPdu short-name hit. Clusters without a CAN
    /// cluster, ECUs without an EcuInstance and groups of the other direction are passed over. No
    /// match gives false.
    /// </summary>
    private bool isPncCanPdu(string ecuShortName, string clusterShortName, CommunicationDirection communicationDirection, string signalIPduShortName)
    {
      foreach (PncConfiguration pncConfiguration in allPncConfigurations)
      {
        foreach (IPncCluster pncCluster in pncConfiguration.PncClusters)
        {
          if (pncCluster.CanCluster != null)
          {
            if (pncCluster.CanCluster.ShortName == clusterShortName)
            {
              foreach (IPncEcu pncEcu in pncCluster.PncEcus)
              {
                if (pncEcu.EcuInstance != null)
                {
                  if (pncEcu.EcuInstance.ShortName == ecuShortName)
                  {
                    foreach (IPncGroup pncGroup in pncEcu.PncGroups)
                    {
                      // Direction must be equal, so the Tx wrappers never find a group marked In.
                      if (pncGroup.CommunicationDirection == communicationDirection)
                      {
                        foreach (ISignalIPdu signalIPdu in pncGroup.SignalIPdus)
                        {
                          if (signalIPdu.ShortName == signalIPduShortName)
                          {
                            return true;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// Same search as isPncCanPdu, but it reads each group's MultiplexedIPdus.
    /// </summary>
    private bool isPncCanPduMx(string ecuShortName, string clusterShortName, CommunicationDirection communicationDirection, string multiplexedIPduShortName)
    {
      foreach (PncConfiguration pncConfiguration in allPncConfigurations)
      {
        foreach (IPncCluster pncCluster in pncConfiguration.PncClusters)
        {
          if (pncCluster.CanCluster != null)
          {
            if (pncCluster.CanCluster.ShortName == clusterShortName)
            {
              foreach (IPncEcu pncEcu in pncCluster.PncEcus)
              {
                if (pncEcu.EcuInstance != null)
                {
                  if (pncEcu.EcuInstance.ShortName == ecuShortName)
                  {
                    foreach (IPncGroup pncGroup in pncEcu.PncGroups)
                    {
                      if (pncGroup.CommunicationDirection == communicationDirection)
                      {
                        foreach (IMultiplexedIPdu multiplexedIPdu in pncGroup.MultiplexedIPdus)
                        {
                          if (multiplexedIPdu.ShortName == multiplexedIPduShortName)
                          {
                            return true;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// FlexRay wrappers mirror the CAN ones, fixing the direction to In or Out.
    /// </summary>
    public bool IsPncFlexrayRxPdu(string ecuShortName, string clusterShortName, string signalIPduShortName)
    {
      return isPncFlexrayPdu(ecuShortName, clusterShortName, CommunicationDirection.In, signalIPduShortName);
    }
    public bool IsPncFlexrayRxPduMx(string ecuShortName, string clusterShortName, string multiplexedIPduShortName)
    {
      return isPncFlexrayPduMx(ecuShortName, clusterShortName, CommunicationDirection.In, multiplexedIPduShortName);
    }
    public bool IsPncFlexrayTxPdu(string ecuShortName, string clusterShortName, string signalIPduShortName)
    {
      return isPncFlexrayPdu(ecuShortName, clusterShortName, CommunicationDirection.Out, signalIPduShortName);
    }
    public bool IsPncFlexrayTxPduMx(string ecuShortName, string clusterShortName, string multiplexedIPduShortName)
    {
      return isPncFlexrayPduMx(ecuShortName, clusterShortName, CommunicationDirection.Out, multiplexedIPduShortName);
    }
    /// <summary>
    /// Same search as isPncCanPdu, but it selects clusters by FlexrayCluster. A PNC cluster that
    /// has both kinds of cluster can be reached from both searches.
    /// </summary>
    private bool isPncFlexrayPdu(string ecuShortName, string clusterShortName, CommunicationDirection communicationDirection, string signalIPduShortName)
    {
      foreach (PncConfiguration pncConfiguration in allPncConfigurations)
      {
        foreach (IPncCluster pncCluster in pncConfiguration.PncClusters)
        {
          if (pncCluster.FlexrayCluster != null)
          {
            if (pncCluster.FlexrayCluster.ShortName == clusterShortName)
            {
              foreach (IPncEcu pncEcu in pncCluster.PncEcus)
              {
                if (pncEcu.EcuInstance != null)
                {
                  if (pncEcu.EcuInstance.ShortName == ecuShortName)
                  {
                    foreach (IPncGroup pncGroup in pncEcu.PncGroups)
                    {
                      if (pncGroup.CommunicationDirection == communicationDirection)
                      {
                        foreach (ISignalIPdu signalIPdu in pncGroup.SignalIPdus)
                        {
                          if (signalIPdu.ShortName == signalIPduShortName)
                          {
                            return true;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return false;
    }
    /// <summary>
    /// FlexRay search over multiplexed IPdus, with the same direction and ECU filters.
    /// </summary>
    private bool isPncFlexrayPduMx(string ecuShortName, string clusterShortName, CommunicationDirection communicationDirection, string multiplexedIPduShortName)
    {
      foreach (PncConfiguration pncConfiguration in allPncConfigurations)
      {
        foreach (IPncCluster pncCluster in pncConfiguration.PncClusters)
        {
          if (pncCluster.FlexrayCluster != null)
          {
            if (pncCluster.FlexrayCluster.ShortName == clusterShortName)
            {
              foreach (IPncEcu pncEcu in pncCluster.PncEcus)
              {
                if (pncEcu.EcuInstance != null)
                {
                  if (pncEcu.EcuInstance.ShortName == ecuShortName)
                  {
                    foreach (IPncGroup pncGroup in pncEcu.PncGroups)
                    {
                      if (pncGroup.CommunicationDirection == communicationDirection)
                      {
                        foreach (IMultiplexedIPdu multiplexedIPdu in pncGroup.MultiplexedIPdus)
                        {
                          if (multiplexedIPdu.ShortName == multiplexedIPduShortName)
                          {
                            return true;
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Get-or-construct by short name for CAN clusters. After Backup's name swap, a stored cluster
    /// is still found under its old key, not under its new ShortName.
    /// </summary>
    public ICanCluster GetCanCluster(string shortName)
    {
      CanCluster canCluster;
      if (allCanClusters.TryGetValue(shortName, out canCluster))
      {
        return canCluster;
      }
      return new CanCluster(allCanClusters, shortName);
    }
    public List<ICanCluster> CanClusters
    {
      get
      {
        List<ICanCluster> canClusterList = new List<ICanCluster>();
        foreach (KeyValuePair<string, CanCluster> kvp in allCanClusters)
        {
          canClusterList.Add(kvp.Value);
        }
        return canClusterList;
      }
    }

    /// <summary>
    /// Get-or-construct by short name for J1939 clusters, whose names Backup does not swap.
    /// </summary>
    public IJ1939Cluster GetJ1939Cluster(string shortName)
    {
      J1939Cluster j1939Cluster;
      if (allJ1939Clusters.TryGetValue(shortName, out j1939Cluster))
      {
        return j1939Cluster;
      }
      return new J1939Cluster(allJ1939Clusters, shortName);
    }
    public List<IJ1939Cluster> J1939Clusters
    {
      get
      {
        List<IJ1939Cluster> j1939ClusterList = new List<IJ1939Cluster>();
        foreach (KeyValuePair<string, J1939Cluster> kvp in allJ1939Clusters)
        {
          j1939ClusterList.Add(kvp.Value);
        }
        return j1939ClusterList;
      }
    }

    /// <summary>
    /// Get-or-construct by short name for LIN clusters.
    /// </summary>
    public ILinCluster GetLinCluster(string shortName)
    {
      LinCluster linCluster;
      if (allLinClusters.TryGetValue(shortName, out linCluster))
      {
        return linCluster;
      }
      return new LinCluster(allLinClusters, shortName);
    }
    public List<ILinCluster> LinClusters
    {
      get
      {
        List<ILinCluster> linClusterList = new List<ILinCluster>();
        foreach (KeyValuePair<string, LinCluster> kvp in allLinClusters)
        {
          linClusterList.Add(kvp.Value);
        }
        return linClusterList;
      }
    }

    /// <summary>
    /// Get-or-construct by short name for FlexRay clusters.
    /// </summary>
    public IFlexrayCluster GetFlexrayCluster(string shortName)
    {
      FlexrayCluster flexrayCluster;
      if (allFlexrayClusters.TryGetValue(shortName, out flexrayCluster))
      {
        return flexrayCluster;
      }
      return new FlexrayCluster(allFlexrayClusters, shortName);
    }
    public List<IFlexrayCluster> FlexrayClusters
    {
      get
      {
        List<IFlexrayCluster> flexrayClusterList = new List<IFlexrayCluster>();
        foreach (KeyValuePair<string, FlexrayCluster> kvp in allFlexrayClusters)
        {
          flexrayClusterList.Add(kvp.Value);
        }
        return flexrayClusterList;
      }
    }

    /// <summary>
    /// Get-or-construct by short name for ECU instances; a miss constructs one with the live
    /// collection and the name.
    /// </summary>
    public IEcuInstance GetEcuInstance(string shortName)
    {
      EcuInstance ecuInstance;
      if (allEcuInstances.TryGetValue(shortName, out ecuInstance))
      {
        return ecuInstance;
      }
      return new EcuInstance(allEcuInstances, shortName);
    }
    public List<IEcuInstance> EcuInstances
    {
      get
      {
        List<IEcuInstance> ecuInstanceList = new List<IEcuInstance>();
        foreach (KeyValuePair<string, EcuInstance> kvp in allEcuInstances)
        {
          ecuInstanceList.Add(kvp.Value);
        }
        return ecuInstanceList;
      }
    }

    /// <summary>
    /// Appends the path without checking for duplicates, so the same path can appear more than
    /// once.
    /// </summary>
    public void AddUnknownElement(string path)
    {
      allUnkownElements.Add(path);
    }
    /// <summary>
    /// Exact, case-sensitive string match found by a linear scan of the list.
    /// </summary>
    public bool ContainsUnknownElement(string path)
    {
      return allUnkownElements.Contains(path);
    }
    /// <summary>
    /// Returns the stored list itself rather than a copy, so a caller that changes it changes the
    /// manager's record. Backup and Reset leave this list untouched.
    /// </summary>
    public List<string> UnknownElements
    {
      get { return allUnkownElements; }
    }

    /// <summary>
    /// Returns the one instance created when the static field was initialized.
    /// </summary>
    public static SystemManager Instance
    {
      get
      {
        return instance;
      }
    }

    // ===========================================================================

    private bool skipComMessageRoutings;
    /// <summary>
    /// Empty by default; Reset writes the empty string back.
    /// </summary>
    private string currentClusterName = "";
    /// <summary>
    /// Live collections. Keyed ones hold objects found by short name through the Get methods, and
    /// list ones grow through the Create methods. Every query method reads these.
    /// </summary>
    private SortedIdentifiables<SystemSignal> allSystemSignals = new SortedIdentifiables<SystemSignal>();
    private SortedIdentifiables<SystemSignalGroup> allSystemSignalGroups = new SortedIdentifiables<SystemSignalGroup>();
    private SortedIdentifiables<SignalIPdu> allSignalIPdus = new SortedIdentifiables<SignalIPdu>();
    private SortedIdentifiables<MultiplexedIPdu> allMultiplexedIPdus = new SortedIdentifiables<MultiplexedIPdu>();
    private SortedIdentifiables<DcmIPdu> allDcmIPdus = new SortedIdentifiables<DcmIPdu>();
    private SortedIdentifiables<NPdu> allNPdus = new SortedIdentifiables<NPdu>();
    /// <summary>
    /// List-based collections can hold several entries with equal names; the search methods return
    /// on the first match in list order.
    /// </summary>
    private List<ChannelFilter> allChannelFilters = new List<ChannelFilter>();
    private List<CanClusterName> allCanClusterNames = new List<CanClusterName>();
    private List<J1939ClusterName> allJ1939ClusterNames = new List<J1939ClusterName>();
    private List<LinClusterName> allLinClusterNames = new List<LinClusterName>();
    private List<FlexrayClusterName> allFlexrayClusterNames = new List<FlexrayClusterName>();
    private List<EcuInstanceName> allEcuInstanceNames = new List<EcuInstanceName>();
    private List<SystemSignalName> allSystemSignalNames = new List<SystemSignalName>();
    private List<SafetyPdu> allSafetyPdus = new List<SafetyPdu>();
    private List<SkipSafetyPduCompletion> allSkipSafetyPduCompletions = new List<SkipSafetyPduCompletion>();
    private List<BidirectionalPdu> allBidirectionalPdus = new List<BidirectionalPdu>();
    private SortedIdentifiables<PduGroup> allPduGroups = new SortedIdentifiables<PduGroup>();
    private List<PduGroupDefinition> allPduGroupDefinitions = new List<PduGroupDefinition>();
    private List<SignalUpdateDefinition> allSignalUpdateDefinitions = new List<SignalUpdateDefinition>();
    private List<IPduTiming> allIPduTimings = new List<IPduTiming>();
    private List<SubCluster> allSubClusters = new List<SubCluster>();
    private SortedIdentifiables<CanTpConnection> allCanTpConnections = new SortedIdentifiables<CanTpConnection>();
    private SortedIdentifiables<LinTpConnection> allLinTpConnections = new SortedIdentifiables<LinTpConnection>();
    private SortedIdentifiables<FlexrayTpConnection> allFlexrayTpConnections = new SortedIdentifiables<FlexrayTpConnection>();
    private List<SkipTpDerivation> allSkipTpDerivations = new List<SkipTpDerivation>();
    private List<GatewayRouting> allGatewayRoutings = new List<GatewayRouting>();
    private List<PncConfiguration> allPncConfigurations = new List<PncConfiguration>();
    private SortedIdentifiables<CanCluster> allCanClusters = new SortedIdentifiables<CanCluster>();
    private SortedIdentifiables<J1939Cluster> allJ1939Clusters = new SortedIdentifiables<J1939Cluster>();
    private SortedIdentifiables<LinCluster> allLinClusters = new SortedIdentifiables<LinCluster>();
    private SortedIdentifiables<FlexrayCluster> allFlexrayClusters = new SortedIdentifiables<FlexrayCluster>();
    private SortedIdentifiables<EcuInstance> allEcuInstances = new SortedIdentifiables<EcuInstance>();
    /// <summary>
    /// Paths recorded through AddUnknownElement; Backup and Reset do not save or restore them.
    /// </summary>
    private List<string> allUnkownElements = new List<string>();

    // ===========================================================================

    private SortedIdentifiables<SystemSignal> orgSystemSignals = new SortedIdentifiables<SystemSignal>();
    /// <summary>
    /// Saved counterparts, written by Backup and Backup(IPncConfiguration) and read by Reset. No
    /// query method reads them.
    /// </summary>
    private SortedIdentifiables<SystemSignalGroup> orgSystemSignalGroups = new SortedIdentifiables<SystemSignalGroup>();
    private SortedIdentifiables<SignalIPdu> orgSignalIPdus = new SortedIdentifiables<SignalIPdu>();
    private SortedIdentifiables<MultiplexedIPdu> orgMultiplexedIPdus = new SortedIdentifiables<MultiplexedIPdu>();
    private SortedIdentifiables<DcmIPdu> orgDcmIPdus = new SortedIdentifiables<DcmIPdu>();
    private SortedIdentifiables<NPdu> orgNPdus = new SortedIdentifiables<NPdu>();
    private List<ChannelFilter> orgChannelFilters = new List<ChannelFilter>();
    private List<CanClusterName> orgCanClusterNames = new List<CanClusterName>();
    private List<J1939ClusterName> orgJ1939ClusterNames = new List<J1939ClusterName>();
    private List<LinClusterName> orgLinClusterNames = new List<LinClusterName>();
    private List<FlexrayClusterName> orgFlexrayClusterNames = new List<FlexrayClusterName>();
    private List<EcuInstanceName> orgEcuInstanceNames = new List<EcuInstanceName>();
    private List<SystemSignalName> orgSystemSignalNames = new List<SystemSignalName>();
    private List<SafetyPdu> orgSafetyPdus = new List<SafetyPdu>();
    private List<SkipSafetyPduCompletion> orgSkipSafetyPduCompletions = new List<SkipSafetyPduCompletion>();
    private List<BidirectionalPdu> orgBidirectionalPdus = new List<BidirectionalPdu>();
    private SortedIdentifiables<PduGroup> orgPduGroups = new SortedIdentifiables<PduGroup>();
    private List<PduGroupDefinition> orgPduGroupDefinitions = new List<PduGroupDefinition>();
    private List<SignalUpdateDefinition> orgSignalUpdateDefinitions = new List<SignalUpdateDefinition>();
    /// <summary>
    /// Holds copy() results of the live timings rather than the live timing objects.
    /// </summary>
    private List<IPduTiming> orgIPduTimings = new List<IPduTiming>();
    private List<SubCluster> orgSubClusters = new List<SubCluster>();
    private SortedIdentifiables<CanTpConnection> orgCanTpConnections = new SortedIdentifiables<CanTpConnection>();
    private SortedIdentifiables<LinTpConnection> orgLinTpConnections = new SortedIdentifiables<LinTpConnection>();
    private SortedIdentifiables<FlexrayTpConnection> orgFlexrayTpConnections = new SortedIdentifiables<FlexrayTpConnection>();
    private List<SkipTpDerivation> orgSkipTpDerivations = new List<SkipTpDerivation>();
    private List<GatewayRouting> orgGatewayRoutings = new List<GatewayRouting>();
    private List<PncConfiguration> orgPncConfigurations = new List<PncConfiguration>();
    private SortedIdentifiables<CanCluster> orgCanClusters = new SortedIdentifiables<CanCluster>();
    private SortedIdentifiables<J1939Cluster> orgJ1939Clusters = new SortedIdentifiables<J1939Cluster>();
    private SortedIdentifiables<LinCluster> orgLinClusters = new SortedIdentifiables<LinCluster>();
    private SortedIdentifiables<FlexrayCluster> orgFlexrayClusters = new SortedIdentifiables<FlexrayCluster>();
    private SortedIdentifiables<EcuInstance> orgEcuInstances = new SortedIdentifiables<EcuInstance>();
  }
}
