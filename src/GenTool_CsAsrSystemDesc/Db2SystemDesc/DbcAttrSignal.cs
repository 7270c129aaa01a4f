/*
 * Holds signal attribute values as public fields with no methods, and a derived class adds more
 * fields; nullable fields start as null.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
	class DbcAttrSignal
	{
		public SigSendType GenSigSendType;
		public long? GenSigDelayTime = null;
		public long? GenSigNrOfRepetition = null;
		public long GenSigCycleTime;
		public long GenSigCycleTimeFast;
		public long GenSigStartDelayTime;
		/// <summary>
		/// This dictionary and the other string-keyed ones below it start as null and must be
		/// created before use.
		/// </summary>
		public Dictionary<string, long> GenSigTimeoutTime_Ecu;
		public Dictionary<string, SigSuprvResp> GenSigSuprvResp_Ecu;
		public Dictionary<string, long> GenSigSuprvRespSubValue_Ecu;
		public long? GenSigInactiveValue = null;
		public double? GenSigStartValue = null;
		public Dictionary<string, string> GenSigRxStartValue_Ecu;
		public SigFuncType? GenSigFuncType = null;
		public string GenSigSpecialFunction;
		public bool? MmAnSignal = null;
	}

	class DbcAttrSignalDB : DbcAttrSignal
	{
		public string FlexKomSigName;
		public long? FlexKomSID = null;
		public long? FlexKomSigStartPos = null;
		public bool FlexKomIsMotorola;
		public string FlexKomComment;
		/// <summary>
		/// Starts as SigSendTypeDB.none, separately from the inherited GenSigSendType.
		/// </summary>
		public SigSendTypeDB GenSigSendTypeDB = SigSendTypeDB.none;
		public long GenSigCycleTimeActive;
		public string GenSigSNA;
	}
}
