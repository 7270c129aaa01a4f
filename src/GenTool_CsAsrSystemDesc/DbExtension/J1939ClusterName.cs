/*
 * Pairs a J1939 cluster reference with a short name; both can be set freely, and the name starts
 * empty.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	internal class J1939ClusterName : IJ1939ClusterName
	{
		private IJ1939Cluster j1939Cluster;
		private string shortName = "";

		// Public methods

		public IJ1939Cluster J1939Cluster
		{
			get { return j1939Cluster; }
			set { j1939Cluster = value; }
		}

		public string ShortName
		{
			get { return shortName; }
			set { shortName = value; }
		}
	}
}
