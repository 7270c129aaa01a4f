/*
 * Describes a LIN transport channel on a physical channel: its data and flow control PDUs, the
 * transported PDU, a multicast address, one source node and target nodes added through
 * AddTargetTpNode.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ILinTpChannel : IExtractable
	{
		IPhysicalChannel Parent { get; }
		string ShortName { get; }
		INPdu DataPdu { get; }
		Nullable<bool> DropNotRequestedNad { get; }
		INPdu FlowControlPdu { get; }
		IIPdu LinTpNSdu { get; }
		ITpAddress Multicast { get; }
		ILinTpNode SourceTpNode { get; }
		void AddTargetTpNode(ILinTpNode targetTpNode);
		bool ContainsTargetTpNode(ILinTpNode targetTpNode);
		List<ILinTpNode> TargetTpNodes { get; }
	}
}
