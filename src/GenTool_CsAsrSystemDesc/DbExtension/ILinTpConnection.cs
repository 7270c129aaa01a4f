/*
 * Identifiable LIN TP connection that links a LIN cluster, a slave ECU instance, and data and
 * flow-control DCM I-PDUs.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface ILinTpConnection : IIdentifiable
	{
		ILinCluster LinCluster
		{
			get;
			set;
		}

		IEcuInstance LinSlave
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
