using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// A factory class to crate ISystem and other ARXML elements. The created elements are kept in dictionaries.
    /// Only element types are supported, which are used in ARXML files, which are part of ISystem.
    /// </summary>
    public sealed class SystemManager : ISystem
    {
        #region variables

        /// <summary>
        /// The wrapped ISystem element
        /// </summary>
        private readonly System system;

        /// <summary>
        /// A static instance to restrict creation of more than one ISystem instance to each runtime.
        /// </summary>
        private static SystemManager instance;

        #endregion

        #region elements

        /// <summary>
        /// Every string-keyed registry uses SortedDictionary's default comparer. Keys are compared
        /// case-sensitively under the current culture, list properties return elements in key
        /// order, and a null key makes TryGetValue and Add throw ArgumentNullException. The class
        /// is sealed and not partial, and no code here removes an entry, so a created element stays
        /// registered for the run.
        /// </summary>
        private readonly SortedDictionary<string, DiagnosticContributionSet> allDiagnosticContributionSets = new SortedDictionary<string, DiagnosticContributionSet>();
        private readonly SortedDictionary<string, DiagnosticServiceTable> allDiagnosticServiceTables = new SortedDictionary<string, DiagnosticServiceTable>();
        private readonly SortedDictionary<string, DiagnosticConnection> allDiagnosticConnections = new SortedDictionary<string, DiagnosticConnection>();

        /// <summary>
        /// Each registry here is keyed by plain shortName. A name may be used once per element type
        /// but not twice within one type.
        /// </summary>
        private readonly SortedDictionary<string, ServiceInterface> allServiceInterfaces = new SortedDictionary<string, ServiceInterface>();
        private readonly SortedDictionary<string, SomeipServiceInterface> allSomeipServiceInterfaces = new SortedDictionary<string, SomeipServiceInterface>();
        private readonly SortedDictionary<string, ProvidedSomeipServiceInstance> allProvidedSomeipServiceInstances = new SortedDictionary<string, ProvidedSomeipServiceInstance>();
        private readonly SortedDictionary<string, RequiredSomeipServiceInstance> allRequiredSomeipServiceInstances = new SortedDictionary<string, RequiredSomeipServiceInstance>();
        private readonly SortedDictionary<string, ServiceInstanceToApplicationEndpointMapping> allServiceInstanceToApplicationEndpointMappings = new SortedDictionary<string, ServiceInstanceToApplicationEndpointMapping>();
        private readonly SortedDictionary<string, SomeipServiceInstanceToMachineMapping> allSomeipServiceInstanceToMachineMappings = new SortedDictionary<string, SomeipServiceInstanceToMachineMapping>();

        private readonly SortedDictionary<string, TransformationPropsSet> allTransformationPropsSets = new SortedDictionary<string, TransformationPropsSet>();
        private readonly SortedDictionary<string, SomeipDataPrototypeTransformationProps> allSomeipDataPrototypeTransformationPropss = new SortedDictionary<string, SomeipDataPrototypeTransformationProps>();

        private readonly SortedDictionary<string, PortPrototypeBlueprint> allPortPrototypeBlueprints = new SortedDictionary<string, PortPrototypeBlueprint>();

        private readonly SortedDictionary<string, SenderReceiverInterface> allSenderReceiverInterfaces = new SortedDictionary<string, SenderReceiverInterface>();

        private readonly SortedDictionary<string, DataTypeMappingSet> allDataTypeMappingSets = new SortedDictionary<string, DataTypeMappingSet>();
        private readonly SortedDictionary<string, ImplementationDataType> allImplementationDataTypes = new SortedDictionary<string, ImplementationDataType>();
        private readonly SortedDictionary<string, ApplicationPrimitiveDataType> allApplicationPrimitiveDataTypes = new SortedDictionary<string, ApplicationPrimitiveDataType>();

        private readonly SortedDictionary<string, DataConstr> allDataConstrs = new SortedDictionary<string, DataConstr>();

        /// <summary>
        /// The only registry keyed by a number. Ordering is numeric and no identifier is refused
        /// for its value.
        /// </summary>
        private readonly SortedDictionary<long, PncMapping> allPncMappings = new SortedDictionary<long, PncMapping>();

        private readonly SortedDictionary<string, NmConfig> allNmConfigs = new SortedDictionary<string, NmConfig>();

        private readonly SortedDictionary<string, CanTpConfig> allCanTpConfigs = new SortedDictionary<string, CanTpConfig>();
        private readonly SortedDictionary<string, J1939TpConfig> allJ1939TpConfigs = new SortedDictionary<string, J1939TpConfig>();
        private readonly SortedDictionary<string, LinTpConfig> allLinTpConfigs = new SortedDictionary<string, LinTpConfig>();
        private readonly SortedDictionary<string, FlexrayArTpConfig> allFlexrayArTpConfigs = new SortedDictionary<string, FlexrayArTpConfig>();
        private readonly SortedDictionary<string, FlexrayTpConfig> allFlexrayTpConfigs = new SortedDictionary<string, FlexrayTpConfig>();

        private readonly SortedDictionary<string, CanCluster> allCanClusters = new SortedDictionary<string, CanCluster>();
        private readonly SortedDictionary<string, J1939Cluster> allJ1939Clusters = new SortedDictionary<string, J1939Cluster>();
        private readonly SortedDictionary<string, LinCluster> allLinClusters = new SortedDictionary<string, LinCluster>();
        private readonly SortedDictionary<string, FlexrayCluster> allFlexrayClusters = new SortedDictionary<string, FlexrayCluster>();
        private readonly SortedDictionary<string, EthernetCluster> allEthernetClusters = new SortedDictionary<string, EthernetCluster>();

        /// <summary>
        /// Keys are upper-cased shortNames, so ECU names are matched regardless of letter case,
        /// unlike all other registries.
        /// </summary>
        private readonly SortedDictionary<string, EcuInstance> allEcuInstances = new SortedDictionary<string, EcuInstance>();
        /// <summary>
        /// Holds ECUs registered from outside through AddEcuInstance, under the same upper-cased
        /// keys. GetEcuInstance finds them, but EcuInstances never lists them.
        /// </summary>
        private readonly SortedDictionary<string, IEcuInstance> refEcuInstances = new SortedDictionary<string, IEcuInstance>();
        private readonly SortedDictionary<string, Machine> allMachines = new SortedDictionary<string, Machine>();
        private readonly SortedDictionary<string, Gateway> allGateways = new SortedDictionary<string, Gateway>();

        private readonly SortedDictionary<string, ISignalIPduGroup> allISignalIPduGroups = new SortedDictionary<string, ISignalIPduGroup>();
        private readonly SortedDictionary<string, PdurIPduGroup> allPdurIPduGroups = new SortedDictionary<string, PdurIPduGroup>();

        /// <summary>
        /// Frames, PDUs, I-signals and I-signal groups are keyed by shortName followed directly by
        /// suffix, not by shortName alone.
        /// </summary>
        private readonly SortedDictionary<string, CanFrame> allCanFrames = new SortedDictionary<string, CanFrame>();
        private readonly SortedDictionary<string, LinUnconditionalFrame> allLinUnconditionalFrames = new SortedDictionary<string, LinUnconditionalFrame>();
        private readonly SortedDictionary<string, LinSporadicFrame> allLinSporadicFrames = new SortedDictionary<string, LinSporadicFrame>();
        private readonly SortedDictionary<string, LinEventTriggeredFrame> allLinEventTriggeredFrames = new SortedDictionary<string, LinEventTriggeredFrame>();
        private readonly SortedDictionary<string, FlexrayFrame> allFlexrayFrames = new SortedDictionary<string, FlexrayFrame>();

        private readonly SortedDictionary<string, ISignalIPdu> allISignalIPdus = new SortedDictionary<string, ISignalIPdu>();
        private readonly SortedDictionary<string, MultiplexedIPdu> allMultiplexedIPdus = new SortedDictionary<string, MultiplexedIPdu>();
        private readonly SortedDictionary<string, UserDefinedIPdu> allUserDefinedIPdus = new SortedDictionary<string, UserDefinedIPdu>();
        private readonly SortedDictionary<string, OvTpIPdu> allOvTpIPdus = new SortedDictionary<string, OvTpIPdu>();

        private readonly SortedDictionary<string, UserDefinedPdu> allUserDefinedPdus = new SortedDictionary<string, UserDefinedPdu>();
        private readonly SortedDictionary<string, J1939DcmIPdu> allJ1939DcmIPdus = new SortedDictionary<string, J1939DcmIPdu>();
        private readonly SortedDictionary<string, DcmIPdu> allDcmIPdus = new SortedDictionary<string, DcmIPdu>();
        private readonly SortedDictionary<string, SecuredIPdu> allSecuredIPdus = new SortedDictionary<string, SecuredIPdu>();
        private readonly SortedDictionary<string, XcpPdu> allXcpPdus = new SortedDictionary<string, XcpPdu>();
        private readonly SortedDictionary<string, NmPdu> allNmPdus = new SortedDictionary<string, NmPdu>();
        private readonly SortedDictionary<string, NPdu> allNPdus = new SortedDictionary<string, NPdu>();

        private readonly SortedDictionary<string, ISignal> allISignals = new SortedDictionary<string, ISignal>();
        private readonly SortedDictionary<string, ISignalGroup> allISignalGroups = new SortedDictionary<string, ISignalGroup>();

        private readonly SortedDictionary<string, SwBaseType> allSwBaseTypes = new SortedDictionary<string, SwBaseType>();
        private readonly SortedDictionary<string, CompuMethod> allCompuMethods = new SortedDictionary<string, CompuMethod>();
        /// <summary>
        /// Holds names rather than elements. CreateCompuMethod refuses any shortName that is a key
        /// here, and CompuMethodAlreadyCreated tests only these keys.
        /// </summary>
        private readonly SortedDictionary<string, string> dbNetworkName2CmName = new SortedDictionary<string, string>();
        private readonly SortedDictionary<string, Unit> allUnits = new SortedDictionary<string, Unit>();
        private readonly SortedDictionary<string, PhysicalDimension> allPhysicalDimensions = new SortedDictionary<string, PhysicalDimension>();

        private readonly SortedDictionary<string, SystemSignal> allSystemSignals = new SortedDictionary<string, SystemSignal>();
        private readonly SortedDictionary<string, SystemSignalGroup> allSystemSignalGroups = new SortedDictionary<string, SystemSignalGroup>();

        #endregion

        #region constructors

        /// <summary>
        /// Default or private Constructor (Singleton Design Pattern)
        /// </summary>
        /// <param name="package">Package</param>
        /// <param name="shortName">Short Name of ISystem</param>
        /// <param name="desc">Description of ISystem</param>
        /// <param name="release">AR Release</param>
        /// <param name="msrVersion">MSR-Version for AR</param>
        /// <param name="toolName">Tool Name</param>
        /// <param name="toolVersion">Tool Version</param>
        private SystemManager(string package, string shortName, string desc, Release release, long? msrVersion, string toolName, string toolVersion)
            : base()
        {
            // system is readonly, so the wrapped object is fixed for the lifetime of the
            // singleton. Every ISystem member below forwards to it, and this class keeps none of
            // that state itself.
            system = new System(package, shortName, desc, release, msrVersion, toolName, toolVersion);
        }

        #endregion

        #region ISystem

        #region properties

        public string Package
        {
            get
            {
                // No setter here: Package and ShortName stay as passed to the first CreateInstance
                // call.
                return system.Package;
            }
        }

        public string ShortName
        {
            get
            {
                return system.ShortName;
            }
        }

        public string Category
        {
            get
            {
                return system.Category;
            }
            set
            {
                // Category is the only identity property that can change after creation; the value
                // goes straight to the wrapped system.
                system.Category = value;
            }
        }

        public bool HasLongName
        {
            get
            {
                return system.HasLongName;
            }
        }
        
        public SortedDictionary<string, string> LongName
        {
            get
            {
                // Returns whatever the wrapped system returns. Nothing is cached here, so entries
                // added through AddLongName show up on the next read.
                return system.LongName;
            }
        }

        public bool HasDesc
        {
            get
            {
                return system.HasDesc;
            }
        }
        
        public SortedDictionary<string, string> Desc
        {
            get
            {
                // Read through to the wrapped system on every call, like LongName; AddDesc and
                // SetDesc affect it directly.
                return system.Desc;
            }
        }
        
        public bool AR40
        {
            // Release flags come from the release given to the first CreateInstance call and have
            // no setter, so they stay fixed for the run.
            get { return system.AR40; }
        }

        public bool AR41
        {
            get { return system.AR41; }
        }

        public bool AR42
        {
            get { return system.AR42; }
        }

        public bool AR00042
        {
            get { return system.AR00042; }
        }

        public bool AR00043
        {
            get { return system.AR00043; }
        }

        public bool AR41_00043
        {
            // True when the wrapped system reports AR41 or any later listed release. Example: with
            // only AR42 set, both AR41_00043 and AR42_00043 are true; with only AR41 set,
            // AR41_00043 is true and AR42_00043 false; with only AR40 set, both are false.
            get { return system.AR41 || system.AR42 || system.AR00042 || system.AR00043; }
        }

        public bool AR42_00043
        {
            // The same test as AR41_00043 without AR41, so code gated on this flag also skips AR41
            // systems.
            get { return system.AR42 || system.AR00042 || system.AR00043; }
        }

        public long? MsrVersion
        {
            get
            {
                // Nullable; a null passed at creation comes back unchanged.
                return system.MsrVersion;
            }
        }

        public string ToolName
        {
            get
            {
                return system.ToolName;
            }
        }

        public string ToolVersion
        {
            get
            {
                return system.ToolVersion;
            }
        }

        public long? PncVectorLength
        {
            get
            {
                return system.PncVectorLength;
            }
            set
            {
                // Null is forwarded as given; this class performs no range check on the vector
                // length.
                system.PncVectorLength = value;
            }
        }

        public long? PncVectorOffset
        {
            get
            {
                return system.PncVectorOffset;
            }
            set
            {
                // Forwarded as given, null included, with no check against PncVectorLength.
                system.PncVectorOffset = value;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Add Long Name
        /// </summary>
        /// <param name="lang">Language: de or en</param>
        /// <param name="value">Long Name</param>
        public void AddLongName(string lang, string value)
        {
            // Forwards without checking lang; any restriction on the language code is left to the
            // wrapped system.
            system.AddLongName(lang, value);
        }

        /// <summary>
        /// Set Long Name
        /// </summary>
        public void SetLongName()
        {
            // Takes no value; what it sets is decided by the wrapped system.
            system.SetLongName();
        }

        /// <summary>
        /// Add Desc
        /// </summary>
        /// <param name="lang">Language: de or en</param>
        /// <param name="value">Desc</param>
        public void AddDesc(string lang, string value)
        {
            // Forwards without checking lang, like AddLongName.
            system.AddDesc(lang, value);
        }

        /// <summary>
        /// Set Desc
        /// </summary>
        public void SetDesc()
        {
            // Takes no value; its effect is decided by the wrapped system.
            system.SetDesc();
        }

        #endregion
        
        #endregion ISystem

        #region element management

        #region DiagnosticContributionSet

        /// <summary>
        /// Create a New DiagnosticContributionSet and add it to the list of all DiagnosticContributionSet-Elements.
        /// If an DiagnosticContributionSet with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>IDiagnosticContributionSet</returns>
        public IDiagnosticContributionSet CreateDiagnosticContributionSet(string package, string shortName, string desc)
        {
            DiagnosticContributionSet element;
            // A second call with a taken shortName leaves the stored set untouched and discards
            // package and desc. Callers that need it must fetch it with
            // GetDiagnosticContributionSet.
            if (!allDiagnosticContributionSets.TryGetValue(shortName, out element))
            {
                element = new DiagnosticContributionSet(package, shortName, desc);
                allDiagnosticContributionSets.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get DiagnosticContributionSet by shortName.
        /// </summary>
        /// <param name="shortName">shortname of DiagnosticContributionSet</param>
        /// <returns>IDiagnosticContributionSet or null, if no DiagnosticContributionSet with this shortName was found.</returns>
        public IDiagnosticContributionSet GetDiagnosticContributionSet(String shortName)
        {
            DiagnosticContributionSet ret;
            // A miss leaves ret at null, which is returned; a null shortName throws
            // ArgumentNullException instead.
            allDiagnosticContributionSets.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IDiagnosticContributionSet> DiagnosticContributionSets
        {
            get
            {
                // Built anew on every read, in shortName order. Adding to or removing from the
                // result does not change the registry.
                List<IDiagnosticContributionSet> ret = new List<IDiagnosticContributionSet>();
                foreach (KeyValuePair<string, DiagnosticContributionSet> kvp in allDiagnosticContributionSets)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion DiagnosticContributionSet

        #region DiagnosticServiceTable

        /// <summary>
        /// Create a New DiagnosticServiceTable and add it to the list of all DiagnosticServiceTable-Elements.
        /// If an DiagnosticServiceTable with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>IDiagnosticServiceTable</returns>
        public IDiagnosticServiceTable CreateDiagnosticServiceTable(string package, string shortName, string desc, IEcuInstance ecuInstance, string protocolKind)
        {
            DiagnosticServiceTable element;
            // Uniqueness is by shortName only. A second table under that name for another
            // ecuInstance or protocolKind is refused, and the stored table keeps its first values.
            if (!allDiagnosticServiceTables.TryGetValue(shortName, out element))
            {
                element = new DiagnosticServiceTable(package, shortName, desc, ecuInstance, protocolKind);
                allDiagnosticServiceTables.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get DiagnosticServiceTable by shortName.
        /// </summary>
        /// <param name="shortName">shortname of DiagnosticServiceTable</param>
        /// <returns>IDiagnosticServiceTable or null, if no DiagnosticServiceTable with this shortName was found.</returns>
        public IDiagnosticServiceTable GetDiagnosticServiceTable(String shortName)
        {
            DiagnosticServiceTable ret;
            allDiagnosticServiceTables.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IDiagnosticServiceTable> DiagnosticServiceTables
        {
            get
            {
                // A new list per read, ordered by shortName.
                List<IDiagnosticServiceTable> ret = new List<IDiagnosticServiceTable>();
                foreach (KeyValuePair<string, DiagnosticServiceTable> kvp in allDiagnosticServiceTables)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion DiagnosticServiceTable

        #region DiagnosticConnection

        /// <summary>
        /// Create a New DiagnosticConnection and add it to the list of all DiagnosticConnection-Elements.
        /// If an DiagnosticConnection with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>IDiagnosticConnection</returns>
        public IDiagnosticConnection CreateDiagnosticConnection(string package, string shortName, string desc, IDiagnosticConnection functionalConnection)
        {
            DiagnosticConnection element;
            // functionalConnection is passed on as given. A taken shortName is refused even if the
            // new connection would point to a different functional connection.
            if (!allDiagnosticConnections.TryGetValue(shortName, out element))
            {
                element = new DiagnosticConnection(package, shortName, desc, functionalConnection);
                allDiagnosticConnections.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get DiagnosticConnection by shortName.
        /// </summary>
        /// <param name="shortName">shortname of DiagnosticConnection</param>
        /// <returns>IDiagnosticConnection or null, if no DiagnosticConnection with this shortName was found.</returns>
        public IDiagnosticConnection GetDiagnosticConnection(String shortName)
        {
            DiagnosticConnection ret;
            // Returns a connection whether or not its Hidden flag is set; only the
            // DiagnosticConnections list filters on it.
            allDiagnosticConnections.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IDiagnosticConnection> DiagnosticConnections
        {
            get
            {
                List<IDiagnosticConnection> ret = new List<IDiagnosticConnection>();
                foreach (KeyValuePair<string, DiagnosticConnection> kvp in allDiagnosticConnections)
                {
                    // Hidden connections stay registered and GetDiagnosticConnection still returns
                    // them. Only this list leaves them out, so its count can be lower than the
                    // number of connections created.
                    if (!kvp.Value.Hidden)
                        ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion DiagnosticConnection

        #region ServiceInterface

        /// <summary>
        /// Create a New ServiceInterface and add it to the list of all ServiceInterface-Elements.
        /// If an ServiceInterface with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns></returns>
        public IServiceInterface CreateServiceInterface(string package, string shortName, string desc)
        {
            ServiceInterface element;
            // An existing entry wins; the new package and desc are dropped and null is returned.
            if (!allServiceInterfaces.TryGetValue(shortName, out element))
            {
                element = new ServiceInterface(package, shortName, desc);
                allServiceInterfaces.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get ServiceInterface by shortName.
        /// </summary>
        /// <param name="shortName">shortname of ServiceInterface</param>
        /// <returns>IServiceInterface or null, if no ServiceInterface with this shortName was found.</returns>
        public IServiceInterface GetServiceInterface(String shortName)
        {
            ServiceInterface ret;
            allServiceInterfaces.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IServiceInterface> ServiceInterfaces
        {
            get
            {
                // Fresh list on every read, in shortName order.
                List<IServiceInterface> ret = new List<IServiceInterface>();
                foreach (KeyValuePair<string, ServiceInterface> kvp in allServiceInterfaces)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion ServiceInterface

        #region SomeipServiceInterface

        /// <summary>
        /// Create a New SomeipServiceInterface and add it to the list of all SomeipServiceInterface-Elements.
        /// If an SomeipServiceInterface with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="serviceInterface">serviceInterface</param>
        /// <param name="serviceInterfaceId">serviceInterfaceId</param>
        /// <param name="serviceInterfaceMajorVersion">serviceInterfaceMajorVersion</param>
        /// <param name="serviceInterfaceMinorVersion">serviceInterfaceMinorVersion</param>
        /// <returns></returns>
        public ISomeipServiceInterface CreateSomeipServiceInterface(string package, string shortName, string desc, IServiceInterface serviceInterface, long? serviceInterfaceId, long? serviceInterfaceMajorVersion, long? serviceInterfaceMinorVersion)
        {
            SomeipServiceInterface element;
            // The nullable id and the two version numbers are not part of the key. Two SOME/IP
            // interfaces with the same shortName but different ids or versions are still
            // duplicates.
            if (!allSomeipServiceInterfaces.TryGetValue(shortName, out element))
            {
                element = new SomeipServiceInterface(package, shortName, desc, serviceInterface, serviceInterfaceId, serviceInterfaceMajorVersion, serviceInterfaceMinorVersion);
                allSomeipServiceInterfaces.Add(shortName, element);
                return element;
            }
            return null;
        }
        
        /// <summary>
        /// Get SomeipServiceInterface by shortName.
        /// </summary>
        /// <param name="shortName">shortname of SomeipServiceInterface</param>
        /// <returns>ISomeipServiceInterface or null, if no SomeipServiceInterface with this shortName was found.</returns>
        public ISomeipServiceInterface GetSomeipServiceInterface(String shortName)
        {
            SomeipServiceInterface ret;
            allSomeipServiceInterfaces.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<ISomeipServiceInterface> SomeipServiceInterfaces
        {
            get
            {
                // Ordered by shortName, not by serviceInterfaceId.
                List<ISomeipServiceInterface> ret = new List<ISomeipServiceInterface>();
                foreach (KeyValuePair<string, SomeipServiceInterface> kvp in allSomeipServiceInterfaces)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion SomeipServiceInterface

        #region ProvidedSomeipServiceInstance

        /// <summary>
        /// Create a New ProvidedSomeipServiceInstance and add it to the list of all ProvidedSomeipServiceInstance-Elements.
        /// If an ProvidedSomeipServiceInstance with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="serviceInteface">serviceInteface</param>
        /// <param name="serviceInstanceId">serviceInstanceId</param>
        /// <returns></returns>
        public IProvidedSomeipServiceInstance CreateProvidedSomeipServiceInstance(string package, string shortName, string desc, IServiceInterfaceDeployment serviceInteface, long? serviceInstanceId)
        {
            ProvidedSomeipServiceInstance element;
            // serviceInstanceId is not part of the key, so a second instance with the same
            // shortName and another id is refused.
            if (!allProvidedSomeipServiceInstances.TryGetValue(shortName, out element))
            {
                element = new ProvidedSomeipServiceInstance(package, shortName, desc, serviceInteface, serviceInstanceId);
                allProvidedSomeipServiceInstances.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get ProvidedSomeipServiceInstance by shortName.
        /// </summary>
        /// <param name="shortName">shortname of ProvidedSomeipServiceInstance</param>
        /// <returns>IProvidedSomeipServiceInstance or null, if no ProvidedSomeipServiceInstance with this shortName was found.</returns>
        public IProvidedSomeipServiceInstance GetProvidedSomeipServiceInstance(String shortName)
        {
            ProvidedSomeipServiceInstance ret;
            allProvidedSomeipServiceInstances.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IProvidedSomeipServiceInstance> ProvidedSomeipServiceInstances
        {
            get
            {
                List<IProvidedSomeipServiceInstance> ret = new List<IProvidedSomeipServiceInstance>();
                foreach (KeyValuePair<string, ProvidedSomeipServiceInstance> kvp in allProvidedSomeipServiceInstances)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion ProvidedSomeipServiceInstance

        #region RequiredSomeipServiceInstance

        /// <summary>
        /// Create a New RequiredSomeipServiceInstance and add it to the list of all RequiredSomeipServiceInstance-Elements.
        /// If an RequiredSomeipServiceInstance with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="serviceInteface">serviceInteface</param>
        /// <param name="requiredServiceInstanceId">requiredServiceInstanceId</param>
        /// <returns></returns>
        public IRequiredSomeipServiceInstance CreateRequiredSomeipServiceInstance(string package, string shortName, string desc, IServiceInterfaceDeployment serviceInteface, long? requiredServiceInstanceId)
        {
            RequiredSomeipServiceInstance element;
            // requiredServiceInstanceId is not part of the key; provided and required instances
            // live in separate registries, so one name may be used once in each.
            if (!allRequiredSomeipServiceInstances.TryGetValue(shortName, out element))
            {
                element = new RequiredSomeipServiceInstance(package, shortName, desc, serviceInteface, requiredServiceInstanceId);
                allRequiredSomeipServiceInstances.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get RequiredSomeipServiceInstance by shortName.
        /// </summary>
        /// <param name="shortName">shortname of RequiredSomeipServiceInstance</param>
        /// <returns>IRequiredSomeipServiceInstance or null, if no RequiredSomeipServiceInstance with this shortName was found.</returns>
        public IRequiredSomeipServiceInstance GetRequiredSomeipServiceInstance(String shortName)
        {
            RequiredSomeipServiceInstance ret;
            allRequiredSomeipServiceInstances.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IRequiredSomeipServiceInstance> RequiredSomeipServiceInstances
        {
            get
            {
                List<IRequiredSomeipServiceInstance> ret = new List<IRequiredSomeipServiceInstance>();
                foreach (KeyValuePair<string, RequiredSomeipServiceInstance> kvp in allRequiredSomeipServiceInstances)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion RequiredSomeipServiceInstance

        #region ServiceInstanceToApplicationEndpointMapping

        /// <summary>
        /// Create a New ServiceInstanceToApplicationEndpointMapping and add it to the list of all ServiceInstanceToApplicationEndpointMapping-Elements.
        /// If an ServiceInstanceToApplicationEndpointMapping with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="serviceInstance">serviceInstance</param>
        /// <returns></returns>
        public IServiceInstanceToApplicationEndpointMapping CreateServiceInstanceToApplicationEndpointMapping(string package, string shortName, string desc, IAdaptivePlatformServiceInstance serviceInstance)
        {
            ServiceInstanceToApplicationEndpointMapping element;
            // Keyed by name only; serviceInstance plays no part in the duplicate check.
            if (!allServiceInstanceToApplicationEndpointMappings.TryGetValue(shortName, out element))
            {
                element = new ServiceInstanceToApplicationEndpointMapping(package, shortName, desc, serviceInstance);
                allServiceInstanceToApplicationEndpointMappings.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get ServiceInstanceToApplicationEndpointMapping by shortName.
        /// </summary>
        /// <param name="shortName">shortname of ServiceInstanceToApplicationEndpointMapping</param>
        /// <returns>IServiceInstanceToApplicationEndpointMapping or null, if no ServiceInstanceToApplicationEndpointMapping with this shortName was found.</returns>
        public IServiceInstanceToApplicationEndpointMapping GetServiceInstanceToApplicationEndpointMapping(String shortName)
        {
            ServiceInstanceToApplicationEndpointMapping ret;
            allServiceInstanceToApplicationEndpointMappings.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IServiceInstanceToApplicationEndpointMapping> ServiceInstanceToApplicationEndpointMappings
        {
            get
            {
                List<IServiceInstanceToApplicationEndpointMapping> ret = new List<IServiceInstanceToApplicationEndpointMapping>();
                foreach (KeyValuePair<string, ServiceInstanceToApplicationEndpointMapping> kvp in allServiceInstanceToApplicationEndpointMappings)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion ServiceInstanceToApplicationEndpointMapping

        #region SomeipServiceInstanceToMachineMapping

        /// <summary>
        /// Create a New SomeipServiceInstanceToMachineMapping and add it to the list of all SomeipServiceInstanceToMachineMapping-Elements.
        /// If an SomeipServiceInstanceToMachineMapping with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="communicationConnector">communicationConnector</param>
        /// <param name="serviceInstance">serviceInstance</param>
        /// <returns></returns>
        public ISomeipServiceInstanceToMachineMapping CreateSomeipServiceInstanceToMachineMapping(string package, string shortName, string desc, ICommunicationConnector communicationConnector, IAdaptivePlatformServiceInstance serviceInstance)
        {
            SomeipServiceInstanceToMachineMapping element;
            // Neither communicationConnector nor serviceInstance takes part in the key; a repeated
            // shortName is refused whatever they are.
            if (!allSomeipServiceInstanceToMachineMappings.TryGetValue(shortName, out element))
            {
                element = new SomeipServiceInstanceToMachineMapping(package, shortName, desc, communicationConnector, serviceInstance);
                allSomeipServiceInstanceToMachineMappings.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get SomeipServiceInstanceToMachineMapping by shortName.
        /// </summary>
        /// <param name="shortName">shortname of SomeipServiceInstanceToMachineMapping</param>
        /// <returns>ISomeipServiceInstanceToMachineMapping or null, if no SomeipServiceInstanceToMachineMapping with this shortName was found.</returns>
        public ISomeipServiceInstanceToMachineMapping GetSomeipServiceInstanceToMachineMapping(String shortName)
        {
            SomeipServiceInstanceToMachineMapping ret;
            allSomeipServiceInstanceToMachineMappings.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<ISomeipServiceInstanceToMachineMapping> SomeipServiceInstanceToMachineMappings
        {
            get
            {
                List<ISomeipServiceInstanceToMachineMapping> ret = new List<ISomeipServiceInstanceToMachineMapping>();
                foreach (KeyValuePair<string, SomeipServiceInstanceToMachineMapping> kvp in allSomeipServiceInstanceToMachineMappings)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion SomeipServiceInstanceToMachineMapping

        #region TransformationPropsSet

        /// <summary>
        /// Create a New TransformationPropsSet and add it to the list of all TransformationPropsSet-Elements.
        /// If an TransformationPropsSet with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>ITransformationPropsSet</returns>
        public ITransformationPropsSet CreateTransformationPropsSet(string package, string shortName, string desc)
        {
            TransformationPropsSet element;
            // A taken shortName returns null and leaves the stored set as it was.
            if (!allTransformationPropsSets.TryGetValue(shortName, out element))
            {
                element = new TransformationPropsSet(package, shortName, desc);
                allTransformationPropsSets.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get TransformationPropsSet by shortName.
        /// </summary>
        /// <param name="shortName">shortname of TransformationPropsSet</param>
        /// <returns>ITransformationPropsSet or null, if no TransformationPropsSet with this shortName was found.</returns>
        public ITransformationPropsSet GetTransformationPropsSet(String shortName)
        {
            TransformationPropsSet ret;
            allTransformationPropsSets.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<ITransformationPropsSet> TransformationPropsSets
        {
            get
            {
                List<ITransformationPropsSet> ret = new List<ITransformationPropsSet>();
                foreach (KeyValuePair<string, TransformationPropsSet> kvp in allTransformationPropsSets)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion TransformationPropsSet

        #region SomeipDataPrototypeTransformationProps

        /// <summary>
        /// Create a New SomeipDataPrototypeTransformationProps and add it to the list of all SomeipDataPrototypeTransformationProps-Elements.
        /// If an SomeipDataPrototypeTransformationProps with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="someipTransformationProps">someipTransformationProps</param>
        /// <returns>ISomeipDataPrototypeTransformationProps</returns>
        public ISomeipDataPrototypeTransformationProps CreateSomeipDataPrototypeTransformationProps(string package, string shortName, string desc, IApSomeipTransformationProps someipTransformationProps)
        {
            SomeipDataPrototypeTransformationProps element;
            // someipTransformationProps is not part of the key; the first element under a name
            // stays.
            if (!allSomeipDataPrototypeTransformationPropss.TryGetValue(shortName, out element))
            {
                element = new SomeipDataPrototypeTransformationProps(package, shortName, desc, someipTransformationProps);
                allSomeipDataPrototypeTransformationPropss.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get SomeipDataPrototypeTransformationProps by shortName.
        /// </summary>
        /// <param name="shortName">shortname of SomeipDataPrototypeTransformationProps</param>
        /// <returns>ISomeipDataPrototypeTransformationProps or null, if no SomeipDataPrototypeTransformationProps with this shortName was found.</returns>
        public ISomeipDataPrototypeTransformationProps GetSomeipDataPrototypeTransformationProps(String shortName)
        {
            SomeipDataPrototypeTransformationProps ret;
            allSomeipDataPrototypeTransformationPropss.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<ISomeipDataPrototypeTransformationProps> SomeipDataPrototypeTransformationPropss
        {
            get
            {
                List<ISomeipDataPrototypeTransformationProps> ret = new List<ISomeipDataPrototypeTransformationProps>();
                foreach (KeyValuePair<string, SomeipDataPrototypeTransformationProps> kvp in allSomeipDataPrototypeTransformationPropss)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion SomeipDataPrototypeTransformationProps

        #region PortPrototypeBlueprint

        /// <summary>
        /// Create a New PortPrototypeBlueprint and add it to the list of all PortPrototypeBlueprint-Elements.
        /// If an PortPrototypeBlueprint with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="interface_">interface_</param>
        /// <returns>IPortPrototypeBlueprint</returns>
        public IPortPrototypeBlueprint CreatePortPrototypeBlueprint(string package, string shortName, string desc, IPortInterface interface_)
        {
            PortPrototypeBlueprint element;
            // interface_ is not part of the key, so one blueprint name cannot be bound to two
            // interfaces.
            if (!allPortPrototypeBlueprints.TryGetValue(shortName, out element))
            {
                element = new PortPrototypeBlueprint(package, shortName, desc, interface_);
                allPortPrototypeBlueprints.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get PortPrototypeBlueprint by shortName.
        /// </summary>
        /// <param name="shortName">shortname of PortPrototypeBlueprint</param>
        /// <returns>IPortPrototypeBlueprint or null, if no PortPrototypeBlueprint with this shortName was found.</returns>
        public IPortPrototypeBlueprint GetPortPrototypeBlueprint(String shortName)
        {
            PortPrototypeBlueprint ret;
            allPortPrototypeBlueprints.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IPortPrototypeBlueprint> PortPrototypeBlueprints
        {
            get
            {
                List<IPortPrototypeBlueprint> ret = new List<IPortPrototypeBlueprint>();
                foreach (KeyValuePair<string, PortPrototypeBlueprint> kvp in allPortPrototypeBlueprints)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion PortPrototypeBlueprint

        #region SenderReceiverInterface

        /// <summary>
        /// Create a New SenderReceiverInterface and add it to the list of all SenderReceiverInterface-Elements.
        /// If an SenderReceiverInterface with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="isService">isService</param>
        /// <returns>ISenderReceiverInterface</returns>
        public ISenderReceiverInterface CreateSenderReceiverInterface(string package, string shortName, string desc, bool? isService)
        {
            SenderReceiverInterface element;
            // isService may be null and is passed on as given; it does not take part in the key.
            if (!allSenderReceiverInterfaces.TryGetValue(shortName, out element))
            {
                element = new SenderReceiverInterface(package, shortName, desc, isService);
                allSenderReceiverInterfaces.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get SenderReceiverInterface by shortName.
        /// </summary>
        /// <param name="shortName">shortname of SenderReceiverInterface</param>
        /// <returns>ISenderReceiverInterface or null, if no SenderReceiverInterface with this shortName was found.</returns>
        public ISenderReceiverInterface GetSenderReceiverInterface(String shortName)
        {
            SenderReceiverInterface ret;
            allSenderReceiverInterfaces.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<ISenderReceiverInterface> SenderReceiverInterfaces
        {
            get
            {
                List<ISenderReceiverInterface> ret = new List<ISenderReceiverInterface>();
                foreach (KeyValuePair<string, SenderReceiverInterface> kvp in allSenderReceiverInterfaces)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion SenderReceiverInterface

        #region DataTypeMappingSet

        /// <summary>
        /// Create a New DataTypeMappingSet and add it to the list of all DataTypeMappingSet-Elements.
        /// If an DataTypeMappingSet with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>IDataTypeMappingSet</returns>
        public IDataTypeMappingSet CreateDataTypeMappingSet(string package, string shortName, string desc)
        {
            DataTypeMappingSet element;
            // Only shortName is checked; the stored mapping set is never replaced.
            if (!allDataTypeMappingSets.TryGetValue(shortName, out element))
            {
                element = new DataTypeMappingSet(package, shortName, desc);
                allDataTypeMappingSets.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get DataTypeMappingSet by shortName.
        /// </summary>
        /// <param name="shortName">shortname of DataTypeMappingSet</param>
        /// <returns>IDataTypeMappingSet or null, if no DataTypeMappingSet with this shortName was found.</returns>
        public IDataTypeMappingSet GetDataTypeMappingSet(String shortName)
        {
            DataTypeMappingSet ret;
            allDataTypeMappingSets.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IDataTypeMappingSet> DataTypeMappingSets
        {
            get
            {
                List<IDataTypeMappingSet> ret = new List<IDataTypeMappingSet>();
                foreach (KeyValuePair<string, DataTypeMappingSet> kvp in allDataTypeMappingSets)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion DataTypeMappingSet

        #region ImplementationDataType

        /// <summary>
        /// Create a New ImplementationDataType and add it to the list of all ImplementationDataType-Elements.
        /// If an ImplementationDataType with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desccription</param>
        /// <param name="baseType">baseType</param>
        /// <param name="swCalibrationAccess">swCalibrationAccess</param>
        /// <param name="compuMethod">compuMethod</param>
        /// <param name="dataConstr">dataConstr</param>
        /// <param name="implementationDataType_">implementationDataType_</param>
        /// <param name="typeEmitter">typeEmitter</param>
        /// <returns>IImplementationDataType</returns>
        public IImplementationDataType CreateImplementationDataType(string package, string shortName, string desc, ISwBaseType baseType, SwCalibrationAccess? swCalibrationAccess, ICompuMethod compuMethod, IDataConstr dataConstr, IImplementationDataType implementationDataType_, string typeEmitter)
        {
            ImplementationDataType element;
            // None of the referenced types take part in the key. A referenced
            // ImplementationDataType has to exist before this call, since it is passed as an
            // object rather than by name.
            if (!allImplementationDataTypes.TryGetValue(shortName, out element))
            {
                element = new ImplementationDataType(package, shortName, desc, baseType, swCalibrationAccess, compuMethod, dataConstr, implementationDataType_, typeEmitter);
                allImplementationDataTypes.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get ImplementationDataType by shortName.
        /// </summary>
        /// <param name="shortName">shortname of ImplementationDataType</param>
        /// <returns>IImplementationDataType or null, if no ImplementationDataType with this shortName was found.</returns>
        public IImplementationDataType GetImplementationDataType(String shortName)
        {
            ImplementationDataType ret;
            allImplementationDataTypes.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IImplementationDataType> ImplementationDataTypes
        {
            get
            {
                List<IImplementationDataType> ret = new List<IImplementationDataType>();
                foreach (KeyValuePair<string, ImplementationDataType> kvp in allImplementationDataTypes)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion ImplementationDataType

        #region ApplicationPrimitiveDataType

        /// <summary>
        /// Create a New ApplicationPrimitiveDataType and add it to the list of all ApplicationPrimitiveDataType-Elements.
        /// If an ApplicationPrimitiveDataType with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="swCalibrationAccess">swCalibrationAccess</param>
        /// <param name="compuMethod">compuMethod</param>
        /// <param name="dataConstr">dataConstr</param>
        /// <returns>IApplicationPrimitiveDataType</returns>
        public IApplicationPrimitiveDataType CreateApplicationPrimitiveDataType(string package, string shortName, string desc, SwCalibrationAccess? swCalibrationAccess, ICompuMethod compuMethod, IDataConstr dataConstr)
        {
            ApplicationPrimitiveDataType element;
            // compuMethod and dataConstr are passed as objects, so they have to be created before
            // this data type; the key is shortName alone.
            if (!allApplicationPrimitiveDataTypes.TryGetValue(shortName, out element))
            {
                element = new ApplicationPrimitiveDataType(package, shortName, desc, swCalibrationAccess, compuMethod, dataConstr);
                allApplicationPrimitiveDataTypes.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get ApplicationPrimitiveDataType by shortName.
        /// </summary>
        /// <param name="shortName">shortname of ApplicationPrimitiveDataType</param>
        /// <returns>IApplicationPrimitiveDataType or null, if no ApplicationPrimitiveDataType with this shortName was found.</returns>
        public IApplicationPrimitiveDataType GetApplicationPrimitiveDataType(String shortName)
        {
            ApplicationPrimitiveDataType ret;
            allApplicationPrimitiveDataTypes.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IApplicationPrimitiveDataType> ApplicationPrimitiveDataTypes
        {
            get
            {
                List<IApplicationPrimitiveDataType> ret = new List<IApplicationPrimitiveDataType>();
                foreach (KeyValuePair<string, ApplicationPrimitiveDataType> kvp in allApplicationPrimitiveDataTypes)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion ApplicationPrimitiveDataType

        #region DataConstr

        /// <summary>
        /// Create a New DataConstr and add it to the list of all DataConstr-Elements.
        /// If an DataConstr with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="unit">unit</param>
        /// <returns>IDataConstr</returns>
        public IDataConstr CreateDataConstr(string package, string shortName, string desc, IUnit unit)
        {
            DataConstr element;
            // unit is passed as an object and must exist first; only shortName decides
            // duplication.
            if (!allDataConstrs.TryGetValue(shortName, out element))
            {
                element = new DataConstr(package, shortName, desc, unit);
                allDataConstrs.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get DataConstr by shortName.
        /// </summary>
        /// <param name="shortName">shortName of DataConstr</param>
        /// <returns>IDataConstr or null, if no DataConstr with this shortName was found.</returns>
        public IDataConstr GetDataConstr(String shortName)
        {
            DataConstr ret;
            allDataConstrs.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IDataConstr> DataConstrs
        {
            get
            {
                List<IDataConstr> ret = new List<IDataConstr>();
                foreach (KeyValuePair<string, DataConstr> kvp in allDataConstrs)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion IDataConstr

        #region Partial Networking

        // PNC Mapping

        /// <summary>
        /// Create a New PncMapping and add it to the list of all PncMapping-Elements.
        /// If an PncMapping with the same pncIdentifier exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="pncIdentifier">pncIdentifier</param>
        /// <returns>IPncMapping</returns>
        public IPncMapping CreatePncMapping(long pncIdentifier)
        {
            PncMapping element;
            // The key is the numeric pncIdentifier, not a name. No value is rejected for being
            // negative or large; only an identifier already present makes this return null.
            if (!allPncMappings.TryGetValue(pncIdentifier, out element))
            {
                element = new PncMapping(pncIdentifier);
                allPncMappings.Add(pncIdentifier, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get IPncMapping by pncIdentifier.
        /// </summary>
        /// <param name="pncIdentifier">pncIdentifier of IPncMapping</param>
        /// <returns>IPncMapping or null, if no IPncMapping with this pncIdentifier was found.</returns>
        public IPncMapping GetPncMapping(long pncIdentifier)
        {
            PncMapping ret;
            allPncMappings.TryGetValue(pncIdentifier, out ret);
            return ret;
        }

        public List<IPncMapping> PncMappings
        {
            get
            {
                List<IPncMapping> ret = new List<IPncMapping>();
                // Ordered by ascending pncIdentifier, since the key is a long. Example: mappings
                // created for 7, 2 and 15 are listed as 2, 7, 15.
                foreach (KeyValuePair<long, PncMapping> kvp in allPncMappings)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        // NmConfig

        /// <summary>
        /// Create a New NmConfig and add it to the list of all NmConfig-Elements.
        /// If an NmConfig with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>INmConfig</returns>
        public INmConfig CreateNmConfig(string package, string shortName, string desc)
        {
            NmConfig element;
            // NM configs are keyed by shortName; a repeat returns null and keeps the first config.
            if (!allNmConfigs.TryGetValue(shortName, out element))
            {
                element = new NmConfig(package, shortName, desc);
                allNmConfigs.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get NmConfig by shortName.
        /// </summary>
        /// <param name="shortName">shortName of NmConfig</param>
        /// <returns>INmConfig or null, if no NmConfig with this shortName was found.</returns>
        public INmConfig GetNmConfig(String shortName)
        {
            NmConfig ret;
            allNmConfigs.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<INmConfig> NmConfigs
        {
            get
            {
                List<INmConfig> ret = new List<INmConfig>();
                foreach (KeyValuePair<string, NmConfig> kvp in allNmConfigs)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion INmConfig

        #region TP

        // CAN

        /// <summary>
        /// Create a New CanTpConfig and add it to the list of all CanTpConfig-Elements.
        /// If an CanTpConfig with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>ICanTpConfig</returns>
        public ICanTpConfig CreateCanTpConfig(string package, string shortName, string desc, ICommunicationCluster communicationCluster)
        {
            CanTpConfig element;
            // Keyed by shortName only; communicationCluster is ignored for the check. Each TP kind
            // has its own registry, so a name used here may be reused for J1939, LIN or FlexRay
            // TP.
            if (!allCanTpConfigs.TryGetValue(shortName, out element))
            {
                element = new CanTpConfig(package, shortName, desc, communicationCluster);
                allCanTpConfigs.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get CanTpConfig by shortName.
        /// </summary>
        /// <param name="shortName">shortName of CanTpConfig</param>
        /// <returns>ICanTpConfig or null, if no CanTpConfig with this shortName was found.</returns>
        public ICanTpConfig GetCanTpConfig(String shortName)
        {
            CanTpConfig ret;
            allCanTpConfigs.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<ICanTpConfig> CanTpConfigs
        {
            get
            {
                List<ICanTpConfig> ret = new List<ICanTpConfig>();
                foreach (KeyValuePair<string, CanTpConfig> kvp in allCanTpConfigs)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        // J1939

        /// <summary>
        /// Create a New J1939TpConfig and add it to the list of all J1939TpConfig-Elements.
        /// If an J1939TpConfig with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>IJ1939TpConfig</returns>
        public IJ1939TpConfig CreateJ1939TpConfig(string package, string shortName, string desc, ICommunicationCluster communicationCluster)
        {
            J1939TpConfig element;
            // Same rule as CanTpConfig: name-only key, cluster not compared.
            if (!allJ1939TpConfigs.TryGetValue(shortName, out element))
            {
                element = new J1939TpConfig(package, shortName, desc, communicationCluster);
                allJ1939TpConfigs.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get J1939TpConfig by shortName.
        /// </summary>
        /// <param name="shortName">shortName of J1939TpConfig</param>
        /// <returns>IJ1939TpConfig or null, if no J1939TpConfig with this shortName was found.</returns>
        public IJ1939TpConfig GetJ1939TpConfig(String shortName)
        {
            J1939TpConfig ret;
            allJ1939TpConfigs.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IJ1939TpConfig> J1939TpConfigs
        {
            get
            {
                List<IJ1939TpConfig> ret = new List<IJ1939TpConfig>();
                foreach (KeyValuePair<string, J1939TpConfig> kvp in allJ1939TpConfigs)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        // LIN

        /// <summary>
        /// Create a New LinTpConfig and add it to the list of all LinTpConfig-Elements.
        /// If an LinTpConfig with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>ILinTpConfig</returns>
        public ILinTpConfig CreateLinTpConfig(string package, string shortName, string desc, ICommunicationCluster communicationCluster)
        {
            LinTpConfig element;
            // Name-only key; the first LinTpConfig under a name stays, whatever cluster a later
            // call passes.
            if (!allLinTpConfigs.TryGetValue(shortName, out element))
            {
                element = new LinTpConfig(package, shortName, desc, communicationCluster);
                allLinTpConfigs.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get LinTpConfig by shortName.
        /// </summary>
        /// <param name="shortName">shortName of LinTpConfig</param>
        /// <returns>ILinTpConfig or null, if no LinTpConfig with this shortName was found.</returns>
        public ILinTpConfig GetLinTpConfig(String shortName)
        {
            LinTpConfig ret;
            allLinTpConfigs.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<ILinTpConfig> LinTpConfigs
        {
            get
            {
                List<ILinTpConfig> ret = new List<ILinTpConfig>();
                foreach (KeyValuePair<string, LinTpConfig> kvp in allLinTpConfigs)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        // FlexrayAr

        /// <summary>
        /// Create a New FlexrayArTpConfig and add it to the list of all FlexrayArTpConfig-Elements.
        /// If an FlexrayArTpConfig with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>IFlexrayArTpConfig</returns>
        public IFlexrayArTpConfig CreateFlexrayArTpConfig(string package, string shortName, string desc, ICommunicationCluster communicationCluster)
        {
            FlexrayArTpConfig element;
            // FlexrayAr and Flexray TP configs are kept in separate registries, so one name may
            // exist once in each.
            if (!allFlexrayArTpConfigs.TryGetValue(shortName, out element))
            {
                element = new FlexrayArTpConfig(package, shortName, desc, communicationCluster);
                allFlexrayArTpConfigs.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get FlexrayArTpConfig by shortName.
        /// </summary>
        /// <param name="shortName">shortName of FlexrayArTpConfig</param>
        /// <returns>IFlexrayArTpConfig or null, if no FlexrayArTpConfig with this shortName was found.</returns>
        public IFlexrayArTpConfig GetFlexrayArTpConfig(String shortName)
        {
            FlexrayArTpConfig ret;
            allFlexrayArTpConfigs.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IFlexrayArTpConfig> FlexrayArTpConfigs
        {
            get
            {
                List<IFlexrayArTpConfig> ret = new List<IFlexrayArTpConfig>();
                foreach (KeyValuePair<string, FlexrayArTpConfig> kvp in allFlexrayArTpConfigs)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        // FlexrayTp
        
        /// <summary>
        /// Create a New FlexrayTpConfig and add it to the list of all FlexrayTpConfig-Elements.
        /// If an FlexrayTpConfig with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>IFlexrayTpConfig</returns>
        public IFlexrayTpConfig CreateFlexrayTpConfig(string package, string shortName, string desc, ICommunicationCluster communicationCluster)
        {
            FlexrayTpConfig element;
            // Separate from allFlexrayArTpConfigs; a name taken there does not block creation
            // here.
            if (!allFlexrayTpConfigs.TryGetValue(shortName, out element))
            {
                element = new FlexrayTpConfig(package, shortName, desc, communicationCluster);
                allFlexrayTpConfigs.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get FlexrayTpConfig by shortName.
        /// </summary>
        /// <param name="shortName">shortName of FlexrayTpConfig</param>
        /// <returns>IFlexrayTpConfig or null, if no FlexrayTpConfig with this shortName was found.</returns>
        public IFlexrayTpConfig GetFlexrayTpConfig(String shortName)
        {
            FlexrayTpConfig ret;
            allFlexrayTpConfigs.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IFlexrayTpConfig> FlexrayTpConfigs
        {
            get
            {
                List<IFlexrayTpConfig> ret = new List<IFlexrayTpConfig>();
                foreach (KeyValuePair<string, FlexrayTpConfig> kvp in allFlexrayTpConfigs)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion TP

        #region BusCluster

        /// <summary>
        /// Create a New CanCluster and add it to the list of all CanCluster-Elements.
        /// If an CanCluster with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>ICanCluster</returns>
        public ICanCluster CreateCanCluster(string package, string shortName, string desc)
        {
            CanCluster element;
            if (!allCanClusters.TryGetValue(shortName, out element))
            {
                // Every cluster takes ToolName and ToolVersion from the wrapped system, i.e. the
                // values fixed by the first CreateInstance call. Callers cannot give a cluster its
                // own tool data through this method.
                element = new CanCluster(package, shortName, desc, ToolName, ToolVersion);
                allCanClusters.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get CanCluster by shortName.
        /// </summary>
        /// <param name="shortName">shortName of CanCluster</param>
        /// <returns>ICanCluster or null, if no CanCluster with this shortName was found.</returns>
        public ICanCluster GetCanCluster(String shortName)
        {
            CanCluster ret;
            allCanClusters.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<ICanCluster> CanClusters
        {
            get
            {
                List<ICanCluster> ret = new List<ICanCluster>();
                foreach (KeyValuePair<string, CanCluster> kvp in allCanClusters)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        /// <summary>
        /// Create a New J1939Cluster and add it to the list of all J1939Cluster-Elements.
        /// If an J1939Cluster with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>IJ1939Cluster</returns>
        public IJ1939Cluster CreateJ1939Cluster(string package, string shortName, string desc)
        {
            J1939Cluster element;
            if (!allJ1939Clusters.TryGetValue(shortName, out element))
            {
                // Like CanCluster, the J1939 cluster is stamped with the system's tool name and
                // version, not with per-cluster values.
                element = new J1939Cluster(package, shortName, desc, ToolName, ToolVersion);
                allJ1939Clusters.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get J1939Cluster by shortName.
        /// </summary>
        /// <param name="shortName">shortName of J1939Cluster</param>
        /// <returns>IJ1939Cluster or null, if no J1939Cluster with this shortName was found.</returns>
        public IJ1939Cluster GetJ1939Cluster(String shortName)
        {
            J1939Cluster ret;
            allJ1939Clusters.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IJ1939Cluster> J1939Clusters
        {
            get
            {
                List<IJ1939Cluster> ret = new List<IJ1939Cluster>();
                foreach (KeyValuePair<string, J1939Cluster> kvp in allJ1939Clusters)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        /// <summary>
        /// Create a New LinCluster and add it to the list of all LinCluster-Elements.
        /// If an LinCluster with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>ILinCluster</returns>
        public ILinCluster CreateLinCluster(string package, string shortName, string desc)
        {
            LinCluster element;
            if (!allLinClusters.TryGetValue(shortName, out element))
            {
                // LIN clusters get the system's ToolName and ToolVersion. A duplicate shortName
                // leaves the stored cluster's tool data unchanged.
                element = new LinCluster(package, shortName, desc, ToolName, ToolVersion);
                allLinClusters.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get LinCluster by shortName.
        /// </summary>
        /// <param name="shortName">shortName of LinCluster</param>
        /// <returns>ILinCluster or null, if no LinCluster with this shortName was found.</returns>
        public ILinCluster GetLinCluster(String shortName)
        {
            LinCluster ret;
            allLinClusters.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<ILinCluster> LinClusters
        {
            get
            {
                List<ILinCluster> ret = new List<ILinCluster>();
                foreach (KeyValuePair<string, LinCluster> kvp in allLinClusters)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        /// <summary>
        /// Create a New FlexrayCluster and add it to the list of all FlexrayCluster-Elements.
        /// If an FlexrayCluster with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>IFlexrayCluster</returns>
        public IFlexrayCluster CreateFlexrayCluster(string package, string shortName, string desc)
        {
            FlexrayCluster element;
            if (!allFlexrayClusters.TryGetValue(shortName, out element))
            {
                // FlexRay clusters get the system's tool data. Each bus type has its own registry,
                // so the same shortName may be reused across CAN, J1939, LIN, FlexRay and
                // Ethernet.
                element = new FlexrayCluster(package, shortName, desc, ToolName, ToolVersion);
                allFlexrayClusters.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get FlexrayCluster by shortName.
        /// </summary>
        /// <param name="shortName">shortName of FlexrayCluster</param>
        /// <returns>IFlexrayCluster or null, if no FlexrayCluster with this shortName was found.</returns>
        public IFlexrayCluster GetFlexrayCluster(String shortName)
        {
            FlexrayCluster ret;
            allFlexrayClusters.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IFlexrayCluster> FlexrayClusters
        {
            get
            {
                List<IFlexrayCluster> ret = new List<IFlexrayCluster>();
                foreach (KeyValuePair<string, FlexrayCluster> kvp in allFlexrayClusters)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        /// <summary>
        /// Create a New EthernetCluster and add it to the list of all EthernetCluster-Elements.
        /// If an EthernetCluster with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>IEthernetCluster</returns>
        public IEthernetCluster CreateEthernetCluster(string package, string shortName, string desc)
        {
            EthernetCluster element;
            if (!allEthernetClusters.TryGetValue(shortName, out element))
            {
                // Ethernet clusters carry the system's ToolName and ToolVersion as well.
                element = new EthernetCluster(package, shortName, desc, ToolName, ToolVersion);
                allEthernetClusters.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get EthernetCluster by shortName.
        /// </summary>
        /// <param name="shortName">shortName of EthernetCluster</param>
        /// <returns>IEthernetCluster or null, if no EthernetCluster with this shortName was found.</returns>
        public IEthernetCluster GetEthernetCluster(String shortName)
        {
            EthernetCluster ret;
            allEthernetClusters.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IEthernetCluster> EthernetClusters
        {
            get
            {
                List<IEthernetCluster> ret = new List<IEthernetCluster>();
                foreach (KeyValuePair<string, EthernetCluster> kvp in allEthernetClusters)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion BusCluster

        #region EcuInstance

        /// <summary>
        /// Create a New EcuInstance and add it to the list of all EcuInstance-Elements.
        /// If an EcuInstance with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>IEcuInstance</returns>
        public IEcuInstance CreateEcuInstance(string package, string shortName, string desc)
        {
            // ECU names are upper-cased before lookup, unlike every other registry. Names that
            // differ only in letter case therefore count as duplicates, while the stored element
            // keeps the caller's original casing. A null shortName throws NullReferenceException
            // here, before the dictionary is reached.
            string name = shortName.ToUpper();
            EcuInstance element;
            // ToUpper follows the current culture. CreateEcuInstance, AddEcuInstance and
            // GetEcuInstance all use the same call, so a key built under one culture may not match
            // one built under another.
            if (!allEcuInstances.TryGetValue(name, out element))
            {
                element = new EcuInstance(package, shortName, desc);
                allEcuInstances.Add(name, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Add a DB held IEcuInstance to shared SystemManager
        /// </summary>
        /// <param name="shortName">shortName of IEcuInstance</param>
        /// <param name="ecuInstance">IEcuInstance held in another export database</param>
        public void AddEcuInstance(string shortName, IEcuInstance ecuInstance)
        {
            // Uses the same upper-casing as CreateEcuInstance, so GetEcuInstance finds a
            // referenced ECU whatever casing the caller uses.
            string name = shortName.ToUpper();
            // The first registration of a name wins. A later call with the same name is ignored
            // without notice, even if it passes a different ecuInstance. Only refEcuInstances is
            // checked, so one name can sit both here and in allEcuInstances.
            if (refEcuInstances.ContainsKey(name))
                return;
            // The referenced ECU is stored under the upper-cased key only. The shortName argument
            // is not otherwise compared with the ecuInstance it comes with.
            refEcuInstances.Add(name, ecuInstance);
        }

        /// <summary>
        /// Get EcuInstance by shortName.
        /// </summary>
        /// <param name="shortName">shortName of EcuInstance</param>
        /// <returns>IEcuInstance or null, if no EcuInstance with this shortName was found.</returns>
        public IEcuInstance GetEcuInstance(String shortName)
        {
            string name = shortName.ToUpper();
            //the EcuInstance was created in the current export database
            EcuInstance eu;
            // ECUs created here take precedence. If one upper-cased name exists in both
            // dictionaries, the entry from allEcuInstances is returned and the referenced one is
            // never reached.
            allEcuInstances.TryGetValue(name, out eu);
            if (eu != null)
                return eu;
            //the EcuInstance was created via AddEcuInstance and belongs to an another export database
            IEcuInstance re;
            // Reached only when no local ECU matched. re stays null if neither dictionary holds
            // the name, which gives the documented null result.
            refEcuInstances.TryGetValue(name, out re);
            return re;
        }

        public List<IEcuInstance> EcuInstances
        {
            get
            {
                List<IEcuInstance> ret = new List<IEcuInstance>();
                // Lists only ECUs created by CreateEcuInstance, ordered by upper-cased name. ECUs
                // added through AddEcuInstance are reachable by name but never appear here.
                foreach (KeyValuePair<string, EcuInstance> kvp in allEcuInstances)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion EcuInstance

        #region Machine

        /// <summary>
        /// Create a New Machine and add it to the list of all Machine-Elements.
        /// If an Machine with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>IMachine</returns>
        public IMachine CreateMachine(string package, string shortName, string desc)
        {
            Machine element;
            // Keyed by shortName as given, without the upper-casing used for ECU instances, so
            // machine names are case-sensitive.
            if (!allMachines.TryGetValue(shortName, out element))
            {
                element = new Machine(package, shortName, desc);
                allMachines.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get Machine by shortName.
        /// </summary>
        /// <param name="shortName">shortName of Machine</param>
        /// <returns>IMachine or null, if no Machine with this shortName was found.</returns>
        public IMachine GetMachine(String shortName)
        {
            Machine ret;
            allMachines.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IMachine> Machines
        {
            get
            {
                List<IMachine> ret = new List<IMachine>();
                foreach (KeyValuePair<string, Machine> kvp in allMachines)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion Machine

        #region Gateway

        /// <summary>
        /// Create a New Gateway and add it to the list of all Gateway-Elements.
        /// If an Gateway with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="ecuInstance">ecuInstance</param>
        /// <returns>IGateway</returns>
        public IGateway CreateGateway(string package, string shortName, string desc, IEcuInstance ecuInstance)
        {
            Gateway element;
            // Keyed by name only. ecuInstance is passed as an object; it may come from either ECU
            // dictionary via GetEcuInstance.
            if (!allGateways.TryGetValue(shortName, out element))
            {
                element = new Gateway(package, shortName, desc, ecuInstance);
                allGateways.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get Gateway by shortName.
        /// </summary>
        /// <param name="shortName">shortName of Gateway</param>
        /// <returns>IGateway or null, if no Gateway with this shortName was found.</returns>
        public IGateway GetGateway(String shortName)
        {
            Gateway ret;
            allGateways.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IGateway> Gateways
        {
            get
            {
                List<IGateway> ret = new List<IGateway>();
                foreach (KeyValuePair<string, Gateway> kvp in allGateways)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion Gateway

        #region IPduGroup

        #region ISignalIPduGroup

        /// <summary>
        /// Create a New ISignalIPduGroup and add it to the list of all ISignalIPduGroup-Elements.
        /// If an ISignalIPduGroup with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="direction">direction</param>
        /// <returns>IISignalIPduGroup</returns>
        public IISignalIPduGroup CreateISignalIPduGroup(string package, string shortName, string desc, CommunicationDirection direction)
        {
            ISignalIPduGroup element;
            // direction is not part of the key, so an incoming and an outgoing group cannot share
            // a shortName.
            if (!allISignalIPduGroups.TryGetValue(shortName, out element))
            {
                element = new ISignalIPduGroup(package, shortName, desc, direction);
                allISignalIPduGroups.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get ISignalIPduGroup by shortName.
        /// </summary>
        /// <param name="shortName">shortName of ISignalIPduGroup</param>
        /// <returns>IISignalIPduGroup or null, if no ISignalIPduGroup with this shortName was found.</returns>
        public IISignalIPduGroup GetISignalIPduGroup(String shortName)
        {
            ISignalIPduGroup ret;
            allISignalIPduGroups.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IISignalIPduGroup> ISignalIPduGroups
        {
            get
            {
                List<IISignalIPduGroup> ret = new List<IISignalIPduGroup>();
                foreach (KeyValuePair<string, ISignalIPduGroup> kvp in allISignalIPduGroups)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion ISignalIPduGroup

        #region PdurIPduGroup

        /// <summary>
        /// Create a New PdurIPduGroup and add it to the list of all PdurIPduGroup-Elements.
        /// If an PdurIPduGroup with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>IPdurIPduGroup</returns>
        public IPdurIPduGroup CreatePdurIPduGroup(string package, string shortName, string desc)
        {
            PdurIPduGroup element;
            // A taken shortName returns null and leaves the stored group as it was.
            if (!allPdurIPduGroups.TryGetValue(shortName, out element))
            {
                element = new PdurIPduGroup(package, shortName, desc);
                allPdurIPduGroups.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get PdurIPduGroup by shortName.
        /// </summary>
        /// <param name="shortName">shortName of PdurIPduGroup</param>
        /// <returns>IPdurIPduGroup or null, if no PdurIPduGroup with this shortName was found.</returns>
        public IPdurIPduGroup GetPdurIPduGroup(String shortName)
        {
            PdurIPduGroup ret;
            allPdurIPduGroups.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IPdurIPduGroup> PdurIPduGroups
        {
            get
            {
                List<IPdurIPduGroup> ret = new List<IPdurIPduGroup>();
                foreach (KeyValuePair<string, PdurIPduGroup> kvp in allPdurIPduGroups)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion PdurIPduGroup

        #endregion IPduGroup

        #region Frames to IPdus

        #region CanFrame

        /// <summary>
        /// Create a New CanFrame and add it to the list of all CanFrame-Elements.
        /// If an CanFrame with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="frameLength">frameLength</param>
        /// <returns>ICanFrame</returns>
        public ICanFrame CreateCanFrame(string package, string shortName, string suffix, string desc, long frameLength)
        {
            CanFrame element;
            // The key is shortName followed directly by suffix. The same shortName with different
            // suffixes gives separate frames, and GetCanFrame finds one only with the same suffix.
            // Because the parts are simply joined, ("AB","C") and ("A","BC") form one key, and the
            // second creation is refused.
            if (!allCanFrames.TryGetValue(shortName+suffix, out element))
            {
                element = new CanFrame(package, shortName, suffix, desc, frameLength);
                // The key is rebuilt from the same two parts as the lookup above, so the test and
                // the insert always agree. A null shortName or suffix does not throw here, since
                // the joined key is never null.
                allCanFrames.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get CanFrame by shortName.
        /// </summary>
        /// <param name="shortName">shortName of CanFrame</param>
        /// <returns>ICanFrame or null, if no CanFrame with this shortName was found.</returns>
        public ICanFrame GetCanFrame(String shortName, string suffix)
        {
            CanFrame ret;
            // Pass the suffix used at creation; shortName alone does not find a frame created with
            // a non-empty suffix.
            allCanFrames.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<ICanFrame> CanFrames
        {
            get
            {
                List<ICanFrame> ret = new List<ICanFrame>();
                // Ordered by the joined shortName+suffix key, so frames with a common shortName
                // appear together, sorted by suffix.
                foreach (KeyValuePair<string, CanFrame> kvp in allCanFrames)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion CanFrame

        #region LinUnconditionalFrame

        /// <summary>
        /// Create a New LinUnconditionalFrame and add it to the list of all LinUnconditionalFrame-Elements.
        /// If an LinUnconditionalFrame with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="frameLength">frameLength</param>
        /// <returns>ILinUnconditionalFrame</returns>
        public ILinUnconditionalFrame CreateLinUnconditionalFrame(string package, string shortName, string suffix, string desc, long frameLength)
        {
            LinUnconditionalFrame element;
            // Keyed by shortName plus suffix, like CanFrame. frameLength is not part of the key
            // and is not range-checked here; a refused duplicate keeps its first length.
            if (!allLinUnconditionalFrames.TryGetValue(shortName+suffix, out element))
            {
                element = new LinUnconditionalFrame(package, shortName, suffix, desc, frameLength);
                allLinUnconditionalFrames.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get LinUnconditionalFrame by shortName.
        /// </summary>
        /// <param name="shortName">shortName of LinUnconditionalFrame</param>
        /// <returns>ILinUnconditionalFrame or null, if no LinUnconditionalFrame with this shortName was found.</returns>
        public ILinUnconditionalFrame GetLinUnconditionalFrame(String shortName, string suffix)
        {
            LinUnconditionalFrame ret;
            // The same suffix as at creation is required for a hit.
            allLinUnconditionalFrames.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<ILinUnconditionalFrame> LinUnconditionalFrames
        {
            get
            {
                List<ILinUnconditionalFrame> ret = new List<ILinUnconditionalFrame>();
                foreach (KeyValuePair<string, LinUnconditionalFrame> kvp in allLinUnconditionalFrames)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion LinUnconditionalFrame

        #region LinSporadicFrame

        /// <summary>
        /// Create a New LinSporadicFrame and add it to the list of all LinSporadicFrame-Elements.
        /// If an LinSporadicFrame with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="frameLength">frameLength</param>
        /// <returns>ILinSporadicFrame</returns>
        public ILinSporadicFrame CreateLinSporadicFrame(string package, string shortName, string suffix, string desc, long frameLength)
        {
            LinSporadicFrame element;
            // Sporadic frames have their own registry, so one shortName+suffix may be used once
            // here and once more as an unconditional or event-triggered frame.
            if (!allLinSporadicFrames.TryGetValue(shortName+suffix, out element))
            {
                element = new LinSporadicFrame(package, shortName, suffix, desc, frameLength);
                allLinSporadicFrames.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get LinSporadicFrame by shortName.
        /// </summary>
        /// <param name="shortName">shortName of LinSporadicFrame</param>
        /// <returns>ILinSporadicFrame or null, if no LinSporadicFrame with this shortName was found.</returns>
        public ILinSporadicFrame GetLinSporadicFrame(String shortName, string suffix)
        {
            LinSporadicFrame ret;
            allLinSporadicFrames.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<ILinSporadicFrame> LinSporadicFrames
        {
            get
            {
                List<ILinSporadicFrame> ret = new List<ILinSporadicFrame>();
                foreach (KeyValuePair<string, LinSporadicFrame> kvp in allLinSporadicFrames)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion LinSporadicFrame

        #region LinEventTriggeredFrame

        /// <summary>
        /// Create a New LinEventTriggeredFrame and add it to the list of all LinEventTriggeredFrame-Elements.
        /// If an LinEventTriggeredFrame with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="frameLength">frameLength</param>
        /// <returns>ILinEventTriggeredFrame</returns>
        public ILinEventTriggeredFrame CreateLinEventTriggeredFrame(string package, string shortName, string suffix, string desc, long frameLength)
        {
            LinEventTriggeredFrame element;
            // Keyed by shortName plus suffix; a duplicate key leaves the stored frame and its
            // frameLength as they were.
            if (!allLinEventTriggeredFrames.TryGetValue(shortName+suffix, out element))
            {
                element = new LinEventTriggeredFrame(package, shortName, suffix, desc, frameLength);
                allLinEventTriggeredFrames.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get LinEventTriggeredFrame by shortName.
        /// </summary>
        /// <param name="shortName">shortName of LinEventTriggeredFrame</param>
        /// <returns>ILinEventTriggeredFrame or null, if no LinEventTriggeredFrame with this shortName was found.</returns>
        public ILinEventTriggeredFrame GetLinEventTriggeredFrame(String shortName, string suffix)
        {
            LinEventTriggeredFrame ret;
            allLinEventTriggeredFrames.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<ILinEventTriggeredFrame> LinEventTriggeredFrames
        {
            get
            {
                List<ILinEventTriggeredFrame> ret = new List<ILinEventTriggeredFrame>();
                foreach (KeyValuePair<string, LinEventTriggeredFrame> kvp in allLinEventTriggeredFrames)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion LinEventTriggeredFrame

        #region FlexrayFrame

        /// <summary>
        /// Create a New FlexrayFrame and add it to the list of all FlexrayFrame-Elements.
        /// If an FlexrayFrame with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="frameLength">frameLength</param>
        /// <returns>IFlexrayFrame</returns>
        public IFlexrayFrame CreateFlexrayFrame(string package, string shortName, string suffix, string desc, long frameLength)
        {
            FlexrayFrame element;
            // FlexRay frames use the shortName plus suffix key too. The returned null on a
            // duplicate gives no hint whether frameLength differed.
            if (!allFlexrayFrames.TryGetValue(shortName+suffix, out element))
            {
                element = new FlexrayFrame(package, shortName, suffix, desc, frameLength);
                allFlexrayFrames.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get FlexrayFrame by shortName.
        /// </summary>
        /// <param name="shortName">shortName of FlexrayFrame</param>
        /// <returns>IFlexrayFrame or null, if no FlexrayFrame with this shortName was found.</returns>
        public IFlexrayFrame GetFlexrayFrame(String shortName, string suffix)
        {
            FlexrayFrame ret;
            allFlexrayFrames.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<IFlexrayFrame> FlexrayFrames
        {
            get
            {
                List<IFlexrayFrame> ret = new List<IFlexrayFrame>();
                foreach (KeyValuePair<string, FlexrayFrame> kvp in allFlexrayFrames)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion FlexrayFrame

        #endregion Frames to IPdus

        #region IPdu

        #region ISignalIPdu

        /// <summary>
        /// Create a New ISignalIPdu and add it to the list of all ISignalIPdu-Elements.
        /// If an ISignalIPdu with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="length">length</param>
        /// <param name="unusedBitPattern">unusedBitPattern</param>
        /// <returns>IISignalIPdu</returns>
        public IISignalIPdu CreateISignalIPdu(string package, string shortName, string suffix, string desc, long length, long unusedBitPattern)
        {
            ISignalIPdu element;
            // Keyed by shortName plus suffix. length and unusedBitPattern are neither part of the
            // key nor checked here, and a duplicate leaves the stored PDU untouched.
            if (!allISignalIPdus.TryGetValue(shortName+suffix, out element))
            {
                element = new ISignalIPdu(package, shortName, suffix, desc, length, unusedBitPattern);
                allISignalIPdus.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get ISignalIPdu by shortName.
        /// </summary>
        /// <param name="shortName">shortName of ISignalIPdu</param>
        /// <returns>IISignalIPdu or null, if no ISignalIPdu with this shortName was found.</returns>
        public IISignalIPdu GetISignalIPdu(String shortName, string suffix)
        {
            ISignalIPdu ret;
            // A lookup without the creation suffix misses and returns null.
            allISignalIPdus.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<IISignalIPdu> ISignalIPdus
        {
            get
            {
                List<IISignalIPdu> ret = new List<IISignalIPdu>();
                // Ordered by the joined shortName+suffix key.
                foreach (KeyValuePair<string, ISignalIPdu> kvp in allISignalIPdus)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion ISignalIPdu

        #region MultiplexedIPdu

        /// <summary>
        /// Create a New MultiplexedIPdu and add it to the list of all MultiplexedIPdu-Elements.
        /// If an MultiplexedIPdu with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="length">length</param>
        /// <param name="selectorFieldByteOrder">selectorFieldByteOrder</param>
        /// <param name="selectorFieldLength">selectorFieldLength</param>
        /// <param name="selectorFieldStartPosition">selectorFieldStartPosition</param>
        /// <param name="triggerMode">triggerMode</param>
        /// <param name="unusedBitPattern">unusedBitPattern</param>
        /// <returns>IMultiplexedIPdu</returns>
        public IMultiplexedIPdu CreateMultiplexedIPdu(string package, string shortName, string suffix, string desc, long length, ByteOrder selectorFieldByteOrder, long selectorFieldLength, long selectorFieldStartPosition, TriggerMode? triggerMode, long unusedBitPattern)
        {
            MultiplexedIPdu element;
            // None of the selector-field arguments take part in the key. Two multiplexed PDUs with
            // the same shortName+suffix but different selector layouts still collide, and the
            // first one stays.
            if (!allMultiplexedIPdus.TryGetValue(shortName+suffix, out element))
            {
                element = new MultiplexedIPdu(package, shortName, suffix, desc, length, selectorFieldByteOrder, selectorFieldLength, selectorFieldStartPosition,  triggerMode, unusedBitPattern);
                allMultiplexedIPdus.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get MultiplexedIPdu by shortName.
        /// </summary>
        /// <param name="shortName">shortName of MultiplexedIPdu</param>
        /// <returns>IMultiplexedIPdu or null, if no MultiplexedIPdu with this shortName was found.</returns>
        public IMultiplexedIPdu GetMultiplexedIPdu(String shortName, string suffix)
        {
            MultiplexedIPdu ret;
            allMultiplexedIPdus.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<IMultiplexedIPdu> MultiplexedIPdus
        {
            get
            {
                List<IMultiplexedIPdu> ret = new List<IMultiplexedIPdu>();
                foreach (KeyValuePair<string, MultiplexedIPdu> kvp in allMultiplexedIPdus)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion MultiplexedIPdu

        #region OvTpIPdu

        /// <summary>
        /// Create a New OvTpIPdu and add it to the list of all OvTpIPdu-Elements.
        /// If an OvTpIPdu with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="length">length</param>
        /// <returns>IOvTpIPdu</returns>
        public IOvTpIPdu CreateOvTpIPdu(string package, string shortName, string suffix, string desc, long length)
        {
            OvTpIPdu element;
            // Both CreateOvTpIPdu overloads share allOvTpIPdus. A shortName+suffix taken through
            // one overload is refused by the other.
            if (!allOvTpIPdus.TryGetValue(shortName+suffix, out element))
            {
                element = new OvTpIPdu(package, shortName, suffix, desc, length);
                allOvTpIPdus.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Create a New OvTpIPdu and add it to the list of all OvTpIPdu-Elements.
        /// If an OvTpIPdu with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="length">length</param>
        /// <param name="pduType">pduType</param>
        /// <param name="communicationType">communicationType</param>
        /// <returns>IOvTpIPdu</returns>
        public IOvTpIPdu CreateOvTpIPdu(string package, string shortName, string suffix, string desc, long length, DiagPduType pduType, TpCommunicationType communicationType)
        {
            OvTpIPdu element;
            // Same key and registry as the shorter overload. pduType and communicationType do not
            // make a second entry possible for a key that is already taken.
            if (!allOvTpIPdus.TryGetValue(shortName+suffix, out element))
            {
                element = new OvTpIPdu(package, shortName, suffix, desc, length, pduType, communicationType);
                allOvTpIPdus.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get OvTpIPdu by shortName.
        /// </summary>
        /// <param name="shortName">shortName of OvTpIPdu</param>
        /// <returns>IOvTpIPdu or null, if no OvTpIPdu with this shortName was found.</returns>
        public IOvTpIPdu GetOvTpIPdu(String shortName, string suffix)
        {
            OvTpIPdu ret;
            allOvTpIPdus.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<IOvTpIPdu> OvTpIPdus
        {
            get
            {
                List<IOvTpIPdu> ret = new List<IOvTpIPdu>();
                foreach (KeyValuePair<string, OvTpIPdu> kvp in allOvTpIPdus)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion OvTpIPdu

        #region UserDefinedIPdu

        /// <summary>
        /// Create a New UserDefinedIPdu and add it to the list of all UserDefinedIPdu-Elements.
        /// If an UserDefinedIPdu with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="length">length</param>
        /// <returns>IUserDefinedIPdu</returns>
        public IUserDefinedIPdu CreateUserDefinedIPdu(string package, string shortName, string suffix, string desc, long length)
        {
            UserDefinedIPdu element;
            // UserDefinedIPdu and UserDefinedPdu are kept apart, so one shortName+suffix may exist
            // once in each.
            if (!allUserDefinedIPdus.TryGetValue(shortName+suffix, out element))
            {
                element = new UserDefinedIPdu(package, shortName, suffix, desc, length);
                allUserDefinedIPdus.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get UserDefinedIPdu by shortName.
        /// </summary>
        /// <param name="shortName">shortName of UserDefinedIPdu</param>
        /// <returns>IUserDefinedIPdu or null, if no UserDefinedIPdu with this shortName was found.</returns>
        public IUserDefinedIPdu GetUserDefinedIPdu(String shortName, string suffix)
        {
            UserDefinedIPdu ret;
            allUserDefinedIPdus.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<IUserDefinedIPdu> UserDefinedIPdus
        {
            get
            {
                List<IUserDefinedIPdu> ret = new List<IUserDefinedIPdu>();
                foreach (KeyValuePair<string, UserDefinedIPdu> kvp in allUserDefinedIPdus)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion UserDefinedIPdu

        #endregion IPdu

        #region Pdu

        #region UserDefinedPdu

        /// <summary>
        /// Create a New UserDefinedPdu and add it to the list of all UserDefinedPdu-Elements.
        /// If an UserDefinedPdu with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="length">length</param>
        /// <returns>IUserDefinedPdu</returns>
        public IUserDefinedPdu CreateUserDefinedPdu(string package, string shortName, string suffix, string desc, long length)
        {
            UserDefinedPdu element;
            // Kept apart from allUserDefinedIPdus; a match there does not block creation here.
            if (!allUserDefinedPdus.TryGetValue(shortName+suffix, out element))
            {
                element = new UserDefinedPdu(package, shortName, suffix, desc, length);
                allUserDefinedPdus.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get UserDefinedPdu by shortName.
        /// </summary>
        /// <param name="shortName">shortName of UserDefinedPdu</param>
        /// <returns>IUserDefinedPdu or null, if no UserDefinedPdu with this shortName was found.</returns>
        public IUserDefinedPdu GetUserDefinedPdu(String shortName, string suffix)
        {
            UserDefinedPdu ret;
            allUserDefinedPdus.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<IUserDefinedPdu> UserDefinedPdus
        {
            get
            {
                List<IUserDefinedPdu> ret = new List<IUserDefinedPdu>();
                foreach (KeyValuePair<string, UserDefinedPdu> kvp in allUserDefinedPdus)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion UserDefinedPdu

        #region J1939DcmIPdu

        /// <summary>
        /// Create a New J1939DcmIPdu and add it to the list of all J1939DcmIPdu-Elements.
        /// If an J1939DcmIPdu with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="length">length</param>
        /// <param name="diagnosticMessageType">diagnosticMessageType</param>
        /// <returns>IJ1939DcmIPdu</returns>
        public IJ1939DcmIPdu CreateJ1939DcmIPdu(string package, string shortName, string suffix, string desc, long length, long diagnosticMessageType)
        {
            J1939DcmIPdu element;
            // diagnosticMessageType is passed on as a plain long, with no range check here, and is
            // not part of the key.
            if (!allJ1939DcmIPdus.TryGetValue(shortName+suffix, out element))
            {
                element = new J1939DcmIPdu(package, shortName, suffix, desc, length, diagnosticMessageType);
                allJ1939DcmIPdus.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get J1939DcmIPdu by shortName.
        /// </summary>
        /// <param name="shortName">shortName of J1939DcmIPdu</param>
        /// <returns>IJ1939DcmIPdu or null, if no J1939DcmIPdu with this shortName was found.</returns>
        public IJ1939DcmIPdu GetJ1939DcmIPdu(String shortName, string suffix)
        {
            J1939DcmIPdu ret;
            allJ1939DcmIPdus.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<IJ1939DcmIPdu> J1939DcmIPdus
        {
            get
            {
                List<IJ1939DcmIPdu> ret = new List<IJ1939DcmIPdu>();
                foreach (KeyValuePair<string, J1939DcmIPdu> kvp in allJ1939DcmIPdus)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion J1939DcmIPdu

        #region DcmIPdu

        /// <summary>
        /// Create a New DcmIPdu and add it to the list of all DcmIPdu-Elements.
        /// If an DcmIPdu with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="length">length</param>
        /// <param name="pduType">pduType</param>
        /// <param name="communicationType">communicationType</param>
        /// <returns>IDcmIPdu</returns>
        public IDcmIPdu CreateDcmIPdu(string package, string shortName, string suffix, string desc, long length, DiagPduType pduType, TpCommunicationType communicationType)
        {
            DcmIPdu element;
            // pduType and communicationType are not part of the key. A second DcmIPdu with the
            // same shortName+suffix but another type is refused.
            if (!allDcmIPdus.TryGetValue(shortName+suffix, out element))
            {
                element = new DcmIPdu(package, shortName, suffix, desc, length, pduType, communicationType);
                allDcmIPdus.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get DcmIPdu by shortName.
        /// </summary>
        /// <param name="shortName">shortName of DcmIPdu</param>
        /// <returns>IDcmIPdu or null, if no DcmIPdu with this shortName was found.</returns>
        public IDcmIPdu GetDcmIPdu(String shortName, string suffix)
        {
            DcmIPdu ret;
            allDcmIPdus.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<IDcmIPdu> DcmIPdus
        {
            get
            {
                List<IDcmIPdu> ret = new List<IDcmIPdu>();
                foreach (KeyValuePair<string, DcmIPdu> kvp in allDcmIPdus)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion DcmIPdu

        #region SecuredIPdu

        /// <summary>
        /// Create a New SecuredIPdu and add it to the list of all SecuredIPdu-Elements.
        /// If an SecuredIPdu with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="length">length</param>
        /// <returns></returns>
        public ISecuredIPdu CreateSecuredIPdu(string package, string shortName, string suffix, string desc, long length)
        {
            SecuredIPdu element;
            // Keyed by shortName plus suffix. length is stored as given.
            if (!allSecuredIPdus.TryGetValue(shortName+suffix, out element))
            {
                element = new SecuredIPdu(package, shortName, suffix, desc, length);
                allSecuredIPdus.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get SecuredIPdu by shortName.
        /// </summary>
        /// <param name="shortName">shortName of SecuredIPdu</param>
        /// <returns>ISecuredIPdu or null, if no SecuredIPdu with this shortName was found.</returns>
        public ISecuredIPdu GetSecuredIPdu(String shortName, string suffix)
        {
            SecuredIPdu ret;
            allSecuredIPdus.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<ISecuredIPdu> SecuredIPdus
        {
            get
            {
                List<ISecuredIPdu> ret = new List<ISecuredIPdu>();
                foreach (KeyValuePair<string, SecuredIPdu> kvp in allSecuredIPdus)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion SecuredIPdu

        #region XcpPdu

        /// <summary>
        /// Create a New XcpPdu and add it to the list of all XcpPdu-Elements.
        /// If an XcpPdu with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="length">length</param>
        /// <returns></returns>
        public IXcpPdu CreateXcpPdu(string package, string shortName, string suffix, string desc, long length)
        {
            XcpPdu element;
            // Keyed by shortName plus suffix; a duplicate returns null and leaves the stored
            // element as it was.
            if (!allXcpPdus.TryGetValue(shortName+suffix, out element))
            {
                element = new XcpPdu(package, shortName, suffix, desc, length);
                allXcpPdus.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get XcpPdu by shortName.
        /// </summary>
        /// <param name="shortName">shortName of XcpPdu</param>
        /// <returns>IXcpPdu or null, if no XcpPdu with this shortName was found.</returns>
        public IXcpPdu GetXcpPdu(String shortName, string suffix)
        {
            XcpPdu ret;
            allXcpPdus.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<IXcpPdu> XcpPdus
        {
            get
            {
                List<IXcpPdu> ret = new List<IXcpPdu>();
                foreach (KeyValuePair<string, XcpPdu> kvp in allXcpPdus)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion XcpPdu

        #region NmPdu

        /// <summary>
        /// Create a New NmPdu and add it to the list of all NmPdu-Elements.
        /// If an NmPdu with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="length">length</param>
        /// <returns></returns>
        public INmPdu CreateNmPdu(string package, string shortName, string suffix, string desc, long length)
        {
            NmPdu element;
            // NM PDUs are kept apart from NmConfig entries, so the same name may be used for both.
            if (!allNmPdus.TryGetValue(shortName+suffix, out element))
            {
                element = new NmPdu(package, shortName, suffix, desc, length);
                allNmPdus.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get NmPdu by shortName.
        /// </summary>
        /// <param name="shortName">shortName of NmPdu</param>
        /// <returns>INmPdu or null, if no NmPdu with this shortName was found.</returns>
        public INmPdu GetNmPdu(String shortName, string suffix)
        {
            NmPdu ret;
            allNmPdus.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<INmPdu> NmPdus
        {
            get
            {
                List<INmPdu> ret = new List<INmPdu>();
                foreach (KeyValuePair<string, NmPdu> kvp in allNmPdus)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion NmPdu

        #region NPdu

        /// <summary>
        /// Create a New NPdu and add it to the list of all NPdu-Elements.
        /// If an NPdu with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="length">length</param>
        /// <returns></returns>
        public INPdu CreateNPdu(string package, string shortName, string suffix, string desc, long length)
        {
            NPdu element;
            // Keyed by shortName plus suffix; length is not validated here.
            if (!allNPdus.TryGetValue(shortName+suffix, out element))
            {
                element = new NPdu(package, shortName, suffix, desc, length);
                allNPdus.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get NPdu by shortName.
        /// </summary>
        /// <param name="shortName">shortName of NPdu</param>
        /// <returns>INPdu or null, if no NPdu with this shortName was found.</returns>
        public INPdu GetNPdu(String shortName, string suffix)
        {
            NPdu ret;
            allNPdus.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<INPdu> NPdus
        {
            get
            {
                List<INPdu> ret = new List<INPdu>();
                foreach (KeyValuePair<string, NPdu> kvp in allNPdus)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion NPdu

        #endregion Pdu

        #region ISignal

        /// <summary>
        /// Create a New ISignal and add it to the list of all ISignal-Elements.
        /// If an ISignal with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="dataTypePolicy">dataTypePolicy</param>
        /// <param name="initValue">initValue</param>
        /// <param name="uinitValue">uinitValue</param>
        /// <param name="length">length</param>
        /// <param name="baseType">baseType</param>
        /// <param name="compuMethod">compuMethod</param>
        /// <param name="invalidValue">invalidValue</param>
        /// <param name="unit">unit</param>
        /// <param name="systemSignal">systemSignal</param>
        /// <returns>IISignal</returns>
        public IISignal CreateISignal(string package, string shortName, string suffix, string desc, DataTypePolicy dataTypePolicy, double? initValue, ulong? uinitValue, long length, ISwBaseType baseType, ICompuMethod compuMethod, double? invalidValue, IUnit unit, ISystemSignal systemSignal)
        {
            ISignal element;
            // Keyed by shortName plus suffix. None of the value, type or reference arguments take
            // part in the key. initValue and uinitValue are both nullable and passed on as given,
            // so any choice between them is left to ISignal. The referenced baseType, compuMethod,
            // unit and systemSignal must already exist, since they are passed as objects rather
            // than by name.
            if (!allISignals.TryGetValue(shortName+suffix, out element))
            {
                element = new ISignal(package, shortName, suffix, desc, dataTypePolicy, initValue, uinitValue, length, baseType, compuMethod, invalidValue, unit, systemSignal);
                allISignals.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get ISignal by shortName.
        /// </summary>
        /// <param name="shortName">shortName of ISignal</param>
        /// <returns>IISignal or null, if no ISignal with this shortName was found.</returns>
        public IISignal GetISignal(String shortName, string suffix)
        {
            ISignal ret;
            // Pass the suffix used at creation; the shortName of the referenced system signal does
            // not help here.
            allISignals.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<IISignal> ISignals
        {
            get
            {
                List<IISignal> ret = new List<IISignal>();
                foreach (KeyValuePair<string, ISignal> kvp in allISignals)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion IISignal

        #region ISignalGroup

        /// <summary>
        /// Create a New ISignalGroup and add it to the list of all ISignalGroup-Elements.
        /// If an ISignalGroup with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="systemSignalGroup">systemSignalGroup</param>
        /// <returns>IISignalGroup</returns>
        public IISignalGroup CreateISignalGroup(string package, string shortName, string suffix, string desc, ISystemSignalGroup systemSignalGroup)
        {
            ISignalGroup element;
            // Keyed by shortName plus suffix. systemSignalGroup is not part of the key, so one
            // name cannot map to two different system signal groups.
            if (!allISignalGroups.TryGetValue(shortName+suffix, out element))
            {
                element = new ISignalGroup(package, shortName, suffix, desc, systemSignalGroup);
                allISignalGroups.Add(shortName+suffix, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get ISignalGroup by shortName.
        /// </summary>
        /// <param name="shortName">shortName of ISignalGroup</param>
        /// <returns>IISignalGroup or null, if no ISignalGroup with this shortName was found.</returns>
        public IISignalGroup GetISignalGroup(String shortName, string suffix)
        {
            ISignalGroup ret;
            allISignalGroups.TryGetValue(shortName + suffix, out ret);
            return ret;
        }

        public List<IISignalGroup> ISignalGroups
        {
            get
            {
                List<IISignalGroup> ret = new List<IISignalGroup>();
                foreach (KeyValuePair<string, ISignalGroup> kvp in allISignalGroups)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion ISignalGroup

        #region SwBaseType

        /// <summary>
        /// Create a New SwBaseType and add it to the list of all SwBaseType-Elements.
        /// If an SwBaseType with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="baseTypeSize">baseTypeSize</param>
        /// <param name="maxBaseTypeSize">maxBaseTypeSize</param>
        /// <param name="baseTypeEncoding">baseTypeEncoding</param>
        /// <returns>ISwBaseType</returns>
        public ISwBaseType CreateSwBaseType(string package, string shortName, string desc, long? baseTypeSize, long? maxBaseTypeSize, BaseTypeEncoding? baseTypeEncoding)
        {
            SwBaseType element;
            // None of the size or encoding arguments take part in the key; a refused duplicate
            // keeps its first size and encoding.
            if (!allSwBaseTypes.TryGetValue(shortName, out element))
            {
                element = new SwBaseType(package, shortName, desc, baseTypeSize, maxBaseTypeSize, baseTypeEncoding);
                allSwBaseTypes.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get SwBaseType by shortName.
        /// </summary>
        /// <param name="shortName">shortName of SwBaseType</param>
        /// <returns>ISwBaseType or null, if no SwBaseType with this shortName was found.</returns>
        public ISwBaseType GetSwBaseType(String shortName)
        {
            SwBaseType ret;
            allSwBaseTypes.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<ISwBaseType> SwBaseTypes
        {
            get
            {
                List<ISwBaseType> ret = new List<ISwBaseType>();
                foreach (KeyValuePair<string, SwBaseType> kvp in allSwBaseTypes)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion SwBaseTypes

        #region CompuMethod

        /// <summary>
        /// Create a New CompuMethod and add it to the list of all CompuMethod-Elements.
        /// If an CompuMethod with the same shortName or network name exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="unit">unit</param>
        /// <returns>ICompuMethod</returns>
        public ICompuMethod CreateCompuMethod(string package, string shortName, string desc, IUnit unit)
        {
            CompuMethod element;
            // Creation is also refused when shortName is a key of dbNetworkName2CmName, even if
            // allCompuMethods holds nothing under that name. A null result therefore does not mean
            // GetCompuMethod will find an element.
            if (!allCompuMethods.TryGetValue(shortName, out element) && !dbNetworkName2CmName.ContainsKey(shortName))
            {
                element = new CompuMethod(package, shortName, desc, unit);
                // Only allCompuMethods is written. dbNetworkName2CmName is not updated, so
                // CompuMethodAlreadyCreated does not report CompuMethods created here.
                allCompuMethods.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get CompuMethod by shortName.
        /// </summary>
        /// <param name="shortName">shortName of CompuMethod</param>
        /// <returns>ICompuMethod or null, if no CompuMethod with this shortName was found.</returns>
        public ICompuMethod GetCompuMethod(String shortName)
        {
            CompuMethod ret;
            // Searches allCompuMethods only; names known solely as keys of dbNetworkName2CmName
            // return null.
            allCompuMethods.TryGetValue(shortName, out ret);
            return ret;
        }

        /// <summary>
        /// Check if CompuMethod already exists by network name
        /// </summary>
        /// <param name="shortName">network name to check</param>
        /// <returns>true: CompuMethod with network name already exists</returns>
        public bool CompuMethodAlreadyCreated(String shortName)
        {
            string cm;
            // Tests only the keys of dbNetworkName2CmName. A CompuMethod created through
            // CreateCompuMethod under the same name does not make this return true. A null
            // shortName throws ArgumentNullException.
            return dbNetworkName2CmName.TryGetValue(shortName, out cm);
        }

        public List<ICompuMethod> CompuMethods
        {
            get
            {
                List<ICompuMethod> ret = new List<ICompuMethod>();
                // Lists elements from allCompuMethods only, ordered by shortName.
                foreach (KeyValuePair<string, CompuMethod> kvp in allCompuMethods)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion CompuMethod

        #region Unit

        /// <summary>
        /// Create a New Unit and add it to the list of all Unit-Elements.
        /// If an Unit with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="displayName">displayName</param>
        /// <param name="factorSiToUnit">factorSiToUnit</param>
        /// <param name="offsetSiToUnit">offsetSiToUnit</param>
        /// <param name="physicalDimension">physicalDimension</param>
        /// <returns>IUnit</returns>
        public IUnit CreateUnit(string package, string shortName, string desc, string displayName, double? factorSiToUnit, double? offsetSiToUnit, IPhysicalDimension physicalDimension)
        {
            Unit element;
            // factorSiToUnit, offsetSiToUnit and physicalDimension are stored as given; only
            // shortName decides duplication.
            if (!allUnits.TryGetValue(shortName, out element))
            {
                element = new Unit(package, shortName, desc, displayName, factorSiToUnit, offsetSiToUnit, physicalDimension);
                allUnits.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get Unit by shortName.
        /// </summary>
        /// <param name="shortName">shortName of Unit</param>
        /// <returns>IUnit or null, if no Unit with this shortName was found.</returns>
        public IUnit GetUnit(String shortName)
        {
            Unit ret;
            allUnits.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IUnit> Units
        {
            get
            {
                List<IUnit> ret = new List<IUnit>();
                foreach (KeyValuePair<string, Unit> kvp in allUnits)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion Unit

        #region PhysicalDimension

        /// <summary>
        /// Create a New PhysicalDimension and add it to the list of all PhysicalDimension-Elements.
        /// If an PhysicalDimension with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="lengthExp">lengthExp</param>
        /// <param name="massExp">massExp</param>
        /// <param name="timeExp">timeExp</param>
        /// <param name="currentExp">currentExp</param>
        /// <param name="temperatureExp">temperatureExp</param>
        /// <param name="molarAmountExp">molarAmountExp</param>
        /// <param name="luminousIntensityExp">luminousIntensityExp</param>
        /// <returns>IPhysicalDimension</returns>
        public IPhysicalDimension CreatePhysicalDimension(string package, string shortName, string desc, double? lengthExp, double? massExp, double? timeExp, double? currentExp, double? temperatureExp, double? molarAmountExp, double? luminousIntensityExp)
        {
            PhysicalDimension element;
            // The seven exponents are not part of the key, so two dimensions with equal exponents
            // but different names are both stored.
            if (!allPhysicalDimensions.TryGetValue(shortName, out element))
            {
                element = new PhysicalDimension(package, shortName, desc, lengthExp, massExp, timeExp, currentExp, temperatureExp, molarAmountExp, luminousIntensityExp);
                allPhysicalDimensions.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get PhysicalDimension by shortName.
        /// </summary>
        /// <param name="shortName">shortName of PhysicalDimension</param>
        /// <returns>IPhysicalDimension or null, if no PhysicalDimension with this shortName was found.</returns>
        public IPhysicalDimension GetPhysicalDimension(String shortName)
        {
            PhysicalDimension ret;
            allPhysicalDimensions.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<IPhysicalDimension> PhysicalDimensions
        {
            get
            {
                List<IPhysicalDimension> ret = new List<IPhysicalDimension>();
                foreach (KeyValuePair<string, PhysicalDimension> kvp in allPhysicalDimensions)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion PhysicalDimension

        #region SystemSignal

        /// <summary>
        /// Create a New SystemSignal and add it to the list of all SystemSignal-Elements.
        /// If an SystemSignal with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <param name="dynamicLength">dynamicLength</param>
        /// <param name="compuMethod">compuMethod</param>
        /// <param name="dataConstr">dataConstr</param>
        /// <param name="unit">unit</param>
        /// <returns>ISystemSignal</returns>
        public ISystemSignal CreateSystemSignal(string package, string shortName, string desc, bool dynamicLength, ICompuMethod compuMethod, IDataConstr dataConstr, IUnit unit)
        {
            SystemSignal element;
            // Keyed by shortName alone. compuMethod, dataConstr and unit must already exist, since
            // they are passed as objects.
            if (!allSystemSignals.TryGetValue(shortName, out element))
            {
                element = new SystemSignal(package, shortName, desc, dynamicLength, compuMethod, dataConstr, unit);
                allSystemSignals.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get SystemSignal by shortName.
        /// </summary>
        /// <param name="shortName">shortName of SystemSignal</param>
        /// <returns>ISystemSignal or null, if no SystemSignal with this shortName was found.</returns>
        public ISystemSignal GetSystemSignal(String shortName)
        {
            SystemSignal ret;
            allSystemSignals.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<ISystemSignal> SystemSignals
        {
            get
            {
                List<ISystemSignal> ret = new List<ISystemSignal>();
                foreach (KeyValuePair<string, SystemSignal> kvp in allSystemSignals)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion SystemSignal

        #region SystemSignalGroup

        /// <summary>
        /// Create a New SystemSignalGroup and add it to the list of all SystemSignalGroup-Elements.
        /// If an SystemSignalGroup with the same shortName exists, the creation will be canceled and the method will return null.
        /// </summary>
        /// <param name="package">package</param>
        /// <param name="shortName">shortName</param>
        /// <param name="desc">desc</param>
        /// <returns>ISystemSignalGroup</returns>
        public ISystemSignalGroup CreateSystemSignalGroup(string package, string shortName, string desc)
        {
            SystemSignalGroup element;
            // A repeated shortName returns null and leaves the stored group untouched.
            if (!allSystemSignalGroups.TryGetValue(shortName, out element))
            {
                element = new SystemSignalGroup(package, shortName, desc);
                allSystemSignalGroups.Add(shortName, element);
                return element;
            }
            return null;
        }

        /// <summary>
        /// Get SystemSignalGroup by shortName.
        /// </summary>
        /// <param name="shortName">shortName of SystemSignalGroup</param>
        /// <returns>ISystemSignalGroup or null, if no SystemSignalGroup with this shortName was found.</returns>
        public ISystemSignalGroup GetSystemSignalGroup(String shortName)
        {
            SystemSignalGroup ret;
            allSystemSignalGroups.TryGetValue(shortName, out ret);
            return ret;
        }

        public List<ISystemSignalGroup> SystemSignalGroups
        {
            get
            {
                List<ISystemSignalGroup> ret = new List<ISystemSignalGroup>();
                // Fresh list on every read, ordered by shortName; changing the list does not
                // change the registry.
                foreach (KeyValuePair<string, SystemSignalGroup> kvp in allSystemSignalGroups)
                {
                    ret.Add(kvp.Value);
                }
                return ret;
            }
        }

        #endregion SystemSignalGroup

        #endregion element management

        #region static

        /// <summary>
        /// Create Singleton Instance (AR 4.0)
        /// </summary>
        /// <param name="package">Package</param>
        /// <param name="shortName">Short Name of ISystem</param>
        /// <param name="desc">Description of ISystem</param>
        /// <param name="msrVersion">MSR-Version for AR</param>
        /// <param name="toolName">Tool Name</param>
        /// <param name="toolVersion">Tool Version</param>
        /// <returns></returns>
        public static SystemManager CreateInstance40(string package, string shortName, string desc, long? msrVersion, string toolName, string toolVersion)
        {
            // Whichever CreateInstance method runs first fixes the release, package, names, MSR
            // version and tool data for the whole run. Every later call, through this method or
            // any of the other four, returns that same instance and silently drops its own
            // arguments. Example: CreateInstance41 followed by CreateInstance42 leaves a
            // SystemManager built with Release.AR41.
            if (instance != null)
                return instance;
            // The constructor is private and is called only from the CreateInstance methods. This
            // line and its four siblings are therefore the only places a SystemManager is created,
            // and each runs only while no instance exists yet.
            instance = new SystemManager(package, shortName, desc, Release.AR40, msrVersion, toolName, toolVersion);
            return instance;
        }

        /// <summary>
        /// Same contract as CreateInstance40. Release.AR41 is used only if this is the first call;
        /// otherwise the existing instance comes back unchanged.
        /// </summary>
        public static SystemManager CreateInstance41(string package, string shortName, string desc, long? msrVersion, string toolName, string toolVersion)
        {
            // The instance returned here may have been built for another release. Callers that
            // depend on AR41 behaviour have to check the release flags on the result rather than
            // rely on which method they called.
            if (instance != null)
                return instance;
            instance = new SystemManager(package, shortName, desc, Release.AR41, msrVersion, toolName, toolVersion);
            return instance;
        }

        /// <summary>
        /// Same contract as CreateInstance40. Release.AR42 is used only when no instance exists
        /// yet.
        /// </summary>
        public static SystemManager CreateInstance42(string package, string shortName, string desc, long? msrVersion, string toolName, string toolVersion)
        {
            // An instance from an earlier call is returned as is, whatever release it was built
            // with, and these arguments are discarded.
            if (instance != null)
                return instance;
            instance = new SystemManager(package, shortName, desc, Release.AR42, msrVersion, toolName, toolVersion);
            return instance;
        }

        /// <summary>
        /// Same contract as CreateInstance40. Release.AR00042 is used only when no instance exists
        /// yet.
        /// </summary>
        public static SystemManager CreateInstance00042(string package, string shortName, string desc, long? msrVersion, string toolName, string toolVersion)
        {
            // An earlier instance wins; package, names and tool data passed here have no effect
            // once any CreateInstance method has run.
            if (instance != null)
                return instance;
            instance = new SystemManager(package, shortName, desc, Release.AR00042, msrVersion, toolName, toolVersion);
            return instance;
        }

        /// <summary>
        /// Same contract as CreateInstance40. Release.AR00043 is used only when no instance exists
        /// yet.
        /// </summary>
        public static SystemManager CreateInstance00043(string package, string shortName, string desc, long? msrVersion, string toolName, string toolVersion)
        {
            // An earlier instance wins, as in the other four CreateInstance methods.
            if (instance != null)
                return instance;
            instance = new SystemManager(package, shortName, desc, Release.AR00043, msrVersion, toolName, toolVersion);
            return instance;
        }

        #endregion static
    }
}
