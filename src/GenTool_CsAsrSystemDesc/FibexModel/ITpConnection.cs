/*
 * A connection within a TP channel, listing PDU usages, flow-control PDU usages and sending and
 * receiving nodes, each added one at a time.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface ITpConnection : INamedElement
	{
		ITpChannel Parent
		{
			get;
		}

		void AddTpPduUsage(ITpPduUsage tpPduUsage);

		List<ITpPduUsage> TpPduUsages
		{
			get;
		}

		void AddTpFcPduUsage(ITpFcPduUsage tpFcPduUsage);

		List<ITpFcPduUsage> TpFcPduUsages
		{
			get;
		}

		/// <summary>
		/// Sending and receiving nodes are kept in two separate lists.
		/// </summary>
		void AddTpNodeTx(ITpNode tpNodeTx);

		List<ITpNode> TpNodeTxs
		{
			get;
		}

		void AddTpNodeRx(ITpNode tpNodeRx);

		List<ITpNode> TpNodeRxs
		{
			get;
		}
	}
}
