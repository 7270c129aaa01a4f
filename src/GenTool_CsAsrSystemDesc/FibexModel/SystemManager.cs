/*
 * Holds one shared registry of model elements, one dictionary per element kind keyed by id string,
 * and hands them out through get-or-create lookups so repeated requests for an id always yield the
 * same object. Callers reach it through Instance. Clear resets every collection and flag, and
 * Filter narrows the network-topology maps to chosen clusters, channels and ECUs. The list
 * properties return fresh snapshots of a map's values. UnresolvedElements and AmbiguousElements
 * walk the maps, descending into children of unflagged parents, and label each flagged element
 * with one of the kind constants; unknown element paths live in a separate string list.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel {
    /// <summary>
    /// Sealed with a private constructor, so the static Instance is the sole object and every
    /// caller shares its dictionaries and flags. The Dictionary and List fields are not
    /// synchronized, so callers that share the instance across threads must coordinate access
    /// themselves.
    /// </summary>
    public sealed class SystemManager {
        #region Constants
        /// <summary>
        /// Kind labels attached to each element reported by UnresolvedElements and
        /// AmbiguousElements. They are stored as dictionary values, never as keys, so many elements
        /// may share one label. Changing a label's text changes what consumers of those two maps
        /// receive.
        /// </summary>
        private const string APPLICATION_ENDPOINT = "APPLICATION-ENDPOINT";
        private const string CHANNEL = "CHANNEL";
        private const string CLUSTER = "CLUSTER";
        private const string CODING = "CODING";
        private const string CONNECTOR = "CONNECTOR";
        private const string CONSUMED_EVENT_GROUP = "CONSUMED-EVENT-GROUP";
        private const string CONTROLLER = "CONTROLLER";
        private const string DATATYPE = "DATATYPE";
        /// <summary>
        /// Shares its name with the ECU type. In expression context this constant is found first,
        /// and the reporting code writes SystemManager.ECU to name it explicitly. Type positions
        /// such as Dictionary&lt;string, ECU&gt; or new ECU(...) still bind to the class.
        /// </summary>
        private const string ECU = "ECU";
        private const string EVENT = "EVENT";
        private const string EVENT_GROUP = "EVENT-GROUP";
        private const string FIELD = "FIELD";
        private const string FRAME = "FRAME";
        private const string FRAME_TRIGGERING = "FRAME-TRIGGERING";
        private const string GATEWAY = "GATEWAY";
        private const string INPUT_PORT = "INPUT-PORT";
        private const string NETWORK_ENDPOINT = "NETWORK-ENDPOINT";
        private const string OUTPUT_PORT = "OUTPUT-PORT";
        private const string PACKAGE = "PACKAGE";
        private const string PDU = "PDU";
        private const string PDU_INSTANCE = "PDU-INSTANCE";
        private const string PDU_TRIGGERING = "PDU-TRIGGERING";
        private const string PHYSICAL_DIMENSION = "PHYSICAL-DIMENSION";
        private const string PROVIDED_SERVICE_INSTANCE = "PROVIDED-SERVICE-INSTANCE";
        private const string SERVICE_INTERFACE = "SERVICE-INTERFACE";
        private const string SIGNAL = "SIGNAL";
        private const string SIGNAL_GROUP = "SIGNAL-GROUP";
        private const string SIGNAL_INSTANCE = "SIGNAL-INSTANCE";
        private const string SUB_FRAME = "SUB-FRAME";
        private const string TP_ADDRESS = "TP-ADDRESS";
        private const string TP_CHANNEL = "TP-CHANNEL";
        private const string TP_CONFIG = "TP-CONFIG";
        private const string TP_CONNECTION = "TP-CONNECTION";
        private const string TP_ECU = "TP-ECU";
        private const string TP_FC_PDU_USAGE = "TP-FC-PDU-USAGE";
        private const string TP_NODE = "TP-NODE";
        private const string TP_PDU_USAGE = "TP-PDU-USAGE";
        private const string UNIT = "UNIT";
        #endregion

        #region Singleton
        /// <summary>
        /// Created during type initialization, which the runtime performs once, so Instance never
        /// returns null and needs no lazy check.
        /// </summary>
        private static readonly SystemManager instance = new SystemManager();

        /// <summary>
        /// Private so no second registry can exist; a fresh state comes from Clear, not from a new
        /// object.
        /// </summary>
        private SystemManager() { }

        public static SystemManager Instance {
            get { return instance; }
        }
        #endregion

        #region Variables
        /// <summary>
        /// Starts empty and returns to empty in Clear; nothing in this class reads it except the
        /// Version property.
        /// </summary>
        private string version = "";
        /// <summary>
        /// This flag and the three below are plain stored switches. Each is set through its
        /// property, read back unchanged and reset to false by Clear; nothing in this class
        /// branches on them.
        /// </summary>
        private bool fibexPlus;

        private bool ixvivan;
        private bool telbevo;
        private bool vector;

        /// <summary>
        /// Each dictionary maps an id string to the single object of one element kind. Entries are
        /// added only by the matching Get method. They are removed by Clear, by ClearSignalGroups
        /// for signal groups, and by Filter for the seven topology maps below.
        /// </summary>
        private readonly Dictionary<string, Package> allPackages = new Dictionary<string,Package>();

        private readonly Dictionary<string, ServiceInterface> allServiceInterfaces = new Dictionary<string, ServiceInterface>();

        private readonly Dictionary<string, EventGroup> allEventGroups = new Dictionary<string, EventGroup>();
        private readonly Dictionary<string, ProvidedServiceInstance> allProvidedServiceInstances = new Dictionary<string, ProvidedServiceInstance>();
        private readonly Dictionary<string, ConsumedEventGroup> allConsumedEventGroups = new Dictionary<string, ConsumedEventGroup>();

        private readonly Dictionary<string, TpConfig> allTpConfigs = new Dictionary<string, TpConfig>();
        private readonly Dictionary<string, TpAddress> allTpAddresses = new Dictionary<string, TpAddress>();

        /// <summary>
        /// These seven maps are not readonly because Filter replaces each one with a newly built
        /// dictionary instead of removing entries in place.
        /// </summary>
        private Dictionary<string, Cluster> allClusters = new Dictionary<string, Cluster>();
        private Dictionary<string, Channel> allChannels = new Dictionary<string, Channel>();
        private Dictionary<string, PduTriggering> allPduTriggerings = new Dictionary<string, PduTriggering>();
        private Dictionary<string, Gateway> allGateways = new Dictionary<string, Gateway>();
        private Dictionary<string, ECU> allECUs = new Dictionary<string, ECU>();
        private Dictionary<string, Connector> allConnectors = new Dictionary<string, Connector>();
        private Dictionary<string, NetworkEndpoint> allNetworkEndpoints = new Dictionary<string, NetworkEndpoint>();
        /// <summary>
        /// From here down the maps are untouched by Filter, so frames, PDUs, signals and their
        /// descriptive types stay registered whatever clusters, channels or ECUs were selected.
        /// </summary>
        private readonly Dictionary<string, Frame> allFrames = new Dictionary<string, Frame>();
        private readonly Dictionary<string, PduInstance> allPduInstances = new Dictionary<string, PduInstance>();
        private readonly Dictionary<string, Pdu> allPdus = new Dictionary<string, Pdu>();
        private readonly Dictionary<string, SignalInstance> allSignalInstances = new Dictionary<string, SignalInstance>();
        private readonly Dictionary<string, SubFrame> allSubFrames = new Dictionary<string, SubFrame>();
        private readonly Dictionary<string, Signal> allSignals = new Dictionary<string, Signal>();
        private readonly Dictionary<string, SignalGroup> allSignalGroups = new Dictionary<string, SignalGroup>();
        private readonly Dictionary<string, Datatype> allDatatypes = new Dictionary<string, Datatype>();
        private readonly Dictionary<string, Coding> allCodings = new Dictionary<string, Coding>();
        private readonly Dictionary<string, Unit> allUnits = new Dictionary<string, Unit>();
        private readonly Dictionary<string, PhysicalDimension> allPhysicalDimensions = new Dictionary<string, PhysicalDimension>();

        /// <summary>
        /// A list, not a set: AddUnknownElement keeps duplicates and ContainsUnknownElement scans
        /// it linearly.
        /// </summary>
        private readonly List<string> allUnkownElements = new List<string>();
        #endregion

        #region Methods
        /// <summary>
        /// Resets every map, the unknown-path list, the version and all four flags to their state
        /// right after construction. Objects handed out earlier stay usable by callers who hold
        /// them. Later Get calls for the same ids build new objects, so the old and new objects no
        /// longer match.
        /// </summary>
        public void Clear() {
            this.version = "";
            this.fibexPlus = false;
            this.ixvivan = false;
            this.telbevo = false;
            this.vector = false;
            this.allPackages.Clear();
            this.allServiceInterfaces.Clear();
            this.allEventGroups.Clear();
            this.allProvidedServiceInstances.Clear();
            this.allConsumedEventGroups.Clear();
            this.allTpConfigs.Clear();
            this.allTpAddresses.Clear();
            this.allClusters.Clear();
            this.allChannels.Clear();
            this.allPduTriggerings.Clear();
            this.allGateways.Clear();
            this.allECUs.Clear();
            this.allConnectors.Clear();
            this.allNetworkEndpoints.Clear();
            this.allFrames.Clear();
            this.allPduInstances.Clear();
            this.allPdus.Clear();
            this.allSignalInstances.Clear();
            this.allSubFrames.Clear();
            this.allSignals.Clear();
            this.allSignalGroups.Clear();
            this.allDatatypes.Clear();
            this.allCodings.Clear();
            this.allUnits.Clear();
            this.allPhysicalDimensions.Clear();
            this.allUnkownElements.Clear();
        }

        /// <summary>
        /// Empties only the signal-group map and leaves signals and every other kind in place. The
        /// next GetSignalGroup call for an old id builds a new object, so groups handed out earlier
        /// no longer match what the map holds.
        /// </summary>
        public void ClearSignalGroups() {
            this.allSignalGroups.Clear();
        }

        /// <summary>
        /// Narrows the topology maps to a selection. Clusters, channels and ECUs are kept when they
        /// appear in their own list. PDU triggerings, connectors and network endpoints are kept by
        /// the channel they belong to, and gateways by their ECU. Kept clusters and ECUs, and every
        /// TP config, are asked to filter their contents by channel. Example: with channels = [A],
        /// a triggering whose Parent is A survives and one whose Parent is B is dropped. All three
        /// lists must be non-null, and each membership test is a linear List.Contains scan.
        /// </summary>
        public void Filter(List<ICluster> clusters, List<IChannel> channels, List<IECU> ecus) {
            Dictionary<string, Cluster> newClusters = new Dictionary<string, Cluster>();
            Dictionary<string, Channel> newChannels = new Dictionary<string, Channel>();
            Dictionary<string, PduTriggering> newPduTriggerings = new Dictionary<string, PduTriggering>();
            Dictionary<string, Gateway> newGateways = new Dictionary<string, Gateway>();
            Dictionary<string, ECU> newECUs = new Dictionary<string, ECU>();
            Dictionary<string, Connector> newConnectors = new Dictionary<string, Connector>();
            Dictionary<string, NetworkEndpoint> newNetworkEndpoints = new Dictionary<string, NetworkEndpoint>();

            // A cluster that is kept also gets Filter(channels) called on it; a dropped cluster is
            // left as it was.
            foreach(KeyValuePair<string, Cluster> pair in this.allClusters) {
                if(clusters.Contains(pair.Value)) {
                    newClusters.Add(pair.Key, pair.Value);
                    pair.Value.Filter(channels);
                }
            }

            foreach(KeyValuePair<string, Channel> pair in this.allChannels) {
                if(channels.Contains(pair.Value)) {
                    newChannels.Add(pair.Key, pair.Value);
                }
            }

            foreach(KeyValuePair<string, PduTriggering> pair in this.allPduTriggerings) {
                // Kept only when its Parent channel is in the selected list; a triggering with no
                // Parent assigned matches nothing and is dropped.
                if(channels.Contains(pair.Value.Parent)) {
                    newPduTriggerings.Add(pair.Key, pair.Value);
                }
            }

            foreach(KeyValuePair<string, Gateway> pair in this.allGateways) {
                // Gateways are selected by their ECU alone; no channel test applies to them.
                if(ecus.Contains(pair.Value.ECU)) {
                    newGateways.Add(pair.Key, pair.Value);
                }
            }

            foreach(KeyValuePair<string, ECU> pair in this.allECUs) {
                if(ecus.Contains(pair.Value)) {
                    newECUs.Add(pair.Key, pair.Value);
                    // Kept ECUs filter their own contents by channel, as kept clusters do above.
                    pair.Value.Filter(channels);
                }
            }

            foreach(KeyValuePair<string, Connector> pair in this.allConnectors) {
                if(channels.Contains(pair.Value.Channel)) {
                    newConnectors.Add(pair.Key, pair.Value);
                }
            }

            foreach(KeyValuePair<string, NetworkEndpoint> pair in this.allNetworkEndpoints) {
                // Reaches through Parent to its Channel, so every network endpoint must have a
                // non-null Parent when Filter runs, or this loop throws NullReferenceException.
                if(channels.Contains(pair.Value.Parent.Channel)) {
                    newNetworkEndpoints.Add(pair.Key, pair.Value);
                }
            }

            // TP configs are never removed. Each one filters its own contents against the selected
            // channels and stays in the map.
            foreach(KeyValuePair<string, TpConfig> pair in this.allTpConfigs) {
                pair.Value.Filter(channels);
            }

            // Empties the old maps before the new ones take their place. The element objects are
            // unaffected, because the new maps or callers still reference those that were kept.
            this.allClusters.Clear();
            this.allChannels.Clear();
            this.allPduTriggerings.Clear();
            this.allGateways.Clear();
            this.allECUs.Clear();
            this.allConnectors.Clear();
            this.allNetworkEndpoints.Clear();

            this.allClusters = newClusters;
            this.allChannels = newChannels;
            this.allPduTriggerings = newPduTriggerings;
            this.allGateways = newGateways;
            this.allECUs = newECUs;
            this.allConnectors = newConnectors;
            this.allNetworkEndpoints = newNetworkEndpoints;
        }

        /// <summary>
        /// A plain stored string, emptied by Clear; the setter accepts any value, including null.
        /// </summary>
        public string Version {
            get { return this.version; }
            set { this.version = value; }
        }

        public bool FibexPlus {
            get { return this.fibexPlus; }
            set { this.fibexPlus = value; }
        }

        public bool IXVIVAN {
            get { return this.ixvivan; }
            set { this.ixvivan = value; }
        }

        public bool TELBEVO {
            get { return this.telbevo; }
            set { this.telbevo = value; }
        }

        public bool Vector {
            get { return this.vector; }
            set { this.vector = value; }
        }

        /// <summary>
        /// Get-or-create: a known id returns the stored object, and an unknown id creates,
        /// registers and returns a new one. So this never returns null, and two calls with the same
        /// id return the same instance. A null id makes TryGetValue throw ArgumentNullException.
        /// Every Get method below follows this pattern.
        /// </summary>
        public IPackage GetPackage(string id) {
            Package package;
            if(this.allPackages.TryGetValue(id, out package))
                return package;

            package = new Package(id);
            this.allPackages.Add(id, package);
            return package;
        }

        /// <summary>
        /// Copies the values into a new list on each read, so callers may add or remove entries
        /// without touching the registry. The elements inside are the shared objects themselves.
        /// Every list property below works the same way.
        /// </summary>
        public List<IPackage> Packages {
            get {
                List<IPackage> returnList = new List<IPackage>();

                foreach(var package in this.allPackages)
                    returnList.Add(package.Value);

                return returnList;
            }
        }

        /// <summary>
        /// Unlike a package, a service interface is constructed with the manager itself. The same
        /// holds for TP configs, channels, ECUs, connectors, network endpoints, frames and PDUs
        /// below.
        /// </summary>
        public IServiceInterface GetServiceInterface(string id) {
            ServiceInterface serviceInterface;
            if(this.allServiceInterfaces.TryGetValue(id, out serviceInterface))
                return serviceInterface;

            serviceInterface = new ServiceInterface(this, id);
            this.allServiceInterfaces.Add(id, serviceInterface);
            return serviceInterface;
        }

        public List<IServiceInterface> ServiceInterfaces {
            get {
                List<IServiceInterface> returnList = new List<IServiceInterface>();

                foreach(var serviceInterface in this.allServiceInterfaces)
                    returnList.Add(serviceInterface.Value);

                return returnList;
            }
        }

        /// <summary>
        /// Event groups, provided service instances and consumed event groups have no list property
        /// here. Outside code reaches them through these Get methods or through the two report
        /// maps.
        /// </summary>
        public IEventGroup GetEventGroup(string id) {
            EventGroup eventGroup;
            if(this.allEventGroups.TryGetValue(id, out eventGroup))
                return eventGroup;

            eventGroup = new EventGroup(id);
            this.allEventGroups.Add(id, eventGroup);
            return eventGroup;
        }

        public IProvidedServiceInstance GetProvidedServiceInstance(string id) {
            ProvidedServiceInstance providedServiceInstance;
            if(this.allProvidedServiceInstances.TryGetValue(id, out providedServiceInstance))
                return providedServiceInstance;

            providedServiceInstance = new ProvidedServiceInstance(id);
            this.allProvidedServiceInstances.Add(id, providedServiceInstance);
            return providedServiceInstance;
        }

        public IConsumedEventGroup GetConsumedEventGroup(string id) {
            ConsumedEventGroup consumedEventGroup;
            if(this.allConsumedEventGroups.TryGetValue(id, out consumedEventGroup))
                return consumedEventGroup;

            consumedEventGroup = new ConsumedEventGroup(id);
            this.allConsumedEventGroups.Add(id, consumedEventGroup);
            return consumedEventGroup;
        }

        /// <summary>
        /// The reports inspect a TP config's channels, nodes and ECUs only while the config itself
        /// is not flagged; see the nested walk in UnresolvedElements.
        /// </summary>
        public ITpConfig GetTpConfig(string id) {
            TpConfig tpConfig;
            if(this.allTpConfigs.TryGetValue(id, out tpConfig))
                return tpConfig;

            tpConfig = new TpConfig(this, id);
            this.allTpConfigs.Add(id, tpConfig);
            return tpConfig;
        }

        public List<ITpConfig> TpConfigs {
            get {
                List<ITpConfig> returnList = new List<ITpConfig>();

                foreach(var tpConfig in this.allTpConfigs)
                    returnList.Add(tpConfig.Value);

                return returnList;
            }
        }

        /// <summary>
        /// TP addresses are looked up by id independently of any TP config, and Filter never
        /// removes them.
        /// </summary>
        public ITpAddress GetTpAddress(string id) {
            TpAddress tpAddress;
            if(this.allTpAddresses.TryGetValue(id, out tpAddress))
                return tpAddress;

            tpAddress = new TpAddress(id);
            this.allTpAddresses.Add(id, tpAddress);
            return tpAddress;
        }

        /// <summary>
        /// A cluster created here after Filter has run is not checked against the earlier
        /// selection; Filter is a single pass over the maps as they stood, not a standing rule.
        /// </summary>
        public ICluster GetCluster(string id) {
            Cluster cluster;
            if(this.allClusters.TryGetValue(id, out cluster))
                return cluster;

            cluster = new Cluster(id);
            this.allClusters.Add(id, cluster);
            return cluster;
        }

        public List<ICluster> Clusters {
            get {
                List<ICluster> returnList = new List<ICluster>();

                foreach(var cluster in this.allClusters)
                    returnList.Add(cluster.Value);

                return returnList;
            }
        }

        /// <summary>
        /// Scans every cluster and collects those whose Channels list contains the given channel. A
        /// channel listed in two clusters yields both, and a channel in none yields an empty list.
        /// The cost grows with the number of clusters times their channel counts.
        /// </summary>
        public List<ICluster> GetClusters(IChannel channel) {
            List<ICluster> returnList = new List<ICluster>();

            foreach(var cluster in this.allClusters) {
                if(cluster.Value.Channels.Contains(channel)) {
                    returnList.Add(cluster.Value);
                }
            }

            return returnList;
        }

        /// <summary>
        /// For example, GetChannel("A") called twice returns one object, and Filter, GetClusters
        /// and the connector tests compare against that same object.
        /// </summary>
        public IChannel GetChannel(string id) {
            Channel channel;
            if(this.allChannels.TryGetValue(id, out channel))
                return channel;

            channel = new Channel(this, id);
            this.allChannels.Add(id, channel);
            return channel;
        }

        public List<IChannel> Channels {
            get {
                List<IChannel> returnList = new List<IChannel>();

                foreach(var channel in this.allChannels)
                    returnList.Add(channel.Value);

                return returnList;
            }
        }

        /// <summary>
        /// PDU triggerings have no list property. After Filter, only those whose Parent channel was
        /// kept remain here.
        /// </summary>
        public IPduTriggering GetPduTriggering(string id) {
            PduTriggering pduTriggering;
            if(this.allPduTriggerings.TryGetValue(id, out pduTriggering))
                return pduTriggering;

            pduTriggering = new PduTriggering(id);
            this.allPduTriggerings.Add(id, pduTriggering);
            return pduTriggering;
        }

        /// <summary>
        /// Filter keeps a gateway only if its ECU property holds one of the selected ECUs, so a
        /// gateway with no ECU assigned is dropped.
        /// </summary>
        public IGateway GetGateway(string id) {
            Gateway gateway;
            if(this.allGateways.TryGetValue(id, out gateway))
                return gateway;

            gateway = new Gateway(id);
            this.allGateways.Add(id, gateway);
            return gateway;
        }

        public List<IGateway> Gateways {
            get {
                List<IGateway> returnList = new List<IGateway>();

                foreach(var gateway in this.allGateways)
                    returnList.Add(gateway.Value);

                return returnList;
            }
        }

        /// <summary>
        /// After Filter, a lookup returns a stored ECU only if that ECU was in the chosen list. An
        /// id that was dropped is recreated here as a new object.
        /// </summary>
        public IECU GetECU(string id) {
            ECU ecu;
            if(this.allECUs.TryGetValue(id, out ecu))
                return ecu;

            ecu = new ECU(this, id);
            this.allECUs.Add(id, ecu);
            return ecu;
        }

        public List<IECU> ECUs {
            get {
                List<IECU> returnList = new List<IECU>();

                foreach(var ecu in this.allECUs)
                    returnList.Add(ecu.Value);

                return returnList;
            }
        }

        /// <summary>
        /// Filter keeps connectors by their Channel property. The reports inspect a connector's
        /// ports and application endpoints only while the connector itself is not flagged.
        /// </summary>
        public IConnector GetConnector(string id) {
            Connector connector;
            if(this.allConnectors.TryGetValue(id, out connector))
                return connector;

            connector = new Connector(this, id);
            this.allConnectors.Add(id, connector);
            return connector;
        }

        /// <summary>
        /// Network endpoints survive Filter through Parent.Channel, so each one needs a parent
        /// assigned before filtering.
        /// </summary>
        public INetworkEndpoint GetNetworkEndpoint(string id) {
            NetworkEndpoint networkEndpoint;
            if(this.allNetworkEndpoints.TryGetValue(id, out networkEndpoint))
                return networkEndpoint;

            networkEndpoint = new NetworkEndpoint(this, id);
            this.allNetworkEndpoints.Add(id, networkEndpoint);
            return networkEndpoint;
        }

        /// <summary>
        /// Frames are outside Filter's reach; a frame stays in this map and in Frames whatever
        /// channels were selected.
        /// </summary>
        public IFrame GetFrame(string id) {
            Frame frame;
            if(this.allFrames.TryGetValue(id, out frame))
                return frame;

            frame = new Frame(this, id);
            this.allFrames.Add(id, frame);
            return frame;
        }

        public List<IFrame> Frames {
            get {
                List<IFrame> returnList = new List<IFrame>();

                foreach(var frame in this.allFrames)
                    returnList.Add(frame.Value);

                return returnList;
            }
        }

        /// <summary>
        /// PDU instances, signal instances and sub-frames have no list property; outside code sees
        /// them through these getters and the two report maps.
        /// </summary>
        public IPduInstance GetPduInstance(string id) {
            PduInstance pduInstance;
            if(this.allPduInstances.TryGetValue(id, out pduInstance))
                return pduInstance;

            pduInstance = new PduInstance(id);
            this.allPduInstances.Add(id, pduInstance);
            return pduInstance;
        }

        /// <summary>
        /// Built with the manager itself, unlike the PDU instance above.
        /// </summary>
        public IPdu GetPdu(string id) {
            Pdu pdu;
            if(this.allPdus.TryGetValue(id, out pdu))
                return pdu;

            pdu = new Pdu(this, id);
            this.allPdus.Add(id, pdu);
            return pdu;
        }

        public List<IPdu> Pdus {
            get {
                List<IPdu> returnList = new List<IPdu>();

                foreach(var pdu in this.allPdus)
                    returnList.Add(pdu.Value);

                return returnList;
            }
        }

        public ISignalInstance GetSignalInstance(string id) {
            SignalInstance signalInstance;
            if(this.allSignalInstances.TryGetValue(id, out signalInstance))
                return signalInstance;

            signalInstance = new SignalInstance(id);
            this.allSignalInstances.Add(id, signalInstance);
            return signalInstance;
        }

        public ISubFrame GetSubFrame(string id) {
            SubFrame subFrame;
            if(this.allSubFrames.TryGetValue(id, out subFrame))
                return subFrame;

            subFrame = new SubFrame(id);
            this.allSubFrames.Add(id, subFrame);
            return subFrame;
        }

        /// <summary>
        /// Signals and signal groups live in separate maps, so ClearSignalGroups can drop the
        /// groups while every Signal here stays registered.
        /// </summary>
        public ISignal GetSignal(string id) {
            Signal signal;
            if(this.allSignals.TryGetValue(id, out signal))
                return signal;

            signal = new Signal(id);
            this.allSignals.Add(id, signal);
            return signal;
        }

        public List<ISignal> Signals {
            get {
                List<ISignal> returnList = new List<ISignal>();

                foreach(var signal in this.allSignals)
                    returnList.Add(signal.Value);

                return returnList;
            }
        }

        /// <summary>
        /// After ClearSignalGroups, the first call for any id builds a new group, even if a caller
        /// still holds the old group with that id.
        /// </summary>
        public ISignalGroup GetSignalGroup(string id) {
            SignalGroup signalGroup;
            if(this.allSignalGroups.TryGetValue(id, out signalGroup))
                return signalGroup;

            signalGroup = new SignalGroup(id);
            this.allSignalGroups.Add(id, signalGroup);
            return signalGroup;
        }

        public List<ISignalGroup> SignalGroups {
            get {
                List<ISignalGroup> returnList = new List<ISignalGroup>();

                foreach(var signalGroup in this.allSignalGroups)
                    returnList.Add(signalGroup.Value);

                return returnList;
            }
        }

        /// <summary>
        /// Datatypes, codings, units and physical dimensions are never touched by Filter; only
        /// Clear empties them.
        /// </summary>
        public IDatatype GetDatatype(string id) {
            Datatype datatype;
            if(this.allDatatypes.TryGetValue(id, out datatype))
                return datatype;

            datatype = new Datatype(id);
            this.allDatatypes.Add(id, datatype);
            return datatype;
        }

        public List<IDatatype> Datatypes {
            get {
                List<IDatatype> returnList = new List<IDatatype>();

                foreach(var datatype in this.allDatatypes)
                    returnList.Add(datatype.Value);

                return returnList;
            }
        }

        public ICoding GetCoding(string id) {
            Coding coding;
            if(this.allCodings.TryGetValue(id, out coding))
                return coding;

            coding = new Coding(id);
            this.allCodings.Add(id, coding);
            return coding;
        }

        public List<ICoding> Codings {
            get {
                List<ICoding> returnList = new List<ICoding>();

                foreach(var coding in this.allCodings)
                    returnList.Add(coding.Value);

                return returnList;
            }
        }

        public IUnit GetUnit(string id) {
            Unit unit;
            if(this.allUnits.TryGetValue(id, out unit))
                return unit;

            unit = new Unit(id);
            this.allUnits.Add(id, unit);
            return unit;
        }

        public List<IUnit> Units {
            get {
                List<IUnit> returnList = new List<IUnit>();

                foreach(var unit in this.allUnits)
                    returnList.Add(unit.Value);

                return returnList;
            }
        }

        public IPhysicalDimension GetPhysicalDimension(string id) {
            PhysicalDimension physicalDimension;
            if(this.allPhysicalDimensions.TryGetValue(id, out physicalDimension))
                return physicalDimension;

            physicalDimension = new PhysicalDimension(id);
            this.allPhysicalDimensions.Add(id, physicalDimension);
            return physicalDimension;
        }

        public List<IPhysicalDimension> PhysicalDimensions {
            get {
                List<IPhysicalDimension> returnList = new List<IPhysicalDimension>();

                foreach(var physicalDimension in this.allPhysicalDimensions)
                    returnList.Add(physicalDimension.Value);

                return returnList;
            }
        }

        /// <summary>
        /// Appends without a duplicate check, so the same path may be stored several times.
        /// </summary>
        public void AddUnknownElement(string path) {
            this.allUnkownElements.Add(path);
        }

        /// <summary>
        /// A linear scan with ordinary ordinal string equality, so the match is case-sensitive and
        /// the cost grows with the number of recorded paths.
        /// </summary>
        public bool ContainsUnknownElement(string path) {
            return this.allUnkownElements.Contains(path);
        }

        /// <summary>
        /// Returns the stored list itself rather than a copy, unlike the other list properties. A
        /// caller that changes it changes the registry's record, and Clear also empties any
        /// reference a caller has kept.
        /// </summary>
        public List<string> UnknownElements {
            get { return this.allUnkownElements; }
        }

        /// <summary>
        /// Builds a fresh map from each unresolved element to its kind label by walking the maps in
        /// a fixed order. For container kinds, the walk descends into children only when the parent
        /// is resolved, so an unresolved parent is reported alone. Example: a resolved service
        /// interface with one unresolved event yields {event: EVENT}. If the interface itself is
        /// unresolved, only {interface: SERVICE-INTERFACE} appears. Entries go in with
        /// Dictionary.Add, so an element reached twice in the walk throws ArgumentException.
        /// </summary>
        public Dictionary<IElement, string> UnresolvedElements {
            get {
                Dictionary<IElement, string> elements = new Dictionary<IElement, string>();

                foreach(KeyValuePair<string, Package> pair in this.allPackages) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, PACKAGE);
                    }
                }

                foreach(KeyValuePair<string, ServiceInterface> pair in this.allServiceInterfaces) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, SERVICE_INTERFACE);
                    } else {
                        foreach(IEvent e in pair.Value.Events) {
                            if(!e.Resolved) {
                                elements.Add(e, EVENT);
                            }
                        }

                        foreach(IField f in pair.Value.Fields) {
                            if(!f.Resolved) {
                                elements.Add(f, FIELD);
                            }
                        }
                    }
                }

                foreach(KeyValuePair<string, EventGroup> pair in this.allEventGroups) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, EVENT_GROUP);
                    }
                }

                foreach(KeyValuePair<string, ProvidedServiceInstance> pair in this.allProvidedServiceInstances) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, PROVIDED_SERVICE_INSTANCE);
                    }
                }

                foreach(KeyValuePair<string, ConsumedEventGroup> pair in this.allConsumedEventGroups) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, CONSUMED_EVENT_GROUP);
                    }
                }

                // The TP walk goes three levels deep. A resolved config opens its TP channels, and
                // only a resolved TP channel opens its connections, PDU usages and flow-control
                // PDU usages. TP nodes and TP ECUs hang directly off the config.
                foreach(KeyValuePair<string, TpConfig> pair in this.allTpConfigs) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, TP_CONFIG);
                    } else {
                        foreach(ITpChannel tpChannel in pair.Value.TpChannels) {
                            if(!tpChannel.Resolved) {
                                elements.Add(tpChannel, TP_CHANNEL);
                            } else {
                                foreach(ITpConnection tpConnection in tpChannel.TpConnections) {
                                    if(!tpConnection.Resolved) {
                                        elements.Add(tpConnection, TP_CONNECTION);
                                    }
                                }

                                foreach(ITpPduUsage usage in tpChannel.TpPduUsages) {
                                    if(!usage.Resolved) {
                                        elements.Add(usage, TP_PDU_USAGE);
                                    }
                                }

                                foreach(ITpFcPduUsage usage in tpChannel.TpFcPduUsages) {
                                    if(!usage.Resolved) {
                                        elements.Add(usage, TP_FC_PDU_USAGE);
                                    }
                                }
                            }
                        }

                        foreach(ITpNode tpNode in pair.Value.TpNodes) {
                            if(!tpNode.Resolved) {
                                elements.Add(tpNode, TP_NODE);
                            }
                        }

                        foreach(ITpEcu tpEcu in pair.Value.TpEcus) {
                            if(!tpEcu.Resolved) {
                                elements.Add(tpEcu, TP_ECU);
                            }
                        }
                    }
                }

                foreach(KeyValuePair<string, TpAddress> pair in this.allTpAddresses) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, TP_ADDRESS);
                    }
                }

                foreach(KeyValuePair<string, Cluster> pair in this.allClusters) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, CLUSTER);
                    }
                }

                // A resolved channel opens its frame triggerings. PDU triggerings are not nested
                // here; they come from their own map below.
                foreach(KeyValuePair<string, Channel> pair in this.allChannels) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, CHANNEL);
                    } else {
                        foreach(IFrameTriggering frameTriggering in pair.Value.FrameTriggerings) {
                            if(!frameTriggering.Resolved) {
                                elements.Add(frameTriggering, FRAME_TRIGGERING);
                            }
                        }
                    }
                }

                foreach(KeyValuePair<string, PduTriggering> pair in this.allPduTriggerings) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, PDU_TRIGGERING);
                    }
                }

                foreach(KeyValuePair<string, Gateway> pair in this.allGateways) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, GATEWAY);
                    }
                }

                // A resolved ECU opens its controllers, while gateways and network endpoints
                // around it are reported flat, with no child walk.
                foreach(KeyValuePair<string, ECU> pair in this.allECUs) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, SystemManager.ECU);
                    } else {
                        foreach(IController controller in pair.Value.Controllers) {
                            if(!controller.Resolved) {
                                elements.Add(controller, CONTROLLER);
                            }
                        }
                    }
                }

                // A resolved connector opens three child lists. Input and output ports share the
                // IECUPort type but get separate labels, INPUT-PORT and OUTPUT-PORT; application
                // endpoints are checked as well.
                foreach(KeyValuePair<string, Connector> pair in this.allConnectors) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, CONNECTOR);
                    } else {
                        foreach(IECUPort inputPort in pair.Value.InputPorts) {
                            if(!inputPort.Resolved) {
                                elements.Add(inputPort, INPUT_PORT);
                            }
                        }
                        foreach(IECUPort outputPort in pair.Value.OutputPorts) {
                            if(!outputPort.Resolved) {
                                elements.Add(outputPort, OUTPUT_PORT);
                            }
                        }
                        foreach(IApplicationEndpoint appEndpoint in pair.Value.ApplicationEndpoints) {
                            if(!appEndpoint.Resolved) {
                                elements.Add(appEndpoint, APPLICATION_ENDPOINT);
                            }
                        }
                    }
                }

                foreach(KeyValuePair<string, NetworkEndpoint> pair in this.allNetworkEndpoints) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, NETWORK_ENDPOINT);
                    }
                }

                // From here on, no kind has a child walk; each element is reported by its own flag
                // alone.
                foreach(KeyValuePair<string, Frame> pair in this.allFrames) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, FRAME);
                    }
                }

                foreach(KeyValuePair<string, PduInstance> pair in this.allPduInstances) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, PDU_INSTANCE);
                    }
                }

                foreach(KeyValuePair<string, Pdu> pair in this.allPdus) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, PDU);
                    }
                }

                foreach(KeyValuePair<string, SignalInstance> pair in this.allSignalInstances) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, SIGNAL_INSTANCE);
                    }
                }

                foreach(KeyValuePair<string, SubFrame> pair in this.allSubFrames) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, SUB_FRAME);
                    }
                }

                foreach(KeyValuePair<string, Signal> pair in this.allSignals) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, SIGNAL);
                    }
                }

                foreach(KeyValuePair<string, SignalGroup> pair in this.allSignalGroups) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, SIGNAL_GROUP);
                    }
                }

                foreach(KeyValuePair<string, Datatype> pair in this.allDatatypes) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, DATATYPE);
                    }
                }

                foreach(KeyValuePair<string, Coding> pair in this.allCodings) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, CODING);
                    }
                }

                foreach(KeyValuePair<string, Unit> pair in this.allUnits) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, UNIT);
                    }
                }

                foreach(KeyValuePair<string, PhysicalDimension> pair in this.allPhysicalDimensions) {
                    if(!pair.Value.Resolved) {
                        elements.Add(pair.Value, PHYSICAL_DIMENSION);
                    }
                }

                // Empty when everything is resolved. Every read rebuilds the map, so its cost
                // grows with the size of the whole model.
                return elements;
            }
        }

        /// <summary>
        /// Same walk as UnresolvedElements, but it tests the Ambiguous flag. An ambiguous parent is
        /// reported alone, and its children are checked only when it is not ambiguous. The two
        /// flags are read independently, so an element can appear in both maps. For example, an ECU
        /// that is unresolved but not ambiguous appears alone in UnresolvedElements, while here its
        /// controllers are still examined.
        /// </summary>
        public Dictionary<IElement, string> AmbiguousElements {
            get {
                Dictionary<IElement, string> elements = new Dictionary<IElement, string>();

                foreach(KeyValuePair<string, Package> pair in this.allPackages) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, PACKAGE);
                    }
                }

                foreach(KeyValuePair<string, ServiceInterface> pair in this.allServiceInterfaces) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, SERVICE_INTERFACE);
                    } else {
                        foreach(IEvent e in pair.Value.Events) {
                            if(e.Ambiguous) {
                                elements.Add(e, EVENT);
                            }
                        }

                        foreach(IField f in pair.Value.Fields) {
                            if(f.Ambiguous) {
                                elements.Add(f, FIELD);
                            }
                        }
                    }
                }

                foreach(KeyValuePair<string, EventGroup> pair in this.allEventGroups) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, EVENT_GROUP);
                    }
                }

                foreach(KeyValuePair<string, ProvidedServiceInstance> pair in this.allProvidedServiceInstances) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, PROVIDED_SERVICE_INSTANCE);
                    }
                }

                foreach(KeyValuePair<string, ConsumedEventGroup> pair in this.allConsumedEventGroups) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, CONSUMED_EVENT_GROUP);
                    }
                }

                // Descends through configs and TP channels exactly as the unresolved walk does,
                // stopping at any ambiguous level.
                foreach(KeyValuePair<string, TpConfig> pair in this.allTpConfigs) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, TP_CONFIG);
                    } else {
                        foreach(ITpChannel tpChannel in pair.Value.TpChannels) {
                            if(tpChannel.Ambiguous) {
                                elements.Add(tpChannel, TP_CHANNEL);
                            } else {
                                foreach(ITpConnection tpConnection in tpChannel.TpConnections) {
                                    if(tpConnection.Ambiguous) {
                                        elements.Add(tpConnection, TP_CONNECTION);
                                    }
                                }

                                foreach(ITpPduUsage usage in tpChannel.TpPduUsages) {
                                    if(usage.Ambiguous) {
                                        elements.Add(usage, TP_PDU_USAGE);
                                    }
                                }

                                foreach(ITpFcPduUsage usage in tpChannel.TpFcPduUsages) {
                                    if(usage.Ambiguous) {
                                        elements.Add(usage, TP_FC_PDU_USAGE);
                                    }
                                }
                            }
                        }

                        foreach(ITpNode tpNode in pair.Value.TpNodes) {
                            if(tpNode.Ambiguous) {
                                elements.Add(tpNode, TP_NODE);
                            }
                        }

                        foreach(ITpEcu tpEcu in pair.Value.TpEcus) {
                            if(tpEcu.Ambiguous) {
                                elements.Add(tpEcu, TP_ECU);
                            }
                        }
                    }
                }

                foreach(KeyValuePair<string, TpAddress> pair in this.allTpAddresses) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, TP_ADDRESS);
                    }
                }

                foreach(KeyValuePair<string, Cluster> pair in this.allClusters) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, CLUSTER);
                    }
                }

                foreach(KeyValuePair<string, Channel> pair in this.allChannels) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, CHANNEL);
                    } else {
                        foreach(IFrameTriggering frameTriggering in pair.Value.FrameTriggerings) {
                            if(frameTriggering.Ambiguous) {
                                elements.Add(frameTriggering, FRAME_TRIGGERING);
                            }
                        }
                    }
                }

                foreach(KeyValuePair<string, PduTriggering> pair in this.allPduTriggerings) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, PDU_TRIGGERING);
                    }
                }

                foreach(KeyValuePair<string, Gateway> pair in this.allGateways) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, GATEWAY);
                    }
                }

                foreach(KeyValuePair<string, ECU> pair in this.allECUs) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, SystemManager.ECU);
                    } else {
                        foreach(IController controller in pair.Value.Controllers) {
                            if(controller.Ambiguous) {
                                elements.Add(controller, CONTROLLER);
                            }
                        }
                    }
                }

                // An ambiguous connector hides its ports and endpoints from this report, just as
                // an unresolved one does in the other.
                foreach(KeyValuePair<string, Connector> pair in this.allConnectors) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, CONNECTOR);
                    } else {
                        foreach(IECUPort inputPort in pair.Value.InputPorts) {
                            if(inputPort.Ambiguous) {
                                elements.Add(inputPort, INPUT_PORT);
                            }
                        }
                        foreach(IECUPort outputPort in pair.Value.OutputPorts) {
                            if(outputPort.Ambiguous) {
                                elements.Add(outputPort, OUTPUT_PORT);
                            }
                        }
                        foreach(IApplicationEndpoint appEndpoint in pair.Value.ApplicationEndpoints) {
                            if(appEndpoint.Ambiguous) {
                                elements.Add(appEndpoint, APPLICATION_ENDPOINT);
                            }
                        }
                    }
                }

                foreach(KeyValuePair<string, NetworkEndpoint> pair in this.allNetworkEndpoints) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, NETWORK_ENDPOINT);
                    }
                }

                foreach(KeyValuePair<string, Frame> pair in this.allFrames) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, FRAME);
                    }
                }

                foreach(KeyValuePair<string, PduInstance> pair in this.allPduInstances) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, PDU_INSTANCE);
                    }
                }

                foreach(KeyValuePair<string, Pdu> pair in this.allPdus) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, PDU);
                    }
                }

                foreach(KeyValuePair<string, SignalInstance> pair in this.allSignalInstances) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, SIGNAL_INSTANCE);
                    }
                }

                foreach(KeyValuePair<string, SubFrame> pair in this.allSubFrames) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, SUB_FRAME);
                    }
                }

                foreach(KeyValuePair<string, Signal> pair in this.allSignals) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, SIGNAL);
                    }
                }

                foreach(KeyValuePair<string, SignalGroup> pair in this.allSignalGroups) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, SIGNAL_GROUP);
                    }
                }

                foreach(KeyValuePair<string, Datatype> pair in this.allDatatypes) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, DATATYPE);
                    }
                }

                foreach(KeyValuePair<string, Coding> pair in this.allCodings) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, CODING);
                    }
                }

                foreach(KeyValuePair<string, Unit> pair in this.allUnits) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, UNIT);
                    }
                }

                foreach(KeyValuePair<string, PhysicalDimension> pair in this.allPhysicalDimensions) {
                    if(pair.Value.Ambiguous) {
                        elements.Add(pair.Value, PHYSICAL_DIMENSION);
                    }
                }

                // A fresh map on each read; an element reached twice makes Add throw
                // ArgumentException, as in UnresolvedElements.
                return elements;
            }
        }
        #endregion
    }
}
