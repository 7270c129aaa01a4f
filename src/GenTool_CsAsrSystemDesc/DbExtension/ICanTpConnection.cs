/*
 * Identifiable TP connection that links a CAN cluster, a J1939 cluster, and data and flow-control
 * DCM I-PDUs.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface ICanTpConnection : IIdentifiable
	{
		ICanCluster CanCluster
		{
			get;
			set;
		}

		IJ1939Cluster J1939Cluster
		{
			get;
			set;
		}

		IDcmIPdu DataPdu
		{
			get;
			set;
		}

		IDcmIPdu FlowControlPdu
		{
			get;
			set;
		}
	}
}
