/*
 * Declares one access point to signal-gateway extension data and to cluster and ECU data: an
 * extension file is loaded, then typed entries are created, fetched by short name or listed, and
 * boolean queries test routing, PNC, TP and PDU-group relations by short names.
 * SkipComMessageRoutings and CurrentClusterName are the interface's settable state. Entry kinds
 * differ in what they offer: some have only Create and a list, some only lookup and a list, and a
 * few all three.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    public interface ISystemManager
    {
        // controls whether skipped signals shall be detected
        bool SkipComMessageRoutings { get; set; }

        // current cluster name being processed is stored here
        string CurrentClusterName { get; set; }

        // extension file
        void LoadExtensionFile(string extensionFile);

        // save extensions
        void Backup();
        /// <summary>
        /// The second overload also receives an IPncConfiguration, which the parameterless form has
        /// no way to take.
        /// </summary>
        void Backup(IPncConfiguration pncConfiguration);

        // reset all extensions plus other internal data
        void Reset();

        // /SignalGateway/Signal
        ISystemSignal GetSystemSignal(string shortName);
        /// <summary>
        /// Signals have lookup and list but no Create here, so callers can't add a signal through
        /// this interface.
        /// </summary>
        List<ISystemSignal> SystemSignals { get; }

        // /SignalGateway/SignalGroup
        ISystemSignalGroup CreateSystemSignalGroup();
        /// <summary>
        /// Signal groups offer Create, lookup by short name and a list, as PDU groups and CAN and
        /// LIN TP connections do further down.
        /// </summary>
        ISystemSignalGroup GetSystemSignalGroup(string shortName);
        List<ISystemSignalGroup> SystemSignalGroups { get; }

        // /SignalGateway/SignalIPdu
        ISignalIPdu GetSignalIPdu(string shortName);
        /// <summary>
        /// Signal IPdus, multiplexed IPdus, DcmIPdus and NPdus follow the signal pattern: lookup
        /// and list only.
        /// </summary>
        List<ISignalIPdu> SignalIPdus { get; }

        // /SignalGateway/MultiplexedIPdu
        IMultiplexedIPdu GetMultiplexedIPdu(string shortName);
        List<IMultiplexedIPdu> MultiplexedIPdus { get; }

        // /SignalGateway/DcmIPdu
        IDcmIPdu GetDcmIPdu(string shortName);
        List<IDcmIPdu> DcmIPdus { get; }

        // /SignalGateway/NPdu
        INPdu GetNPdu(string shortName);
        List<INPdu> NPdus { get; }

        // /SignalGateway/ChannelFilter
        IChannelFilter CreateChannelFilter();
        /// <summary>
        /// From channel filters through bidirectional PDUs, each kind has Create and a list but no
        /// lookup by short name, so finding one entry means scanning its list.
        /// </summary>
        List<IChannelFilter> ChannelFilters { get; }

        // /SignalGateway/CanClusterName
        ICanClusterName CreateCanClusterName();
        List<ICanClusterName> CanClusterNames { get; }

        // /SignalGateway/J1939ClusterName
        IJ1939ClusterName CreateJ1939ClusterName();
        List<IJ1939ClusterName> J1939ClusterNames { get; }

        // /SignalGateway/LinClusterName
        ILinClusterName CreateLinClusterName();
        List<ILinClusterName> LinClusterNames { get; }

        // /SignalGateway/FlexrayClusterName
        IFlexrayClusterName CreateFlexrayClusterName();
        List<IFlexrayClusterName> FlexrayClusterNames { get; }

        // /SignalGateway/EcuInstanceName
        IEcuInstanceName CreateEcuInstanceName();
        List<IEcuInstanceName> EcuInstanceNames { get; }

        // /SignalGateway/SystemSignalName
        ISystemSignalName CreateSystemSignalName();
        List<ISystemSignalName> SystemSignalNames { get; }

        // /SignalGateway/SafetyPdu
        ISafetyPdu CreateSafetyPdu();
        List<ISafetyPdu> SafetyPdus { get; }

        // /SignalGateway/SkipSafetyPduCompletion
        ISkipSafetyPduCompletion CreateSkipSafetyPduCompletion();
        List<ISkipSafetyPduCompletion> SkipSafetyPduCompletions { get; }
        /// <summary>
        /// Keyed by an ECU short name alone; although it shares its name with the entry type, it
        /// returns a bool rather than an entry.
        /// </summary>
        bool SkipSafetyPduCompletion(string ecuShortName);

        // /SignalGateway/BidirectionalPdu
        IBidirectionalPdu CreateBidirectionalPdu();
        List<IBidirectionalPdu> BidirectionalPdus { get; }

        // /SignalGateway/PduGroup
        IPduGroup CreatePduGroup();
        IPduGroup GetPduGroup(string shortName);
        List<IPduGroup> PduGroups { get; }
        /// <summary>
        /// PDU groups can be fetched by their own short name, while GetPduGroups and GetPduGroupsMx
        /// take the short name of a signal IPdu or a multiplexed IPdu; the Has forms answer for the
        /// same keys with a bool, so a caller can test first.
        /// </summary>
        bool HasPduGroups(string signalIPduShortName);
        List<IPduGroup> GetPduGroups(string signalIPduShortName);
        bool HasPduGroupsMx(string multiplexedIPduShortName);
        List<IPduGroup> GetPduGroupsMx(string multiplexedIPduShortName);

        // /SignalGateway/PduGroupDefinition
        IPduGroupDefinition CreatePduGroupDefinition();
        List<IPduGroupDefinition> PduGroupDefinitions { get; }
        /// <summary>
        /// Needs both ECU and cluster short names, so one ECU can be asked about each of its
        /// clusters separately.
        /// </summary>
        bool IsPduGroupChannelSpecific(string ecuShortName, string clusterShortName);

        // /SignalGateway/SignalUpdateDefinition
        ISignalUpdateDefinition CreateSignalUpdateDefinition();
        /// <summary>
        /// Lookup takes two keys, the signal IPdu short name and the update-indication signal short
        /// name, unlike the single-name lookups elsewhere.
        /// </summary>
        ISignalUpdateDefinition GetSignalUpdateDefinition(string signalIPduShortName, string updateIndicationSignalShortName);
        List<ISignalUpdateDefinition> SignalUpdateDefinitions { get; }

        // /SignalGateway/IPduTiming
        IIPduTiming CreateIPduTiming();
        List<IIPduTiming> IPduTimings { get; }

        // /SignalGateway/SubCluster
        ISubCluster CreateSubCluster();
        List<ISubCluster> SubClusters { get; }

        // /SignalGateway/CanTpConnection
        ICanTpConnection CreateCanTpConnection();
        ICanTpConnection GetCanTpConnection(string shortName);
        List<ICanTpConnection> CanTpConnections { get; }
        /// <summary>
        /// The CAN form takes only a TP SDU short name; the LIN query below has this form plus a
        /// second overload that also takes a LIN slave short name.
        /// </summary>
        bool IsCanTpConnectionDataPdu(string tpSduShortName);

        // /SignalGateway/LinTpConnection
        ILinTpConnection CreateLinTpConnection();
        ILinTpConnection GetLinTpConnection(string shortName);
        List<ILinTpConnection> LinTpConnections { get; }
        bool IsLinTpConnectionDataPdu(string linSlaveShortName, string tpSduShortName);
        bool IsLinTpConnectionDataPdu(string tpSduShortName);

        // /SignalGateway/FlexrayTpConnection
        IFlexrayTpConnection GetFlexrayTpConnection(string shortName);
        /// <summary>
        /// FlexRay TP connections can be looked up and listed, but unlike the CAN and LIN ones they
        /// have no Create.
        /// </summary>
        List<IFlexrayTpConnection> FlexrayTpConnections { get; }

        // /SignalGateway/SkipTpDerivation
        ISkipTpDerivation CreateSkipTpDerivation();
        List<ISkipTpDerivation> SkipTpDerivations { get; }
        /// <summary>
        /// Keyed by cluster short name, whereas SkipSafetyPduCompletion is keyed by ECU short name.
        /// </summary>
        bool SkipTpDerivation(string clusterShortName);

        // /SignalGateway/GatewayRouting
        IGatewayRouting CreateGatewayRouting();
        List<IGatewayRouting> GatewayRoutings { get; }
        /// <summary>
        /// Each routing query combines a bus (Can, J1939, Lin, Flexray), a direction (Rx, Tx) and a
        /// subject (TpPdu, ApplPdu, ComPdu, SkippedSignal); SkippedSignal forms add a system signal
        /// short name, and Flexray forms add a channel name after the cluster.
        /// </summary>
        bool IsGatewayRoutingCanRxTpPdu(string ecuShortName, string clusterShortName, string tpPduShortName);
        bool IsGatewayRoutingCanRxApplPdu(string ecuShortName, string clusterShortName, string signalIPduShortName);
        bool IsGatewayRoutingJ1939RxApplPdu(string ecuShortName, string clusterShortName, string signalIPduShortName);
        bool IsGatewayRoutingJ1939TxApplPdu(string ecuShortName, string clusterShortName, string signalIPduShortName);
        bool IsGatewayRoutingCanRxSkippedSignal(string ecuShortName, string clusterShortName, string signalIPduShortName, string systemSignalShortName);
        bool IsGatewayRoutingJ1939TxSkippedSignal(string ecuShortName, string clusterShortName, string signalIPduShortName, string systemSignalShortName);
        bool IsGatewayRoutingJ1939RxSkippedSignal(string ecuShortName, string clusterShortName, string signalIPduShortName, string systemSignalShortName);
        /// <summary>
        /// TpPdu queries exist only for CAN, one per direction.
        /// </summary>
        bool IsGatewayRoutingCanTxTpPdu(string ecuShortName, string clusterShortName, string tpPduShortName);
        /// <summary>
        /// Only CAN and FlexRay have a TxComPdu query, and both omit the ECU short name that every
        /// other routing query takes first.
        /// </summary>
        bool IsGatewayRoutingCanTxComPdu(string clusterShortName, string signalIPduShortName);
        bool IsGatewayRoutingCanTxApplPdu(string ecuShortName, string clusterShortName, string signalIPduShortName);
        bool IsGatewayRoutingCanTxSkippedSignal(string ecuShortName, string clusterShortName, string signalIPduShortName, string systemSignalShortName);
        bool IsGatewayRoutingLinRxApplPdu(string ecuShortName, string clusterShortName, string signalIPduShortName);
        bool IsGatewayRoutingLinRxSkippedSignal(string ecuShortName, string clusterShortName, string signalIPduShortName, string systemSignalShortName);
        bool IsGatewayRoutingLinTxApplPdu(string ecuShortName, string clusterShortName, string signalIPduShortName);
        bool IsGatewayRoutingLinTxSkippedSignal(string ecuShortName, string clusterShortName, string signalIPduShortName, string systemSignalShortName);
        bool IsGatewayRoutingFlexrayRxApplPdu(string ecuShortName, string clusterShortName, string channelName, string signalIPduShortName);
        bool IsGatewayRoutingFlexrayRxSkippedSignal(string ecuShortName, string clusterShortName, string channelName, string signalIPduShortName, string systemSignalShortName);
        bool IsGatewayRoutingFlexrayTxComPdu(string clusterShortName, string channelName, string signalIPduShortName);
        bool IsGatewayRoutingFlexrayTxApplPdu(string ecuShortName, string clusterShortName, string channelName, string signalIPduShortName);
        bool IsGatewayRoutingFlexrayTxSkippedSignal(string ecuShortName, string clusterShortName, string channelName, string signalIPduShortName, string systemSignalShortName);

        // /SignalGateway/PncConfiguration
        IPncConfiguration CreatePncConfiguration();
        List<IPncConfiguration> PncConfigurations { get; }
        /// <summary>
        /// Unlike the other PNC queries, this one tests a range given by posn and length within an
        /// ECU instead of a PDU by name.
        /// </summary>
        bool IsPncSignal(string ecuShortName, long posn, long length);
        /// <summary>
        /// The PDU queries cover CAN and FlexRay in each direction, each with a signal IPdu form
        /// and an Mx form taking a multiplexed IPdu short name; all take ECU and cluster short
        /// names first.
        /// </summary>
        bool IsPncCanRxPdu(string ecuShortName, string clusterShortName, string signalIPduShortName);
        bool IsPncCanRxPduMx(string ecuShortName, string clusterShortName, string multiplexedIPduShortName);
        bool IsPncCanTxPdu(string ecuShortName, string clusterShortName, string signalIPduShortName);
        bool IsPncCanTxPduMx(string ecuShortName, string clusterShortName, string multiplexedIPduShortName);
        bool IsPncFlexrayRxPdu(string ecuShortName, string clusterShortName, string signalIPduShortName);
        bool IsPncFlexrayRxPduMx(string ecuShortName, string clusterShortName, string multiplexedIPduShortName);
        bool IsPncFlexrayTxPdu(string ecuShortName, string clusterShortName, string signalIPduShortName);
        bool IsPncFlexrayTxPduMx(string ecuShortName, string clusterShortName, string multiplexedIPduShortName);

        // /FIBEXCore/Clusters
        ICanCluster GetCanCluster(string shortName);
        /// <summary>
        /// Clusters sit in four typed lists, one per bus, each with its own lookup; no single
        /// lookup searches across buses by short name.
        /// </summary>
        List<ICanCluster> CanClusters { get; }
        IJ1939Cluster GetJ1939Cluster(string shortName);
        List<IJ1939Cluster> J1939Clusters { get; }
        ILinCluster GetLinCluster(string shortName);
        List<ILinCluster> LinClusters { get; }
        IFlexrayCluster GetFlexrayCluster(string shortName);
        List<IFlexrayCluster> FlexrayClusters { get; }

        // /FIBEXCore/ECUs
        IEcuInstance GetEcuInstance(string shortName);
        /// <summary>
        /// ECU instances, like clusters, have lookup and list but no Create.
        /// </summary>
        List<IEcuInstance> EcuInstances { get; }

        // unknown elements
        void AddUnknownElement(string path);
        /// <summary>
        /// Paths go in as plain strings and are read back through UnknownElements;
        /// ContainsUnknownElement tests a single path.
        /// </summary>
        bool ContainsUnknownElement(string path);
        List<string> UnknownElements { get; }
    }
}
