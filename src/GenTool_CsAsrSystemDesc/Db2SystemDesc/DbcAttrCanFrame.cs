/*
 * Holds a set of frame attribute values as public fields with no methods, and a derived class adds
 * more fields. A field without an initializer keeps the language default: nullable numbers start
 * as null, plain longs as 0, flags as false, and strings and dictionaries as null.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
	class DbcAttrCanFrame
	{
		public MsgSendType GenMsgSendType;
		/// <summary>
		/// Nullable numbers stay null until assigned, so an absent value can be told apart from 0;
		/// GenMsgCycleTime and GenMsgCycleTimeFast are plain longs and start at 0.
		/// </summary>
		public long? GenMsgDelayTime = null;
		public long? GenMsgStartDelayTime = null;
		public long GenMsgCycleTime;
		public long? GenMsgNrOfRepetition = null;
		public long GenMsgCycleTimeFast;
		/// <summary>
		/// Not created here, so it stays null until assigned and must be built before entries are
		/// added.
		/// </summary>
		public Dictionary<string, long> GenMsgTimeoutTime_Ecu;
		public bool GenMsgTxConditionPlusBOn;
		public bool GenMsgTxConditionPlusBAOn;
		public bool GenMsgTxConditionAccOn;
		public bool GenMsgTxConditionIg1On;
		public bool GenMsgTxConditionIg2On;
		public bool GenMsgTxConditionIgROn;
		public bool GenMsgTxConditionIgPOn;
		public bool GenMsgTxConditionSpecialOn;
		public bool GenMsgILSupport;
		public long? GenMsgRoutingTimeoutTime = null;
		public long? GenMsgRequestable = null;
		public bool DiagRequest;
		public bool DiagResponse;
		public bool DiagUUDTResponse;
		public bool DiagRoeFlowControl;
		public bool DiagRoeResponse;
		public bool DiagState;
		public bool DiagFdOnly;
		public bool NmAsrMessage;
		public bool NmMessage;
		public bool NmhMessage;
		public bool NWMBotschaft;
		public bool NmWakeupFrame;
		public bool NmInmMaster;
		/// <summary>
		/// FrameRouting, FrameGatewayNetwork and the SCA_ strings start empty, while MessageSubnet
		/// and CddType start as null.
		/// </summary>
		public string FrameRouting = "";
		public long? FrameGatewayId = null;
		public string FrameGatewayNetwork = "";
		public long? VFrameFormat = null;
		public long? CanTpFcFrameId = null;
		public long? CanTpBs = null;
		public long? CanTpSTmin = null;
		public bool? CANFD_BRS = null;
		public long? DiagConnection = null;
		public long? TpTxIndex = null;
		/// <summary>
		/// Unlike the other nullable fields, this one starts as false, not null.
		/// </summary>
		public bool? TpJ1939VarDlc = false;
		public bool VAGTP20_DynConnection;
		public bool VAGTP20_DynSetup;
		public bool VAGTP20_StatConnection;
		public MsgType? MsgType = null;
		public string MessageSubnet;
		public string CddType;
		/// <summary>
		/// Starts as MessageType.Err until a value is assigned.
		/// </summary>
		public MessageType MessageType = MessageType.Err;
		public bool SC_Message;
		public FreshnessAlgorithm SCA_FreshnessAlgorithm;
		public bool SCA_MetaDataMAC;
		public bool SCA_ResetCounter;
		public bool SCA_TripCounter;
		public string SCA_Challenge = "";
		public string SCA_Counter = "";
		public string SCA_Response = "";
		public long? SCP_AuthInfoTxLength = null;
		public long? SCP_DataId = null;
		public long? SCP_FreshnessCounterSyncAttempts = null;
		public long? SCP_FreshnessValueId = null;
		public long? SCP_FreshnessValueLength = null;
		public long? SCP_FreshnessValueTxLength = null;
		public bool? OvtpPushApplication = null;
		public long? OvtpApplicationId = null;
		public bool IsExtendedMessage;
		public bool IsCanFDMessage;
		public bool IsSigMessageAR3;
		public bool IsSigMessageAR4;
	}

	/// <summary>
	/// Can be used wherever a DbcAttrCanFrame is expected.
	/// </summary>
	class DbcAttrCanFrameDB : DbcAttrCanFrame
	{
		public bool AppBotschaft;
		public bool ApplMessage;
		/// <summary>
		/// Starts as MsgSendTypeDB.none, separately from the inherited GenMsgSendType.
		/// </summary>
		public MsgSendTypeDB GenMsgSendTypeDB = MsgSendTypeDB.none;
		public long? GenMsgCycleTimeActive = null;
	}
}
