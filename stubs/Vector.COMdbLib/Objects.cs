// Small working replacement of the maker's Vector.COMdbLib, written from its callers in this project.
// The objects of an opened database. Each is built once by the reader and shared by every set
// that holds it, so that the callers can compare them and use them as keys.

namespace Vector.COMdbLib
{
    // ---- attributes ----

    class AttributeDefinition : IAttributeDefinition
    {
        public string Name { get; set; } = "";
        public COMdbLibDataType DataType { get; set; }
        public string DefaultString { get; set; } = "";
        public double DefaultNumber { get; set; }
        public ITextualEncodingAccess TextualEncodingAccess { get { return EnumValues; } }

        // the object kind the attribute is defined for ("" for the network, "BU_", "BO_", "SG_", "BU_SG_REL_", ...)
        internal string ObjectKind { get; set; } = "";

        // the texts of an enumeration, encoded by their 0-based index
        internal TextualEncodingAccess EnumValues { get; } = new TextualEncodingAccess();
    }

    class AttributeValue : IAttributeValue
    {
        public IAttributeDefinition AttributeDefinition { get; set; }
        public COMdbLibDataType ValueType { get; set; }
        public double NumberValue { get; set; }
        public string StringValue { get; set; } = "";
    }

    class Attributes : IAttributes
    {
        internal ObjectSet<IAttributeValue> Values { get; } = new ObjectSet<IAttributeValue>();
        public ICOMdbLibObjectSet<IAttributeValue> AttributeValues { get { return Values; } }
    }

    class TextualEncoding : ITextualEncoding
    {
        public long LowerBound { get; set; }
        public long UpperBound { get; set; }
        public string Text { get; set; } = "";
    }

    class TextualEncodingAccess : ITextualEncodingAccess
    {
        internal ObjectSet<ITextualEncoding> Encodings { get; } = new ObjectSet<ITextualEncoding>();
        public ICOMdbLibObjectSet<ITextualEncoding> TextualEncodings { get { return Encodings; } }

        internal void Add(long value, string text)
        {
            Encodings.Add(new TextualEncoding { LowerBound = value, UpperBound = value, Text = text });
        }

        public bool GetTextualValue(long value, out string text)
        {
            foreach (ITextualEncoding encoding in Encodings)
            {
                if (value >= encoding.LowerBound && value <= encoding.UpperBound)
                {
                    text = encoding.Text;
                    return true;
                }
            }
            text = "";
            return false;
        }
    }

    // ---- database and networks ----

    class Database : IDatabase
    {
        public IDBNetwork DBNetwork { get; set; }
        internal AttributeDefinitionSet Definitions { get; } = new AttributeDefinitionSet();
        public IAttributeDefinitionSet AttributeDefinitions { get { return Definitions; } }
        public string LINLanguageVersion { get; set; } = "";
    }

    abstract class DBNetwork : IDBNetwork
    {
        public string Name { get; set; } = "";
        public string Comment { get; set; } = "";
        public IDatabase Database { get; set; }
        public IAttributes Attributes { get; } = new Attributes();
        internal FrameOrPDUSet Frames { get; } = new FrameOrPDUSet();
        public IFrameOrPDUSet FrameOrPDUs { get { return Frames; } }
    }

    class CANBus : DBNetwork, ICANBus
    {
        internal CANNodeSet Nodes { get; } = new CANNodeSet();
        internal CANFrameSet Messages { get; } = new CANFrameSet();
        public ICANNodeSet CANNodes { get { return Nodes; } }
        public ICANFrameSet CANFrames { get { return Messages; } }
    }

    class LINBus : DBNetwork, ILINBus
    {
        public string ProtocolVersion { get; set; } = "";
        public LINBaseProtocolVersion BaseProtocolVersion { get; set; }
        public double BaudRate { get; set; }
        internal string ChannelPostfix { get; set; } = "";
        internal ObjectSet<INode> AllNodes { get; } = new ObjectSet<INode>();
        internal ObjectSet<ILINFrame> LinFrames { get; } = new ObjectSet<ILINFrame>();
        internal ObjectSet<ILINScheduleTable> ScheduleTables { get; } = new ObjectSet<ILINScheduleTable>();
        public ICOMdbLibObjectSet<INode> Nodes { get { return AllNodes; } }
        public ICOMdbLibObjectSet<ILINFrame> LINFrames { get { return LinFrames; } }
        public ICOMdbLibObjectSet<ILINScheduleTable> LINScheduleTables { get { return ScheduleTables; } }

        // LIN sends the least significant bit first
        public ByteOrder GetByteOrder()
        {
            return ByteOrder.Intel;
        }

        public void GetLINChannelPostfix(ref string postfix)
        {
            postfix = ChannelPostfix;
        }
    }

    // ---- nodes ----

