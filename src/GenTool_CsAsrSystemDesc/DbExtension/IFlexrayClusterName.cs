/*
 * Pairs a FlexRay cluster with a short name string, both settable.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IFlexrayClusterName
	{
		IFlexrayCluster FlexrayCluster
		{
			get;
			set;
		}

		string ShortName
		{
			get;
			set;
		}
	}
}
