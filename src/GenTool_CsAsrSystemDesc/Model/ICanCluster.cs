/*
 * A CAN cluster with a J1939 flag, optional network-management addressing, count, ID-range and
 * timing values, and a flag for TP addresses.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ICanCluster : ICommunicationCluster, IIdentifiable, IExtractable
	{
		bool J1939
		{
		    get;
		    set;
		}

		long? NmBaseAddress
		{
		    get;
		    set;
		}

		long? NmMessageCount
		{
			get;
		    set;
		}

		/// <summary>
		/// The lower and upper CAN IDs are separate nullable values; no ordering between them is
		/// enforced here.
		/// </summary>
		long? NmLowerCanID
		{
			get;
		    set;
		}

		long? NmUpperCanID
		{
			get;
		    set;
		}

		/// <summary>
		/// Timing values are nullable doubles, so null means not given rather than zero.
		/// </summary>
		double? NmRepeatMessageStateTime
		{
			get;
		    set;
		}

		double? NmTimeoutTime
		{
			get;
		    set;
		}

		double? NmWaitBusSleepTime
		{
			get;
		    set;
		}

		double? NmMsgCycleTime
		{
			get;
		    set;
		}

		bool HasTpAddresses
		{
			get;
			set;
		}
    }
}