    abstract class Node : INode
    {
        public string Name { get; set; } = "";
        public string Comment { get; set; } = "";
        public IAttributes Attributes { get; } = new Attributes();
        internal FrameOrPDUSet TxFrames { get; } = new FrameOrPDUSet();
        internal FrameOrPDUSet RxFrames { get; } = new FrameOrPDUSet();
        public IFrameOrPDUSet TxFrameOrPDUs { get { return TxFrames; } }
        public IFrameOrPDUSet RxFrameOrPDUs { get { return RxFrames; } }
    }

    class CANNode : Node, ICANNode
    {
        internal CANFrameSet TxMessages { get; } = new CANFrameSet();
        internal CANFrameSet RxMessages { get; } = new CANFrameSet();
        public ICANFrameSet TxCANFrames { get { return TxMessages; } }
        public ICANFrameSet RxCANFrames { get { return RxMessages; } }
    }

    class LINMasterNode : Node, ILINMasterNode
    {
        public double Timebase { get; set; }
        public double Jitter { get; set; }
        internal double J2602HeaderLength { get; set; }
        internal double J2602ResponseTolerance { get; set; }

        public void GetJ2602HeaderLength(ref double headerLength)
        {
            headerLength = J2602HeaderLength;
        }

        public void GetJ2602ResponseTolerance(ref double responseTolerance)
        {
            responseTolerance = J2602ResponseTolerance;
        }
    }

    class LINSlaveNode : Node, ILINSlaveNode
    {
        public string ProtocolVersion { get; set; } = "";
        public uint ConfiguredNAD { get; set; }
        internal uint? InitialNAD { get; set; }
        internal uint SupplierID { get; set; }
        internal uint FunctionID { get; set; }
        internal uint Variant { get; set; }
        internal double J2602ResponseTolerance { get; set; }
        public ISignal ResponseErrorSignal { get; set; }
        internal ObjectSet<IConfigurableFrame> Configurable { get; } = new ObjectSet<IConfigurableFrame>();
        public ICOMdbLibObjectSet<IConfigurableFrame> ConfigurableFrames { get { return Configurable; } }

        // the initial NAD is the configured one unless given
        public void GetInitialNAD(ref uint nad)
        {
            nad = InitialNAD ?? ConfiguredNAD;
        }

        public void GetSupplierID(ref uint supplierId)
        {
            supplierId = SupplierID;
        }

        public void GetFunctionID(ref uint functionId)
        {
            functionId = FunctionID;
        }

        public void GetVariant(ref uint variant)
        {
            variant = Variant;
        }

        public void GetJ2602ResponseTolerance(ref double responseTolerance)
        {
            responseTolerance = J2602ResponseTolerance;
        }
    }

    class NodeRxSignal : INodeRxSignal
    {
        public INode Node { get; set; }
        public IAttributes Attributes { get; } = new Attributes();
    }

    // ---- frames ----

    abstract class Frame : IFrameOrPDU
    {
        public string Name { get; set; } = "";
        public uint Bytecount { get; set; }
        public uint ID { get; set; }
        public string Comment { get; set; } = "";
        public bool IsHelperMessageVectorIndependentSigMsg { get; set; }
        internal ObjectSet<IMappedSignal> Signals { get; } = new ObjectSet<IMappedSignal>();
        internal ObjectSet<IMappedSignal> Multiplexors { get; } = new ObjectSet<IMappedSignal>();
        internal ObjectSet<IMappedSignal> Multiplexed { get; } = new ObjectSet<IMappedSignal>();
        internal ObjectSet<IMappedSignalGroup> SignalGroups { get; } = new ObjectSet<IMappedSignalGroup>();
        internal ObjectSet<INode> Transmitters { get; } = new ObjectSet<INode>();
        internal ObjectSet<INode> Receivers { get; } = new ObjectSet<INode>();
        public ICOMdbLibObjectSet<IMappedSignal> MappedSignals { get { return Signals; } }
        public ICOMdbLibObjectSet<IMappedSignal> MultiplexorSignals { get { return Multiplexors; } }
        public ICOMdbLibObjectSet<IMappedSignal> MultiplexedSignals { get { return Multiplexed; } }
        public ICOMdbLibObjectSet<IMappedSignalGroup> MappedSignalGroups { get { return SignalGroups; } }
        public ICOMdbLibObjectSet<INode> TxNodes { get { return Transmitters; } }
        public ICOMdbLibObjectSet<INode> RxNodes { get { return Receivers; } }
    }

    class CANFrame : Frame, ICANFrame
    {
        public uint DLC { get; set; }
        public IStructDef StructDef { get { return this; } }
        public IAttributes Attributes { get; } = new Attributes();
        internal CANNodeSet TxCAN { get; } = new CANNodeSet();
        internal CANNodeSet RxCAN { get; } = new CANNodeSet();
        public ICANNodeSet TxCANNodes { get { return TxCAN; } }
        public ICANNodeSet RxCANNodes { get { return RxCAN; } }
    }

