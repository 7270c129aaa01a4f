// Small working replacement of the maker's Vector.COMdbLib, written from its callers in this project.
// The interfaces through which the program reads an opened DBC or LDF file.

using System.Collections.Generic;

namespace Vector.COMdbLib
{
    // ---- manager, network infos, database ----

    public interface IDBManager
    {
        long Configuration { get; }
        void SetConfiguration(long config);
        void GetVersionInfo(ref uint major, ref uint minor, ref uint build, ref string info);
        INetworkInfoSet GetNetworkInfosOfDatabaseFile(string path);
        INetworkInfoSet CreateEmptyNetworkInfoSet();
        void OpenDatabasesByNetworkInfos(INetworkInfoSet networkInfos);
        void CloseDatabase(IDatabase database);
    }

    public interface INetworkInfo
    {
        OpenDatabaseResult OpenResult { get; }
        IDatabase Database { get; }
        EncodingForNETStringConversionsConfiguration EncodingForNETStringConversions { get; set; }
    }

    public interface IDatabase
    {
        IDBNetwork DBNetwork { get; }
        IAttributeDefinitionSet AttributeDefinitions { get; }
        string LINLanguageVersion { get; }
    }

    // ---- sets ----

    public interface ICOMdbLibObjectSet
    {
        uint Count { get; }
    }

    public interface ICOMdbLibObjectSet<T> : ICOMdbLibObjectSet, IEnumerable<T>
    {
        T this[uint index] { get; }
    }

    public interface INetworkInfoSet : ICOMdbLibObjectSet<INetworkInfo>
    {
        void AddNetworkInfo(INetworkInfo networkInfo);
    }

    public interface IAttributeDefinitionSet : ICOMdbLibObjectSet<IAttributeDefinition>
    {
    }

    public interface ICANNodeSet : ICOMdbLibObjectSet<ICANNode>
    {
        ICANNode GetCANNodeByName(string name);
    }

    public interface ICANFrameSet : ICOMdbLibObjectSet<ICANFrame>
    {
        ICANFrame GetCANFrameByID(uint id);
    }

    public interface IFrameOrPDUSet : ICOMdbLibObjectSet<IFrameOrPDU>
    {
        IFrameOrPDU GetFrameOrPDUByID(uint id);
    }

    // ---- attributes ----

    public interface IAttributeDefinition
    {
        string Name { get; }
        COMdbLibDataType DataType { get; }
        string DefaultString { get; }
        double DefaultNumber { get; }
        ITextualEncodingAccess TextualEncodingAccess { get; }
    }

    public interface IAttributeValue
    {
        IAttributeDefinition AttributeDefinition { get; }
        COMdbLibDataType ValueType { get; }
        double NumberValue { get; }
        string StringValue { get; }
    }

    public interface IAttributes
    {
        ICOMdbLibObjectSet<IAttributeValue> AttributeValues { get; }
    }

    public interface ITextualEncoding
    {
        long LowerBound { get; }
        long UpperBound { get; }
        string Text { get; }
    }

    public interface ITextualEncodingAccess
    {
        ICOMdbLibObjectSet<ITextualEncoding> TextualEncodings { get; }
        bool GetTextualValue(long value, out string text);
    }

    // ---- networks ----

    public interface IDBNetwork
    {
        string Name { get; }
        string Comment { get; }
        IDatabase Database { get; }
        IAttributes Attributes { get; }
        IFrameOrPDUSet FrameOrPDUs { get; }
    }

    public interface ICANBus : IDBNetwork
    {
        ICANNodeSet CANNodes { get; }
        ICANFrameSet CANFrames { get; }
    }

    public interface ILINBus : IDBNetwork
    {
        string ProtocolVersion { get; }
        LINBaseProtocolVersion BaseProtocolVersion { get; }
        double BaudRate { get; }
        ICOMdbLibObjectSet<INode> Nodes { get; }
        ICOMdbLibObjectSet<ILINFrame> LINFrames { get; }
        ICOMdbLibObjectSet<ILINScheduleTable> LINScheduleTables { get; }
        ByteOrder GetByteOrder();
        void GetLINChannelPostfix(ref string postfix);
    }

