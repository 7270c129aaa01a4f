/*
 * Declares the object model for service interfaces, their Someip deployments, instance mappings,
 * system signals, transport-protocol addresses, units, and the enums these members use. Containers
 * share one pattern: a Create method that takes a shortName and a description, a Get keyed by that
 * shortName, and a List property for the collection. Deployment objects refer back to what they
 * deploy, as IServiceFieldDeployment.Field and IServiceInterfaceDeployment.ServiceInterface do,
 * and some also expose a Parent. Optional numbers such as ids, versions and ports are Int64?, so
 * null is distinct from zero.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IServiceFieldDeployment : IIdentifiable, IReferrable, IArObject
    {
        /// <summary>
        /// Typed as the interface deployment, unlike IServiceMethodDeployment.Parent, so a field
        /// deployment reaches its owner's EventDeployments and MethodDeployments without a cast.
        /// </summary>
        IServiceInterfaceDeployment Parent { get; }
        IField Field { get; }
	}

    public interface IServiceInstanceToApplicationEndpointMapping : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IAdaptivePlatformServiceInstance ServiceInstance { get; }

        /// <summary>
        /// Nullable and settable, so null marks it unset, while ServiceInstance has no setter.
        /// </summary>
        bool? PortPrototype { get; set; }
    }

    /// <summary>
    /// Both references are get-only; ISomeipServiceInstanceToMachineMapping extends this with
    /// settable addresses and ports.
    /// </summary>
    public interface IServiceInstanceToMachineMapping : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        ICommunicationConnector CommunicationConnector { get; }
        IAdaptivePlatformServiceInstance ServiceInstance { get; }
    }

    public interface IServiceInterface : IPortInterface, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        /// <summary>
        /// Get returns a single element, so shortName is the only key a caller can look events,
        /// fields or methods up by.
        /// </summary>
        IVariableDataPrototype CreateEvent(string shortName, string desc, IAutosarDataType type);
        IVariableDataPrototype GetEvent(string shortName);
        List<IVariableDataPrototype> Events { get; }

        /// <summary>
        /// The hasGetter, hasNotifier and hasSetter flags match by name the Get, Notifier and Set
        /// members that ISomeipField exposes for deploying a field.
        /// </summary>
        IField CreateField(string shortName, string desc, IAutosarDataType type, bool hasGetter, bool hasNotifier, bool hasSetter);
        IField GetField(string shortName);
        List<IField> Fields { get; }

        IClientServerOperation CreateMethod(string shortName, string desc);
        IClientServerOperation GetMethod(string shortName);
        List<IClientServerOperation> Methods { get; }

        /// <summary>
        /// Unlike the other Create methods here, this one takes a package alongside the shortName,
        /// and its result has a settable Symbol.
        /// </summary>
        ISymbolProps CreateNamespace(string package, string shortName);
        List<ISymbolProps> Namespaces { get; }
    }

    public interface IServiceInterfaceDeployment : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IServiceInterface ServiceInterface { get; }

        /// <summary>
        /// eventId and transportProtocol are nullable and can be left null; the same pair appears
        /// on CreateMethodDeployment and on ISomeipField's CreateGet, CreateNotifier and CreateSet.
        /// </summary>
        ISomeipEvent CreateEventDeployment(string shortName, string desc, IVariableDataPrototype event_, Int64? eventId, TransportLayerProtocol? transportProtocol);
        ISomeipEvent GetEventDeployment(string shortName);
        List<ISomeipEvent> EventDeployments { get; }

        /// <summary>
        /// Takes no id or protocol, unlike event and method deployments; those belong to the Get,
        /// Notifier and Set that ISomeipField creates.
        /// </summary>
        ISomeipField CreateFieldDeployment(string shortName, string desc, IField field);
        ISomeipField GetFieldDeployment(string shortName);
        List<ISomeipField> FieldDeployments { get; }

        ISomeipMethod CreateMethodDeployment(string shortName, string desc, IClientServerOperation method, Int64? methodId, TransportLayerProtocol? transportProtocol);
        ISomeipMethod GetMethodDeployment(string shortName);
        List<ISomeipMethod> MethodDeployments { get; }
    }

    public interface IServiceMethodDeployment : IIdentifiable, IReferrable, IArObject
    {
        /// <summary>
        /// Typed only as IIdentifiable, so reaching deployment members from here needs a cast.
        /// </summary>
        IIdentifiable Parent { get; }
        IClientServerOperation Method { get; }
    }

    public interface ISignalMapping
    {
        IISignalTriggering SourceSignal { get; }
        IISignalTriggering TargetSignal { get; }
    }

    public interface ISomeipDataPrototypeTransformationProps : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IApSomeipTransformationProps SomeipTransformationProps { get; }

        /// <summary>
        /// Takes an existing IDataPrototype rather than a shortName, so the target must already
        /// exist when this is called.
        /// </summary>
        ICompositionDataPrototypeRef CreateDataPrototype(IDataPrototype targetDataPrototype);
        List<ICompositionDataPrototypeRef> DataPrototypes { get; }
    }

    public interface ISomeipEvent : IServiceEventDeployment, IIdentifiable, IReferrable, IArObject
    {
        Int64? EventId { get; }
        TransportLayerProtocol? TransportProtocol { get; }
    }

    public interface ISomeipEventGroup : IIdentifiable, IReferrable, IArObject
    {
        ISomeipServiceInterface Parent { get; }
        Int64? EventGroupId { get; }

        /// <summary>
        /// Takes an already built ISomeipEvent, so events come from a deployment's
        /// CreateEventDeployment, not from the group.
        /// </summary>
        void AddEvent(ISomeipEvent event_);
        List<ISomeipEvent> Events { get; }
    }

    public interface ISomeipField : IServiceFieldDeployment, IIdentifiable, IReferrable, IArObject
    {
        /// <summary>
        /// Get, Notifier and Set are single properties rather than lists, so each field deployment
        /// exposes at most one of each; the Create parameters mirror CreateMethodDeployment and
        /// CreateEventDeployment.
        /// </summary>
        ISomeipMethod CreateGet(string shortName, string desc, IClientServerOperation method, Int64? methodId, TransportLayerProtocol? transportProtocol);
        ISomeipMethod Get { get; }

        ISomeipEvent CreateNotifier(string shortName, string desc, IVariableDataPrototype event_, Int64? eventId, TransportLayerProtocol? transportProtocol);
        ISomeipEvent Notifier { get; }

        ISomeipMethod CreateSet(string shortName, string desc, IClientServerOperation method, Int64? methodId, TransportLayerProtocol? transportProtocol);
        ISomeipMethod Set { get; }
    }

    public interface ISomeipMethod : IServiceMethodDeployment, IIdentifiable, IReferrable, IArObject
    {
        Int64? MethodId { get; }
        TransportLayerProtocol? TransportProtocol { get; }
    }

    public interface ISomeipProvidedEventGroup : IReferrable, IArObject
    {
        ISomeipEventGroup EventGroup { get; }

        /// <summary>
        /// The only settable member here; ISomeipRequiredEventGroup has the same EventGroup
        /// reference but no threshold.
        /// </summary>
        Int64? MulticastThreshold { get; set; }
    }

    public interface ISomeipRequiredEventGroup : IReferrable, IArObject
    {
        ISomeipEventGroup EventGroup { get; }
    }

    public interface ISomeipServiceDiscovery : IArObject
    {
        INetworkEndpoint MulticastSdIpAddress { get; }
        Int64? SomeipServiceDiscoveryPort { get; }
    }

    public interface ISomeipServiceInstanceToMachineMapping : IServiceInstanceToMachineMapping, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        /// <summary>
        /// Multicast addresses are plain strings, so these types enforce no address format; the
        /// ports are Int64?, where null means no port is set.
        /// </summary>
        string Ipv4MulticastIpAddress { get; set; }
        string Ipv6MulticastIpAddress { get; set; }
        Int64? TcpPortNumber { get; set; }
        Int64? UdpPortNumber { get; set; }
    }

    public interface ISomeipServiceInterface : IServiceInterfaceDeployment, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        ISomeipEventGroup CreateEventGroup(string shortName, string desc, Int64? eventGroupId);
        ISomeipEventGroup GetEventGroup(string shortName);
        List<ISomeipEventGroup> EventGroups { get; }

        Int64? ServiceInterfaceId { get; }
        Int64? ServiceInterfaceMajorVersion { get; }
        Int64? ServiceInterfaceMinorVersion { get; }
    }

    public interface IStaticPart : IMultiplexedPart
    {
        IISignalIPdu IPdu { get; }
    }

    public interface ISwDataDefProps : IArObject
    {
        /// <summary>
        /// The five parameters match, by name and in order, the five properties of
        /// ISwDataDefPropsContent.
        /// </summary>
        ISwDataDefPropsConditional CreateSwDataDefPropsVariant(ISwBaseType baseType, ICompuMethod compuMethod, IDataConstr dataConstr, double? invalidValue, IUnit unit);
        List<ISwDataDefPropsConditional> SwDataDefPropsVariants { get; }
    }

    public interface ISwDataDefPropsContent : IArObject
    {
        ISwBaseType BaseType { get; }
        ICompuMethod CompuMethod { get; }
        IDataConstr DataConstr { get; }
        double? InvalidValue { get; }
        IUnit Unit { get; }
    }

    public interface ISymbolProps : IReferrable, IArObject
    {
        string Symbol { get; set; }
    }

    public interface ISystem : IIdentifiable, IReferrable, IArObject
    {
        /// <summary>
        /// These flags have the same names, in the same order, as the Release enum members.
        /// </summary>
        bool AR40 { get; }
        bool AR41 { get; }
        bool AR42 { get; }
        bool AR00042 { get; }
        bool AR00043 { get; }

        Int64? MsrVersion { get; }
        string ToolName { get; }
        string ToolVersion { get; }

        /// <summary>
        /// The only settable members; the version and tool details are read-only.
        /// </summary>
        Int64? PncVectorLength { get; set; }
        Int64? PncVectorOffset { get; set; }
    }

    public interface ISystemSignal : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        bool DynamicLength { get; set; }

        ISwDataDefProps PhysicalProps { get; }

        bool IsPduGapSignal { get; set; }

        /// <summary>
        /// Add and Contains come as a pair, so a caller can test membership before adding;
        /// ISystemSignalGroup declares the matching pair for the other direction.
        /// </summary>
        void AddSystemSignalGroup(ISystemSignalGroup systemSignalGroup);
        bool ContainsSystemSignalGroup(ISystemSignalGroup systemSignalGroup);
        List<ISystemSignalGroup> SystemSignalGroups { get; }
    }

    public interface ISystemSignalGroup : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        void AddSystemSignal(ISystemSignal systemSignal);
        bool ContainsSystemSignal(ISystemSignal systemSignal);
        List<ISystemSignal> SystemSignals { get; }
	}

    public interface ITpAddress : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        ITpConfig Parent { get; }
        /// <summary>
        /// Plain Int64, unlike the nullable ids elsewhere, so every address has a value;
        /// CreateTpAddress requires it for the same reason.
        /// </summary>
        Int64 TpAddress { get; }
    }

    public interface ITpConfig : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        ICommunicationCluster CommunicationCluster { get; }
        ITpAddress CreateTpAddress(string shortName, string desc, Int64 tpAddress);
        ITpAddress GetTpAddress(string shortName);
        List<ITpAddress> TpAddresss { get; }
    }

    public interface ITpConnection : IArObject, IExtractable
    {
        string ShortName { get; }
    }

    public interface ITransformationPropsSet : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IApSomeipTransformationProps CreateTransformationProps(string shortName, string desc);
        IApSomeipTransformationProps GetTransformationProps(string shortName);
        List<IApSomeipTransformationProps> TransformationPropss { get; }
    }

    public interface ITransmissionModeCondition : IArObject
    {
        /// <summary>
        /// Pairs a filter type and an optional Mask with one signal-to-PDU mapping, reached through
        /// ISignalInIPdu.
        /// </summary>
        DataFilterType DataFilterType { get; }

        Int64? Mask { get; }

        Int64? X { get; }

        IISignalToIPduMapping ISignalInIPdu { get; }
    }

    public interface IUnassignFrameID : ILinConfigurationEntry, IScheduleTableEntry, IArObject
    {
        ILinFrameTriggering UnassignedFrameTriggering { get; }
    }

    public interface IUnit : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        string DisplayName { get; }
        /// <summary>
        /// Both conversion parameters are double?, so each can be absent on its own.
        /// </summary>
        double? FactorSiToUnit { get; }
        double? OffsetSiToUnit { get; }
        IPhysicalDimension PhysicalDimension { get; }
    }

    /// <summary>
    /// Extends IIPdu as well as IPdu and adds RxPdurIPduGroup and TxPdurIPduGroup; it shares only
    /// CddType with IUserDefinedPdu.
    /// </summary>
    public interface IUserDefinedIPdu : IIPdu, IPdu, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        string RxPdurIPduGroup { get; set; }
        string TxPdurIPduGroup { get; set; }

		string CddType { get; set; }
	}

    public interface IUserDefinedPdu : IPdu, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        string CddType { get; set; }
    }

    /// <summary>
    /// Enum members take implicit values in declaration order, so Closed is 0, Infinite 1 and Open
    /// 2; inserting a member shifts every later value wherever these enums are compared as
    /// integers.
    /// </summary>
    public enum IntervalType
    {
        Closed,
        Infinite,
        Open
    }

    public enum Ipv4AddressSource
    {
        AutoIp,
        AutoIpDoip,
        AutoIpDhcpv4,
        Dhcpv4,
        Fixed
    }

    public enum Ipv6AddressSource
    {
        Dhcpv6,
        Fixed,
        LinkLocal,
        LinkLocalDoip,
        RouterAdvertisement
    }

    public enum LinChecksumType
    {
        Classic,
        Enhanced
    }

    public enum MaximumMessageLengthType
    {
        Iso,
        Iso6,
        I4g
    }

    public enum NetworkTargetAddressType
    {
        Functional,
        FunctionalCanFD,
        Physical,
        PhysicalCanFD
    }

    public enum NmEcuType
    {
        Master,
        Slave,
        NoSleep,
        NoMaster
    }

    public enum NmNodeType
    {
        CanNm,
        OsekNm,
        CanOsekNm,
        NmStMgrMaster,
        NmStMgrSlave,
        NmStMgrNoSleep,
        NmRalretorBMaster,
        NmRalretorBSlave15,
        NmRalretorBSlave30,
        NmRalretorCMaster,
        NmRalretorCSlave
    }

    public enum Oem
    {
        Ixvivan,
        Pelrenia,
        Daimler,
        SYRIRO,
        Ralretor,
        Ford,
        GM,
        Lorvitra,
        Selrodex,
        Jalberex,
        Calrera,
        Telbevo,
        TorronixAb
    }

    public enum OvtpOperationMode
    {
        SERVER,
        CLIENT
    }

    public enum PncGatewayType
    {
        /// <summary>
        /// None is 0, so default(PncGatewayType) is None.
        /// </summary>
        None,
        Active,
        Passive
    }

    /// <summary>
    /// Values run from AR40 at 0 to AR00043 at 4, in the same order as the flags on ISystem.
    /// </summary>
    public enum Release
    {
        AR40,
        AR41,
        AR42,
        AR00042,
        AR00043
    }

    public enum RoutingDirection
    {
        Source,
        Target,
        Both
    }

    public enum RunMode
    {
        RunContinuous,
        RunOnce
    }

    public enum SwCalibrationAccess
    {
        NotAccessible,
        ReadOnly,
        ReadWrite
    }

    public enum SwImplPolicy
    {
        Const,
        Fixed,
        MeasurementPoint,
        Queued,
        Standard
    }

    public enum TimeoutAction
    {
        None,
        Replace
    }

    public enum TpAckType
    {
        NoAck,
        AckWithRt
    }

    public enum TpCommunicationType
    {
        Functional,
        Physical,
        PhysicalUudt
    }

    public enum TransferProperty
    {
        Pending,
        Triggered,
        TriggeredOnChange,
        TriggeredWithoutRepetition,
        TriggeredOnChangeWithoutRepetition
    }

    /// <summary>
    /// Deployments take this as TransportLayerProtocol?, so null means no protocol is chosen; Tcp
    /// is 0 and Udp is 1.
    /// </summary>
    public enum TransportLayerProtocol
    {
        Tcp,
        Udp
    }

    public enum TriggerMode
    {
        None,
        StaticPartTrigger,
        DynamicPartTrigger,
        StaticOrDynamicPartTrigger
    }
}
