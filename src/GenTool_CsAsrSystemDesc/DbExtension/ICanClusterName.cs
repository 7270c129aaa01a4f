/*
 * Pairs a CAN cluster with a short name string, both freely settable.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface ICanClusterName
	{
		ICanCluster CanCluster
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