    // ---- nodes ----

    public interface INode
    {
        string Name { get; }
        string Comment { get; }
        IAttributes Attributes { get; }
        IFrameOrPDUSet TxFrameOrPDUs { get; }
        IFrameOrPDUSet RxFrameOrPDUs { get; }
    }

    public interface ICANNode : INode
    {
        ICANFrameSet TxCANFrames { get; }
        ICANFrameSet RxCANFrames { get; }
    }

    public interface ILINMasterNode : INode
    {
        double Timebase { get; }
        double Jitter { get; }
        void GetJ2602HeaderLength(ref double headerLength);
        void GetJ2602ResponseTolerance(ref double responseTolerance);
    }

    public interface ILINSlaveNode : INode
    {
        string ProtocolVersion { get; }
        uint ConfiguredNAD { get; }
        ISignal ResponseErrorSignal { get; }
        ICOMdbLibObjectSet<IConfigurableFrame> ConfigurableFrames { get; }
        void GetInitialNAD(ref uint nad);
        void GetSupplierID(ref uint supplierId);
        void GetFunctionID(ref uint functionId);
        void GetVariant(ref uint variant);
        void GetJ2602ResponseTolerance(ref double responseTolerance);
    }

    public interface INodeRxSignal
    {
        INode Node { get; }
        IAttributes Attributes { get; }
    }

    // ---- frames ----

    public interface IStructDef
    {
        string Name { get; }
        uint Bytecount { get; }
    }

    public interface IFrameOrPDU : IStructDef
    {
        uint ID { get; }
        string Comment { get; }
        bool IsHelperMessageVectorIndependentSigMsg { get; }
        ICOMdbLibObjectSet<IMappedSignal> MappedSignals { get; }
        ICOMdbLibObjectSet<IMappedSignal> MultiplexorSignals { get; }
        ICOMdbLibObjectSet<IMappedSignal> MultiplexedSignals { get; }
        ICOMdbLibObjectSet<IMappedSignalGroup> MappedSignalGroups { get; }
        ICOMdbLibObjectSet<INode> TxNodes { get; }
        ICOMdbLibObjectSet<INode> RxNodes { get; }
    }

    public interface ICANFrame : IFrameOrPDU
    {
        uint DLC { get; }
        IStructDef StructDef { get; }
        IAttributes Attributes { get; }
        ICANNodeSet TxCANNodes { get; }
        ICANNodeSet RxCANNodes { get; }
    }

    public interface ILINFrame : IFrameOrPDU
    {
        LinChecksumModel CSModel { get; }
    }

    public interface ILINUnconditionalFrame : ILINFrame
    {
    }

    public interface ILINSporadicFrame : ILINFrame
    {
        ICOMdbLibObjectSet<ILINUnconditionalFrame> AssociatedFrames { get; }
    }

    public interface ILINEventTriggeredFrame : ILINFrame
    {
        ICOMdbLibObjectSet<ILINUnconditionalFrame> AssociatedFrames { get; }
        ILINScheduleTable CollisionResolvingScheduleTable { get; }
    }

    public interface IConfigurableFrame
    {
        ILINFrame LINFrame { get; }
        void GetMessageID(ref uint messageId);
    }

    // ---- signals ----

    public interface ISignal
    {
        string Name { get; }
        string Comment { get; }
        uint Bitcount { get; }
        bool IsSigned { get; }
        RuntimeValueType ValueType { get; }
        double Min { get; }
        double Max { get; }
        bool HasTextualEncodings { get; }
        ITextualEncodingAccess TextualEncodingAccess { get; }
        IAttributes Attributes { get; }
        ILDFSignalSpecialValues LDFSignalSpecialValues { get; }
        double GetHeuristicalFactor();
        double GetHeuristicalOffset();
        string GetHeuristicalUnit();
    }

