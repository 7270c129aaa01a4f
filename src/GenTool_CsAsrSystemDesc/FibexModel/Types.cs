/*
 * Declares the FIBEX model's value sets and object contracts. Enums fix the choices for codings,
 * timing conditions, sending behavior, frames and Frtp settings, and interfaces describe clusters,
 * channels, connectors, controllers, codings, compu methods, datatypes, and the endpoints and
 * service instances below a connector. Objects form a tree: a cluster holds channels, a channel
 * holds PDU and frame triggerings, a connector holds ports and endpoints, and an application
 * endpoint holds provided and consumed service instances. Children are read through get-only List
 * properties, while single ones are fetched by a String id or made by Create methods. Most scalar
 * members are Nullable, so null marks a value never set, distinct from zero or false.
 */
using System;
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.FibexModel
{
    /// <summary>
    /// Members get implicit values from 0 in declaration order, so the first is the type's default
    /// and inserting a member shifts every later value; this holds for each enum below.
    /// </summary>
    public enum ActiveConditionSystemState
    {
        ChannelActive,
        Clamp15,
        Clamp30,
        Clamp87,
        ClampRadio,
        None,
        Other,
    }

    public enum AddressingType
    {
        Physical,
        Functional,
        Tester,
        Other,
    }

    /// <summary>
    /// Integer members come in unsigned and signed pairs for 8, 16, 32 and 64 bits.
    /// </summary>
    public enum BaseDataType
    {
        UInt8,
        Int8,
        UInt16,
        Int16,
        UInt32,
        Int32,
        UInt64,
        Int64,
        Float32,
        Float64,
        AsciiString,
        Unicode2String,
        ByteField,
        BitField,
        Other,
    }

    public enum BitCountingPolicy
    {
        Monotone,
        Sawtooth,
    }

    public enum CodingCategory
    {
        LeadingLengthInfoType,
        EndOfPdu,
        MinMaxLengthType,
        StandardLengthType,
    }

    public enum ComplexDatatypeClass
    {
        Typedef,
        Structure,
        Union,
        Array,
    }

    public enum CompuMethodCategory
    {
        Identical,
        Linear,
        ScaleLinear,
        Texttable,
        TabNointp,
        Formula,
        BitfieldTexttable,
    }

    /// <summary>
    /// Every clamp appears as an On and an Off member; unlike ExecuteConditionSystemState, there is
    /// no channel-active, key or None member.
    /// </summary>
    public enum EcuSendingBehaviorSystemState
    {
        Clamp15On,
        Clamp15Off,
        Clamp30On,
        Clamp30Off,
        Clamp87On,
        Clamp87Off,
        ClampRadioOn,
        ClampRadioOff,
    }

    public enum EcuSendingBehaviorType
    {
        Error,
        Default,
        LastValue,
        NotAvailable,
        NotDefinded,
        NotValid,
        Other,
        Valid,
    }

    /// <summary>
    /// Code outside this namespace that imports both it and System.Text sees two types named
    /// Encoding and must qualify the name.
    /// </summary>
    public enum Encoding
    {
        Signed,
        Unsigned,
        Bit,
        IeeeFloatingType,
        Bcd,
        DspFractional,
        Sm,
        BcdP,
        BcdUp,
        oneC,
        twoC,
        Utf8,
        Ucs2,
        Iso88591,
        Iso88592,
        Windows1252,
    }

    public enum ExecuteConditionSignalState
    {
        ValueChanged,
        ValueNotChanged,
        ValueDefault,
        ValueNotDefault,
        Other,
    }
    
    /// <summary>
    /// Extends the clamp On/Off pairs with channel-active and key members, and adds None and Other,
    /// which ActiveConditionSystemState also has.
    /// </summary>
    public enum ExecuteConditionSystemState
    {
        ChannelActiveOn,
        ChannelActiveOff,
        Clamp15On,
        Clamp15Off,
        Clamp30On,
        Clamp30Off,
        Clamp87On,
        Clamp87Off,
        ClampRadioOn,
        ClampRadioOff,
        KeyPressed,
        KeyReleased,
        NoOtherTriggeringRunning,
        OtherTriggeringRunning,
        None,
        Other,
    }

    public enum FrameType
    {
        Application,
        Bap,
        DiagRequest,
        DiagResponse,
        DiagState,
        Nm,
        Other,
        Service,
        Tpl,
        XcpPreConfigured,
        XcpRuntimeConfigured,
    }

    public enum FrtpAckType
    {
        FrtpNo,
        FrtpAckWithoutRt,
        FrtpAckWithRt,
    }

    public enum FrtpAddressingType
    {
        FrtpOb,
        FrtpTb,
    }

    public enum FrtpMaximumMessageLength
    {
        FrtpIso,
        FrtpIso6,
        FrtpL4g,
    }

    /// <summary>
    /// Slot and cycle values are separately nullable; FlexRayID is get-only, so it can't be
    /// assigned through this interface. Desc, as a SortedDictionary, enumerates its entries in key
    /// order.
    /// </summary>
    public interface IAbsolutelyScheduledTiming
    {
        SortedDictionary<String, String> Desc{ set; get;}
        Nullable<Int64> SlotID{ set; get;}
        Nullable<Int64> BaseCycle{ set; get;}
        Nullable<Int64> CycleRepetition{ set; get;}
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        String FlexRayID{ get;}
    }

    /// <summary>
    /// Parent is get-only here, so an endpoint can't be moved to another connector through this
    /// interface; port numbers are nullable, and service instances on either side are fetched by id
    /// or listed.
    /// </summary>
    public interface IApplicationEndpoint : GenTool_CsAsrSystemDesc.FibexModel.IElement
    {
        IConnector Parent { get; }
        Nullable<Int64> TcpPortNumber{ set; get;}
        Nullable<Int64> UdpPortNumber{ set; get;}
        INetworkEndpoint NetworkEndpoint{ set; get;}
        IProvidedServiceInstance GetProvidedServiceInstance(String id);
        List<IProvidedServiceInstance> ProvidedServiceInstances{ get;}
        IConsumedServiceInstance GetConsumedServiceInstance(String id);
        List<IConsumedServiceInstance> ConsumedServiceInstances{ get;}
    }

    /// <summary>
    /// Triggerings are fetched by id or listed; FlexRay and Ethernet are plain Boolean and always
    /// hold a value, while IsNmChannel and IsTpChannel can also be null.
    /// </summary>
    public interface IChannel : GenTool_CsAsrSystemDesc.FibexModel.INamedElement, GenTool_CsAsrSystemDesc.FibexModel.IElement
    {
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        Nullable<Boolean> IsNmChannel{ set; get;}
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        Nullable<Boolean> IsTpChannel{ set; get;}
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        Boolean FlexRay{ set; get;}
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        String FlexRayChannelName{ set; get;}
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        Boolean Ethernet{ set; get;}
        IPduTriggering GetPduTriggering(String id);
        List<IPduTriggering> PduTriggerings{ get;}
        IFrameTriggering GetFrameTriggering(String id);
        List<IFrameTriggering> FrameTriggerings{ get;}
    }

    /// <summary>
    /// The bus flags CAN, LIN, MOST, FlexRay and Ethernet are get-only and can't be set through
    /// this interface.
    /// </summary>
    public interface ICluster : GenTool_CsAsrSystemDesc.FibexModel.INamedElement, GenTool_CsAsrSystemDesc.FibexModel.IElement
    {
        Nullable<Int64> Speed{ set; get;}
        Nullable<Boolean> IsHighLowBitOrder{ set; get;}
        Nullable<BitCountingPolicy> BitCountingPolicy{ set; get;}
        /// <summary>
        /// Protocol is free text and ProtocolType a nullable enum, so both, either or neither may
        /// be present.
        /// </summary>
        String Protocol{ set; get;}
        Nullable<ProtocolType> ProtocolType{ set; get;}
        String ProtocolVersion{ set; get;}
        Nullable<Int64> NumberOfCycles{ set; get;}
        Nullable<Int64> MaxFrameLength{ set; get;}
        /// <summary>
        /// Channels has no setter, so AddChannel is the interface's own way to add one.
        /// </summary>
        void AddChannel(IChannel channel);
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        List<IChannel> Channels{ get;}
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        Boolean CAN{ get;}
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        Boolean LIN{ get;}
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        Boolean MOST{ get;}
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        Boolean FlexRay{ get;}
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        Boolean Ethernet{ get;}
        /// <summary>
        /// All parameters from here to OffsetCorrectionMax are nullable; most are Int64, while
        /// SampleClockPeriod, Macrotick, MaxInitializationError, Bit and OffsetCorrectionMax are
        /// Double.
        /// </summary>
        Nullable<Int64> ColdStartAttempts{ set; get;}
        Nullable<Int64> ActionPointOffset{ set; get;}
        Nullable<Int64> DynamicSlotIdlePhase{ set; get;}
        Nullable<Int64> Minislot{ set; get;}
        Nullable<Int64> MinislotActionPointOffset{ set; get;}
        Nullable<Int64> NIT{ set; get;}
        Nullable<Double> SampleClockPeriod{ set; get;}
        Nullable<Int64> StaticSlot{ set; get;}
        Nullable<Int64> SymbolWindow{ set; get;}
        Nullable<Int64> TSSTransmitter{ set; get;}
        Nullable<Int64> WakeUpSymbolRxIdle{ set; get;}
        Nullable<Int64> WakeUpSymbolRxLow{ set; get;}
        Nullable<Int64> WakeUpSymbolRxWindow{ set; get;}
        Nullable<Int64> WakeUpSymbolTxIdle{ set; get;}
        Nullable<Int64> WakeUpSymbolTxLow{ set; get;}
        Nullable<Int64> ListenNoise{ set; get;}
        Nullable<Int64> MacroPerCycle{ set; get;}
        Nullable<Double> Macrotick{ set; get;}
        Nullable<Double> MaxInitializationError{ set; get;}
        Nullable<Int64> MaxWithoutClockCorrectionFatal{ set; get;}
        Nullable<Int64> MaxWithoutClockCorrectionPassive{ set; get;}
        Nullable<Int64> NetworkManagementVectorLength{ set; get;}
        Nullable<Int64> NumberOfMinislots{ set; get;}
        Nullable<Int64> NumberOfStaticSlots{ set; get;}
        Nullable<Int64> OffsetCorrectionStart{ set; get;}
        Nullable<Int64> PayloadLengthStatic{ set; get;}
        Nullable<Int64> SyncNodeMax{ set; get;}
        Nullable<Int64> CasRxLowMax{ set; get;}
        Nullable<Int64> CasRxLowMin{ set; get;}
        Nullable<Double> Bit{ set; get;}
        Nullable<Int64> Cycle{ set; get;}
        Nullable<Int64> ClusterDriftDamping{ set; get;}
        Nullable<Double> OffsetCorrectionMax { set; get; }
        IMacMulticastGroup GetMacMulticastGroup(String id);
        List<IMacMulticastGroup> MacMulticastGroups{ get;}
    }

    /// <summary>
    /// BitLength, MinLength and MaxLength are separately nullable, so a coding may give one fixed
    /// length, a range, or none. IsPncSignal is the only non-nullable value member. Compu methods
    /// are made by CreateCompuMethod and read back through CompuMethods.
    /// </summary>
    public interface ICoding : GenTool_CsAsrSystemDesc.FibexModel.INamedElement, GenTool_CsAsrSystemDesc.FibexModel.IElement
    {
        Nullable<BaseDataType> BaseDataType{ set; get;}
        Nullable<CodingCategory> Category{ set; get;}
        Nullable<Encoding> Encoding{ set; get;}
        Nullable<Termination> Termination{ set; get;}
        Nullable<Int64> BitLength{ set; get;}
        Nullable<Int64> MinLength{ set; get;}
        Nullable<Int64> MaxLength{ set; get;}
        Boolean IsPncSignal { get; set; }
        ICompuMethod CreateCompuMethod();
        List<ICompuMethod> CompuMethods{ get;}
    }

    /// <summary>
    /// Derives from ICompuScale, which in turn exposes a CompuConst of this type, so an instance
    /// also carries the scale's limits, mask and labels.
    /// </summary>
    public interface ICompuConst : GenTool_CsAsrSystemDesc.FibexModel.ICompuScale
    {
        Nullable<Double> V { set; get; }
        String VT { set; get; }
    }

    /// <summary>
    /// Physical and internal constraints share one shape: a nullable lower and upper Double, each
    /// with its own nullable IntervalType, plus a list of IScaleConstr made by the matching Create
    /// method.
    /// </summary>
    public interface ICompuMethod : GenTool_CsAsrSystemDesc.FibexModel.INamedElement, GenTool_CsAsrSystemDesc.FibexModel.IElement
    {
        Nullable<CompuMethodCategory> Category{ set; get;}
        IUnit Unit{ set; get;}
        Nullable<Double> PhysConstrLowerLimit{ set; get;}
        Nullable<IntervalType> PhysConstrLowerLimitIntervalType{ set; get;}
        Nullable<Double> PhysConstrUpperLimit{ set; get;}
        Nullable<IntervalType> PhysConstrUpperLimitIntervalType{ set; get;}
        IScaleConstr CreatePhysConstr();
        List<IScaleConstr> PhysConstrs{ get;}
        Nullable<Double> InternalConstrLowerLimit{ set; get;}
        Nullable<IntervalType> InternalConstrLowerLimitIntervalType{ set; get;}
        Nullable<Double> InternalConstrUpperLimit{ set; get;}
        Nullable<IntervalType> InternalConstrUpperLimitIntervalType{ set; get;}
        IScaleConstr CreateInternalConstr();
        List<IScaleConstr> InternalConstrs{ get;}
        /// <summary>
        /// Scales are created through CreateCompuScale and returned as ICompuScale; the ICompuConst
        /// and ICompuRationalCoeffs subtypes are reached through its CompuConst and
        /// CompuRationalCoeffs properties.
        /// </summary>
        ICompuScale CreateCompuScale();
        List<ICompuScale> CompuScales{ get;}
    }

    /// <summary>
    /// Numerator and denominator are get-only lists of Double, so coefficients are added to the
    /// lists rather than assigned as a whole.
    /// </summary>
    public interface ICompuRationalCoeffs : GenTool_CsAsrSystemDesc.FibexModel.ICompuScale
    {
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        List<Double> CompuNumerator{ get;}
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        List<Double> CompuDenominator{ get;}
    }

    public interface ICompuScale
    {
        String ShortLabel{ set; get;}
        SortedDictionary<String, String> Desc{ set; get;}
        String DescCode{ set; get;}
        /// <summary>
        /// Mask is a nullable Int64, and each limit has its own nullable IntervalType, set apart
        /// from the limit value.
        /// </summary>
        Nullable<Int64> Mask { set; get; }
        Nullable<Double> LowerLimit{ set; get;}
        Nullable<IntervalType> LowerLimitIntervalType{ set; get;}
        Nullable<Double> UpperLimit{ set; get;}
        Nullable<IntervalType> UpperLimitIntervalType{ set; get;}
        /// <summary>
        /// Both are get-only, so a scale exposes its constant and rational forms without letting
        /// callers replace them.
        /// </summary>
        ICompuConst CompuConst{ get;}
        ICompuRationalCoeffs CompuRationalCoeffs{ get;}
    }

    public interface IConnector : GenTool_CsAsrSystemDesc.FibexModel.IElement
    {
        /// <summary>
        /// Parent and Channel are settable here, unlike the get-only Parent of
        /// IApplicationEndpoint.
        /// </summary>
        IECU Parent { get; set; }
        IChannel Channel { get; set; }
        IController Controller{ set; get;}
        Nullable<Int64> LocalAddress{ set; get;}
        Nullable<Boolean> WakeUpChannel { get; set;}
        IApplicationEndpoint SdMulticastApplicationEndpoint { get; set; }
        /// <summary>
        /// The SdMulticast settings form two sets: IpAddress sits with Networkmask and an Ipv4
        /// address source, and Ipv6Address with a prefix length and an Ipv6 address source.
        /// </summary>
        String SdMulticastIpAddress{ set; get;}
        Nullable<Ipv4AddressSourceType> SdMulticastIpv4AddressSource { get; set; }
        String SdMulticastNetworkmask{ set; get;}
        String SdMulticastIpv6Address{ set; get;}
        Nullable<Int64> SdMulticastIpAddressPrefixLength { get; set; }
        Nullable<Ipv6AddressSourceType> SdMulticastIpv6AddressSource { get; set;}
        IECUPort GetInputPort(String id);
        List<IECUPort> InputPorts{ get;}
        IECUPort GetOutputPort(String id);
        /// <summary>
        /// DeleteOutputPort is the only delete method in this file; otherwise output ports are read
        /// by id or listed.
        /// </summary>
        void DeleteOutputPort(String id);
        /// <summary>
        /// HasOutputPorts and the two OutputSlotIDs overloads query by IFrame or ISubFrame object
        /// rather than by id, and OutputSlotIDs returns slot IDs as Int64.
        /// </summary>
        Boolean HasOutputPorts(IFrame frame);
        List<IECUPort> OutputPorts{ get;}
        List<Int64> OutputSlotIDs(IFrame frame);
        List<Int64> OutputSlotIDs(ISubFrame subFrame);
        INetworkEndpoint GetNetworkEndpoint(String id);
        List<INetworkEndpoint> NetworkEndpoints{ get;}
        IApplicationEndpoint GetApplicationEndpoint(String id);
        List<IApplicationEndpoint> ApplicationEndpoints{ get;}
    }

    public interface IConsumedEventGroup : GenTool_CsAsrSystemDesc.FibexModel.IElement
    {
        /// <summary>
        /// Parent is settable on a consumed event group but get-only on the consumed service
        /// instance above it.
        /// </summary>
        IConsumedServiceInstance Parent { set; get;}
        IEventGroup EventGroup { set; get;}
    }

    public interface IConsumedServiceInstance : GenTool_CsAsrSystemDesc.FibexModel.IElement
    {
        IApplicationEndpoint Parent { get; }
        IProvidedServiceInstance ProvidedServiceInstance{ set; get;}
        Nullable<Int64> TTL{ set; get;}
        /// <summary>
        /// The initial-delay min, max and base-delay values are strings, while the repetition
        /// maximum is a nullable Int64.
        /// </summary>
        String InitialDelayMinValue{ set; get;}
        String InitialDelayMaxValue{ set; get;}
        Nullable<Int64> InitialDelayRepetitionsMax{ set; get;}
        String InitialDelayRepetitionsBaseDelay{ set; get;}
        IConsumedEventGroup GetConsumedEventGroup(String id);
        List<IConsumedEventGroup> ConsumedEventGroups{ get;}
    }

    public interface IController : GenTool_CsAsrSystemDesc.FibexModel.INamedElement, GenTool_CsAsrSystemDesc.FibexModel.IElement
    {
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        Boolean CAN{ get;}
        /// <summary>
        /// Helper member - not part of ARXML schema
        /// </summary>
        Boolean FlexRay{ get;}
        /// <summary>
        /// CAN and FlexRay are get-only flags; the numeric controller parameters from here on are
        /// all nullable.
        /// </summary>
        Nullable<Int64> TimeSeg0{ set; get;}
        Nullable<Int64> TimeSeg1{ set; get;}
        Nullable<Int64> SyncJumpWidth{ set; get;}
        Nullable<Int64> KeySlotUsage_StartupSync{ set; get;}
        Nullable<Int64> KeySlotUsage_Sync{ set; get;}
        /// <summary>
        /// KeySlotUsage_None is plain Boolean, beside the nullable KeySlotUsage_StartupSync and
        /// KeySlotUsage_Sync.
        /// </summary>
        Boolean KeySlotUsage_None { get; set;}
        Nullable<Int64> MaxDynamicPayloadLength{ set; get;}
        Nullable<Int64> ClusterDriftDamping{ set; get;}
        Nullable<Int64> DecodingCorrection{ set; get;}
        Nullable<Int64> ListenTimeout{ set; get;}
        Nullable<Int64> MaxDrift{ set; get;}
        Nullable<Int64> ExternOffsetCorrection{ set; get;}
        Nullable<Int64> ExternRateCorrection{ set; get;}
        Nullable<Int64> LatestTx{ set; get;}
        Nullable<Int64> MicroPerCycle{ set; get;}
        Nullable<Int64> OffsetCorrectionOut{ set; get;}
        Nullable<Int64> RateCorrectionOut{ set; get;}
        Nullable<Int64> SamplesPerMicrotick{ set; get;}
        Nullable<Int64> DelayCompensationA{ set; get;}
        Nullable<Int64> DelayCompensationB{ set; get;}
        Nullable<Int64> WakeUpPattern{ set; get;}
        Nullable<Boolean> AllowHaltDueToClock{ set; get;}
        Nullable<Int64> AllowPassiveToActive{ set; get;}
        Nullable<Int64> AcceptedStartupRange{ set; get;}
        Nullable<Int64> MacroInitialOffsetA{ set; get;}
        Nullable<Int64> MacroInitialOffsetB{ set; get;}
        Nullable<Int64> MicroInitialOffsetA{ set; get;}
        Nullable<Int64> MicroInitialOffsetB{ set; get;}
        Nullable<Boolean> SingleSlotEnabled{ set; get;}
        Nullable<Double> Microtick{ set; get;}
        Nullable<Double> MicroPerMacroNom { set; get;}
    }

    /// <summary>
    /// RepeatingTimeRange, StartingTimeRange and the three condition members are get-only, so they
    /// can't be replaced through this interface; only FinalRepetitions and Desc are settable.
    /// </summary>
    public interface ICyclicTiming
    {
        TimeRangeType RepeatingTimeRange{ get;}
        Nullable<Int64> FinalRepetitions{ set; get;}
        SortedDictionary<String, String> Desc{ set; get;}
        TimeRangeType StartingTimeRange{ get;}
        ActiveConditionType ActiveCondition{ get;}
        ExecuteConditionType StartCondition{ get;}
        ExecuteConditionType StopCondition{ get;}
    }

    /// <summary>
    /// Coding is settable and can be swapped; enumeration elements are made by
    /// CreateEnumerationElement, and members are fetched by id or listed.
    /// </summary>
    public interface IDatatype : GenTool_CsAsrSystemDesc.FibexModel.INamedElement, GenTool_CsAsrSystemDesc.FibexModel.IElement
    {
        ICoding Coding{ set; get;}
        Nullable<ComplexDatatypeClass> ComplexDatatypeClass{ set; get;}
        IEnumElement CreateEnumerationElement();
        List<IEnumElement> EnumerationElements{ get;}
        IMember GetMember(String id);
        List<IMember> Members{ get;}
    }

    /// <summary>
    /// Segment positions are created and listed, while switched PDU instances are fetched by id or
    /// listed; nothing here adds a switched PDU instance.
    /// </summary>
    public interface IDynamicPart : GenTool_CsAsrSystemDesc.FibexModel.INamedElement, GenTool_CsAsrSystemDesc.FibexModel.IElement
    {
        ISegmentPosition CreateSegmentPosition();
        List<ISegmentPosition> SegmentPositions{ get;}
        ISwitchedPduInstance GetSwitchedPduInstance(String id);
        List<ISwitchedPduInstance> SwitchedPduInstances{ get;}
    }
}
