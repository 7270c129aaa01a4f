/*
 * Combines a CAN cluster, a FlexRay cluster and a FlexRay channel given as a string.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IChannelFilter
	{
		ICanCluster CanCluster
		{
			get;
			set;
		}

		IFlexrayCluster FlexrayCluster
		{
			get;
			set;
		}

		string FlexrayChannel
		{
			get;
			set;
		}
	}
}
