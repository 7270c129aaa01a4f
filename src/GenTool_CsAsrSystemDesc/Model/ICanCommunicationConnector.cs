/*
 * A CAN connector with optional partial-network wakeup settings: CAN ID, extended flag, masks and
 * DLC.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ICanCommunicationConnector : ICommunicationConnector, IIdentifiable
	{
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
		/// Masks are unsigned 64-bit, so every bit of a 64-bit mask is usable.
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
	}

}
