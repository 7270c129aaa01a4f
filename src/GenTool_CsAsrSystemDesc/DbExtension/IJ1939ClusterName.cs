/*
 * Pairs a J1939 cluster with a short name string, both settable.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IJ1939ClusterName
	{
		IJ1939Cluster J1939Cluster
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
