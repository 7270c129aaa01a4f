/*
 * Pairs a CAN cluster reference with a short name; both can be set freely, and the name starts
 * empty rather than null.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	internal class CanClusterName : ICanClusterName
	{
		private ICanCluster canCluster;
		private string shortName = "";

		// Public methods

		public ICanCluster CanCluster
		{
			get { return canCluster; }
			set { canCluster = value; }
		}

		public string ShortName
		{
			get { return shortName; }
			set { shortName = value; }
		}
	}
}
