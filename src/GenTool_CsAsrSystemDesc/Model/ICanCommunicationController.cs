/*
 * A CAN controller with optional bit-timing values, sample-point and sync-jump ranges, and
 * network-management message settings.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ICanCommunicationController : ICommunicationController, IIdentifiable
	{
		long? SyncJumpWidth
		{
		    get;
		    set;
		}

		long? TimeSeg1
		{
		    get;
		    set;
		}

		long? TimeSeg2
		{
		    get;
		    set;
		}

		/// <summary>
		/// Minimum and maximum are separate nullable values, and nothing here checks that the
		/// minimum does not exceed the maximum.
		/// </summary>
		long? MinNumberOfTimeQuantaPerBit
		{
		    get;
		    set;
		}

		long? MaxNumberOfTimeQuantaPerBit
		{
		    get;
		    set;
		}

		/// <summary>
		/// Sample points and sync-jump widths are doubles, while segment and quanta counts are
		/// longs.
		/// </summary>
		double? MinSamplePoint
		{
		    get;
		    set;
		}

		double? MaxSamplePoint
		{
		    get;
		    set;
		}

		double? MinSyncJumpWidth
		{
		    get;
		    set;
		}

		double? MaxSyncJumpWidth
		{
		    get;
		    set;
		}

		double? NmMsgCycleOffset
		{
		    get;
		    set;
		}

		double? NmMsgReducedTime
		{
		    get;
		    set;
		}

		bool? NmUserDataEnabled
		{
		    get;
		    set;
		}
	}
}