    abstract class LINFrame : Frame, ILINFrame
    {
        public LinChecksumModel CSModel { get; set; }
    }

    class LINUnconditionalFrame : LINFrame, ILINUnconditionalFrame
    {
    }

    class LINSporadicFrame : LINFrame, ILINSporadicFrame
    {
        internal ObjectSet<ILINUnconditionalFrame> Associated { get; } = new ObjectSet<ILINUnconditionalFrame>();
        public ICOMdbLibObjectSet<ILINUnconditionalFrame> AssociatedFrames { get { return Associated; } }
    }

    class LINEventTriggeredFrame : LINFrame, ILINEventTriggeredFrame
    {
        internal ObjectSet<ILINUnconditionalFrame> Associated { get; } = new ObjectSet<ILINUnconditionalFrame>();
        public ICOMdbLibObjectSet<ILINUnconditionalFrame> AssociatedFrames { get { return Associated; } }
        public ILINScheduleTable CollisionResolvingScheduleTable { get; set; }
    }

    class ConfigurableFrame : IConfigurableFrame
    {
        public ILINFrame LINFrame { get; set; }
        internal uint MessageID { get; set; }

        public void GetMessageID(ref uint messageId)
        {
            messageId = MessageID;
        }
    }

    // ---- signals ----

    class Signal : ISignal
    {
        public string Name { get; set; } = "";
        public string Comment { get; set; } = "";
        public uint Bitcount { get; set; }
        public bool IsSigned { get; set; }
        public RuntimeValueType ValueType { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        internal double Factor { get; set; } = 1;
        internal double Offset { get; set; }
        internal string Unit { get; set; } = "";
        internal TextualEncodingAccess Encodings { get; } = new TextualEncodingAccess();
        public bool HasTextualEncodings { get { return Encodings.Encodings.Count > 0; } }
        public ITextualEncodingAccess TextualEncodingAccess { get { return Encodings; } }
        public IAttributes Attributes { get; } = new Attributes();
        public ILDFSignalSpecialValues LDFSignalSpecialValues { get; set; }

        public double GetHeuristicalFactor()
        {
            return Factor;
        }

        public double GetHeuristicalOffset()
        {
            return Offset;
        }

        public string GetHeuristicalUnit()
        {
            return Unit;
        }
    }

    class MappedSignal : IMappedSignal
    {
        public ISignal Signal { get; set; }
        public uint Startbit { get; set; }
        public bool IsMotorola { get; set; }
        public bool IsMultiplexor { get; set; }
        public bool IsMultiplexed { get; set; }
        public IMappedSignal Multiplexor { get; set; }
        internal ObjectSet<IMappedSignal> Switched { get; } = new ObjectSet<IMappedSignal>();
        internal ObjectSet<IMultiplexorValueRange> Ranges { get; } = new ObjectSet<IMultiplexorValueRange>();
        internal ObjectSet<INodeRxSignal> Receivers { get; } = new ObjectSet<INodeRxSignal>();
        public ICOMdbLibObjectSet<IMappedSignal> MultiplexedSignals { get { return Switched; } }
        public ICOMdbLibObjectSet<IMultiplexorValueRange> MultiplexorValueRanges { get { return Ranges; } }
        public ICOMdbLibObjectSet<INodeRxSignal> NodeRxSignals { get { return Receivers; } }
    }

    class MultiplexorValueRange : IMultiplexorValueRange
    {
        public uint LowerBound { get; set; }
        public uint UpperBound { get; set; }
    }

    class SignalGroup : ISignalGroup
    {
        public string Name { get; set; } = "";
        public string Comment { get; set; } = "";
        internal ObjectSet<IMappedGroupSignal> Members { get; } = new ObjectSet<IMappedGroupSignal>();
        public ICOMdbLibObjectSet<IMappedGroupSignal> MappedGroupSignals { get { return Members; } }
    }

    class MappedSignalGroup : IMappedSignalGroup
    {
        public ISignalGroup SignalGroup { get; set; }
        public uint Startbit { get; set; }
        internal ObjectSet<IMappedSignal> Signals { get; } = new ObjectSet<IMappedSignal>();
        public ICOMdbLibObjectSet<IMappedSignal> MappedSignals { get { return Signals; } }
    }

    class MappedGroupSignal : IMappedGroupSignal
    {
        public ISignal Signal { get; set; }
    }

    class LDFSignalSpecialValues : ILDFSignalSpecialValues
    {
        public bool IsByteArray { get; set; }
        public ulong InitValue { get; set; }
        public ulong ByteArrayInitValue { get; set; }
    }
}
