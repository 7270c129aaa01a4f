/*
 * Holds the links of one LIN transport connection: the cluster, the slave ECU instance, and the
 * data and flow-control PDUs, all plain settable references.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	internal class LinTpConnection : Identifiable, ILinTpConnection
	{
		private ILinCluster linCluster;
		private IEcuInstance linSlave;
		private IDcmIPdu dataPdu;
		private IDcmIPdu flowControlPdu;

		// Public methods

		public LinTpConnection(ISortedIdentifiables allLinTpConnections) : base(allLinTpConnections)
		{
		}

		/// <summary>
		/// Registers the connection under shortName in the shared collection, unless that key is
		/// already taken.
		/// </summary>
		public LinTpConnection(ISortedIdentifiables allLinTpConnections, string shortName) : base(allLinTpConnections, shortName)
		{
		}

		public ILinCluster LinCluster
		{
			get { return linCluster; }

			set { linCluster = value; }
		}

		public IEcuInstance LinSlave
		{
			get { return linSlave; }
			set { linSlave = value; }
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
