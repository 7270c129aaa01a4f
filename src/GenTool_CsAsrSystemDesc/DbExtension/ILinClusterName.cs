/*
 * Pairs a LIN cluster with a short name string, both settable.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface ILinClusterName
	{
		ILinCluster LinCluster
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
