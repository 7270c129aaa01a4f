/*
 * Reads DBC attribute definitions and values from a COMdbLib database into typed value objects for
 * a CAN bus, node, frame, signal and node receive signal. The constructor walks the definitions
 * once and stores each recognised default in a field, or in a per-ECU dictionary keyed by the text
 * after a name prefix. Each GetValues overload then fills a fresh result from those defaults and
 * overwrites whatever the database object sets explicitly. For frames, the merged values also
 * choose a MessageType and set the extended, CAN FD and signal-message flags. Helpers convert
 * definition defaults by their text and attribute values by their enumeration index.
 */
using System.Collections.Generic;
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
  /// <summary>
  /// One instance holds the defaults of one set of attribute definitions and can serve any number
  /// of GetValues calls. Each call copies the defaults into a new result object instead of changing
  /// the stored default fields.
  /// </summary>
  class DbcAttributes
  {
    /// <summary>
    /// Set only when the definition list has a GenMsgILSupport entry. checkGenMsgILSupport reads it
    /// to decide whether to warn that the built-in default of true is in use.
    /// </summary>
    readonly bool containsGenMsgILSupport;
    /// <summary>
    /// Set only when a GenMsgCycleTime definition exists. checkGenMsgCycleTime reads it to decide
    /// whether to warn that every frame will get the built-in 0.
    /// </summary>
    readonly bool containsGenMsgCycleTime;
    /// <summary>
    /// Set when an SC_Message definition exists. ContainsSC_Message reports it only together with
    /// release 42, and the definition's default value plays no part in it.
    /// </summary>
    readonly bool containsSC_Message;

    #region Constants

    // User defined ECU attribute names
    private const string ATTR_BAUDRATE = "Baudrate";
    /// <summary>
    /// Every switch below compares these texts ordinally, so they must match the database's
    /// attribute names exactly, including case. For example, baudrate would not match Baudrate and
    /// would be ignored.
    /// </summary>
    private const string ATTR_BUS_TYPE = "BusType";
    private const string ATTR_CANFD_BRS = "CANFD_BRS";
    private const string ATTR_CAN_TP_FC_FRAME_ID = "CanTpFcFrameId";
    private const string ATTR_CAN_TP_BS = "CanTpBs";
    private const string ATTR_CAN_TP_ST_MIN = "CanTpSTmin";
    private const string ATTR_CDD_TYPE = "CddType";
    private const string ATTR_DB_NAME = "DBName";
    private const string ATTR_DIAG_REQUEST = "DiagRequest";
    private const string ATTR_DIAG_RESPONSE = "DiagResponse";
    private const string ATTR_DIAG_UUDT_RESPONSE = "DiagUUDTResponse";
    private const string ATTR_DIAG_ROE_FLOW_CONTROL = "DiagRoeFlowControl";
    private const string ATTR_DIAG_ROE_RESPONSE = "DiagRoeResponse";
    private const string ATTR_DIAG_STATE = "DiagState";
    private const string ATTR_DIAG_FD_ONLY = "DiagFdOnly";
    private const string ATTR_DIAGNOSE_STATIONS_ADRESSE = "DiagnoseStationsAdresse";
    private const string ATTR_DIAG_CONNECTION = "DiagConnection";
    private const string ATTR_ECU = "ECU";
    private const string ATTR_FRAME_ROUTING = "FrameRouting";
    private const string ATTR_FRAME_GATEWAY_ID = "FrameGatewayId";
    private const string ATTR_FRAME_GATEWAY_NETWORK = "FrameGatewayNetwork";
    private const string ATTR_GEN_MSG_IL_SUPPORT = "GenMsgILSupport";
    private const string ATTR_GEN_MSG_SEND_TYPE = "GenMsgSendType";
    private const string ATTR_GEN_MSG_CYCLE_TIME = "GenMsgCycleTime";
    private const string ATTR_GEN_MSG_CYCLE_TIME_FAST = "GenMsgCycleTimeFast";
    private const string ATTR_GEN_MSG_DELAY_TIME = "GenMsgDelayTime";
    private const string ATTR_GEN_MSG_START_DELAY_TIME = "GenMsgStartDelayTime";
    private const string ATTR_GEN_MSG_NR_OF_REPETITION = "GenMsgNrOfRepetition";
    /// <summary>
    /// Both spellings of the repetition attribute feed the same GenMsgNrOfRepetition field.
    /// Whichever one is met last while iterating wins, both for the default and for a frame's own
    /// values.
    /// </summary>
    private const string ATTR_GEN_MSG_NR_OF_REPETITIONS = "GenMsgNrOfRepetitions";
    /// <summary>
    /// Names ending in an underscore are prefixes rather than full names. The text that follows the
    /// prefix, for example EcuA in GenMsgTimeoutTime_EcuA, becomes the key of a per-ECU dictionary.
    /// These names are matched with StartsWith in the default branches of the switches and never as
    /// case labels.
    /// </summary>
    private const string ATTR_GEN_MSG_TIMEOUT_TIME__ECU = "GenMsgTimeoutTime_";
    private const string ATTR_GEN_MSG_ROUTING_TIMEOUT_TIME = "GenMsgRoutingTimeoutTime";
    private const string ATTR_GEN_MSG_REQUESTABLE = "GenMsgRequestable";
    private const string ATTR_GEN_MSG_TX_CONDITION_PLUSB_ON = "GenMsgTxConditionPlusBOn";
    private const string ATTR_GEN_MSG_TX_CONDITION_PLUSBA_ON = "GenMsgTxConditionPlusBAOn";
    private const string ATTR_GEN_MSG_TX_CONDITION_ACC_ON = "GenMsgTxConditionAccOn";
    private const string ATTR_GEN_MSG_TX_CONDITION_IG1_ON = "GenMsgTxConditionIg1On";
    private const string ATTR_GEN_MSG_TX_CONDITION_IG2_ON = "GenMsgTxConditionIg2On";
    private const string ATTR_GEN_MSG_TX_CONDITION_IGR_ON = "GenMsgTxConditionIgROn";
    private const string ATTR_GEN_MSG_TX_CONDITION_IGP_ON = "GenMsgTxConditionIgPOn";
    private const string ATTR_GEN_MSG_TX_CONDITION_SPECIAL_ON = "GenMsgTxConditionSpecialOn";
    private const string ATTR_GEN_SIG_SEND_TYPE = "GenSigSendType";
    private const string ATTR_GEN_SIG_CYCLE_TIME = "GenSigCycleTime";
    private const string ATTR_GEN_SIG_CYCLE_TIME_FAST = "GenSigCycleTimeFast";
    private const string ATTR_GEN_SIG_DELAY_TIME = "GenSigDelayTime";
    private const string ATTR_GEN_SIG_START_DELAY_TIME = "GenSigStartDelayTime";
    private const string ATTR_GEN_SIG_NR_OF_REPETITION = "GenSigNrOfRepetition";
    private const string ATTR_GEN_SIG_FIRST_TIMEOUT_TIME = "GenSigFirstTimeoutTime";
    private const string ATTR_GEN_SIG_TIMEOUT_TIME = "GenSigTimeoutTime";
    private const string ATTR_GEN_SIG_TIMEOUT_TIME__ECU = "GenSigTimeoutTime_";
    private const string ATTR_GEN_SIG_TIMEOUT__ECU = "GenSigTimeout_";
    private const string ATTR_GEN_SIG_ROUTING_ONLY = "GenSigRoutingOnly";
    private const string ATTR_GEN_SIG_SUPRV_RESP__ECU = "GenSigSuprvResp_";
    private const string ATTR_GEN_SIG_SUPRV_RESP_SUB_VALUE__ECU = "GenSigSuprvRespSubValue_";
    private const string ATTR_GEN_SIG_INACTIVE_VALUE = "GenSigInactiveValue";
    private const string ATTR_GEN_SIG_START_VALUE = "GenSigStartValue";
    private const string ATTR_GEN_SIG_RX_START_VALUE__ECU = "GenSigRxStartValue_";
    private const string ATTR_GEN_SIG_FUNC_TYPE = "GenSigFuncType";
    private const string ATTR_GEN_SIG_SPECIAL_FUNCTION = "GenSigSpecialFunction";
    private const string ATTR_IL_TX_TIMEOUT = "ILTxTimeout";
    private const string ATTR_IS_OBD_RELEVANT = "IsOBDrelevant";
    private const string ATTR_MESSAGE_SUBNET = "MessageSubnet";
    private const string ATTR_MM_AN_SIGNAL = "MmAnSignal";
    private const string ATTR_MSG_TYPE = "MsgType";
    private const string ATTR_NBT_MIN = "NBTMin";
    private const string ATTR_NBT_MAX = "NBTMax";
    /// <summary>
    /// An enumeration alternative to Baudrate. getNetworkSpeed converts its text or index to bits
    /// per second, and the result lands in the same Baudrate field.
    /// </summary>
    private const string ATTR_NETWORK_SPEED = "NetworkSpeed";
    private const string ATTR_NM_TYPE = "NmType";
    /// <summary>
    /// The NWM-* names are separate attributes from the Nm* and Nmh* ones. Each fills its own field
    /// and result property, and nothing here merges them.
    /// </summary>
    private const string ATTR_NWM_TYP = "NWM-Typ";
    private const string ATTR_NM_ASR_MESSAGE = "NmAsrMessage";
    private const string ATTR_NM_MESSAGE = "NmMessage";
    private const string ATTR_NMH_MESSAGE = "NmhMessage";
    private const string ATTR_NWM_BOTSCHAFT = "NWM-Botschaft";
    private const string ATTR_NM_WAKEUP_FRAME = "NmWakeupFrame";
    private const string ATTR_NM_INM_MASTER = "NmInmMaster";
    private const string ATTR_NM_ASR_BASE_ADDRESS = "NmAsrBaseAddress";
    private const string ATTR_NM_BASE_ADDRESS = "NmBaseAddress";
    private const string ATTR_NMH_BASE_ADDRESS = "NmhBaseAddress";
    private const string ATTR_NWM_BASISADRESSE = "NWM-Basisadresse";
    private const string ATTR_NM_ASR_MESSAGE_COUNT = "NmAsrMessageCount";
    private const string ATTR_NM_MESSAGE_COUNT = "NmMessageCount";
    private const string ATTR_NMH_MESSAGE_COUNT = "NmhMessageCount";
    private const string ATTR_NM_ASR_NODE = "NmAsrNode";
    private const string ATTR_NM_NODE = "NmNode";
    private const string ATTR_NMH_NODE = "NmhNode";
    private const string ATTR_NWM_KNOTEN = "NWM-Knoten";
    private const string ATTR_NM_NODE_TYPE = "NmNodeType";
    private const string ATTR_NWM_NODE_TYPE = "NwmNodeType";
    private const string ATTR_NM_ASR_NODE_IDENTIFIER = "NmAsrNodeIdentifier";
    private const string ATTR_NM_STATION_ADDRESS = "NmStationAddress";
    private const string ATTR_NWM_STATIONSADRESSE = "NWM-Stationsadresse";
    private const string ATTR_NM_ASR_REPEAT_MESSAGE_TIME = "NmAsrRepeatMessageTime";
    private const string ATTR_NM_ASR_TIMEOUT_TIME = "NmAsrTimeoutTime";
    private const string ATTR_NMH_TIMEOUT_TIMER = "NmhTimeoutTimer";
    private const string ATTR_NM_ASR_WAIT_BUS_SLEEP_TIME = "NmAsrWaitBusSleepTime";
    private const string ATTR_NMH_WAIT_BUS_SLEEP_TIMER = "NmhWaitBusSleepTimer";
    private const string ATTR_NM_ASR_CAN_MSG_CYCLE_TIME = "NmAsrCanMsgCycleTime";
    private const string ATTR_NM_ASR_CAN_MSG_CYCLE_OFFSET = "NmAsrCanMsgCycleOffset";
    private const string ATTR_NM_ASR_CAN_MSG_REDUCED_TIME = "NmAsrCanMsgReducedTime";
    private const string ATTR_NM_J1939_AAC = "NmJ1939AAC";
    private const string ATTR_NM_J1939_ECU_INSTANCE = "NmJ1939ECUInstance";
    private const string ATTR_NM_J1939_FUNCTION = "NmJ1939Function";
    private const string ATTR_NM_J1939_FUNCTION_INSTANCE = "NmJ1939FunctionInstance";
    private const string ATTR_NM_J1939_IDENTITY_NUMBER = "NmJ1939IdentityNumber";
    private const string ATTR_NM_J1939_INDUSTRY_GROUP = "NmJ1939IndustryGroup";
    private const string ATTR_NM_J1939_MANUFACTURER_CODE = "NmJ1939ManufacturerCode";
    private const string ATTR_NM_J1939_SYSTEM = "NmJ1939System";
    private const string ATTR_NM_J1939_SYSTEM_INSTANCE = "NmJ1939SystemInstance";
    private const string ATTR_PROTOCOL_TYPE = "ProtocolType";
    private const string ATTR_SAMPLE_POINT_MIN = "SamplePointMin";
    private const string ATTR_SAMPLE_POINT_MAX = "SamplePointMax";
    private const string ATTR_SC_MESSAGE = "SC_Message";
    private const string ATTR_SC_VERIFICATION = "SC_Verification";
    private const string ATTR_SCA_FRESHNESS_ALGORITHM = "SCA_FreshnessAlgorithm";
    private const string ATTR_SCA_CHALLENGE = "SCA_Challenge";
    private const string ATTR_SCA_COUNTER = "SCA_Counter";
    private const string ATTR_SCA_META_DATA_MAC = "SCA_MetaDataMAC";
    private const string ATTR_SCA_RESET_COUNTER = "SCA_ResetCounter";
    private const string ATTR_SCA_RESPONSE = "SCA_Response";
    private const string ATTR_SCA_TRIP_COUNTER = "SCA_TripCounter";
    private const string ATTR_SCP_AUTH_INFO_TX_LENGTH = "SCP_AuthInfoTxLength";
    private const string ATTR_SCP_DATA_ID = "SCP_DataId";
    private const string ATTR_SCP_FRESHNESS_COUNTER_SYNC_ATTEMPTS = "SCP_FreshnessCounterSyncAttempts";
    private const string ATTR_SCP_FRESHNESS_VALUE_ID = "SCP_FreshnessValueId";
    private const string ATTR_SCP_FRESHNESS_VALUE_LENGTH = "SCP_FreshnessValueLength";
    private const string ATTR_SCP_FRESHNESS_VALUE_TX_LENGTH = "SCP_FreshnessValueTxLength";
    private const string ATTR_SYNC_JUMP_WIDTH_MIN = "SyncJumpWidthMin";
    private const string ATTR_SYNC_JUMP_WIDTH_MAX = "SyncJumpWidthMax";
    /// <summary>
    /// Not stored on its own. A TpApplType whose string equals the text DiagUUDTResponse switches
    /// the DiagUUDTResponse flag on, and any other string switches it off.
    /// </summary>
    private const string ATTR_TP_APPL_TYPE = "TpApplType";
    private const string ATTR_TP_BASE_ADDRESS = "TpBaseAddress";
    private const string ATTR_TP_J1939_VAR_DLC = "TpJ1939VarDlc";
    private const string ATTR_TP_NODE_BASE_ADDRESS = "TpNodeBaseAddress";
    private const string ATTR_TP_OWN_SYSTEM_ECU_NUMBER = "TpOwnSystemEcuNumber";
    private const string ATTR_TP_TX_INDEX = "TpTxIndex";
    private const string ATTR_V_FRAME_FORMAT = "VFrameFormat";
    private const string ATTR_VAGTP20_DYN_CONNECTION = "VAGTP20_DynConnection";
    private const string ATTR_VAGTP20_DYN_SETUP = "VAGTP20_DynSetup";
    private const string ATTR_VAGTP20_STAT_CONNECTION = "VAGTP20_StatConnection";
    private const string ATTR_VERSION_NUMBER = "VersionNumber";
    private const string ATTR_VERSION_YEAR = "VersionYear";
    private const string ATTR_VERSION_MONTH = "VersionMonth";
    private const string ATTR_VERSION_DAY = "VersionDay";
    private const string ATTR_OVTP_PUSH_APPLICATION = "OvtpPushApplication";
    private const string ATTR_OVTP_APPLICATION_ID = "OvtpApplicationId";
    private const string ATTR_OVTP_ECU_ADDRESS = "OvtpEcuAddress";
    private const string ATTR_OVTP_OPERATION_MODE = "OvtpOperationMode";
    #endregion

    #region Default values

    /// <summary>
    /// Defaults start as "not defined": null for nullable types, empty strings, false, zero or a
    /// None member. A matching definition in the constructor replaces them. The nullable fields let
    /// consumers tell a missing definition from a defined zero.
    /// </summary>
    private readonly long? defaultBaudrate = null;
    private readonly string defaultBusType = "";
    private readonly bool? defaultCANFD_BRS = null;
    private readonly long? defaultCanTpFcFrameId = null;
    private readonly long? defaultCanTpBs = null;
    private readonly long? defaultCanTpSTmin = null;
    private readonly string defaultCddType = "";
    private readonly string defaultDBName = "";
    private readonly bool defaultDiagRequest = false;
    private readonly bool defaultDiagResponse = false;
    private readonly bool defaultDiagUUDTResponse = false;
    private readonly bool defaultDiagRoeFlowControl = false;
    private readonly bool defaultDiagRoeResponse = false;
    private readonly bool defaultDiagState = false;
    private readonly bool defaultDiagFdOnly = false;
    private readonly long? defaultDiagnoseStationsAdresse = null;
    private readonly long? defaultDiagConnection = null;
    private readonly string defaultECU = "";
    private readonly string defaultFrameRouting = "";
    private readonly long? defaultFrameGatewayId = null;
    private readonly string defaultFrameGatewayNetwork = "";
    /// <summary>
    /// Unlike most flags this one defaults to true. Frames without any GenMsgILSupport definition
    /// or value therefore take the IL-supported branches of getCanMessageType.
    /// </summary>
    private readonly bool defaultGenMsgILSupport = true;
    private readonly MsgSendType defaultGenMsgSendType = MsgSendType.NoMsgSendType;
    /// <summary>
    /// Non-nullable, so without a GenMsgCycleTime definition every frame gets 0 unless it carries
    /// its own value. checkGenMsgCycleTime reports that case as a warning.
    /// </summary>
    private readonly long defaultGenMsgCycleTime = 0;
    private readonly long defaultGenMsgCycleTimeFast = 0;
    private readonly long? defaultGenMsgDelayTime = null;
    private readonly long? defaultGenMsgStartDelayTime = null;
    private readonly long? defaultGenMsgNrOfRepetition = null;
    private readonly long? defaultGenMsgRoutingTimeoutTime = null;
    private readonly long? defaultGenMsgRequestable = null;
    private readonly bool defaultGenMsgTxConditionPlusBOn = false;
    private readonly bool defaultGenMsgTxConditionPlusBAOn = false;
    private readonly bool defaultGenMsgTxConditionAccOn = false;
    private readonly bool defaultGenMsgTxConditionIg1On = false;
    private readonly bool defaultGenMsgTxConditionIg2On = false;
    private readonly bool defaultGenMsgTxConditionIgROn = false;
    private readonly bool defaultGenMsgTxConditionIgPOn = false;
    private readonly bool defaultGenMsgTxConditionSpecialOn = false;
    private readonly SigSendType defaultGenSigSendType = SigSendType.NoSigSendType;
    private readonly long defaultGenSigCycleTime = 0;
    private readonly long defaultGenSigCycleTimeFast = 0;
    private readonly long? defaultGenSigDelayTime = null;
    /// <summary>
    /// Non-nullable unlike the neighbouring signal timing defaults, so a missing definition yields
    /// 0 in every signal result instead of null.
    /// </summary>
    private readonly long defaultGenSigStartDelayTime = 0;
    private readonly long? defaultGenSigNrOfRepetition = null;
    private readonly long? defaultGenSigFirstTimeoutTime = null;
    private readonly long? defaultGenSigTimeoutTime = null;
    private readonly bool defaultGenSigRoutingOnly = false;
    private readonly long? defaultGenSigInactiveValue = null;
    /// <summary>
    /// Protected and not readonly, unlike the other defaults. A derived class can therefore change
    /// it after the base constructor has run, and getValues for signals copies whatever it then
    /// holds.
    /// </summary>
    protected double? defaultGenSigStartValue = null;
    private readonly SigFuncType? defaultGenSigFuncType = null;
    private readonly string defaultGenSigSpecialFunction = "";
    private readonly long? defaultILTxTimeout = null;
    private readonly bool defaultIsOBDrelevant = false;
    private readonly string defaultMessageSubnet = "";
    private readonly bool? defaultMmAnSignal = null;
    private readonly MsgType? defaultMsgType = null;
    private readonly long? defaultNBTMin = null;
    private readonly long? defaultNBTMax = null;
    private readonly string defaultNmType = "";
    private readonly NWMTyp defaultNWMTyp = NWMTyp.None;
    private readonly long? defaultNmAsrBaseAddress = null;
    private readonly long? defaultNmBaseAddress = null;
    private readonly long? defaultNmhBaseAddress = null;
    private readonly long? defaultNWMBasisadresse = null;
    private readonly long? defaultNmAsrMessageCount = null;
    private readonly long? defaultNmMessageCount = null;
    private readonly long? defaultNmhMessageCount = null;
    private readonly bool defaultNmAsrMessage = false;
    private readonly bool defaultNmMessage = false;
    private readonly bool defaultNmhMessage = false;
    private readonly bool defaultNWMBotschaft = false;
    private readonly bool defaultNmWakeupFrame = false;
    private readonly bool defaultNmInmMaster = false;
    private readonly bool defaultNmAsrNode = false;
    private readonly bool defaultNmNode = false;
    private readonly bool defaultNmhNode = false;
    private readonly bool defaultNWMKnoten = false;
    private readonly NmNodeType defaultNmNodeType = NmNodeType.None;
    private readonly NmNodeType defaultNwmNodeType = NmNodeType.None;
    private readonly long? defaultNmAsrNodeIdentifier = null;
    private readonly long? defaultNmStationAddress = null;
    private readonly long? defaultNWMStationsadresse = null;
    private readonly long? defaultNmAsrRepeatMessageTime = null;
    private readonly long? defaultNmAsrTimeoutTime = null;
    private readonly long? defaultNmhTimeoutTimer = null;
    private readonly long? defaultNmAsrWaitBusSleepTime = null;
    private readonly long? defaultNmhWaitBusSleepTimer = null;
    private readonly long? defaultNmAsrCanMsgCycleTime = null;
    private readonly long? defaultNmAsrCanMsgCycleOffset = null;
    private readonly long? defaultNmAsrCanMsgReducedTime = null;
    private readonly long? defaultNmJ1939AAC = null;
    private readonly long? defaultNmJ1939ECUInstance = null;
    private readonly long? defaultNmJ1939Function = null;
    private readonly long? defaultNmJ1939FunctionInstance = null;
    private readonly long? defaultNmJ1939IdentityNumber = null;
    private readonly long? defaultNmJ1939IndustryGroup = null;
    private readonly long? defaultNmJ1939ManufacturerCode = null;
    private readonly long? defaultNmJ1939System = null;
    private readonly long? defaultNmJ1939SystemInstance = null;
    private readonly string defaultProtocolType = "";
    private readonly double? defaultSamplePointMin = null;
    private readonly double? defaultSamplePointMax = null;
    private readonly bool defaultSC_Message = false;
    /// <summary>
    /// Defaults to true, so a node receive signal counts as verified unless a definition or an
    /// explicit SC_Verification value says otherwise.
    /// </summary>
    private readonly bool defaultSC_Verification = true;
    /// <summary>
    /// MessageCounter is the initial value here and also the fallback of both getFreshnessAlgorithm
    /// overloads.
    /// </summary>
    private readonly FreshnessAlgorithm defaultSCA_FreshnessAlgorithm = FreshnessAlgorithm.MessageCounter;
    private readonly string defaultSCA_Challenge = "";
    private readonly string defaultSCA_Counter = "";
    private readonly bool defaultSCA_MetaDataMAC = false;
    private readonly bool defaultSCA_ResetCounter = false;
    private readonly string defaultSCA_Response = "";
    private readonly bool defaultSCA_TripCounter = false;
    private readonly long? defaultSCP_AuthInfoTxLength = null;
    private readonly long? defaultSCP_DataId = null;
    private readonly long? defaultSCP_FreshnessCounterSyncAttempts = null;
    private readonly long? defaultSCP_FreshnessValueId = null;
    private readonly long? defaultSCP_FreshnessValueLength = null;
    private readonly long? defaultSCP_FreshnessValueTxLength = null;
    private readonly long? defaultSyncJumpWidthMin = null;
    private readonly long? defaultSyncJumpWidthMax = null;
    private readonly long? defaultTpBaseAddress = null;
    private readonly bool? defaultTpJ1939VarDlc = null;
    private readonly long? defaultTpNodeBaseAddress = null;
    private readonly long? defaultTpOwnSystemEcuNumber = null;
    private readonly long? defaultTpTxIndex = null;
    /// <summary>
    /// Holds the numeric frame format code that getVFrameFormat produces from the default text (0,
    /// 1, 3, 14 or 15). getValues for frames derives the extended and CAN FD flags from it, and
    /// getCanMessageType uses it for the J1939 branches.
    /// </summary>
    private readonly long? defaultVFrameFormat = null;
    private readonly bool defaultVAGTP20_DynConnection = false;
    private readonly bool defaultVAGTP20_DynSetup = false;
    private readonly bool defaultVAGTP20_StatConnection = false;
    private readonly long? defaultVersionNumber = null;
    private readonly long? defaultVersionYear = null;
    private readonly long? defaultVersionMonth = null;
    private readonly long? defaultVersionDay = null;

    private readonly bool? defaultOvTpPushApplication = null;
    private readonly long? defaultOvTpApplicationId = null;
    private readonly long? defaultOvtpEcuAddress = null;
    private readonly OvtpOperationMode? defaultOvTpOperationMode = null;

    /// <summary>
    /// Per-ECU defaults, keyed by the name suffix after the prefix constant. They are filled in the
    /// constructor and only ever copied into result objects, so each GetValues call gets its own
    /// dictionary. An empty dictionary makes the matching result property null rather than empty.
    /// </summary>
    private readonly Dictionary<string, long> defaultGenMsgTimeoutTime_Ecu = new Dictionary<string, long>();
    private readonly Dictionary<string, long> defaultGenSigTimeoutTime_Ecu = new Dictionary<string, long>();
    private readonly Dictionary<string, SigSuprvResp> defaultGenSigSuprvResp_Ecu = new Dictionary<string, SigSuprvResp>();
    private readonly Dictionary<string, long> defaultGenSigSuprvRespSubValue_Ecu = new Dictionary<string, long>();
    private readonly Dictionary<string, string> defaultGenSigRxStartValue_Ecu = new Dictionary<string, string>();

    #endregion

    #region Member variables

    /// <summary>
    /// Scratch fields holding the last attribute name and ECU suffix processed by the constructor
    /// or a getValues call. Each use overwrites them, and no method reads them across calls.
    /// </summary>
    private string definitionName;
    private string definitionEcu;
    /// <summary>
    /// True only when the release string passed to the constructor is exactly 42. It gates
    /// ContainsSC_Message and the Sec branch of getCanMessageType.
    /// </summary>
    private bool ar42;

    /// <summary>
    /// Copied from the result of the last GetValues(ICANBus) call, so they describe the most
    /// recently processed bus. They stay null until such a call is made.
    /// </summary>
    protected long? nmAsrBaseAddress = null;
    protected long? nmBaseAddress = null;
    protected long? nmAsrMessageCount = null;
    protected long? nmMessageCount = null;

    #endregion

    #region Constructor

    /// <summary>
    /// Builds the defaults from the attribute definitions, with release selecting the 42 behaviour.
    /// Each definition is matched by its exact name. Names that match no case fall through to the
    /// prefix checks, and names matching neither are ignored without a message.
    /// </summary>
    public DbcAttributes(IEnumerable<IAttributeDefinition> attributeDefinitions, string release)
    {
      // The comparison is exact. Only 42 enables the release-42 behaviour, while 4.2 or 42 with
      // surrounding spaces leave ar42 false.
      if (release == "42")
      {
        ar42 = true;
      }

      // Iteration order matters where two names target one field: Baudrate and NetworkSpeed,
      // GenMsgNrOfRepetition and GenMsgNrOfRepetitions, and DiagUUDTResponse and TpApplType each
      // overwrite the same default. The definition met last wins.
      foreach (IAttributeDefinition definition in attributeDefinitions)
      {
        switch (definition.Name)
        {

          case ATTR_BAUDRATE:
            defaultBaudrate = getDefaultInt(definition);
            break;

          // Converts the enumeration default text to a bit rate. An unknown or empty text logs an
          // error and sets defaultBaudrate to null, even if a Baudrate definition was read
          // earlier.
          case ATTR_NETWORK_SPEED:
            defaultBaudrate = getNetworkSpeed(definition);
            break;

          case ATTR_BUS_TYPE:
            defaultBusType = getDefaultString(definition);
            break;

          case ATTR_CANFD_BRS:
            defaultCANFD_BRS = getDefaultBool(definition);
            break;

          case ATTR_CAN_TP_FC_FRAME_ID:
            defaultCanTpFcFrameId = getDefaultInt(definition);
            break;

          case ATTR_CAN_TP_BS:
            defaultCanTpBs = getDefaultInt(definition);
            break;

          case ATTR_CAN_TP_ST_MIN:
            defaultCanTpSTmin = getDefaultInt(definition);
            break;

          case ATTR_CDD_TYPE:
            defaultCddType = getDefaultString(definition);
            break;

          case ATTR_DB_NAME:
            defaultDBName = getDefaultString(definition);
            break;

          case ATTR_DIAG_REQUEST:
            defaultDiagRequest = getDefaultBool(definition);
            break;

          case ATTR_DIAG_RESPONSE:
            defaultDiagResponse = getDefaultBool(definition);
            break;

          case ATTR_DIAG_UUDT_RESPONSE:
            defaultDiagUUDTResponse = getDefaultBool(definition);
            break;
          
          // TpApplType feeds the DiagUUDTResponse default. It is true only if the definition's
          // String default is exactly DiagUUDTResponse.
          case ATTR_TP_APPL_TYPE:
            defaultDiagUUDTResponse = getDiagUUDTResponse(definition);
            break;

          case ATTR_DIAG_ROE_FLOW_CONTROL:
            defaultDiagRoeFlowControl = getDefaultBool(definition);
            break;

          case ATTR_DIAG_ROE_RESPONSE:
            defaultDiagRoeResponse = getDefaultBool(definition);
            break;

          case ATTR_DIAG_STATE:
            defaultDiagState = getDefaultBool(definition);
            break;

          case ATTR_DIAG_FD_ONLY:
            defaultDiagFdOnly = getDefaultBool(definition);
            break;

          // Read as Hex: a definition of type Integer logs an error and yields 0 here, whereas
          // getDefaultInt would accept it.
          case ATTR_DIAGNOSE_STATIONS_ADRESSE:
            defaultDiagnoseStationsAdresse = getDefaultHex(definition);
            break;

          case ATTR_DIAG_CONNECTION:
            defaultDiagConnection = getDefaultInt(definition);
            break;

          case ATTR_ECU:
            defaultECU = getDefaultString(definition);
            break;

          case ATTR_FRAME_ROUTING:
            defaultFrameRouting = getDefaultString(definition);
            break;

          case ATTR_FRAME_GATEWAY_ID:
            defaultFrameGatewayId = getDefaultHex(definition);
            break;

          case ATTR_FRAME_GATEWAY_NETWORK:
            defaultFrameGatewayNetwork = getDefaultString(definition);
            break;

          // Besides storing the default, this records that the definition exists so that
          // checkGenMsgILSupport stays silent.
          case ATTR_GEN_MSG_IL_SUPPORT:
            containsGenMsgILSupport = true;
            defaultGenMsgILSupport = getDefaultBool(definition);
            break;

          case ATTR_GEN_MSG_SEND_TYPE:
            defaultGenMsgSendType = getMsgSendType(definition);
            break;

          case ATTR_GEN_MSG_CYCLE_TIME:
            // Records the definition's presence for checkGenMsgCycleTime before storing its
            // default.
            containsGenMsgCycleTime = true;
            defaultGenMsgCycleTime = getDefaultInt(definition);
            break;

          case ATTR_GEN_MSG_CYCLE_TIME_FAST:
            defaultGenMsgCycleTimeFast = getDefaultInt(definition);
            break;

          case ATTR_GEN_MSG_DELAY_TIME:
            defaultGenMsgDelayTime = getDefaultInt(definition);
            break;

          case ATTR_GEN_MSG_START_DELAY_TIME:
            defaultGenMsgStartDelayTime = getDefaultInt(definition);
            break;

          case ATTR_GEN_MSG_NR_OF_REPETITION:
            defaultGenMsgNrOfRepetition = getDefaultInt(definition);
            break;

          case ATTR_GEN_MSG_NR_OF_REPETITIONS:
            defaultGenMsgNrOfRepetition = getDefaultInt(definition);
            break;

          case ATTR_GEN_MSG_ROUTING_TIMEOUT_TIME:
            defaultGenMsgRoutingTimeoutTime = getDefaultInt(definition);
            break;

          case ATTR_GEN_MSG_REQUESTABLE:
            defaultGenMsgRequestable = getDefaultInt(definition);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_PLUSB_ON:
            defaultGenMsgTxConditionPlusBOn = getDefaultBool(definition);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_PLUSBA_ON:
            defaultGenMsgTxConditionPlusBAOn = getDefaultBool(definition);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_ACC_ON:
            defaultGenMsgTxConditionAccOn = getDefaultBool(definition);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_IG1_ON:
            defaultGenMsgTxConditionIg1On = getDefaultBool(definition);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_IG2_ON:
            defaultGenMsgTxConditionIg2On = getDefaultBool(definition);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_IGR_ON:
            defaultGenMsgTxConditionIgROn = getDefaultBool(definition);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_IGP_ON:
            defaultGenMsgTxConditionIgPOn = getDefaultBool(definition);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_SPECIAL_ON:
            defaultGenMsgTxConditionSpecialOn = getDefaultBool(definition);
            break;

          case ATTR_GEN_SIG_SEND_TYPE:
            defaultGenSigSendType = getSigSendType(definition);
            break;

          case ATTR_GEN_SIG_CYCLE_TIME:
            defaultGenSigCycleTime = getDefaultInt(definition);
            break;

          case ATTR_GEN_SIG_CYCLE_TIME_FAST:
            defaultGenSigCycleTimeFast = getDefaultInt(definition);
            break;

          case ATTR_GEN_SIG_DELAY_TIME:
            defaultGenSigDelayTime = getDefaultInt(definition);
            break;

          case ATTR_GEN_SIG_START_DELAY_TIME:
            defaultGenSigStartDelayTime = getDefaultInt(definition);
            break;

          case ATTR_GEN_SIG_NR_OF_REPETITION:
            defaultGenSigNrOfRepetition = getDefaultInt(definition);
            break;

          case ATTR_GEN_SIG_FIRST_TIMEOUT_TIME:
            defaultGenSigFirstTimeoutTime = getDefaultInt(definition);
            break;

          case ATTR_GEN_SIG_TIMEOUT_TIME:
            defaultGenSigTimeoutTime = getDefaultInt(definition);
            break;

          case ATTR_GEN_SIG_ROUTING_ONLY:
            defaultGenSigRoutingOnly = getDefaultBool(definition);
            break;

          case ATTR_GEN_SIG_INACTIVE_VALUE:
            defaultGenSigInactiveValue = getDefaultInt(definition);
            break;

          case ATTR_GEN_SIG_START_VALUE:
            defaultGenSigStartValue = getDefaultFloat(definition);
            break;

          case ATTR_GEN_SIG_FUNC_TYPE:
            defaultGenSigFuncType = getSigFuncType(definition);
            break;

          case ATTR_GEN_SIG_SPECIAL_FUNCTION:
            defaultGenSigSpecialFunction = getDefaultString(definition);
            break;

          case ATTR_IL_TX_TIMEOUT:
            defaultILTxTimeout = getDefaultInt(definition);
            break;

          case ATTR_IS_OBD_RELEVANT:
            defaultIsOBDrelevant = getDefaultBool(definition);
            break;

          // Kept as the enumeration text, unlike other enumerations that are mapped to enum
          // members. Frames later get the text of their own value through getEnumText, so defaults
          // and values have the same form.
          case ATTR_MESSAGE_SUBNET:
            defaultMessageSubnet = getDefaultEnum(definition);
            break;

          case ATTR_MM_AN_SIGNAL:
            defaultMmAnSignal = getDefaultBool(definition);
            break;

          case ATTR_MSG_TYPE:
            defaultMsgType = getMsgType(definition);
            break;

          case ATTR_NBT_MIN:
            defaultNBTMin = getDefaultInt(definition);
            break;

          case ATTR_NBT_MAX:
            defaultNBTMax = getDefaultInt(definition);
            break;

          case ATTR_NM_TYPE:
            defaultNmType = getDefaultString(definition);
            break;

          case ATTR_NWM_TYP:
            defaultNWMTyp = getNWMTyp(definition);
            break;

          case ATTR_NM_ASR_MESSAGE:
            defaultNmAsrMessage = getDefaultBool(definition);
            break;

          case ATTR_NM_MESSAGE:
            defaultNmMessage = getDefaultBool(definition);
            break;

          case ATTR_NMH_MESSAGE:
            defaultNmhMessage = getDefaultBool(definition);
            break;

          case ATTR_NWM_BOTSCHAFT:
            defaultNWMBotschaft = getDefaultBool(definition);
            break;

          case ATTR_NM_WAKEUP_FRAME:
            defaultNmWakeupFrame = getDefaultBool(definition);
            break;

          case ATTR_NM_INM_MASTER:
            defaultNmInmMaster = getDefaultBool(definition);
            break;

          case ATTR_NM_ASR_BASE_ADDRESS:
            defaultNmAsrBaseAddress = getDefaultHex(definition);
            break;

          case ATTR_NM_BASE_ADDRESS:
            defaultNmBaseAddress = getDefaultHex(definition);
            break;

          case ATTR_NMH_BASE_ADDRESS:
            defaultNmhBaseAddress = getDefaultHex(definition);
            break;

          case ATTR_NWM_BASISADRESSE:
            defaultNWMBasisadresse = getDefaultHex(definition);
            break;

          case ATTR_NM_ASR_MESSAGE_COUNT:
            defaultNmAsrMessageCount = getDefaultInt(definition);
            break;

          case ATTR_NM_MESSAGE_COUNT:
            defaultNmMessageCount = getDefaultInt(definition);
            break;

          case ATTR_NMH_MESSAGE_COUNT:
            defaultNmhMessageCount = getDefaultInt(definition);
            break;

          case ATTR_NM_ASR_NODE:
            defaultNmAsrNode = getDefaultBool(definition);
            break;

          case ATTR_NM_NODE:
            defaultNmNode = getDefaultBool(definition);
            break;

          case ATTR_NMH_NODE:
            defaultNmhNode = getDefaultBool(definition);
            break;

          case ATTR_NWM_KNOTEN:
            defaultNWMKnoten = getDefaultBool(definition);
            break;

          case ATTR_NM_NODE_TYPE:
            defaultNmNodeType = getNmNodeType(definition);
            break;

          case ATTR_NWM_NODE_TYPE:
            defaultNwmNodeType = getNmNodeType(definition);
            break;

          case ATTR_NM_ASR_NODE_IDENTIFIER:
            defaultNmAsrNodeIdentifier = getDefaultInt(definition);
            break;

          case ATTR_NM_STATION_ADDRESS:
            defaultNmStationAddress = getDefaultInt(definition);
            break;

          case ATTR_NWM_STATIONSADRESSE:
            defaultNWMStationsadresse = getDefaultInt(definition);
            break;

          case ATTR_NM_ASR_REPEAT_MESSAGE_TIME:
            defaultNmAsrRepeatMessageTime = getDefaultInt(definition);
            break;

          case ATTR_NM_ASR_TIMEOUT_TIME:
            defaultNmAsrTimeoutTime = getDefaultInt(definition);
            break;

          case ATTR_NMH_TIMEOUT_TIMER:
            defaultNmhTimeoutTimer = getDefaultInt(definition);
            break;

          case ATTR_NM_ASR_WAIT_BUS_SLEEP_TIME:
            defaultNmAsrWaitBusSleepTime = getDefaultInt(definition);
            break;

          case ATTR_NMH_WAIT_BUS_SLEEP_TIMER:
            defaultNmhWaitBusSleepTimer = getDefaultInt(definition);
            break;

          case ATTR_NM_ASR_CAN_MSG_CYCLE_TIME:
            defaultNmAsrCanMsgCycleTime = getDefaultInt(definition);
            break;

          case ATTR_NM_ASR_CAN_MSG_CYCLE_OFFSET:
            defaultNmAsrCanMsgCycleOffset = getDefaultInt(definition);
            break;

          case ATTR_NM_ASR_CAN_MSG_REDUCED_TIME:
            defaultNmAsrCanMsgReducedTime = getDefaultInt(definition);
            break;

          case ATTR_NM_J1939_AAC:
            defaultNmJ1939AAC = getDefaultInt(definition);
            break;

          case ATTR_NM_J1939_ECU_INSTANCE:
            defaultNmJ1939ECUInstance = getDefaultInt(definition);
            break;

          case ATTR_NM_J1939_FUNCTION:
            defaultNmJ1939Function = getDefaultInt(definition);
            break;

          case ATTR_NM_J1939_FUNCTION_INSTANCE:
            defaultNmJ1939FunctionInstance = getDefaultInt(definition);
            break;

          case ATTR_NM_J1939_IDENTITY_NUMBER:
            defaultNmJ1939IdentityNumber = getDefaultInt(definition);
            break;

          case ATTR_NM_J1939_INDUSTRY_GROUP:
            defaultNmJ1939IndustryGroup = getDefaultInt(definition);
            break;

          case ATTR_NM_J1939_MANUFACTURER_CODE:
            defaultNmJ1939ManufacturerCode = getDefaultInt(definition);
            break;

          case ATTR_NM_J1939_SYSTEM:
            defaultNmJ1939System = getDefaultInt(definition);
            break;

          case ATTR_NM_J1939_SYSTEM_INSTANCE:
            defaultNmJ1939SystemInstance = getDefaultInt(definition);
            break;

          case ATTR_PROTOCOL_TYPE:
            defaultProtocolType = getDefaultString(definition);
            break;

          case ATTR_SAMPLE_POINT_MIN:
            defaultSamplePointMin = getDefaultFloat(definition);
            break;

          case ATTR_SAMPLE_POINT_MAX:
            defaultSamplePointMax = getDefaultFloat(definition);
            break;

          // This flag alone is not enough for ContainsSC_Message, which also requires release 42.
          case ATTR_SC_MESSAGE:
            containsSC_Message = true;
            defaultSC_Message = getDefaultBool(definition);
            break;

          case ATTR_SC_VERIFICATION:
            defaultSC_Verification = getDefaultBool(definition);
            break;

          case ATTR_SCA_FRESHNESS_ALGORITHM:
            defaultSCA_FreshnessAlgorithm = getFreshnessAlgorithm(definition);
            break;

          case ATTR_SCA_CHALLENGE:
            defaultSCA_Challenge = getDefaultString(definition);
            break;

          case ATTR_SCA_COUNTER:
            defaultSCA_Counter = getDefaultString(definition);
            break;

          case ATTR_SCA_META_DATA_MAC:
            defaultSCA_MetaDataMAC = getDefaultBool(definition);
            break;

          case ATTR_SCA_RESET_COUNTER:
            defaultSCA_ResetCounter = getDefaultBool(definition);
            break;

          case ATTR_SCA_RESPONSE:
            defaultSCA_Response = getDefaultString(definition);
            break;

          case ATTR_SCA_TRIP_COUNTER:
            defaultSCA_TripCounter = getDefaultBool(definition);
            break;

          case ATTR_SCP_AUTH_INFO_TX_LENGTH:
            defaultSCP_AuthInfoTxLength = getDefaultInt(definition);
            break;

          case ATTR_SCP_DATA_ID:
            defaultSCP_DataId = getDefaultInt(definition);
            break;

          case ATTR_SCP_FRESHNESS_COUNTER_SYNC_ATTEMPTS:
            defaultSCP_FreshnessCounterSyncAttempts = getDefaultInt(definition);
            break;

          case ATTR_SCP_FRESHNESS_VALUE_ID:
            defaultSCP_FreshnessValueId = getDefaultInt(definition);
            break;

          case ATTR_SCP_FRESHNESS_VALUE_LENGTH:
            defaultSCP_FreshnessValueLength = getDefaultInt(definition);
            break;

          case ATTR_SCP_FRESHNESS_VALUE_TX_LENGTH:
            defaultSCP_FreshnessValueTxLength = getDefaultInt(definition);
            break;

          case ATTR_SYNC_JUMP_WIDTH_MIN:
            defaultSyncJumpWidthMin = getDefaultInt(definition);
            break;

          case ATTR_SYNC_JUMP_WIDTH_MAX:
            defaultSyncJumpWidthMax = getDefaultInt(definition);
            break;

          case ATTR_TP_BASE_ADDRESS:
            defaultTpBaseAddress = getDefaultHex(definition);
            break;

          case ATTR_TP_J1939_VAR_DLC:
            defaultTpJ1939VarDlc = getDefaultBool(definition);
            break;

          case ATTR_TP_NODE_BASE_ADDRESS:
            defaultTpNodeBaseAddress = getDefaultHex(definition);
            break;

          case ATTR_TP_OWN_SYSTEM_ECU_NUMBER:
            defaultTpOwnSystemEcuNumber = getDefaultHex(definition);
            break;

          case ATTR_TP_TX_INDEX:
            defaultTpTxIndex = getDefaultInt(definition);
            break;

          // The default text is mapped to the code 0, 1, 3, 14 or 15, whereas a frame's own value
          // is later stored as its raw enumeration index. The checks after the merge treat both
          // the same way.
          case ATTR_V_FRAME_FORMAT:
            defaultVFrameFormat = getVFrameFormat(definition);
            break;

          case ATTR_VAGTP20_DYN_CONNECTION:
            defaultVAGTP20_DynConnection = getDefaultBool(definition);
            break;

          case ATTR_VAGTP20_DYN_SETUP:
            defaultVAGTP20_DynSetup = getDefaultBool(definition);
            break;

          case ATTR_VAGTP20_STAT_CONNECTION:
            defaultVAGTP20_StatConnection = getDefaultBool(definition);
            break;

          case ATTR_VERSION_NUMBER:
            defaultVersionNumber = getDefaultInt(definition);
            break;

          case ATTR_VERSION_YEAR:
            defaultVersionYear = getDefaultInt(definition);
            break;

          case ATTR_VERSION_MONTH:
            defaultVersionMonth = getDefaultInt(definition);
            break;

          case ATTR_VERSION_DAY:
            defaultVersionDay = getDefaultInt(definition);
            break;

          case ATTR_OVTP_PUSH_APPLICATION:
            defaultOvTpPushApplication = getDefaultBool(definition);
            break;
          case ATTR_OVTP_APPLICATION_ID:
            defaultOvTpApplicationId = getDefaultInt(definition);
            break;
          case ATTR_OVTP_ECU_ADDRESS:
            defaultOvtpEcuAddress = getDefaultInt(definition);
            break;
          case ATTR_OVTP_OPERATION_MODE:
            defaultOvTpOperationMode = getOvtpOperationMode(definition);
            break;

          // Any name not matched above is tested against the per-ECU prefixes in turn. The first
          // prefix that matches handles it.
          default:
            definitionName = definition.Name;

            if (definitionName.StartsWith(ATTR_GEN_MSG_TIMEOUT_TIME__ECU))
            {
              // The key is everything after the prefix, so GenMsgTimeoutTime_EcuA gives EcuA.
              definitionEcu = definitionName.Substring(ATTR_GEN_MSG_TIMEOUT_TIME__ECU.Length);

              // Only the first definition per ECU suffix is kept, so a duplicate name cannot make
              // Add throw.
              if (!this.defaultGenMsgTimeoutTime_Ecu.ContainsKey(definitionEcu))
              {
                this.defaultGenMsgTimeoutTime_Ecu.Add(definitionEcu, getDefaultInt(definition));
              }
            }

            else if (definitionName.StartsWith(ATTR_GEN_SIG_TIMEOUT_TIME__ECU))
            {
              definitionEcu = definitionName.Substring(ATTR_GEN_SIG_TIMEOUT_TIME__ECU.Length);

              if (!this.defaultGenSigTimeoutTime_Ecu.ContainsKey(definitionEcu))
              {
                this.defaultGenSigTimeoutTime_Ecu.Add(definitionEcu, getDefaultInt(definition));
              }
            }
            else if (definitionName.StartsWith(ATTR_GEN_SIG_TIMEOUT__ECU))
            {
              // GenSigTimeout_ is a second spelling that fills the same dictionary as
              // GenSigTimeoutTime_; if both exist for one ECU, the one met first wins. The two
              // prefixes never overlap, because GenSigTimeoutTime_ continues with T after
              // GenSigTimeout.
              definitionEcu = definitionName.Substring(ATTR_GEN_SIG_TIMEOUT__ECU.Length);

              if (!this.defaultGenSigTimeoutTime_Ecu.ContainsKey(definitionEcu))
              {
                this.defaultGenSigTimeoutTime_Ecu.Add(definitionEcu, getDefaultInt(definition));
              }
            }
            else if (definitionName.StartsWith(ATTR_GEN_SIG_SUPRV_RESP__ECU))
            {
              definitionEcu = definitionName.Substring(ATTR_GEN_SIG_SUPRV_RESP__ECU.Length);

              if (!this.defaultGenSigSuprvResp_Ecu.ContainsKey(definitionEcu))
              {
                this.defaultGenSigSuprvResp_Ecu.Add(definitionEcu, getSigSuprvResp(definition));
              }
            }
            else if (definitionName.StartsWith(ATTR_GEN_SIG_SUPRV_RESP_SUB_VALUE__ECU))
            {
              // GenSigSuprvResp_ cannot capture these names, because after GenSigSuprvResp the
              // next character here is S rather than an underscore.
              definitionEcu = definitionName.Substring(ATTR_GEN_SIG_SUPRV_RESP_SUB_VALUE__ECU.Length);

              if (!this.defaultGenSigSuprvRespSubValue_Ecu.ContainsKey(definitionEcu))
              {
                this.defaultGenSigSuprvRespSubValue_Ecu.Add(definitionEcu, getDefaultInt(definition));
              }
            }
            else if (definitionName.StartsWith(ATTR_GEN_SIG_RX_START_VALUE__ECU))
            {
              definitionEcu = definitionName.Substring(ATTR_GEN_SIG_RX_START_VALUE__ECU.Length);

              if (!this.defaultGenSigRxStartValue_Ecu.ContainsKey(definitionEcu))
              {
                // Stored as a string, so the start value's text is passed on unparsed.
                this.defaultGenSigRxStartValue_Ecu.Add(definitionEcu, getDefaultString(definition));
              }
            }

            break;
        }
      }
    }

    /// <summary>
    /// Logs a two-part warning when no GenMsgILSupport definition was seen. It does not change the
    /// stored defaults and can be called any number of times after construction.
    /// </summary>
    protected void checkGenMsgILSupport()
    {
      if (containsGenMsgILSupport)
      {
        return;
      }

      Logging.VConsole.WriteWarning("DBC attribute GenMsgILSupport not defined");
      Logging.VConsole.AppndWarning("Use GenMsgILSupport=true as attribute value");
    }

    /// <summary>
    /// Same pattern as checkGenMsgILSupport. It warns once per call when no GenMsgCycleTime
    /// definition was seen and leaves the default of 0 in place.
    /// </summary>
    protected void checkGenMsgCycleTime()
    {
      if (containsGenMsgCycleTime)
      {
        return;
      }

      Logging.VConsole.WriteWarning("DBC attribute GenMsgCycleTime not defined");
      Logging.VConsole.AppndWarning("Use GenMsgCycleTime=0 as attribute value");
    }
    #endregion

    #region Public properties

    /// <summary>
    /// True only when release 42 was given and an SC_Message definition exists. The definition's
    /// default value does not matter.
    /// </summary>
    public bool ContainsSC_Message
    {
      get
      {
        return this.ar42 && containsSC_Message;
      }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Merges bus-level defaults with the bus's own attribute values into a new DbcAttrCanBus.
    /// Values override defaults one by one, so an attribute absent on the bus keeps its default. As
    /// a side effect, this updates the four NM fields of this instance from the result.
    /// </summary>
    public DbcAttrCanBus GetValues(ICANBus dbCanBus)
    {
      DbcAttrCanBus values = new DbcAttrCanBus();

      // Default values

      values.DBName = this.defaultDBName;

      values.BusType = this.defaultBusType;

      values.ProtocolType = this.defaultProtocolType;
      values.ILTxTimeout = this.defaultILTxTimeout;

      values.Baudrate = this.defaultBaudrate;
      values.NBTMin = this.defaultNBTMin;
      values.NBTMax = this.defaultNBTMax;

      values.SamplePointMin = this.defaultSamplePointMin;
      values.SamplePointMax = this.defaultSamplePointMax;
      values.SyncJumpWidthMin = this.defaultSyncJumpWidthMin;
      values.SyncJumpWidthMax = this.defaultSyncJumpWidthMax;

      values.NmType = this.defaultNmType;
      values.NWMTyp = this.defaultNWMTyp;

      values.NmAsrBaseAddress = this.defaultNmAsrBaseAddress;
      values.NmBaseAddress = this.defaultNmBaseAddress;
      values.NmhBaseAddress = this.defaultNmhBaseAddress;
      values.NWMBasisadresse = this.defaultNWMBasisadresse;

      values.NmAsrMessageCount = this.defaultNmAsrMessageCount;
      values.NmMessageCount = this.defaultNmMessageCount;
      values.NmhMessageCount = this.defaultNmhMessageCount;

      values.NmAsrRepeatMessageTime = this.defaultNmAsrRepeatMessageTime;
      values.NmAsrTimeoutTime = this.defaultNmAsrTimeoutTime;
      values.NmhTimeoutTimer = this.defaultNmhTimeoutTimer;
      values.NmAsrWaitBusSleepTime = this.defaultNmAsrWaitBusSleepTime;
      values.NmhWaitBusSleepTimer = this.defaultNmhWaitBusSleepTimer;

      values.NmAsrCanMsgCycleTime = this.defaultNmAsrCanMsgCycleTime;

      values.TpBaseAddress = this.defaultTpBaseAddress;

      values.VersionNumber = this.defaultVersionNumber;
      values.VersionYear = this.defaultVersionYear;
      values.VersionMonth = this.defaultVersionMonth;
      values.VersionDay = this.defaultVersionDay;

      // Attribute values

      foreach (IAttributeValue value in dbCanBus.Attributes.AttributeValues)
      {
        // Values whose definition is not available are skipped, so the default stays in place.
        if (value.AttributeDefinition == null)
        {
          continue;
        }

        switch (value.AttributeDefinition.Name)
        {

          case ATTR_DB_NAME:
            // getString returns an empty string for non-String values, so a wrongly typed DBName
            // value blanks the default rather than keeping it. The same holds for the other
            // getters, which give 0, empty or false.
            values.DBName = getString(value);
            break;

          case ATTR_BUS_TYPE:
            values.BusType = getString(value);
            break;

          case ATTR_PROTOCOL_TYPE:
            values.ProtocolType = getString(value);
            break;

          case ATTR_IL_TX_TIMEOUT:
            values.ILTxTimeout = getInt(value);
            break;

          case ATTR_BAUDRATE:
            values.Baudrate = getInt(value);
            break;

          // NetworkSpeed overwrites Baudrate with the rate for its index. An index other than 0 or
          // 1 sets Baudrate to null. If Baudrate also appears on the bus, the later attribute
          // wins.
          case ATTR_NETWORK_SPEED:
            values.Baudrate = getNetworkSpeed(getEnum(value));
            break;

          case ATTR_NBT_MIN:
            values.NBTMin = getInt(value);
            break;

          case ATTR_NBT_MAX:
            values.NBTMax = getInt(value);
            break;

          case ATTR_SAMPLE_POINT_MIN:
            values.SamplePointMin = getFloat(value);
            break;

          case ATTR_SAMPLE_POINT_MAX:
            values.SamplePointMax = getFloat(value);
            break;

          case ATTR_SYNC_JUMP_WIDTH_MIN:
            values.SyncJumpWidthMin = getInt(value);
            break;

          case ATTR_SYNC_JUMP_WIDTH_MAX:
            values.SyncJumpWidthMax = getInt(value);
            break;

          case ATTR_NM_TYPE:
            values.NmType = getString(value);
            break;

          case ATTR_NWM_TYP:
            values.NWMTyp = getNWMTyp(getEnum(value));
            break;

          case ATTR_NM_ASR_BASE_ADDRESS:
            // getHex yields 0 for Integer-typed values, so a base address stored as Integer
            // overrides the default with 0.
            values.NmAsrBaseAddress = getHex(value);
            break;

          case ATTR_NM_BASE_ADDRESS:
            values.NmBaseAddress = getHex(value);
            break;

          case ATTR_NMH_BASE_ADDRESS:
            values.NmhBaseAddress = getHex(value);
            break;

          case ATTR_NWM_BASISADRESSE:
            values.NWMBasisadresse = getHex(value);
            break;

          case ATTR_NM_ASR_MESSAGE_COUNT:
            values.NmAsrMessageCount = getInt(value);
            break;

          case ATTR_NM_MESSAGE_COUNT:
            values.NmMessageCount = getInt(value);
            break;

          case ATTR_NMH_MESSAGE_COUNT:
            values.NmhMessageCount = getInt(value);
            break;

          case ATTR_NM_ASR_REPEAT_MESSAGE_TIME:
            values.NmAsrRepeatMessageTime = getInt(value);
            break;

          case ATTR_NM_ASR_TIMEOUT_TIME:
            values.NmAsrTimeoutTime = getInt(value);
            break;

          case ATTR_NMH_TIMEOUT_TIMER:
            values.NmhTimeoutTimer = getInt(value);
            break;

          case ATTR_NM_ASR_WAIT_BUS_SLEEP_TIME:
            values.NmAsrWaitBusSleepTime = getInt(value);
            break;

          case ATTR_NMH_WAIT_BUS_SLEEP_TIMER:
            values.NmhWaitBusSleepTimer = getInt(value);
            break;

          case ATTR_NM_ASR_CAN_MSG_CYCLE_TIME:
            values.NmAsrCanMsgCycleTime = getInt(value);
            break;

          case ATTR_TP_BASE_ADDRESS:
            values.TpBaseAddress = getHex(value);
            break;

          case ATTR_VERSION_NUMBER:
            values.VersionNumber = getInt(value);
            break;

          case ATTR_VERSION_YEAR:
            values.VersionYear = getInt(value);
            break;

          case ATTR_VERSION_MONTH:
            values.VersionMonth = getInt(value);
            break;

          case ATTR_VERSION_DAY:
            values.VersionDay = getInt(value);
            break;
        }
      }

      // Keeps the merged NM addresses and counts of this bus on the instance. Each call replaces
      // them, with null when neither a default nor a bus value exists.
      this.nmAsrBaseAddress = values.NmAsrBaseAddress;
      this.nmBaseAddress = values.NmBaseAddress;
      this.nmAsrMessageCount = values.NmAsrMessageCount;
      this.nmMessageCount = values.NmMessageCount;

      return values;
    }

    /// <summary>
    /// Does the same merge for a node: node defaults first, then the node's own attribute values,
    /// returned in a new DbcAttrCanNode. No instance state changes apart from nothing at all, as
    /// this method writes no fields.
    /// </summary>
    public DbcAttrCanNode GetValues(ICANNode dbCanNode)
    {
      DbcAttrCanNode values = new DbcAttrCanNode();

      // Default values

      values.NmAsrNode = this.defaultNmAsrNode;
      values.NmNode = this.defaultNmNode;
      values.NmhNode = this.defaultNmhNode;
      values.NWMKnoten = this.defaultNWMKnoten;

      values.NmNodeType = this.defaultNmNodeType;
      values.NwmNodeType = this.defaultNwmNodeType;

      values.NmAsrNodeIdentifier = this.defaultNmAsrNodeIdentifier;
      values.NmStationAddress = this.defaultNmStationAddress;
      values.NWMStationsadresse = this.defaultNWMStationsadresse;

      values.NmAsrCanMsgCycleOffset = this.defaultNmAsrCanMsgCycleOffset;
      values.NmAsrCanMsgReducedTime = this.defaultNmAsrCanMsgReducedTime;

      values.NmJ1939AAC = this.defaultNmJ1939AAC;
      values.NmJ1939ECUInstance = this.defaultNmJ1939ECUInstance;
      values.NmJ1939Function = this.defaultNmJ1939Function;
      values.NmJ1939FunctionInstance = this.defaultNmJ1939FunctionInstance;
      values.NmJ1939IdentityNumber = this.defaultNmJ1939IdentityNumber;
      values.NmJ1939IndustryGroup = this.defaultNmJ1939IndustryGroup;
      values.NmJ1939ManufacturerCode = this.defaultNmJ1939ManufacturerCode;
      values.NmJ1939System = this.defaultNmJ1939System;
      values.NmJ1939SystemInstance = this.defaultNmJ1939SystemInstance;

      values.DiagnoseStationsAdresse = this.defaultDiagnoseStationsAdresse;

      values.TpNodeBaseAddress = this.defaultTpNodeBaseAddress;
      values.TpOwnSystemEcuNumber = this.defaultTpOwnSystemEcuNumber;

      values.IsOBDrelevant = this.defaultIsOBDrelevant;

      values.ECU = this.defaultECU;

      values.OvTpEcuAddress = this.defaultOvtpEcuAddress;
      values.OvTpOperationMode = this.defaultOvTpOperationMode;

      // Attribute values

      foreach (IAttributeValue value in dbCanNode.Attributes.AttributeValues)
      {
        if (value.AttributeDefinition == null)
        {
          continue;
        }

        switch (value.AttributeDefinition.Name)
        {

          case ATTR_NM_ASR_NODE:
            values.NmAsrNode = getBool(value);
            break;

          case ATTR_NM_NODE:
            values.NmNode = getBool(value);
            break;

          case ATTR_NMH_NODE:
            values.NmhNode = getBool(value);
            break;

          case ATTR_NWM_KNOTEN:
            values.NWMKnoten = getBool(value);
            break;

          case ATTR_NM_NODE_TYPE:
            // Enumeration indexes map by position: 0 is Master, 1 is Slave15, 2 is Slave30, and 3
            // or any other index is None. The definition's texts are not consulted.
            values.NmNodeType = getNmNodeType(getEnum(value));
            break;

          case ATTR_NWM_NODE_TYPE:
            values.NwmNodeType = getNmNodeType(getEnum(value));
            break;

          case ATTR_NM_ASR_NODE_IDENTIFIER:
            values.NmAsrNodeIdentifier = getInt(value);
            break;

          case ATTR_NM_STATION_ADDRESS:
            values.NmStationAddress = getInt(value);
            break;

          case ATTR_NWM_STATIONSADRESSE:
            values.NWMStationsadresse = getInt(value);
            break;

          case ATTR_NM_ASR_CAN_MSG_CYCLE_OFFSET:
            values.NmAsrCanMsgCycleOffset = getInt(value);
            break;

          case ATTR_NM_ASR_CAN_MSG_REDUCED_TIME:
            values.NmAsrCanMsgReducedTime = getInt(value);
            break;

          case ATTR_NM_J1939_AAC:
            values.NmJ1939AAC = getInt(value);
            break;

          case ATTR_NM_J1939_ECU_INSTANCE:
            values.NmJ1939ECUInstance = getInt(value);
            break;

          case ATTR_NM_J1939_FUNCTION:
            values.NmJ1939Function = getInt(value);
            break;

          case ATTR_NM_J1939_FUNCTION_INSTANCE:
            values.NmJ1939FunctionInstance = getInt(value);
            break;

          case ATTR_NM_J1939_IDENTITY_NUMBER:
            values.NmJ1939IdentityNumber = getInt(value);
            break;

          case ATTR_NM_J1939_INDUSTRY_GROUP:
            values.NmJ1939IndustryGroup = getInt(value);
            break;

          case ATTR_NM_J1939_MANUFACTURER_CODE:
            values.NmJ1939ManufacturerCode = getInt(value);
            break;

          case ATTR_NM_J1939_SYSTEM:
            values.NmJ1939System = getInt(value);
            break;

          case ATTR_NM_J1939_SYSTEM_INSTANCE:
            values.NmJ1939SystemInstance = getInt(value);
            break;

          case ATTR_DIAGNOSE_STATIONS_ADRESSE:
            values.DiagnoseStationsAdresse = getHex(value);
            break;

          case ATTR_TP_NODE_BASE_ADDRESS:
            values.TpNodeBaseAddress = getHex(value);
            break;

          case ATTR_TP_OWN_SYSTEM_ECU_NUMBER:
            values.TpOwnSystemEcuNumber = getHex(value);
            break;

          case ATTR_IS_OBD_RELEVANT:
            values.IsOBDrelevant = getBool(value);
            break;

          case ATTR_ECU:
            values.ECU = getString(value);
            break;

          case ATTR_OVTP_ECU_ADDRESS:
            values.OvTpEcuAddress = getInt(value);
            break;

          case ATTR_OVTP_OPERATION_MODE:
            values.OvTpOperationMode = getOvtpOperationMode(getEnum(value));
            break;
        }
      }

      return values;
    }

    /// <summary>
    /// Virtual entry point for frames. It creates the result object and delegates to getValues,
    /// which an override can call on an object it creates itself. xtSystemManager is optional;
    /// without it, no diagnostic frame is reclassified as Tp.
    /// </summary>
    public virtual DbcAttrCanFrame GetValues(ICANFrame dbCanFrame, GenTool_CsAsrSystemDesc.DbExtension.ISystemManager xtSystemManager = null)
    {
      DbcAttrCanFrame values = new DbcAttrCanFrame();

      this.getValues(dbCanFrame, values, xtSystemManager);

      return values;
    }


    /// <summary>
    /// Fills values in three steps that must stay in this order: copy the frame defaults, overwrite
    /// them with the frame's own attributes, then derive the format flags and MessageType.
    /// getCanMessageType reads the merged flags, so running it earlier would classify by defaults
    /// only.
    /// </summary>
    protected void getValues(ICANFrame dbCanFrame, DbcAttrCanFrame values, GenTool_CsAsrSystemDesc.DbExtension.ISystemManager xtSystemManager)
    {
      // Default values

      values.GenMsgSendType = this.defaultGenMsgSendType;
      values.GenMsgCycleTime = this.defaultGenMsgCycleTime;
      values.GenMsgCycleTimeFast = this.defaultGenMsgCycleTimeFast;
      values.GenMsgDelayTime = this.defaultGenMsgDelayTime;
      values.GenMsgStartDelayTime = this.defaultGenMsgStartDelayTime;
      values.GenMsgNrOfRepetition = this.defaultGenMsgNrOfRepetition;
      values.GenMsgRoutingTimeoutTime = this.defaultGenMsgRoutingTimeoutTime;
      values.GenMsgRequestable = this.defaultGenMsgRequestable;
      values.GenMsgTxConditionPlusBOn = this.defaultGenMsgTxConditionPlusBOn;
      values.GenMsgTxConditionPlusBAOn = this.defaultGenMsgTxConditionPlusBAOn;
      values.GenMsgTxConditionAccOn = this.defaultGenMsgTxConditionAccOn;
      values.GenMsgTxConditionIg1On = this.defaultGenMsgTxConditionIg1On;
      values.GenMsgTxConditionIg2On = this.defaultGenMsgTxConditionIg2On;
      values.GenMsgTxConditionIgROn = this.defaultGenMsgTxConditionIgROn;
      values.GenMsgTxConditionIgPOn = this.defaultGenMsgTxConditionIgPOn;
      values.GenMsgTxConditionSpecialOn = this.defaultGenMsgTxConditionSpecialOn;

      values.CanTpFcFrameId = this.defaultCanTpFcFrameId;
      values.CanTpBs = this.defaultCanTpBs;
      values.CanTpSTmin = this.defaultCanTpSTmin;
      values.CANFD_BRS = this.defaultCANFD_BRS;

      values.GenMsgILSupport = this.defaultGenMsgILSupport;
      values.DiagRequest = this.defaultDiagRequest;
      values.DiagResponse = this.defaultDiagResponse;
      values.DiagUUDTResponse = this.defaultDiagUUDTResponse;
      values.DiagRoeFlowControl = this.defaultDiagRoeFlowControl;
      values.DiagRoeResponse = this.defaultDiagRoeResponse;
      values.DiagState = this.defaultDiagState;
      values.DiagFdOnly = this.defaultDiagFdOnly;

      values.DiagConnection = this.defaultDiagConnection;
      values.TpTxIndex = this.defaultTpTxIndex;

      values.FrameRouting = this.defaultFrameRouting;

      values.FrameGatewayId = this.defaultFrameGatewayId;
      values.FrameGatewayNetwork = this.defaultFrameGatewayNetwork;

      values.NmAsrMessage = this.defaultNmAsrMessage;
      values.NmMessage = this.defaultNmMessage;
      values.NmhMessage = this.defaultNmhMessage;
      values.NWMBotschaft = this.defaultNWMBotschaft;
      values.NmWakeupFrame = this.defaultNmWakeupFrame;
      values.NmInmMaster = this.defaultNmInmMaster;

      values.VFrameFormat = this.defaultVFrameFormat;

      values.VAGTP20_DynConnection = this.defaultVAGTP20_DynConnection;
      values.VAGTP20_DynSetup = this.defaultVAGTP20_DynSetup;
      values.VAGTP20_StatConnection = this.defaultVAGTP20_StatConnection;

      values.TpJ1939VarDlc = this.defaultTpJ1939VarDlc;

      values.MessageSubnet = this.defaultMessageSubnet;

      values.MsgType = this.defaultMsgType;
      values.CddType = this.defaultCddType;
      
      values.SC_Message = this.defaultSC_Message;
      values.SCA_FreshnessAlgorithm = this.defaultSCA_FreshnessAlgorithm;
      values.SCA_Challenge = this.defaultSCA_Challenge;
      values.SCA_Counter = this.defaultSCA_Counter;
      values.SCA_MetaDataMAC = this.defaultSCA_MetaDataMAC;
      values.SCA_ResetCounter = this.defaultSCA_ResetCounter;
      values.SCA_Response = this.defaultSCA_Response;
      values.SCA_TripCounter = this.defaultSCA_TripCounter;
      values.SCP_AuthInfoTxLength = this.defaultSCP_AuthInfoTxLength;
      values.SCP_DataId = this.defaultSCP_DataId;
      values.SCP_FreshnessCounterSyncAttempts = this.defaultSCP_FreshnessCounterSyncAttempts;
      values.SCP_FreshnessValueId = this.defaultSCP_FreshnessValueId;
      values.SCP_FreshnessValueLength = this.defaultSCP_FreshnessValueLength;
      values.SCP_FreshnessValueTxLength = this.defaultSCP_FreshnessValueTxLength;

      // Creates a fresh dictionary per call when per-ECU defaults exist, and null otherwise.
      // Copying keeps the shared defaults untouched when frame values overwrite entries below.
      values.GenMsgTimeoutTime_Ecu = (this.defaultGenMsgTimeoutTime_Ecu.Count > 0
        ? new Dictionary<string, long>() : null);
      values.OvtpPushApplication = this.defaultOvTpPushApplication;
      foreach (KeyValuePair<string, long> pair in this.defaultGenMsgTimeoutTime_Ecu)
      {
        values.GenMsgTimeoutTime_Ecu.Add(pair.Key, pair.Value);
      }

      // Attribute values

      foreach (IAttributeValue value in dbCanFrame.Attributes.AttributeValues)
      {
        if (value.AttributeDefinition == null)
        {
          continue;
        }

        switch (value.AttributeDefinition.Name)
        {

          case ATTR_GEN_MSG_SEND_TYPE:
            // The enumeration index is mapped by position through the virtual index overload: in
            // this class 0 is Cyclic, 7 is IfActive, and everything else is NoMsgSendType.
            values.GenMsgSendType = getMsgSendType(getEnum(value));
            break;

          case ATTR_GEN_MSG_CYCLE_TIME:
            values.GenMsgCycleTime = getInt(value);
            break;

          case ATTR_GEN_MSG_CYCLE_TIME_FAST:
            values.GenMsgCycleTimeFast = getInt(value);
            break;

          case ATTR_GEN_MSG_DELAY_TIME:
            values.GenMsgDelayTime = getInt(value);
            break;

          case ATTR_GEN_MSG_START_DELAY_TIME:
            values.GenMsgStartDelayTime = getInt(value);
            break;

          case ATTR_GEN_MSG_NR_OF_REPETITION:
            values.GenMsgNrOfRepetition = getInt(value);
            break;

          case ATTR_GEN_MSG_NR_OF_REPETITIONS:
            values.GenMsgNrOfRepetition = getInt(value);
            break;

          case ATTR_GEN_MSG_ROUTING_TIMEOUT_TIME:
            values.GenMsgRoutingTimeoutTime = getInt(value);
            break;

          case ATTR_GEN_MSG_REQUESTABLE:
            values.GenMsgRequestable = getInt(value);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_PLUSB_ON:
            values.GenMsgTxConditionPlusBOn = getBool(value);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_PLUSBA_ON:
            values.GenMsgTxConditionPlusBAOn = getBool(value);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_ACC_ON:
            values.GenMsgTxConditionAccOn = getBool(value);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_IG1_ON:
            values.GenMsgTxConditionIg1On = getBool(value);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_IG2_ON:
            values.GenMsgTxConditionIg2On = getBool(value);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_IGR_ON:
            values.GenMsgTxConditionIgROn = getBool(value);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_IGP_ON:
            values.GenMsgTxConditionIgPOn = getBool(value);
            break;

          case ATTR_GEN_MSG_TX_CONDITION_SPECIAL_ON:
            values.GenMsgTxConditionSpecialOn = getBool(value);
            break;

          case ATTR_CAN_TP_FC_FRAME_ID:
            values.CanTpFcFrameId = getInt(value);
            break;

          case ATTR_CAN_TP_BS:
            values.CanTpBs = getInt(value);
            break;

          case ATTR_CAN_TP_ST_MIN:
            values.CanTpSTmin = getInt(value);
            break;

          case ATTR_CANFD_BRS:
            values.CANFD_BRS = getBool(value);
            break;

          case ATTR_GEN_MSG_IL_SUPPORT:
            // This merged value, not the default alone, decides the IL-supported and J1939
            // application branches of getCanMessageType.
            values.GenMsgILSupport = getBool(value);
            break;

          case ATTR_DIAG_REQUEST:
            values.DiagRequest = getBool(value);
            break;

          case ATTR_DIAG_RESPONSE:
            values.DiagResponse = getBool(value);
            break;

          case ATTR_DIAG_UUDT_RESPONSE:
            values.DiagUUDTResponse = getBool(value);
            break;
          
          // A frame carrying both DiagUUDTResponse and TpApplType ends up with whichever value
          // comes later in its attribute list.
          case ATTR_TP_APPL_TYPE:
            values.DiagUUDTResponse = getDiagUUDTResponse(value);
            break;

          case ATTR_DIAG_ROE_FLOW_CONTROL:
            values.DiagRoeFlowControl = getBool(value);
            break;

          case ATTR_DIAG_ROE_RESPONSE:
            values.DiagRoeResponse = getBool(value);
            break;

          case ATTR_DIAG_STATE:
            values.DiagState = getBool(value);
            break;

          case ATTR_DIAG_FD_ONLY:
            values.DiagFdOnly = getBool(value);
            break;

          case ATTR_DIAG_CONNECTION:
            values.DiagConnection = getInt(value);
            break;

          case ATTR_TP_TX_INDEX:
            values.TpTxIndex = getInt(value);
            break;

          case ATTR_FRAME_ROUTING:
            values.FrameRouting = getString(value);
            break;

          case ATTR_FRAME_GATEWAY_ID:
            values.FrameGatewayId = getHex(value);
            break;

          case ATTR_FRAME_GATEWAY_NETWORK:
            values.FrameGatewayNetwork = getString(value);
            break;

          case ATTR_NM_ASR_MESSAGE:
            values.NmAsrMessage = getBool(value);
            break;

          case ATTR_NM_MESSAGE:
            values.NmMessage = getBool(value);
            break;

          case ATTR_NMH_MESSAGE:
            values.NmhMessage = getBool(value);
            break;

          case ATTR_NWM_BOTSCHAFT:
            values.NWMBotschaft = getBool(value);
            break;

          case ATTR_NM_WAKEUP_FRAME:
            values.NmWakeupFrame = getBool(value);
            break;

          case ATTR_NM_INM_MASTER:
            values.NmInmMaster = getBool(value);
            break;

          case ATTR_V_FRAME_FORMAT:
            // The raw enumeration index is stored as is, without the text mapping that
            // getVFrameFormat applies to the default.
            values.VFrameFormat = getEnum(value);
            break;

          case ATTR_VAGTP20_DYN_CONNECTION:
            values.VAGTP20_DynConnection = getBool(value);
            break;

          case ATTR_VAGTP20_DYN_SETUP:
            values.VAGTP20_DynSetup = getBool(value);
            break;

          case ATTR_VAGTP20_STAT_CONNECTION:
            values.VAGTP20_StatConnection = getBool(value);
            break;

          case ATTR_TP_J1939_VAR_DLC:
            values.TpJ1939VarDlc = getBool(value);
            break;

          case ATTR_MESSAGE_SUBNET:
            // Translated back to the enumeration text so it has the same form as the default,
            // which is kept as text.
            values.MessageSubnet = getEnumText(value);
            break;

          case ATTR_MSG_TYPE:
            values.MsgType = getMsgType(getEnum(value));
            break;

          case ATTR_CDD_TYPE:
            values.CddType = getString(value);
            break;

          case ATTR_SC_MESSAGE:
            values.SC_Message = getBool(value);
            break;

          case ATTR_SCA_FRESHNESS_ALGORITHM:
            values.SCA_FreshnessAlgorithm = getFreshnessAlgorithm(getEnum(value));
            break;

          case ATTR_SCA_CHALLENGE:
            values.SCA_Challenge = getString(value);
            break;

          case ATTR_SCA_COUNTER:
            values.SCA_Counter = getString(value);
            break;

          case ATTR_SCA_META_DATA_MAC:
            values.SCA_MetaDataMAC = getBool(value);
            break;

          case ATTR_SCA_RESET_COUNTER:
            values.SCA_ResetCounter = getBool(value);
            break;

          case ATTR_SCA_RESPONSE:
            values.SCA_Response = getString(value);
            break;

          case ATTR_SCA_TRIP_COUNTER:
            values.SCA_TripCounter = getBool(value);
            break;

          case ATTR_SCP_AUTH_INFO_TX_LENGTH:
            values.SCP_AuthInfoTxLength = getInt(value);
            break;

          case ATTR_SCP_DATA_ID:
            values.SCP_DataId = getInt(value);
            break;

          case ATTR_SCP_FRESHNESS_COUNTER_SYNC_ATTEMPTS:
            values.SCP_FreshnessCounterSyncAttempts = getInt(value);
            break;

          case ATTR_SCP_FRESHNESS_VALUE_ID:
            values.SCP_FreshnessValueId = getInt(value);
            break;

          case ATTR_SCP_FRESHNESS_VALUE_LENGTH:
            values.SCP_FreshnessValueLength = getInt(value);
            break;

          case ATTR_SCP_FRESHNESS_VALUE_TX_LENGTH:
            values.SCP_FreshnessValueTxLength = getInt(value);
            break;
          case ATTR_OVTP_PUSH_APPLICATION:
            values.OvtpPushApplication = getBool(value);
            break;

          default:
            definitionName = value.AttributeDefinition.Name;

            // Per-ECU overrides. The dictionary is created here when there were no defaults, and
            // the indexer replaces an existing default for the same ECU instead of throwing.
            // Example: defaults {EcuA: 100} and a frame value GenMsgTimeoutTime_EcuA = 250 give
            // {EcuA: 250}.
            if (definitionName.StartsWith(ATTR_GEN_MSG_TIMEOUT_TIME__ECU))
            {
              definitionEcu = definitionName.Substring(ATTR_GEN_MSG_TIMEOUT_TIME__ECU.Length);

              if (values.GenMsgTimeoutTime_Ecu == null)
              {
                values.GenMsgTimeoutTime_Ecu = new Dictionary<string, long>();
              }
              values.GenMsgTimeoutTime_Ecu[definitionEcu] = getInt(value);
            }

            break;
        }
      }

      // VFrameFormat 1 or 15 marks an extended identifier. A null format counts as standard.
      values.IsExtendedMessage =
        (values.VFrameFormat.HasValue && (values.VFrameFormat.Value == 1 || values.VFrameFormat.Value == 15));

      // 14 or 15 marks CAN FD, so 15 sets both this flag and IsExtendedMessage.
      values.IsCanFDMessage =
        (values.VFrameFormat.HasValue && (values.VFrameFormat.Value == 14 || values.VFrameFormat.Value == 15));
      
      values.MessageType = getCanMessageType(dbCanFrame, values);
      // Only the three Dcm request and response types can be turned into Tp. This happens only
      // when a system manager is supplied and reports that the frame name is not a CanTp
      // connection data PDU. DcmUudtRsp is never changed here.
      if(values.MessageType == MessageType.DcmFuncReq || values.MessageType == MessageType.DcmPhysReq || values.MessageType == MessageType.DcmPhysRsp)
      {
        if ((xtSystemManager!=null) && (!xtSystemManager.IsCanTpConnectionDataPdu(dbCanFrame.Name)))
        {
          values.MessageType = MessageType.Tp;
        }
      }


      // Compute additional data

      values.IsSigMessageAR3 =
        (values.MessageType == MessageType.Sig ||
         values.MessageType == MessageType.Appl ||
         values.MessageType == MessageType.SigJ1939 ||
         values.MessageType == MessageType.SigPhysReq ||
         values.MessageType == MessageType.J1939Dcm ||
         values.MessageType == MessageType.Mx);

      // The AR4 flag differs from the AR3 one above: it adds Sec and Mx2 and drops J1939Dcm. Both
      // flags are computed after the Tp reclassification, so they see the final MessageType.
      values.IsSigMessageAR4 =
        (values.MessageType == MessageType.Sig ||
         values.MessageType == MessageType.Appl ||
         values.MessageType == MessageType.SigJ1939 ||
         values.MessageType == MessageType.SigPhysReq ||
         values.MessageType == MessageType.Sec ||
         values.MessageType == MessageType.Mx ||
         values.MessageType == MessageType.Mx2);
    }

    /// <summary>
    /// Virtual entry point for signals. It creates the result and delegates to getValues, so an
    /// override can reuse the merge.
    /// </summary>
    public virtual DbcAttrSignal GetValues(ISignal dbSignal)
    {
      DbcAttrSignal values = new DbcAttrSignal();

      this.getValues(dbSignal, values);

      return values;
    }

    /// <summary>
    /// Copies the signal defaults, including copies of the four per-ECU dictionaries, then
    /// overwrites them with the signal's own attribute values. Unlike the constructor, a later
    /// duplicate here overwrites an earlier one through the dictionary indexer.
    /// </summary>
    protected void getValues(ISignal dbSignal, DbcAttrSignal values)
    {
      // Default values

      values.GenSigSendType = this.defaultGenSigSendType;
      values.GenSigCycleTime = this.defaultGenSigCycleTime;
      values.GenSigCycleTimeFast = this.defaultGenSigCycleTimeFast;
      values.GenSigDelayTime = this.defaultGenSigDelayTime;
      values.GenSigStartDelayTime = this.defaultGenSigStartDelayTime;
      values.GenSigNrOfRepetition = this.defaultGenSigNrOfRepetition;
      values.GenSigInactiveValue = this.defaultGenSigInactiveValue;
      values.GenSigStartValue = this.defaultGenSigStartValue;
      values.GenSigFuncType = this.defaultGenSigFuncType;
      values.GenSigSpecialFunction = this.defaultGenSigSpecialFunction;

      values.MmAnSignal = this.defaultMmAnSignal;

      // Each dictionary is null unless per-ECU defaults of that kind exist. The copy loops below
      // only run over non-empty default dictionaries, so they never touch a null one.
      values.GenSigTimeoutTime_Ecu =
        (this.defaultGenSigTimeoutTime_Ecu.Count > 0 ? new Dictionary<string, long>() : null);
      values.GenSigSuprvResp_Ecu =
        (this.defaultGenSigSuprvResp_Ecu.Count > 0 ? new Dictionary<string, SigSuprvResp>() : null);
      values.GenSigSuprvRespSubValue_Ecu =
        (this.defaultGenSigSuprvRespSubValue_Ecu.Count > 0 ? new Dictionary<string, long>() : null);
      values.GenSigRxStartValue_Ecu =
        (this.defaultGenSigRxStartValue_Ecu.Count > 0 ? new Dictionary<string, string>() : null);

      foreach (KeyValuePair<string, long> pair in this.defaultGenSigTimeoutTime_Ecu)
      {
        values.GenSigTimeoutTime_Ecu.Add(pair.Key, pair.Value);
      }
      foreach (KeyValuePair<string, SigSuprvResp> pair in this.defaultGenSigSuprvResp_Ecu)
      {
        values.GenSigSuprvResp_Ecu.Add(pair.Key, pair.Value);
      }
      foreach (KeyValuePair<string, long> pair in this.defaultGenSigSuprvRespSubValue_Ecu)
      {
        values.GenSigSuprvRespSubValue_Ecu.Add(pair.Key, pair.Value);
      }
      foreach (KeyValuePair<string, string> pair in this.defaultGenSigRxStartValue_Ecu)
      {
        values.GenSigRxStartValue_Ecu.Add(pair.Key, pair.Value);
      }

      // Attribute values

      foreach (IAttributeValue value in dbSignal.Attributes.AttributeValues)
      {
        if (value.AttributeDefinition == null)
        {
          continue;
        }

        switch (value.AttributeDefinition.Name)
        {

          case ATTR_GEN_SIG_SEND_TYPE:
            // Index mapping is positional through the virtual overload: in this class 0 is Cyclic
            // through 9, which is OnChangeAndIfActiveWithRepetition, while 7 and any unknown index
            // give NoSigSendType.
            values.GenSigSendType = getSigSendType(getEnum(value));
            break;

          case ATTR_GEN_SIG_CYCLE_TIME:
            values.GenSigCycleTime = getInt(value);
            break;

          case ATTR_GEN_SIG_CYCLE_TIME_FAST:
            values.GenSigCycleTimeFast = getInt(value);
            break;

          case ATTR_GEN_SIG_DELAY_TIME:
            values.GenSigDelayTime = getInt(value);
            break;

          case ATTR_GEN_SIG_START_DELAY_TIME:
            values.GenSigStartDelayTime = getInt(value);
            break;

          case ATTR_GEN_SIG_NR_OF_REPETITION:
            values.GenSigNrOfRepetition = getInt(value);
            break;

          case ATTR_GEN_SIG_INACTIVE_VALUE:
            values.GenSigInactiveValue = getInt(value);
            break;

          case ATTR_GEN_SIG_START_VALUE:
            values.GenSigStartValue = getFloat(value);
            break;

          case ATTR_GEN_SIG_FUNC_TYPE:
            values.GenSigFuncType = getSigFuncType(getEnum(value));
            break;

          case ATTR_GEN_SIG_SPECIAL_FUNCTION:
            values.GenSigSpecialFunction = getString(value);
            break;

          case ATTR_MM_AN_SIGNAL:
            values.MmAnSignal = getBool(value);
            break;

          default:
            definitionName = value.AttributeDefinition.Name;

            // Same prefix scheme as the constructor, but here values overwrite. A signal with both
            // GenSigTimeoutTime_EcuA and GenSigTimeout_EcuA keeps whichever comes last.
            if (definitionName.StartsWith(ATTR_GEN_SIG_TIMEOUT_TIME__ECU))
            {
              definitionEcu = definitionName.Substring(ATTR_GEN_SIG_TIMEOUT_TIME__ECU.Length);

              if (values.GenSigTimeoutTime_Ecu == null)
              {
                values.GenSigTimeoutTime_Ecu = new Dictionary<string, long>();
              }
              values.GenSigTimeoutTime_Ecu[definitionEcu] = getInt(value);
            }

            else if (definitionName.StartsWith(ATTR_GEN_SIG_TIMEOUT__ECU))
            {
              definitionEcu = definitionName.Substring(ATTR_GEN_SIG_TIMEOUT__ECU.Length);

              if (values.GenSigTimeoutTime_Ecu == null)
              {
                values.GenSigTimeoutTime_Ecu = new Dictionary<string, long>();
              }
              values.GenSigTimeoutTime_Ecu[definitionEcu] = getInt(value);
            }
            else if (definitionName.StartsWith(ATTR_GEN_SIG_SUPRV_RESP__ECU))
            {
              definitionEcu = definitionName.Substring(ATTR_GEN_SIG_SUPRV_RESP__ECU.Length);

              if (values.GenSigSuprvResp_Ecu == null)
              {
                values.GenSigSuprvResp_Ecu = new Dictionary<string, SigSuprvResp>();
              }
              // Each per-ECU supervision value is converted through its enumeration index and
              // replaces any default for that ECU.
              values.GenSigSuprvResp_Ecu[definitionEcu] = getSigSuprvResp(getEnum(value));
            }
            else if (definitionName.StartsWith(ATTR_GEN_SIG_SUPRV_RESP_SUB_VALUE__ECU))
            {
              definitionEcu = definitionName.Substring(ATTR_GEN_SIG_SUPRV_RESP_SUB_VALUE__ECU.Length);

              if (values.GenSigSuprvRespSubValue_Ecu == null)
              {
                values.GenSigSuprvRespSubValue_Ecu = new Dictionary<string, long>();
              }
              values.GenSigSuprvRespSubValue_Ecu[definitionEcu] = getInt(value);
            }
            else if (definitionName.StartsWith(ATTR_GEN_SIG_RX_START_VALUE__ECU))
            {
              definitionEcu = definitionName.Substring(ATTR_GEN_SIG_RX_START_VALUE__ECU.Length);

              if (values.GenSigRxStartValue_Ecu == null)
              {
                values.GenSigRxStartValue_Ecu = new Dictionary<string, string>();
              }
              // Enumeration or numeric values yield an empty string here, since getString accepts
              // only String definitions.
              values.GenSigRxStartValue_Ecu[definitionEcu] = getString(value);
            }

            break;
        }
      }
    }

    /// <summary>
    /// Merges the four receive-side attributes of a node's received signal into a new
    /// DbcAttrNodeRxSignal. All other attributes on it are ignored.
    /// </summary>
    public DbcAttrNodeRxSignal GetValues(INodeRxSignal dbNodeRxSignal)
    {
      DbcAttrNodeRxSignal values = new DbcAttrNodeRxSignal();

      // Default values

      values.GenSigFirstTimeoutTime = this.defaultGenSigFirstTimeoutTime;
      values.GenSigTimeoutTime = this.defaultGenSigTimeoutTime;
      values.GenSigRoutingOnly = this.defaultGenSigRoutingOnly;

      values.SC_Verification = this.defaultSC_Verification;

      // Attribute values

      foreach (IAttributeValue value in dbNodeRxSignal.Attributes.AttributeValues)
      {
        if (value.AttributeDefinition == null)
        {
          continue;
        }

        switch (value.AttributeDefinition.Name)
        {

          case ATTR_GEN_SIG_FIRST_TIMEOUT_TIME:
            values.GenSigFirstTimeoutTime = getInt(value);
            break;

          case ATTR_GEN_SIG_TIMEOUT_TIME:
            values.GenSigTimeoutTime = getInt(value);
            break;

          case ATTR_GEN_SIG_ROUTING_ONLY:
            values.GenSigRoutingOnly = getBool(value);
            break;

          case ATTR_SC_VERIFICATION:
            values.SC_Verification = getBool(value);
            break;
        }
      }

      return values;
    }


    #endregion

    #region Helper methods

    /// <summary>
    /// Classifies a frame by testing the merged values in a fixed priority order and returning the
    /// first match. The order is: helper frames, VAGTP20 flags, diagnostic flags, TpTxIndex, NM
    /// flags, J1939 identifier groups, J1939 DCM PGNs, other J1939 frames, CddType, secure frames,
    /// IL-supported frames, then a name check. Moving a branch changes which type wins for frames
    /// with several flags set.
    /// </summary>
    protected virtual MessageType getCanMessageType(ICANFrame dbCanFrame, DbcAttrCanFrame values)
    {
      if (dbCanFrame.IsHelperMessageVectorIndependentSigMsg)
      {
        // This check comes before all attributes, so frames flagged as helper messages by the
        // database library are Int whatever their flags.
        return MessageType.Int;
      }

      // Format 3 is the code getVFrameFormat assigns to J1939PG, and every identifier-based branch
      // below requires it.
      bool frameFormat3 = (values.VFrameFormat.HasValue && values.VFrameFormat.Value == 3);
    
      if (values.VAGTP20_DynConnection || values.VAGTP20_DynSetup || values.VAGTP20_StatConnection)
      {
        // Any one of the three VAGTP20 flags wins over diagnostic and NM flags.
        return MessageType.Obs;
      }
      else if (values.DiagRequest || values.DiagResponse || values.DiagUUDTResponse || values.DiagRoeFlowControl || values.DiagRoeResponse || values.DiagState)
      {
        // A frame flagged both as diagnostic and as NM yields Err.
        if (values.NmAsrMessage || values.NmMessage || values.NmhMessage || values.NWMBotschaft)
        {
          return MessageType.Err;
        }
        else
        {
          // Among the diagnostic flags, DiagState wins, then DiagUUDTResponse, then the two
          // response flags. A frame with only DiagRequest or DiagRoeFlowControl becomes
          // DcmPhysReq. Example: DiagResponse and DiagState both true give DcmFuncReq.
          if (values.DiagState)
          {
            return MessageType.DcmFuncReq;
          }
          else if (values.DiagUUDTResponse)
          {
            return MessageType.DcmUudtRsp;
          }
          else if(values.DiagRoeResponse)
          {
            return MessageType.DcmPhysRsp;
          }
          else if (values.DiagResponse)
          {
            return MessageType.DcmPhysRsp;
          } 
          else
          {
            return MessageType.DcmPhysReq;
          }  
        }
      }
      else if (values.TpTxIndex.HasValue && values.TpTxIndex.Value > 0)
      {
        // Only a positive TpTxIndex selects Tp, while 0 or null falls through. NM flags on such a
        // frame again give Err.
        if (values.NmAsrMessage || values.NmMessage || values.NmhMessage || values.NWMBotschaft)
        {
          return MessageType.Err;
        }
        else
        {
          return MessageType.Tp;
        }
      }
      else if (values.NmAsrMessage || values.NmMessage || values.NmhMessage || values.NWMBotschaft)
      {
        // Reached only without VAGTP20, diagnostic or TpTxIndex flags, so any of the four NM flags
        // alone means Nm.
        return MessageType.Nm;
      }
      else if (frameFormat3 && ((dbCanFrame.ID & 0x3FF0000) == 0xEB0000 || (dbCanFrame.ID & 0x3FF0000) == 0xEC0000 || (dbCanFrame.ID & 0x3FF0000) == 0xC70000 || (dbCanFrame.ID & 0x3FF0000) == 0xC80000))
      {
        // The mask keeps identifier bits 16 to 25. Example: ID 0x18EB00FF & 0x3FF0000 = 0xEB0000,
        // so with DLC 8 the frame is J1939Tp, while a DLC above 8 gives Err.
        if (dbCanFrame.DLC > 8)
        {
          return MessageType.Err;
        }
        else
        {
          return MessageType.J1939Tp;
        }
      }
      else if (frameFormat3 && (dbCanFrame.ID & 0x3FF0000) == 0x930000)
      {
        // Same mask and DLC rule as above, with a different masked value selecting J1939Nm.
        if (dbCanFrame.DLC > 8)
        {
          return MessageType.Err;
        }
        else
        {
          return MessageType.J1939Nm;
        }
      }
      else if (frameFormat3 && (dbCanFrame.ID & 0x3FF0000) == 0xEE0000)
      {
        // A second masked value that also selects J1939Nm, with the same DLC rule.
        if (dbCanFrame.DLC > 8)
        {
          return MessageType.Err;
        }
        else
        {
          return MessageType.J1939Nm;
        }
      }
      else if (frameFormat3 && (dbCanFrame.ID & 0x3FFFF00) == 0xFED800)
      {
        // This mask also keeps bits 8 to 15, so bits 8 to 25 must all match. Unlike the other
        // J1939 branches, only a DLC of exactly 9 gives J1939Nm, and every other DLC gives Err.
        if (dbCanFrame.DLC != 9)
        {
          return MessageType.Err;
        }
        else
        {
          return MessageType.J1939Nm;
        }
      }
      else if (frameFormat3 && ((dbCanFrame.ID & 0x3FF0000) == 0xE80000 || (dbCanFrame.ID & 0x3FF0000) == 0xEA0000 || (dbCanFrame.ID & 0x3FF0000) == 0xC90000))
      {
        // A third group of masked values selects J1939Rm, again with a DLC above 8 giving Err.
        if (dbCanFrame.DLC > 8)
        {
          return MessageType.Err;
        }
        else
        {
          return MessageType.J1939Rm;
        }
      }
      else if (frameFormat3 && this.hasJ1939DcmPgn(dbCanFrame.ID))
      {
        // Only reached when none of the fixed J1939 groups above matched. hasJ1939DcmPgn holds the
        // accepted PGN list.
        return MessageType.J1939Dcm;
      }
      else if (frameFormat3 && (dbCanFrame.ID & 0x3000000) != 0x3000000)
      {
        // Covers the remaining J1939 frames unless bits 24 and 25 of the identifier are both set.
        // With both bits set, the frame falls through to the non-J1939 checks below.
        if (dbCanFrame.MultiplexorSignals.Count == 0)
        {
          // Without multiplexors, the merged GenMsgILSupport decides between application and
          // signal handling.
          if (!values.GenMsgILSupport)
          {
            return MessageType.ApplJ1939;
          }
          else
          {
            return MessageType.SigJ1939;
          }
        }
        else if (dbCanFrame.MultiplexorSignals.Count == 1)
        {
          // One multiplexor gives Mx when the frame fits in 8 bytes and Mx2 when its byte count
          // exceeds 8. More than one multiplexor always gives Mx2 in this J1939 branch.
          if (dbCanFrame.StructDef.Bytecount > 8)
          {
            return MessageType.Mx2;
          }
          else
          {
            return MessageType.Mx;
          }
        }
        else
        {
          return MessageType.Mx2;
        }
      }
      else if (values.CddType != "")
      {
        // Any non-empty CddType makes the frame Appl, ahead of the secure and IL checks.
        return MessageType.Appl;
      }
      else if (this.ar42 && values.SC_Message)
      {
        // Secure frames need release 42 and must not be multiplexed, so a multiplexed SC_Message
        // frame is Err. Without release 42, SC_Message is ignored here.
        if (dbCanFrame.MultiplexorSignals.Count > 0)
        {
          return MessageType.Err;
        }
        else
        {
          return MessageType.Sec;
        }
      }
      else if (values.GenMsgILSupport)
      {
        // IL-supported non-J1939 frames allow at most one multiplexor: none gives Sig, one gives
        // Mx, and more gives Err. Unlike the J1939 branch, there is no Mx2 here.
        if (dbCanFrame.MultiplexorSignals.Count > 1)
        {
          return MessageType.Err;
        }
        else if (dbCanFrame.MultiplexorSignals.Count != 0)
        {
          return MessageType.Mx;
        }
        else
        {
          return MessageType.Sig;
        }
      }
      else
      {
        // Special handling for XCP message, which are not specified as ILSupported=true.
        // It's a weird situation to gather this information by the message name, 
        // but hopefully it does not happen often (checked for the current databases).

        string frameName = dbCanFrame.StructDef.Name.ToLower();

        // The name is lower-cased first, so CCP or Xcp anywhere in it also matches. Every other
        // non-IL frame is Appl.
        if (frameName.Contains("ccp") || frameName.Contains("xcp"))
        {
          return MessageType.Xcp;
        }
        else
        {
          return MessageType.Appl;
        }
      }
    }

    /// <summary>
    /// Tells whether a J1939 identifier carries one of a fixed set of PGNs. The byte in bits 16 to
    /// 23 chooses the form: from 0xF0 upward, the PGN spans bits 8 to 25; below that, only bits 16
    /// to 25 count.
    /// </summary>
    protected bool hasJ1939DcmPgn(uint frameID)
    {
      long pgn;

      if ((frameID & 0xFF0000) >= 0xF00000) // PDU2
      {
        // Example: ID 0x18FECA00 has byte 0xFE in bits 16 to 23, so this branch applies.
        // (0x18FECA00 & 0x3FFFF00) >> 8 = 0xFECA, which lies inside 0xFECA to 0xFED0, so the
        // result is true.
        pgn = ((frameID & 0x3FFFF00) >> 8);

        if (pgn == 0xFCC6 || pgn == 0xFCC7 ||
            (pgn >= 0xFCD1 && pgn <= 0xFCD3) ||
            (pgn >= 0xFD54 && pgn <= 0xFD64) ||
            pgn == 0xFD80 || pgn == 0xFD82 ||
            (pgn >= 0xFDB5 && pgn <= 0xFDB8) ||
            (pgn >= 0xFECA && pgn <= 0xFED0) ||
            (pgn >= 0xFED2 && pgn <= 0xFED4))
        {
          return true;
        }
      }

      else // PDU1
      {
        // Example: ID 0x18D30000 has byte 0xD3, below 0xF0. (0x18D30000 & 0x3FF0000) >> 16 = 0xD3,
        // which is in the list, so the result is true.
        pgn = ((frameID & 0x3FF0000) >> 16);

        if ((pgn >= 0x9E && pgn <= 0xA4) ||
            (pgn >= 0xC1 && pgn <= 0xC3) ||
            pgn == 0xD3 || pgn == 0xD4 ||
            (pgn >= 0xD6 && pgn <= 0xD9) ||
            pgn == 0xDF || pgn == 0xE3)
        {
          return true;
        }
      }

      // Identifiers matching no listed PGN in their form return false.
      return false;
    }

    /// <summary>
    /// Reads a definition's numeric default as a whole number, and accepts Hex definitions too. Any
    /// other type logs an error naming the attribute and returns 0, so a wrongly typed definition
    /// still produces a usable default.
    /// </summary>
    protected long getDefaultInt(IAttributeDefinition definition)
    {
      if (definition.DataType != COMdbLibDataType.COMdbLibDataTypeInteger &&
          definition.DataType != COMdbLibDataType.COMdbLibDataTypeHex)
      {
        Logging.VConsole.WriteError("DBC attribute definition {0} is not of type Integer", definition.Name);
        return 0;
      }

      // The explicit cast truncates toward zero, so a default of 2.7 becomes 2.
      return (long)definition.DefaultNumber;
    }

    /// <summary>
    /// Stricter than getDefaultInt: only Hex definitions are read, and Integer ones log an error
    /// and give 0.
    /// </summary>
    protected long getDefaultHex(IAttributeDefinition definition)
    {
      if (definition.DataType != COMdbLibDataType.COMdbLibDataTypeHex)
      {
        Logging.VConsole.WriteError("DBC attribute definition {0} is not of type Hex", definition.Name);
        return 0;
      }

      return (long)definition.DefaultNumber;
    }

    /// <summary>
    /// Accepts Integer, Hex and Float definitions and returns the default without rounding. Other
    /// types log an error and give 0.
    /// </summary>
    protected double getDefaultFloat(IAttributeDefinition definition)
    {
      if (definition.DataType != COMdbLibDataType.COMdbLibDataTypeInteger &&
          definition.DataType != COMdbLibDataType.COMdbLibDataTypeHex &&
          definition.DataType != COMdbLibDataType.COMdbLibDataTypeFloat)
      {
        Logging.VConsole.WriteError("DBC attribute definition {0} is not of type Float", definition.Name);
        return 0;
      }

      return definition.DefaultNumber;
    }

    /// <summary>
    /// Returns the default text of a String definition. Any other type logs an error and returns an
    /// empty string.
    /// </summary>
    protected string getDefaultString(IAttributeDefinition definition)
    {
      if (definition.DataType != COMdbLibDataType.COMdbLibDataTypeString)
      {
        Logging.VConsole.WriteError("DBC attribute definition {0} is not of type String", definition.Name);
        return "";
      }

      return definition.DefaultString;
    }

    /// <summary>
    /// Returns the default text of an Enumeration definition, and every text-based enum mapper
    /// below goes through it. A wrongly typed definition logs this error and then maps as an empty
    /// text would: most mappers accept that, while getNetworkSpeed and getOvtpOperationMode log a
    /// second error.
    /// </summary>
    protected string getDefaultEnum(IAttributeDefinition definition)
    {
      if (definition.DataType != COMdbLibDataType.COMdbLibDataTypeEnumeration)
      {
        Logging.VConsole.WriteError("DBC attribute definition {0} is not of type Enumeration", definition.Name);
        return "";
      }

      return definition.DefaultString;
    }

    /// <summary>
    /// Turns an Enumeration definition's default text into a bool, ignoring case. Example: Yes or
    /// JA give true, No or an empty text give false, and any other text logs an error and gives
    /// false.
    /// </summary>
    protected bool getDefaultBool(IAttributeDefinition definition)
    {
      if (definition.DataType != COMdbLibDataType.COMdbLibDataTypeEnumeration)
      {
        Logging.VConsole.WriteError("DBC attribute definition {0} is not of type Enumeration", definition.Name);
        return false;
      }

      // ToLower makes the comparison case-insensitive, so the case labels below must stay
      // lower-case.
      switch (definition.DefaultString.ToLower())
      {

        case "true":
        case "yes":
        case "ja":
        case "1":
          return true;

        case "false":
        case "no":
        case "nein":
        case "0":
        case "":
          return false;

        default:
          writeErrorUnknownDefaultValue(definition.Name, definition.DefaultString);
          return false;
      }
    }

    /// <summary>
    /// Reads an attribute value as a whole number, accepting Integer and Hex definitions. Anything
    /// else gives 0 without logging, unlike getDefaultInt.
    /// </summary>
    protected long getInt(IAttributeValue value)
    {
      if (value.AttributeDefinition == null)
      {
        return 0;
      }

      // Also the value type Hex is accepted to allow usage of this CANoe DBC attribute type

      if (value.AttributeDefinition.DataType != COMdbLibDataType.COMdbLibDataTypeInteger &&
          value.AttributeDefinition.DataType != COMdbLibDataType.COMdbLibDataTypeHex)
      {
        return 0;
      }

      // Truncates toward zero like getDefaultInt.
      return (long)value.NumberValue;
    }

    /// <summary>
    /// Only Hex-typed values are read. An Integer value gives 0 without a message.
    /// </summary>
    protected long getHex(IAttributeValue value)
    {
      if (value.AttributeDefinition == null)
      {
        return 0;
      }

      if (value.AttributeDefinition.DataType != COMdbLibDataType.COMdbLibDataTypeHex)
      {
        return 0;
      }

      return (long)value.NumberValue;
    }

    /// <summary>
    /// Returns the raw number for Integer, Hex or Float values, and 0 with no message for any other
    /// type.
    /// </summary>
    protected double getFloat(IAttributeValue value)
    {
      if (value.AttributeDefinition == null)
      {
        return 0;
      }

      // Also the value types Integer and Hex are accepted to allow usage of this CANoe DBC attribute type

      if (value.AttributeDefinition.DataType != COMdbLibDataType.COMdbLibDataTypeInteger &&
          value.AttributeDefinition.DataType != COMdbLibDataType.COMdbLibDataTypeHex &&
          value.AttributeDefinition.DataType != COMdbLibDataType.COMdbLibDataTypeFloat)
      {
        return 0;
      }

      return value.NumberValue;
    }

    /// <summary>
    /// Returns the text of a String value, or an empty string for a missing definition or any other
    /// type.
    /// </summary>
    protected string getString(IAttributeValue value)
    {
      if (value.AttributeDefinition == null)
      {
        return "";
      }

      if (value.AttributeDefinition.DataType != COMdbLibDataType.COMdbLibDataTypeString)
      {
        return "";
      }

      return value.StringValue;
    }

    /// <summary>
    /// Returns the enumeration index, not its text. The index overloads of the enum mappers
    /// translate it by position.
    /// </summary>
    protected long getEnum(IAttributeValue value)
    {
      if (value.AttributeDefinition == null)
      {
        return 0;
      }

      if (value.AttributeDefinition.DataType != COMdbLibDataType.COMdbLibDataTypeEnumeration)
      {
        return 0;
      }

      return (long)value.NumberValue;
    }

    /// <summary>
    /// Returns the enumeration text for a value by looking up its index in the definition's textual
    /// encoding. A missing definition or another type gives an empty string.
    /// </summary>
    protected string getEnumText(IAttributeValue value)
    {
      if (value.AttributeDefinition == null)
      {
        return "";
      }

      if (value.AttributeDefinition.DataType != COMdbLibDataType.COMdbLibDataTypeEnumeration)
      {
        return "";
      }

      string strValue = "";
      value.AttributeDefinition.TextualEncodingAccess.GetTextualValue((long)value.NumberValue, out strValue);
      return strValue;
    }

    /// <summary>
    /// Any enumeration index above 0 counts as true: index 0 gives false, and 1 or higher gives
    /// true. Other types give false.
    /// </summary>
    protected bool getBool(IAttributeValue value)
    {
      if (value.AttributeDefinition == null)
      {
        return false;
      }

      if (value.AttributeDefinition.DataType != COMdbLibDataType.COMdbLibDataTypeEnumeration)
      {
        return false;
      }

      return (value.NumberValue > 0);
    }

    /// <summary>
    /// Maps the frame-format default text to a numeric code, with an empty text counting as
    /// StandardCAN. Unknown texts log an error and give 0.
    /// </summary>
    private long getVFrameFormat(IAttributeDefinition definition)
    {
      switch (getDefaultEnum(definition))
      {
        case "":
        case "StandardCAN":
          return 0;

        case "ExtendedCAN":
          return 1;

        case "J1939PG":
          return 3;

        case "StandardCAN_FD":
          return 14;

        case "ExtendedCAN_FD":
          return 15;
      }

      writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
      return 0;
    }

    /// <summary>
    /// Maps the message send type default by text. Several spellings of "no send type", including
    /// an empty text, give NoMsgSendType. It is virtual, so a derived class can accept other texts,
    /// and the constructor's call already reaches the override.
    /// </summary>
    protected virtual MsgSendType getMsgSendType(IAttributeDefinition definition)
    {
      switch (getDefaultEnum(definition))
      {

        case "":
        case "noMsgSendType":
        case "not_used":
        case "NoMsgSendType":
          return MsgSendType.NoMsgSendType;

        case "Cyclic":
          return MsgSendType.Cyclic;

        case "IfActive":
          return MsgSendType.IfActive;
      }

      writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
      return MsgSendType.NoMsgSendType;
    }

    /// <summary>
    /// Maps a frame's enumeration index by position: 0 is Cyclic, 7 is IfActive, and 8 or any other
    /// index is NoMsgSendType. The index is not checked against the definition's texts, so it fits
    /// only enumerations with Cyclic at 0 and IfActive at 7.
    /// </summary>
    protected virtual MsgSendType getMsgSendType(long msgSendTypeIndex)
    {
      switch (msgSendTypeIndex)
      {
        case 0: return MsgSendType.Cyclic;
        case 7: return MsgSendType.IfActive;
        case 8: return MsgSendType.NoMsgSendType;
        default: return MsgSendType.NoMsgSendType;
      }
    }

    /// <summary>
    /// Maps the signal send type default by text, with an empty text meaning NoSigSendType. Unknown
    /// texts log an error.
    /// </summary>
    protected virtual SigSendType getSigSendType(IAttributeDefinition definition)
    {
      switch (getDefaultEnum(definition))
      {

        case "":
        case "NoSigSendType":
          return SigSendType.NoSigSendType;

        case "Cyclic":
          return SigSendType.Cyclic;

        case "OnWrite":
          return SigSendType.OnWrite;

        case "OnWriteWithRepetition":
          return SigSendType.OnWriteWithRepetition;

        case "OnChange":
          return SigSendType.OnChange;

        case "OnChangeWithRepetition":
          return SigSendType.OnChangeWithRepetition;

        case "IfActive":
          return SigSendType.IfActive;

        case "IfActiveWithRepetition":
          return SigSendType.IfActiveWithRepetition;

        case "OnChangeAndIfActive":
          return SigSendType.OnChangeAndIfActive;

        case "OnChangeAndIfActiveWithRepetition":
          return SigSendType.OnChangeAndIfActiveWithRepetition;
      }

      writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
      return SigSendType.NoSigSendType;
    }

    /// <summary>
    /// Maps a signal's send type index by position. 7 and any index outside 0 to 9 give
    /// NoSigSendType.
    /// </summary>
    protected virtual SigSendType getSigSendType(long sigSendTypeIndex)
    {
      switch (sigSendTypeIndex)
      {

        case 0:
          return SigSendType.Cyclic;

        case 1:
          return SigSendType.OnWrite;

        case 2:
          return SigSendType.OnWriteWithRepetition;

        case 3:
          return SigSendType.OnChange;

        case 4:
          return SigSendType.OnChangeWithRepetition;

        case 5:
          return SigSendType.IfActive;

        case 6:
          return SigSendType.IfActiveWithRepetition;

        case 7:
          return SigSendType.NoSigSendType;

        case 8:
          return SigSendType.OnChangeAndIfActive;

        case 9:
          return SigSendType.OnChangeAndIfActiveWithRepetition;
      }

      // Like 0
      return SigSendType.NoSigSendType;
    }

    /// <summary>
    /// Maps the default for a per-ECU supervision response by text, where an empty text or None
    /// gives None.
    /// </summary>
    private SigSuprvResp getSigSuprvResp(IAttributeDefinition definition)
    {
      switch (getDefaultEnum(definition))
      {

        case "":
        case "None":
          return SigSuprvResp.None;

        case "Notify":
          return SigSuprvResp.Notify;

        case "Substitute":
          return SigSuprvResp.Substitute;

        case "NotifySubstitute":
          return SigSuprvResp.NotifySubstitute;
      }

      writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
      return SigSuprvResp.None;
    }

    /// <summary>
    /// Positional index mapping: 0 is None, 1 Notify, 2 Substitute, 3 NotifySubstitute, and any
    /// other index None, without logging.
    /// </summary>
    private SigSuprvResp getSigSuprvResp(long sigSuprvRespIndex)
    {
      switch (sigSuprvRespIndex)
      {

        case 0:
          return SigSuprvResp.None;

        case 1:
          return SigSuprvResp.Notify;

        case 2:
          return SigSuprvResp.Substitute;

        case 3:
          return SigSuprvResp.NotifySubstitute;
      }

      // Like 0
      return SigSuprvResp.None;
    }


    /// <summary>
    /// Maps the signal function type default by text. The texts use hyphens, such as CRC-8, XOR-2
    /// and SW-KL15, while the enum members use underscores.
    /// </summary>
    protected virtual SigFuncType getSigFuncType(IAttributeDefinition definition)
    {
      switch (getDefaultEnum(definition))
      {

        case "":
        case "NoFunction":
          return SigFuncType.NoFunction;

        case "MsgCounter":
          return SigFuncType.MsgCounter;

        case "CRC-8":
          return SigFuncType.CRC_8;

        case "XOR":
          return SigFuncType.XOR;

        case "XOR-2":
          return SigFuncType.XOR_2;

        case "DatedBit":
          return SigFuncType.DatedBit;

        case "SW-KL15":
          return SigFuncType.SW_KL15;

        case "CHK":
          return SigFuncType.CHK;

        case "Constant":
          return SigFuncType.Constant;

        case "Protocol":
          return SigFuncType.Protocol;

        case "CRC-8-SAE_J1850":
          return SigFuncType.CRC_8_SAE_J1850;
      }

      writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
      return SigFuncType.NoFunction;
    }

    /// <summary>
    /// Positional index mapping from 0, NoFunction, to 10, CRC_8_SAE_J1850, in the same order as
    /// the text cases. Other indexes give NoFunction.
    /// </summary>
    protected virtual SigFuncType getSigFuncType(long sigFuncTypeIndex)
    {
      switch (sigFuncTypeIndex)
      {

        case 0:
          return SigFuncType.NoFunction;

        case 1:
          return SigFuncType.MsgCounter;

        case 2:
          return SigFuncType.CRC_8;

        case 3:
          return SigFuncType.XOR;

        case 4:
          return SigFuncType.XOR_2;

        case 5:
          return SigFuncType.DatedBit;

        case 6:
          return SigFuncType.SW_KL15;

        case 7:
          return SigFuncType.CHK;

        case 8:
          return SigFuncType.Constant;

        case 9:
          return SigFuncType.Protocol;

        case 10:
          return SigFuncType.CRC_8_SAE_J1850;
      }

      // Like 0
      return SigFuncType.NoFunction;
    }

    /// <summary>
    /// Maps the MsgType default by text, where an empty text or Application gives Application.
    /// TP2.0 and ISO-TP map to TP20 and ISOTP.
    /// </summary>
    private MsgType getMsgType(IAttributeDefinition definition)
    {
      switch (getDefaultEnum(definition))
      {

        case "":
        case "Application":
          return MsgType.Application;

        case "NM":
          return MsgType.NM;

        case "NMH":
          return MsgType.NMH;

        case "TP2.0":
          return MsgType.TP20;

        case "ISO-TP":
          return MsgType.ISOTP;

        case "BAP":
          return MsgType.BAP;

        case "EID":
          return MsgType.EID;
      }

      writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
      return MsgType.Application;
    }

    /// <summary>
    /// Positional index mapping 0 to 6, in the same order as the text cases. Other indexes give
    /// Application.
    /// </summary>
    private MsgType getMsgType(long msgTypeIndex)
    {
      switch (msgTypeIndex)
      {

        case 0:
          return MsgType.Application;

        case 1:
          return MsgType.NM;

        case 2:
          return MsgType.NMH;

        case 3:
          return MsgType.TP20;

        case 4:
          return MsgType.ISOTP;

        case 5:
          return MsgType.BAP;

        case 6:
          return MsgType.EID;
      }

      // Like 0
      return MsgType.Application;
    }

    /// <summary>
    /// Accepts two spellings for most NWM types, and an empty text or keines gives None.
    /// </summary>
    private NWMTyp getNWMTyp(IAttributeDefinition definition)
    {
      switch (getDefaultEnum(definition))
      {

        case "":
        case "keines":
          return NWMTyp.None;

        case "zentral":
        case "zentral (MB-W210)":
          return NWMTyp.MB_W210;

        case "dezentral":
        case "dezentral (MB-OSAN)":
          return NWMTyp.MB_OSAN;

        case "vagnm":
        case "TELBEVO-OSEK":
          return NWMTyp.TELBEVO_OSEK;

        case "bmwnm":
        case "IXVIVAN-OSEK":
          return NWMTyp.IXVIVAN_OSEK;

        case "pagnm":
        case "PAG-OSEK":
          return NWMTyp.PAG_OSEK;

        case "DBAG-OSEK":
          return NWMTyp.DBAG_OSEK;
      }

      writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
      return NWMTyp.None;
    }

    /// <summary>
    /// The index order differs from the text order: index 0 is MB_W210, 1 is MB_OSAN and 2 is None.
    /// Any unknown index also gives None.
    /// </summary>
    private NWMTyp getNWMTyp(long nwmTypIndex)
    {
      switch (nwmTypIndex)
      {

        case 0:
          return NWMTyp.MB_W210;

        case 1:
          return NWMTyp.MB_OSAN;

        case 2:
          return NWMTyp.None;

        case 3:
          return NWMTyp.TELBEVO_OSEK;

        case 4:
          return NWMTyp.IXVIVAN_OSEK;

        case 5:
          return NWMTyp.PAG_OSEK;

        case 6:
          return NWMTyp.DBAG_OSEK;
      }

      // Like 2
      return NWMTyp.None;
    }

    /// <summary>
    /// Only the exact lower-case none or an empty text gives None. The k-prefixed texts map to
    /// Master, Slave15 and Slave30.
    /// </summary>
    private NmNodeType getNmNodeType(IAttributeDefinition definition)
    {
      switch (getDefaultEnum(definition))
      {

        case "":
        case "none":
          return NmNodeType.None;

        case "kMaster":
          return NmNodeType.Master;

        case "kSlave15":
          return NmNodeType.Slave15;

        case "kSlave30":
          return NmNodeType.Slave30;
      }

      writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
      return NmNodeType.None;
    }

    /// <summary>
    /// The index order differs from the text order, with None at index 3 rather than 0.
    /// </summary>
    private NmNodeType getNmNodeType(long nmNodeTypeIndex)
    {
      switch (nmNodeTypeIndex)
      {

        case 0:
          return NmNodeType.Master;

        case 1:
          return NmNodeType.Slave15;

        case 2:
          return NmNodeType.Slave30;

        case 3:
          return NmNodeType.None;
      }

      // Like 3
      return NmNodeType.None;
    }

    /// <summary>
    /// Only MessageCounter, TripCounterBased and an empty text are known. Anything else logs an
    /// error and falls back to MessageCounter.
    /// </summary>
    private FreshnessAlgorithm getFreshnessAlgorithm(IAttributeDefinition definition)
    {
      switch (getDefaultEnum(definition))
      {

        case "":
        case "MessageCounter":
          return FreshnessAlgorithm.MessageCounter;

        case "TripCounterBased":
          return FreshnessAlgorithm.TripCounterBased;
      }

      writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
      return FreshnessAlgorithm.MessageCounter;
    }

    /// <summary>
    /// 0 gives MessageCounter, 1 gives TripCounterBased, and any other index gives MessageCounter.
    /// </summary>
    private FreshnessAlgorithm getFreshnessAlgorithm(long freshnessAlgorithmIndex)
    {
      switch (freshnessAlgorithmIndex)
      {

        case 0:
          return FreshnessAlgorithm.MessageCounter;

        case 1:
          return FreshnessAlgorithm.TripCounterBased;
      }

      // Like 0
      return FreshnessAlgorithm.MessageCounter;
    }

    /// <summary>
    /// Only two exact texts are recognised, 500kBits/s and 125kBit/s. An empty or any other text
    /// logs an error and returns null, which leaves the baud rate undefined.
    /// </summary>
    private long? getNetworkSpeed(IAttributeDefinition definition)
    {
      switch (getDefaultEnum(definition))
      {

        case "500kBits/s":
          return 500000;

        case "125kBit/s":
          return 125000;
      }

      writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
      return null;
    }

    /// <summary>
    /// Index 0 gives 500000 and 1 gives 125000. Any other index returns null without logging.
    /// </summary>
    private long? getNetworkSpeed(long networkSpeedIndex)
    {
      switch (networkSpeedIndex)
      {

        case 0:
          return 500000;

        case 1:
          return 125000;
      }

      return null;
    }

    /// <summary>
    /// True only when the String default equals the text DiagUUDTResponse. A non-String definition
    /// logs an error and gives false.
    /// </summary>
    private bool getDiagUUDTResponse(IAttributeDefinition definition)
    {
      return (getDefaultString(definition) == ATTR_DIAG_UUDT_RESPONSE);
    }

    /// <summary>
    /// Same test for a value. Non-String values give false without a message.
    /// </summary>
    private bool getDiagUUDTResponse(IAttributeValue value)
    {
      return (getString(value) == ATTR_DIAG_UUDT_RESPONSE);
    }


    /// <summary>
    /// Returns null rather than a fallback for unknown or empty default texts, after logging an
    /// error.
    /// </summary>
    private OvtpOperationMode? getOvtpOperationMode(IAttributeDefinition definition)
    {
      switch (getDefaultEnum(definition))
      {

        case "SERVER":
          return OvtpOperationMode.SERVER;

        case "CLIENT":
          return OvtpOperationMode.CLIENT;
      }

      writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
      return null;
    }

    /// <summary>
    /// Positional mapping with SERVER as the fallback, so an explicit value always yields a mode
    /// even when the default was null.
    /// </summary>
    private OvtpOperationMode getOvtpOperationMode(long ovtpOperationModeIndex)
    {
      switch (ovtpOperationModeIndex)
      {

        case 0:
          return OvtpOperationMode.SERVER;

        case 1:
          return OvtpOperationMode.CLIENT;
      }

      return OvtpOperationMode.SERVER;
    }

    /// <summary>
    /// Shared error message for default texts that no mapper recognises. It only logs and does not
    /// stop processing.
    /// </summary>
    protected void writeErrorUnknownDefaultValue(string definitionName, string defaultValue)
    {
      Logging.VConsole.WriteError("DBC attribute definition {0} has unknown default value {1}", definitionName, defaultValue);
    }

    #endregion

  }
}
