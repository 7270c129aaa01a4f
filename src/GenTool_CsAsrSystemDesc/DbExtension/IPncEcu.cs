/*
 * PNC settings for one ECU instance: gateway type, wake-up CAN ID with its extended flag, ID and
 * data masks, and DLC, all nullable. It also holds a list of PNC groups.
 */
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IPncEcu
	{
		IEcuInstance EcuInstance
		{
			get;
			set;
		}

		PncGatewayType? PncGatewayType
		{
			get;
			set;
		}

		long? PncWakeupCanID
		{
			get;
			set;
		}

		bool? PncWakeupCanIDExtended
		{
			get;
			set;
		}

		/// <summary>
		/// The masks are unsigned 64-bit values, while the wake-up ID is signed.
		/// </summary>
		ulong? PncWakeupCanIDMask
		{
			get;
			set;
		}

		ulong? PncWakeupDataMask
		{
			get;
			set;
		}

		long? PncWakeupDlc
		{
			get;
			set;
		}

		List<IPncGroup> PncGroups
		{
			get;
		}

		IPncGroup CreatePncGroup();
	}
}
