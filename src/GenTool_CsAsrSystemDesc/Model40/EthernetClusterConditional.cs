namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// A protocol specific configuration of an ethernet cluster that can be
	/// combined with different other configuration parameters (variation).
	/// </summary>
	internal class EthernetClusterConditional : EthernetClusterContent, IEthernetClusterConditional
	{
		/// <summary>
		/// Adds nothing of its own; parent, protocol name and version go straight to
		/// EthernetClusterContent.
		/// </summary>
		public EthernetClusterConditional(CommunicationCluster parent, string protocolName, string protocolVersion) : base(parent, protocolName, protocolVersion)
		{
		}
	}
}
