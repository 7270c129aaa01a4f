/*
 * Holds the links of one transport connection: a CAN or J1939 cluster plus data and flow-control
 * PDUs, all plain settable references. Naming and registration come from the Identifiable base.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	internal class CanTpConnection : Identifiable, ICanTpConnection
	{
		private ICanCluster canCluster;
		private IJ1939Cluster j1939Cluster;
		private IDcmIPdu dataPdu;
		private IDcmIPdu flowControlPdu;

		// Public methods

		public CanTpConnection(ISortedIdentifiables allCanTpConnections) : base(allCanTpConnections)
		{
		}

		/// <summary>
		/// Registers the connection under shortName in the shared collection, unless that key is
		/// already taken.
		/// </summary>
		public CanTpConnection(ISortedIdentifiables allCanTpConnections, string shortName) : base(allCanTpConnections, shortName)
		{
		}

		public ICanCluster CanCluster
		{
			get { return canCluster; }

			set { canCluster = value; }
		}

		public IJ1939Cluster J1939Cluster
		{
			get { return j1939Cluster; }
			set { j1939Cluster = value; }
		}

		public IDcmIPdu DataPdu
		{
			get { return dataPdu; }
			set { dataPdu = value; }
		}

		public IDcmIPdu FlowControlPdu
		{
			get { return flowControlPdu; }
			set { flowControlPdu = value; }
		}
	}
}
