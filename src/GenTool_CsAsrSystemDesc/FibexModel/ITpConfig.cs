/*
 * A transport-protocol configuration holding addresses, channels, nodes and TP ECUs, each found by
 * id or listed.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface ITpConfig : INamedElement
	{
		ITpAddress GetTpAddress(string id);

		List<ITpAddress> TpAddresses
		{
			get;
		}

		ITpChannel GetTpChannel(string id);

		List<ITpChannel> TpChannels
		{
			get;
		}

		ITpNode GetTpNode(string id);

		List<ITpNode> TpNodes
		{
			get;
		}

		ITpEcu GetTpEcu(string id);

		List<ITpEcu> TpEcus
		{
			get;
		}
	}
}
