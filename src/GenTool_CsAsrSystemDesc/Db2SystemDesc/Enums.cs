/*
 * Declares the enumerations used inside Db2SystemDesc to classify messages, signals, send types,
 * network management nodes and related settings. They hold no behaviour. Each member's integer
 * value is its position in the declaration unless it is assigned, so reordering members changes
 * any integer that is stored or compared.
 */
using System;
namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
	internal enum FreshnessAlgorithm
	{
		MessageCounter,
		TripCounterBased
	}

	internal enum MessageType
	{
		Sig,
		SigJ1939,
		SigPhysReq,
		Mx,
		Mx2,
		Appl,
		ApplJ1939,
		J1939Rm,
		DcmPhysReq,
		DcmFuncReq,
		DcmBothReq,
		DcmPhysRsp,
		DcmUudtRsp,
		OvTp,
		OvTpPhysReq,
		OvTpFuncReq,
		OvTpBothReq,
		OvTpPhysRsp,
		OvTpUudtRsp,
		J1939Dcm,
		Sec,
		Xcp,
		Nm,
		J1939Nm,
		Tp,
		J1939Tp,
		Int,
		Obs,
		Err,
		Undefined
	}

	internal enum MsgSendType
	{
		NoMsgSendType,
		Cyclic,
		IfActive
	}

	/// <summary>
	/// Has the same eleven member names in the same order as SigSendTypeDB, so casting by integer
	/// between the two keeps the member name. Inserting or moving a member in only one of them
	/// breaks that match.
	/// </summary>
	internal enum MsgSendTypeDB
	{
		cyclicX,
		spontanX,
		cyclicIfActiveX,
		spontanWithDelay,
		cyclicAndSpontanX,
		cyclicAndSpontanWithDelay,
		spontanWithRepitition,
		cyclicIfActiveAndSpontanWD,
		cyclicIfActiveFast,
		cyclicWithRepeatOnDemand,
		none
	}

	internal enum MsgType
	{
		Application,
		NM,
		NMH,
		TP20,
		ISOTP,
		BAP,
		EID
	}

	internal enum NWMTyp
	{
		MB_W210,
		MB_OSAN,
		None,
		TELBEVO_OSEK,
		IXVIVAN_OSEK,
		PAG_OSEK,
		DBAG_OSEK
	}

	internal enum NmNodeType
	{
		None,
		Master,
		Slave15,
		Slave30
	}

	internal enum OvtpOperationMode
	{
		SERVER,
		CLIENT
	}

	internal enum SigFuncType
	{
		NoFunction,
		MsgCounter,
		CRC_8,
		XOR,
		XOR_2,
		DatedBit,
		SW_KL15,
		CHK,
		Constant,
		Protocol,
		CRC_8_SAE_J1850
	}

	internal enum SigSendType
	{
		/// <summary>
		/// Values are assigned explicitly from 0 to 9, so they stay fixed even if members are
		/// reordered. NoSigSendType is 0, which is also the value of an uninitialised field of this
		/// type.
		/// </summary>
		NoSigSendType = 0,
		Cyclic = 1,
		OnWrite = 2,
		OnWriteWithRepetition = 3,
		OnChange = 4,
		OnChangeWithRepetition = 5,
		IfActive = 6,
		IfActiveWithRepetition = 7,
		OnChangeAndIfActive = 8,
		OnChangeAndIfActiveWithRepetition = 9
	}

	internal enum SigSendTypeDB
	{
		cyclicX,
		spontanX,
		cyclicIfActiveX,
		spontanWithDelay,
		cyclicAndSpontanX,
		cyclicAndSpontanWithDelay,
		spontanWithRepitition,
		cyclicIfActiveAndSpontanWD,
		cyclicIfActiveFast,
		cyclicWithRepeatOnDemand,
		none
	}

	internal enum SigSuprvResp
	{
		None,
		Notify,
		Substitute,
		NotifySubstitute
	}

	internal enum VNTypeGM
	{
		None,
		Activator,
		Remoted,
		ActivatorRemoted,
		SharedLocal
	}
}
