/*
 * Holds in-memory model objects for an AUTOSAR-style system description: operation argument lists,
 * an NM PDU with its signal mappings, FlexRay and CAN transport-protocol configuration, and plain
 * timing records. Each container keeps its children in a SortedDictionary keyed by position, short
 * name or a derived key. A Create method builds the child, gives it the container as parent where
 * it has one, and stores it. Most Create methods return null on a key that is already taken rather
 * than replacing the entry. Get methods return null on a miss, and list properties copy the
 * children into a new list in key order.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
#region io
    /// <summary>
    /// ClientServerOperation hold the formal parameter list.
    /// </summary>
    internal class ClientServerOperation : Identifiable, IClientServerOperation
    {
        /// <summary>
        /// Owning interface, set once in the constructor and exposed as IServiceInterface through
        /// Parent.
        /// </summary>
        ServiceInterface parent;
        /// <summary>
        /// Keyed by argument position, so Arguments lists them in ascending position order whatever
        /// the creation order; creating positions 2, 0, 1 yields 0, 1, 2.
        /// </summary>
        SortedDictionary<long, ArgumentDataPrototype> allArguments = new SortedDictionary<long, ArgumentDataPrototype>();
        public ClientServerOperation(ServiceInterface parent, string package, string shortName, string desc) : base(package, shortName, desc) { this.parent = parent; }
        public IServiceInterface Parent { get { return parent; } }

        /// <summary>
        /// Returns null when the position is already taken and leaves the stored argument
        /// untouched, so callers must check the result before using it.
        /// </summary>
        public IArgumentDataPrototype CreateArgument(long position, string shortName, string desc, IAutosarDataType type, ArgumentDirection direction)
        {
            ArgumentDataPrototype o;
            if (allArguments.TryGetValue(position, out o)) return null;
            // The new argument inherits this operation's Package; only name, description, type and
            // direction come from the caller.
            o = new ArgumentDataPrototype(this, Package, shortName, desc, type, direction);
            allArguments.Add(position, o);
            return o;
        }
        public IArgumentDataPrototype GetArgument(long position)
        {
            ArgumentDataPrototype o;
            // An unknown position leaves o at its default, so the method returns null instead of
            // throwing.
            allArguments.TryGetValue(position, out o);
            return o;
        }
        /// <summary>
        /// A fresh list is built on every read, so adding to or removing from it does not change
        /// the operation.
        /// </summary>
        public List<IArgumentDataPrototype> Arguments { get { var fr = new List<IArgumentDataPrototype>(); foreach (var p in allArguments) fr.Add(p.Value); return fr; } }
    }
#endregion
#region ssec
    /// <summary>
    /// Represents an NM PDU.
    /// </summary>
    internal class NmPdu : Pdu, INmPdu
    {
        /// <summary>
        /// All PDU data is handled by the base constructor; the NM-specific values below start
        /// unset and are filled through setters.
        /// </summary>
        public NmPdu(string package, string shortName, string suffix, string desc, long length) : base(package, shortName, suffix, desc, length) { }

        /// <summary>
        /// Osek defaults to false, while the nullable properties below stay null until set, which
        /// keeps "not given" apart from an explicit value.
        /// </summary>
        bool osek = false;
        public bool Osek { get { return osek; } set { osek = value; } }

        bool? nmDataInformation = null;
        public bool? NmDataInformation { get { return nmDataInformation; } set { nmDataInformation = value; } }

        bool? nmVoteInformation = null;
        public bool? NmVoteInformation { get { return nmVoteInformation; } set { nmVoteInformation = value; } }

        long? unusedBitPattern = null;
        public long? UnusedBitPattern { get { return unusedBitPattern; } set { unusedBitPattern = value; } }

        long? nmAddress = null;
        public long? NmAddress { get { return nmAddress; } set { nmAddress = value; } }

        double? nmTxTimeout = null;
        public double? NmTxTimeout { get { return nmTxTimeout; } set { nmTxTimeout = value; } }

        /// <summary>
        /// One user-data entry per type string; the dictionary key is the type itself.
        /// </summary>
        SortedDictionary<string, NmUserData> allNmUserDatas = new SortedDictionary<string, NmUserData>();
        public INmUserData CreateNmUserData(string type, IISignalIPdu data)
        {
            NmUserData o;
            // A second entry for the same type returns null and keeps the first one.
            if (allNmUserDatas.TryGetValue(type, out o)) return null;
            o = new NmUserData(type, data);
            allNmUserDatas.Add(type, o);
            return o;
        }
        /// <summary>
        /// Entries come back sorted by type key.
        /// </summary>
        public List<INmUserData> NmUserDatas { get { var fr = new List<INmUserData>(); foreach (var p in allNmUserDatas) fr.Add(p.Value); return fr; } }


        // We got lists containing signals or groups...
        SortedDictionary<long, ISignalToIPduMapping> allISignalToIPduMappings = new SortedDictionary<long, ISignalToIPduMapping>();
        /// <summary>
        /// Group mappings are keyed by short name, separately from signal mappings, which are keyed
        /// by start position and can therefore never collide with them.
        /// </summary>
        SortedDictionary<string, ISignalToIPduMapping> allISignalGroupToIPduMappings = new SortedDictionary<string, ISignalToIPduMapping>();

        /// <summary>
        /// Never rejects a signal: when the start position is already used as a key, the key is
        /// moved up until a free one is found.
        /// </summary>
        public IISignalToIPduMapping CreateISignalToIPduMapping(string shortName, string desc, IISignal iSignal, ByteOrder packingByteOrder,
            long startPosition, long? updateIndicationBitPosition)
        {
            long sp = startPosition;
            ISignalToIPduMapping o;
            while (allISignalToIPduMappings.TryGetValue(sp, out o)) ++sp;

            // The mapping keeps the caller's startPosition while the dictionary key is the probed
            // sp. With mappings already at 8 and 9, a new one at 8 is stored under 10 but still
            // reports 8, and GetISignalToIPduMapping(8) keeps returning the first mapping.
            o = new ISignalToIPduMapping(this, Package, shortName, desc, iSignal, packingByteOrder, startPosition, updateIndicationBitPosition);
            allISignalToIPduMappings.Add(sp, o);
            return o;
        }
        /// <summary>
        /// Group overload: a duplicate short name returns null, and no start position is stored for
        /// it.
        /// </summary>
        public IISignalToIPduMapping CreateISignalToIPduMapping(string shortName, string desc, IISignalGroup iSignalGroup, long? updateIndicationBitPosition)
        {
            ISignalToIPduMapping o;
            if (allISignalGroupToIPduMappings.TryGetValue(shortName, out o)) return null;

            o = new ISignalToIPduMapping(this, Package, shortName, desc, iSignalGroup, updateIndicationBitPosition);
            allISignalGroupToIPduMappings.Add(shortName, o);
            return o;
        }
        public IISignalToIPduMapping GetISignalToIPduMapping(string shortName)
        {
            // Signal mappings are scanned linearly in key order and the first name match wins;
            // only then are group mappings checked, so a name present in both returns the signal
            // mapping.
            foreach (var p in allISignalToIPduMappings)
                if (p.Value.ShortName == shortName) return p.Value;

            ISignalToIPduMapping o;
            allISignalGroupToIPduMappings.TryGetValue(shortName, out o);
            return o;
        }
        /// <summary>
        /// Looks up the dictionary key, which after probing can differ from the mapping's own start
        /// position.
        /// </summary>
        public IISignalToIPduMapping GetISignalToIPduMapping(long startPosition)
        {
            ISignalToIPduMapping o;
            allISignalToIPduMappings.TryGetValue(startPosition, out o);
            return o;
        }

        public List<IISignalToIPduMapping> ISignalToIPduMappings
        {
            get
            {
                // Signal mappings come first in position-key order, followed by group mappings in
                // name order.
                var fr = new List<IISignalToIPduMapping>();
                foreach (var p in allISignalToIPduMappings) fr.Add(p.Value);
                foreach (var p in allISignalGroupToIPduMappings) fr.Add(p.Value);
                return fr;
            }
        }
    }
#endregion
#region Autosar4-Components
#region io
    /// <summary>
    /// Pairs an I-PDU with its selector field code. Only the initial-dynamic-part flag can change
    /// after construction.
    /// </summary>
    internal class DynamicPartAlternative : IDynamicPartAlternative
    {
        readonly IISignalIPdu iPdu;
        /// <summary>
        /// Not readonly because InitialDynamicPart has a setter.
        /// </summary>
        bool initialDynamicPart;
        readonly long selectorFieldCode;

        public DynamicPartAlternative(IISignalIPdu iPdu, bool initialDynamicPart, long selectorFieldCode)
        {
            this.iPdu = iPdu;
            this.initialDynamicPart = initialDynamicPart;
            this.selectorFieldCode = selectorFieldCode;
        }

        public IISignalIPdu IPdu { get { return iPdu; } }
        public bool InitialDynamicPart { get { return initialDynamicPart; } set { initialDynamicPart = value; } }
        public long SelectorFieldCode { get { return selectorFieldCode; } }
    }
#endregion
#region ssec
    /// <summary>
    /// Represents the cluster specific elements of a J1939 Network Management.
    /// </summary>
    internal class J1939NmCluster : NmCluster, IJ1939NmCluster
    {
        /// <summary>
        /// Adds nothing to NmCluster; all arguments are passed straight to it.
        /// </summary>
        public J1939NmCluster(NmConfig parent, string package, string shortName, string desc, ICommunicationCluster communicationCluster)
            : base(parent, package, shortName, desc, communicationCluster)
        {
        }
    }
#endregion
#region ecuMapping
    /// <summary>
    /// Abstract base for LIN slave content. The identification values are fixed at construction,
    /// while the error response and its position can be set later.
    /// </summary>
    internal abstract class LinSlaveContent : LinCommunicationControllerContent, ILinSlaveContent
    {
        /// <summary>
        /// The constructor stores whatever values it is given; no default is applied in this class.
        /// </summary>
        readonly long configuredNAD;        // default 0x30
        readonly long functionID;           // default 0xFFFF(1)
        readonly long supplierID;           // default 0xFFFF(1)
        readonly long variantID;            // default 0xFFFFFFFF
        ILinFrameTriggering linErrorResponse;
        /// <summary>
        /// Null means no response error position has been set.
        /// </summary>
        long? responseErrorPosition = null;

        protected LinSlaveContent(string protocolVersion, long configuredNAD, long functionID, long supplierID, long variantID) : base(protocolVersion)
        {
            this.configuredNAD = configuredNAD;
            this.functionID = functionID;
            this.supplierID = supplierID;
            this.variantID = variantID;
        }

        public long ConfiguredNAD { get { return configuredNAD; } }
        public long FunctionID { get { return functionID; } }
        public long SupplierID { get { return supplierID; } }
        public long VariantID { get { return variantID; } }
        public ILinFrameTriggering LinErrorResponse { get { return linErrorResponse; } set { linErrorResponse = value; } }
        public long? ResponseErrorPosition { get { return responseErrorPosition; } set { responseErrorPosition = value; } }
    }
#endregion
#region Swdatacontent
    /// <summary>
    /// Represents SwDataDefPropsVariants of an Autosar 4.x description.
    /// </summary>
    internal class SwDataDefPropsConditional : SwDataDefPropsContent, ISwDataDefPropsConditional
    {
        /// <summary>
        /// Only forwards its five arguments to the base content.
        /// </summary>
        public SwDataDefPropsConditional(ISwBaseType baseType, ICompuMethod compuMethod, IDataConstr dataConstr, double? invalidValue, IUnit unit)
            : base(baseType, compuMethod, dataConstr, invalidValue, unit)
        {
        }
    }
#endregion
#region Datatypes
#region ssec
    /// <summary>
    /// Represents an application primitive data type.
    /// </summary>
    internal class ApplicationPrimitiveDataType : ApplicationDataType, IApplicationPrimitiveDataType
    {
        /// <summary>
        /// Only forwards to ApplicationDataType; no extra state.
        /// </summary>
        public ApplicationPrimitiveDataType(string package, string shortName, string desc, SwCalibrationAccess? swCalibrationAccess, ICompuMethod compuMethod, IDataConstr dataConstr)
            : base(package, shortName, desc, swCalibrationAccess, compuMethod, dataConstr) { }
    }
#endregion
#endregion
#region tpFd
#region ssec
    /// <summary>
    /// Represents the conditional stuff in CAN cluster on Autosar4.
    /// </summary>
    internal class CanClusterConditional : AbstractCanClusterContent, ICanClusterConditional
    {
        /// <summary>
        /// Only forwards parent, protocol name and protocol version to the base content.
        /// </summary>
        public CanClusterConditional(CommunicationCluster parent, string protocolName, string protocolVersion) : base(parent, protocolName, protocolVersion) { }
    }
#endregion
#endregion
#region TP
#region io
    /// <summary>
    /// Holds the parameters for the FrArTPChannelConfig container
    /// </summary>
    internal class FlexrayArTpChannel : ArObject, IFlexrayArTpChannel
    {
        /// <summary>
        /// ECU registration is delegated to this per-channel Extractable through RegisterEcu and
        /// RegisteredEcus.
        /// </summary>
        readonly Extractable extractable;
        readonly FlexrayArTpConfig parent;
        readonly string shortName;
        /// <summary>
        /// Readonly fields are fixed by the constructor. The non-readonly ones (MaxAr, MaxAs,
        /// MaxFcWait, MaxFrIf, the separation times, the Time values and TimeoutAr/TimeoutAs) start
        /// null and are set later through their setters.
        /// </summary>
        readonly long? channelID = null;                                // A_Mp_ChannelId
        readonly FrArTpAckType? ackType = null;                         // FR_L_ACK_p
        readonly bool? extendedAddressing = null;                       // FR_L_ADR_p
        long? maxAr = null;                                             // FR_N_AR_MAX_p (0-4294967295)
        long? maxAs = null;                                             // FR_N_AS_MAX_p (0-4294967295)
        readonly long? maxBs = null;                                    // FR_N_BS_MAX_p (0-4294967295)
        long? maxFcWait = null;                                         // FR_N_WFT_MAX_p (0-4294967295)
        long? maxFrIf = null;                                           // FR_FRIF_QUEUEELISTSIZE_p (0-4294967295)
        readonly long? maxRetries = null;                               // FR_L_RNR_p (0-4294967295)
        readonly MaximumMessageLengthType? maximumMessageLength = null; // FR_L_RXDL_p
        double? minimumMulticastSeparationTime = null;                  // FR_C_CRMS_p (0-0.001)
        double? minimumSeparationTime = null;                           // STMin (0-0.001)
        readonly bool? multicastSegmentation = null;                    // FR_L_SEG_p
        double? timeBr = null;                                          // FR_C_BRTMAX_p (0-0.1)
        double? timeBuffer = null;                                      // transmissionQueueSize (0-0.1)
        double? timeCs = null;                                          // FR_C_CRMAX_p (0-0.1)
        double? timeFrIf = null;                                        // FR_FRIF_QUEUEELISTTIMEOUT_p (0-0.1)
        double? timeoutAr = null;                                       // FR_N_AR_p(from/to CommAbility) (0-0.1)
        double? timeoutAs = null;                                       // FR_N_AS_p(from/to TransmitterAbility) (0-0.1)
        readonly double? timeoutBs = null;                              // FR_N_BS_p (0-0.1)
        readonly double? timeoutCr = null;                              // FR_N_CR_p (0-0.1)
        readonly bool? transmitCancellation = null;                     // FR_F_40651_p

        /// <summary>
        /// Connections are keyed by their plain short name.
        /// </summary>
        readonly SortedDictionary<string, FlexrayArTpConnection> allFlexrayArTpConnections = new SortedDictionary<string,FlexrayArTpConnection>();
        /// <summary>
        /// N-PDUs are keyed by ArObject.makeKey of the short name, not by the raw name as
        /// connections are.
        /// </summary>
        readonly SortedDictionary<string, INPdu> allNPdus = new SortedDictionary<string,INPdu>();

    #region c'tor
        /// <summary>
        /// Takes only the values backing readonly fields; the settable ones are not parameters.
        /// </summary>
        public FlexrayArTpChannel(FlexrayArTpConfig parent,
            string shortName, long? channelID, FrArTpAckType? ackType,
            bool? extendedAddressing,
            long? maxBs, long? maxRetries, MaximumMessageLengthType? maximumMessageLength,
            bool? multicastSegmentation, double? timeoutBs, double? timeoutCr,
            bool? transmitCancellation)
        {
            // Each channel gets its own Extractable, so registered ECUs are per channel.
            extractable = new Extractable();
            this.parent = parent;
            this.shortName = shortName; this.channelID = channelID; this.ackType = ackType;
            this.extendedAddressing = extendedAddressing;
            this.maxBs = maxBs; this.maxRetries = maxRetries; this.maximumMessageLength = maximumMessageLength;
            this.multicastSegmentation = multicastSegmentation; this.timeoutBs = timeoutBs; this.timeoutCr = timeoutCr;
            this.transmitCancellation = transmitCancellation;
        }
    #endregion
    #region IExtractable
        public void RegisterEcu(IEcuInstance ecuInstance) { extractable.RegisterEcu(ecuInstance); }
        public List<IEcuInstance> RegisteredEcus { get { return extractable.RegisteredEcus; } }
    #endregion
    #region IFlexrayArTpChannel
        public IFlexrayArTpConfig Parent { get { return parent; } }
        public string ShortName { get { return shortName; } }

        public long? ChannelID { get { return channelID; } }
        public FrArTpAckType? AckType { get { return ackType; } }
        public bool? ExtendedAddressing{ get { return extendedAddressing; } }
        public long? MaxAr { get { return maxAr; } set { maxAr = value; } }
        public long? MaxAs { get { return maxAs; } set { maxAs = value; } }
        public long? MaxBs { get { return maxBs; } }
        public long? MaxFcWait { get { return maxFcWait; } set { maxFcWait = value; } }
        public long? MaxFrIf { get { return maxFrIf; } set { maxFrIf = value; } }
        public long? MaxRetries { get { return maxRetries; } }
        public MaximumMessageLengthType? MaximumMessageLength { get { return maximumMessageLength; } }
        public double? MinimumMulticastSeparationTime { get { return minimumMulticastSeparationTime; } set { minimumMulticastSeparationTime = value; } }
        public double? MinimumSeparationTime { get { return minimumSeparationTime; } set { minimumSeparationTime = value; } }
        public bool? MulticastSegmentation { get { return multicastSegmentation; } }
        public double? TimeBr { get { return timeBr; } set { timeBr = value; } }
        public double? TimeBuffer { get { return timeBuffer; } set { timeBuffer = value; } }
        public double? TimeCs { get { return timeCs; } set { timeCs = value; } }
        public double? TimeFrIf { get { return timeFrIf; } set { timeFrIf = value; } }
        public double? TimeoutAr { get { return timeoutAr; } set { timeoutAr = value; } }
        public double? TimeoutAs { get { return timeoutAs; } set { timeoutAs = value; } }
        public double? TimeoutBs { get { return timeoutBs; } }
        public double? TimeoutCr { get { return timeoutCr; } }
        public bool? TransmitCancellation { get { return transmitCancellation; } }
    #endregion

        /// <summary>
        /// A duplicate short name returns null; the new connection gets this channel as parent.
        /// </summary>
        public IFlexrayArTpConnection CreateFlexrayArTpConnection(string shortName)
        {
            string key = shortName;
            FlexrayArTpConnection o;
            if (allFlexrayArTpConnections.TryGetValue(key, out o)) return null;

            o = new FlexrayArTpConnection(this, shortName);
            allFlexrayArTpConnections.Add(key, o);
            return o;
        }
        public IFlexrayArTpConnection GetFlexrayArTpConnection(string shortName)
        {
            FlexrayArTpConnection o;
            allFlexrayArTpConnections.TryGetValue(shortName, out o);
            return o;
        }
        /// <summary>
        /// Connections come back sorted by short name.
        /// </summary>
        public List<IFlexrayArTpConnection> FlexrayArTpConnections { get { var fr = new List<IFlexrayArTpConnection>(); foreach (var p in allFlexrayArTpConnections) fr.Add(p.Value); return fr; } }

        /// <summary>
        /// A null PDU or one whose key is already present is silently ignored, so the first PDU
        /// stored under a key wins and callers get no signal either way.
        /// </summary>
        public void AddNPdu(INPdu nPdu)
        {
            if (nPdu == null) return;
            // Two PDUs whose short names give the same key count as one.
            string key = ArObject.makeKey(nPdu.ShortName);
            if (allNPdus.ContainsKey(key)) return;
            allNPdus.Add(key, nPdu);
        }
        /// <summary>
        /// PDUs come back sorted by derived key.
        /// </summary>
        public List<INPdu> NPdus { get { var fr = new List<INPdu>(); foreach (var p in allNPdus) fr.Add(p.Value); return fr; } }
    }
#endregion
#region ssec
    /// <summary>
    /// Represents a TpConfig of a CanClusterConditional.
    /// </summary>
    internal class CanTpConfig : TpConfig, ICanTpConfig
    {
        // add one per 'channel' (Symbol Area of AUTOSAR)
        readonly SortedDictionary<string, CanTpAddress> allCanTpAddresss = new SortedDictionary<string,CanTpAddress>();
        /// <summary>
        /// Channels, like addresses and nodes, are keyed by short name.
        /// </summary>
        readonly SortedDictionary<string, CanTpChannel> allCanTpChannels = new SortedDictionary<string,CanTpChannel>();
        // add one per pair [physical-addressing, functional-addressing]
        // and add one per pair [physical-addressing-xl, functional-addressing-xl]
        readonly SortedDictionary<string, CanTpConnection> allCanTpConnections = new SortedDictionary<string,CanTpConnection>();
        // add one per CanTpSlave and one per CanTpMaster
        readonly SortedDictionary<string, CanTpEcu> allCanTpEcus = new SortedDictionary<string, CanTpEcu>();
        // add one per CanTpSlave, one per CanTpGateway and one per CanTpMaster
        readonly SortedDictionary<string, CanTpNode> allCanTpNodes = new SortedDictionary<string,CanTpNode>();

        /// <summary>
        /// Only forwards to TpConfig.
        /// </summary>
        public CanTpConfig(string package, string shortName, string desc, ICommunicationCluster communicationCluster) : base(package, shortName, desc, communicationCluster) { }

        // add one per 'channel' (Symbol Area of AUTOSAR)
        public ICanTpAddress CreateCanTpAddress(string shortName, string desc, long tpAddress)
        {
            CanTpAddress o;
            // A duplicate short name returns null and keeps the existing address.
            if (allCanTpAddresss.TryGetValue(shortName, out o)) return null;
            o = new CanTpAddress(this, Package, shortName, desc, tpAddress);
            allCanTpAddresss.Add(shortName, o);
            return o;
        }
        public ICanTpAddress GetCanTpAddress(string shortName)
        {
            CanTpAddress o;
            allCanTpAddresss.TryGetValue(shortName, out o);
            return o;
        }
        public List<ICanTpAddress> CanTpAddresss { get { var fr = new List<ICanTpAddress>(); foreach (var p in allCanTpAddresss) fr.Add(p.Value); return fr; } }

        /// <summary>
        /// A duplicate short name returns null; channel ID and mode are stored as given, null
        /// included.
        /// </summary>
        public ICanTpChannel CreateCanTpChannel(string shortName, string desc, long? channelID, CanTpChannelMode? channelMode)
        {
            CanTpChannel o;
            if (allCanTpChannels.TryGetValue(shortName, out o)) return null;
            o = new CanTpChannel(this, Package, shortName, desc, channelID, channelMode);
            allCanTpChannels.Add(shortName, o);
            return o;
        }
        public ICanTpChannel GetCanTpChannel(string shortName)
        {
            CanTpChannel o;
            allCanTpChannels.TryGetValue(shortName, out o);
            return o;
        }
        public List<ICanTpChannel> CanTpChannels { get { var fr = new List<ICanTpChannel>(); foreach (var p in allCanTpChannels) fr.Add(p.Value); return fr; } }

        // add one per pair [physical-addressing, functional-addressing]
        // and add one per pair [physical-addressing-xl, functional-addressing-xl]
        public ICanTpConnection CreateCanTpConnection(string shortName, CanTpAddressingFormat? addressingFormat, // CanTpAddressingMode().
            ICanTpChannel canTpChannel, INPdu dataPdu, INPdu flowControlPdu, // CanTpMaster/CanTpSlave
            ICanTpAddress multicast, ICanTpNode receiver, NetworkTargetAddressType taType, // CanTpConnection
            IIPdu tpSdu, ICanTpNode transmitter) // CanTpMappingRule
        {
            // Internal OvTp SDUs are skipped by returning null before anything is built or stored;
            // a null transmitter is rejected next.
            if (tpSdu is IOvTpIPdu && ((IOvTpIPdu)tpSdu).IsInternal) return null;

            // we can't rely on a correct transmitter!
            if (transmitter == null) return null;

            // The key encodes the target address type, so one short name can hold several
            // connections. For "Diag": Physical gives "PDiag", Functional "FDiag", FunctionalCanFD
            // "FDiag__FD", and any other value "PDiag__FD".
            string key;
            switch (taType)
            {
                case NetworkTargetAddressType.Physical: key = "P" + shortName; break;
                case NetworkTargetAddressType.FunctionalCanFD: key = "F" + shortName + "__FD"; break;
                case NetworkTargetAddressType.Functional: key = "F" + shortName; break;
                // The default branch covers every remaining enum value, so key is always assigned.
                default: key = "P" + shortName + "__FD"; break;
            }
            // Connections carrying an ISignalIPdu get an extra "S" prefix, e.g. "SPDiag", keeping
            // them apart from the others with the same name and type.
            if (tpSdu is ISignalIPdu) key = "S" + key;
            CanTpConnection o;
            // A duplicate key returns null before the transmitter is touched, so a rejected
            // connection leaves the transmitter's StMin unchanged.
            if (allCanTpConnections.TryGetValue(key, out o)) return null;
            o = new CanTpConnection(this, shortName, addressingFormat, canTpChannel, dataPdu, flowControlPdu, multicast, taType, tpSdu, transmitter);
            // The receiver is optional; only a non-null one is added.
            if (receiver != null) o.AddReceiver(receiver);
            // MaxBlockSize is taken from the data PDU's TpBs only when that has a value; otherwise
            // the connection keeps its own initial value.
            if (dataPdu != null)
                if (dataPdu.TpBs.HasValue) o.MaxBlockSize = dataPdu.TpBs;
            // STmin is written onto the transmitter node, not the connection. Every connection
            // sharing that node overwrites it, so the last one created with a value wins.
            if (dataPdu != null)
                if (dataPdu.TpSTmin.HasValue) transmitter.StMin = dataPdu.TpSTmin;
            // Stored only after all checks pass, so a null return never leaves a partial entry
            // behind.
            allCanTpConnections.Add(key, o);
            return o;
        }
        /// <summary>
        /// This method returns all CanTpConnections which names start with the given 'shortName'.
        /// </summary>
        public List<ICanTpConnection> GetCanTpConnections(string shortName)
        {
            // Matches the exact name or names starting with shortName + "_o". For "Diag", "Diag"
            // and "Diag_o1" match but "DiagX" does not. Several keys can share one short name, so
            // one name can return several connections, in key order.
            string shortNameX = shortName + "_o";
            List<ICanTpConnection> fr = new List<ICanTpConnection>();
            foreach (var p in allCanTpConnections)
                if (p.Value.ShortName == shortName || p.Value.ShortName.StartsWith(shortNameX))
                    fr.Add(p.Value);
            return fr;
        }
        /// <summary>
        /// All connections in key order, so prefixes group them: "F…" before "P…" before "S…".
        /// </summary>
        public List<ICanTpConnection> CanTpConnections { get { var fr = new List<ICanTpConnection>(); foreach (var p in allCanTpConnections) fr.Add(p.Value); return fr; } }

        // add one per CanTpSlave and one per CanTpMaster
        public ICanTpEcu CreateCanTpEcu(double? cycleTimeMainFunction, IEcuInstance ecuInstance)
        {
            // Returns null for a null ECU, and also when that ECU already has an entry.
            if (ecuInstance == null) return null;
            // Keyed by ECU short name, so two ECU instances with the same name share one entry.
            string key = ecuInstance.ShortName;
            CanTpEcu o;
            if (allCanTpEcus.TryGetValue(key, out o)) return null;
            o = new CanTpEcu(cycleTimeMainFunction, ecuInstance);
            allCanTpEcus.Add(key, o);
            return o;
        }
        public ICanTpEcu GetCanTpEcu(IEcuInstance ecuInstance)
        {
            // A null ECU returns null instead of failing on ShortName.
            if (ecuInstance == null) return null;
            string key = ecuInstance.ShortName;
            CanTpEcu o;
            allCanTpEcus.TryGetValue(key, out o);
            return o;
        }
        public List<ICanTpEcu> CanTpEcus { get { var fr = new List<ICanTpEcu>(); foreach (var p in allCanTpEcus) fr.Add(p.Value); return fr; } }

        // add one per CanTpSlave, one per CanTpGateway and one per CanTpMaster
        public ICanTpNode CreateCanTpNode(string shortName, string desc, ICommunicationConnector connector, ICanTpAddress tpAddress)
        {
            // A duplicate short name returns null; connector and address are stored as given.
            CanTpNode o;
            if (allCanTpNodes.TryGetValue(shortName, out o)) return null;
            o = new CanTpNode(this, Package, shortName, desc, connector, tpAddress);
            allCanTpNodes.Add(shortName, o);
            return o;
        }
        public ICanTpNode GetCanTpNode(string shortName)
        {
            CanTpNode o;
            allCanTpNodes.TryGetValue(shortName, out o);
            return o;
        }
        public List<ICanTpNode> CanTpNodes { get { var fr = new List<ICanTpNode>(); foreach (var p in allCanTpNodes) fr.Add(p.Value); return fr; } }
    }
#endregion
#endregion
#endregion
#region v40ccp
#region io
    /// <summary>
    /// Plain data record with public fields; null means the value was not given.
    /// </summary>
    public class TimeRangeType
    {
        public double? Value = null;
        public double? AbsoluteTolerance = null;
        public long? RelativeTolerance = null;
    }
    /// <summary>
    /// Both time ranges are created eagerly, so they are non-null unless reassigned.
    /// </summary>
    public class CyclicTiming
    {
        public TimeRangeType TimeOffset = new TimeRangeType();
        public TimeRangeType TimePeriod = new TimeRangeType();
    }
    /// <summary>
    /// Repetition count starts null while RepetitionPeriod is created eagerly.
    /// </summary>
    public class EventControlledTiming
    {
        public long? NumberOfRepetitions = null;
        public TimeRangeType RepetitionPeriod = new TimeRangeType();
    }
    /// <summary>
    /// Holds both timing kinds at once; each starts as an empty record rather than null.
    /// </summary>
    public class TransmissionModeTiming
    {
        public CyclicTiming CyclicTiming = new CyclicTiming();
        public EventControlledTiming EventControlledTiming = new EventControlledTiming();
    }
#endregion
#endregion
}
