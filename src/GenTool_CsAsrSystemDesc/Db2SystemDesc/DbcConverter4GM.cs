/*
 * Adapts the generic DBC conversion for one OEM. NM user data is switched off, only one NM type
 * string is recognised, and repetition counts are passed through.
 */
using COMdbLib = Vector.COMdbLib;
using GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
	class DbcConverter4GM
				: DbcConverter
	{

		#region constructor

		public DbcConverter4GM(DbcAttributes4GM attributes)
					: base(Oem.GM, attributes)
		{
		}

		#endregion


		#region protected: NM message handling

		protected override bool isNmUserDataMessage(COMdbLib.IFrameOrPDU dbFrameOrPDU)
		{
			return false;
		}


		protected override bool isNmSignal(COMdbLib.IFrameOrPDU dbFrameOrPDU, long bitPosition)
		{
			return false;
		}
		

		protected override void setNmUserData(DbcAttrCanBus attrCanBus, COMdbLib.ICANFrame dbCanFrame, string clSuffix, string frSuffix, INmPdu arNmPdu, SystemManager arSystemManager)
		{
		}

		#endregion


		/// <summary>
		/// Only an exact, case-sensitive match gives a known NM type. Any other value, null
		/// included, gives Unknown.
		/// </summary>
		protected override NmType getNmType(string nmType)
		{
			if (nmType == "GMLAN")
			{
				return NmType.GMLAN;
			}
			return NmType.Unknown;
		}
		

		/// <summary>
		/// Returns the attribute value unchanged, null included.
		/// </summary>
		protected override long? getNumberOfRepetitions(long? genMsgNrOfRepetition)
		{
			return genMsgNrOfRepetition;
		}
	}
}
