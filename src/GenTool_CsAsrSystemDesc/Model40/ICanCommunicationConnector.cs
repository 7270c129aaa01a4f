/*
 * A CAN connector with optional, settable partial network wake-up settings: a CAN ID with an
 * extended flag, ID and data masks, and a DLC.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	public interface ICanCommunicationConnector : IAbstractCanCommunicationConnector, ICommunicationConnector, IIdentifiable, IReferrable, IArObject
	{
		Nullable<Int64> PncWakeupCanID { get; set; }
		Nullable<bool> PncWakeupCanIDExtended { get; set; }
		/// <summary>
		/// The masks are unsigned 64-bit, unlike the signed ID, so all 64 bits can be set without
		/// giving a negative value.
		/// </summary>
		Nullable<UInt64> PncWakeupCanIDMask { get; set; }
		Nullable<UInt64> PncWakeupDataMask { get; set; }
		Nullable<Int64> PncWakeupDlc { get; set; }

	}
}