    public interface IMappedSignal
    {
        ISignal Signal { get; }
        uint Startbit { get; }
        bool IsMotorola { get; }
        bool IsMultiplexor { get; }
        bool IsMultiplexed { get; }
        IMappedSignal Multiplexor { get; }
        ICOMdbLibObjectSet<IMappedSignal> MultiplexedSignals { get; }
        ICOMdbLibObjectSet<IMultiplexorValueRange> MultiplexorValueRanges { get; }
        ICOMdbLibObjectSet<INodeRxSignal> NodeRxSignals { get; }
    }

    public interface IMultiplexorValueRange
    {
        uint LowerBound { get; }
        uint UpperBound { get; }
    }

    public interface ISignalGroup
    {
        string Name { get; }
        string Comment { get; }
        ICOMdbLibObjectSet<IMappedGroupSignal> MappedGroupSignals { get; }
    }

    public interface IMappedSignalGroup
    {
        ISignalGroup SignalGroup { get; }
        uint Startbit { get; }
        ICOMdbLibObjectSet<IMappedSignal> MappedSignals { get; }
    }

    public interface IMappedGroupSignal
    {
        ISignal Signal { get; }
    }

    public interface ILDFSignalSpecialValues
    {
        bool IsByteArray { get; }
        ulong InitValue { get; }
        ulong ByteArrayInitValue { get; }
    }

    // ---- LIN schedule tables ----

    public interface ILINScheduleTable
    {
        string Name { get; }
        ICOMdbLibObjectSet<ILINScheduleTableSlot> Slots { get; }
    }

    public interface ILINScheduleTableSlot
    {
        double SlotDelay { get; }
        ILINFrame LINFrame { get; }
        byte[] GetDataBytes();
    }

    public interface IUnconditionalFrameSlot : ILINScheduleTableSlot
    {
        ILINUnconditionalFrame LINUnconditionalFrame { get; }
    }

    public interface IDiagnosticFrameSlot : ILINScheduleTableSlot
    {
        ILINFrame DiagnosticFrame { get; }
    }

    public interface IEventTriggeredFrameSlot : ILINScheduleTableSlot
    {
        ILINEventTriggeredFrame LINEventTriggeredFrame { get; }
    }

    public interface ISporadicFrameSlot : ILINScheduleTableSlot
    {
        ILINSporadicFrame LINSporadicFrame { get; }
    }

    public interface IAssignFrameIdSlot : ILINScheduleTableSlot
    {
        ILINSlaveNode LINSlaveNode { get; }
        ILINFrame FrameToAssign { get; }
    }

    public interface IUnassignFrameIdSlot : ILINScheduleTableSlot
    {
        ILINSlaveNode LINSlaveNode { get; }
        ILINFrame FrameToUnassign { get; }
    }

    public interface IAssignNADSlot : ILINScheduleTableSlot
    {
        ILINSlaveNode LINSlaveNode { get; }
    }

    public interface IConditionalChangeNADSlot : ILINScheduleTableSlot
    {
        uint NAD { get; }
        uint ID { get; }
        uint ByteIndex { get; }
        uint Mask { get; }
        uint Invert { get; }
        uint NewNAD { get; }
    }

    public interface IFreeFormatSlot : ILINScheduleTableSlot
    {
        byte Data0 { get; }
        byte Data1 { get; }
        byte Data2 { get; }
        byte Data3 { get; }
        byte Data4 { get; }
        byte Data5 { get; }
        byte Data6 { get; }
        byte Data7 { get; }
    }

    public interface IDataDumpSlot : ILINScheduleTableSlot
    {
        ILINSlaveNode LINSlaveNode { get; }
        byte D1 { get; }
        byte D2 { get; }
        byte D3 { get; }
        byte D4 { get; }
        byte D5 { get; }
    }

    public interface IAssignFrameIdRangeSlot : ILINScheduleTableSlot
    {
        ILINSlaveNode LINSlaveNode { get; }
        uint FrameIndex { get; }
        void GetFramePID1(ref ushort pid);
        void GetFramePID2(ref ushort pid);
        void GetFramePID3(ref ushort pid);
        void GetFramePID4(ref ushort pid);
    }

    public interface ISaveConfigurationSlot : ILINScheduleTableSlot
    {
        ILINSlaveNode LINSlaveNode { get; }
    }
}
