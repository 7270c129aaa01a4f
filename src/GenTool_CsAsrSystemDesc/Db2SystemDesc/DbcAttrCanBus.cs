/*
 * Holds parsed DBC attribute values in three plain field classes: one for a CAN bus, one for a
 * node, and one for a signal received by a node. They have no logic. The nullable numbers stay
 * null until they are assigned, so a reader can tell an unset attribute from a zero value.
 */
using Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    /// <summary>
    /// Bus-level values: protocol, bit timing ranges, network management bases, counts and timings,
    /// the transport protocol base, and version stamps.
    /// </summary>
    internal class DbcAttrCanBus
    {
        public string DBName;
        public string BusType;
        public string ProtocolType;

        public string NmType;
        public long? ILTxTimeout = null;
        public long? Baudrate = null;
        public long? NBTMin = null;
        public long? NBTMax = null;
        /// <summary>
        /// The sample points are double values, while the other timing fields are whole numbers.
        /// </summary>
        public double? SamplePointMin = null;
        public double? SamplePointMax = null;
        public long? SyncJumpWidthMin = null;
        public long? SyncJumpWidthMax = null;

        /// <summary>
        /// Starts at None, so a bus with no assigned value reads as having no NWM type, not as
        /// null.
        /// </summary>
        public NWMTyp NWMTyp = NWMTyp.None;
        public long? NmAsrBaseAddress = null;
        public long? NmBaseAddress = null;
        public long? NmhBaseAddress = null;
        public long? NWMBasisadresse = null;
        public long? NmAsrMessageCount = null;
        public long? NmMessageCount = null;
        public long? NmhMessageCount = null;
        public long? NmAsrRepeatMessageTime = null;
        public long? NmAsrTimeoutTime = null;
        public long? NmhTimeoutTimer = null;
        public long? NmAsrWaitBusSleepTime = null;
        public long? NmhWaitBusSleepTimer = null;
        public long? NmAsrCanMsgCycleTime = null;

        public long? TpBaseAddress = null;

        public long? VersionNumber = null;
        public long? VersionYear = null;
        public long? VersionMonth = null;
        public long? VersionDay = null;
    }

    /// <summary>
    /// Node-level values. The bool flags default to false, and every nullable address or J1939
    /// field stays null until set.
    /// </summary>
    internal class DbcAttrCanNode
    {
        public bool NmAsrNode;
        public bool NmNode;
        public bool NmhNode;
        public bool NWMKnoten;
        public NmNodeType NmNodeType;
        public NmNodeType NwmNodeType;
        public bool IsOBDrelevant;
        public string ECU;
        public long? NmAsrNodeIdentifier = null;
        public long? NmStationAddress = null;
        public long? NWMStationsadresse = null;
        public long? NmAsrCanMsgCycleOffset = null;
        public long? NmAsrCanMsgReducedTime = null;

        public long? NmJ1939AAC = null;
        public long? NmJ1939ECUInstance = null;
        public long? NmJ1939Function = null;
        public long? NmJ1939FunctionInstance = null;
        public long? NmJ1939IdentityNumber = null;
        public long? NmJ1939IndustryGroup = null;
        public long? NmJ1939ManufacturerCode = null;
        public long? NmJ1939System = null;
        public long? NmJ1939SystemInstance = null;
        
        public long? DiagnoseStationsAdresse = null;

        public long? TpNodeBaseAddress = null;
        public long? TpOwnSystemEcuNumber = null;

        /// <summary>
        /// A nullable enum, so "no operation mode given" is kept apart from every real mode.
        /// </summary>
        public OvtpOperationMode? OvTpOperationMode = null;
        public long? OvTpEcuAddress = null;
    }

    /// <summary>
    /// Values for one signal as received by one node.
    /// </summary>
    internal class DbcAttrNodeRxSignal
    {
        public bool GenSigRoutingOnly;

        public long? GenSigFirstTimeoutTime = null;
        public long? GenSigTimeoutTime = null;

        /// <summary>
        /// Unlike the other bool fields, this one defaults to true, so it holds unless it is
        /// cleared.
        /// </summary>
        public bool SC_Verification = true;
    }
}
