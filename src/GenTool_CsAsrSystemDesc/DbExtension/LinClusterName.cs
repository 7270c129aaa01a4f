/*
 * Pairs a LIN cluster reference with a short name; both can be set freely, and the name starts
 * empty.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	internal class LinClusterName : ILinClusterName
	{
		private ILinCluster linCluster;
		private string shortName = "";

		// Public methods

		public ILinCluster LinCluster
		{
			get { return linCluster; }
			set { linCluster = value; }
		}

		public string ShortName
		{
			get { return shortName; }
			set { shortName = value; }
		}
	}
}
