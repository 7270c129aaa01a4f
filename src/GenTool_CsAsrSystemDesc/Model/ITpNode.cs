/*
 * A transport node on a physical channel with its TpAddress and TpAddressFunc, and a list of the
 * communication connectors added to it that can be checked for membership.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ITpNode : IIdentifiable, IExtractable
	{
		IPhysicalChannel Parent { get; }
		ITpAddress TpAddress { get; }
		ITpAddress TpAddressFunc { get; }
		void AddConnector(ICommunicationConnector connector);
		bool ContainsConnector(ICommunicationConnector connector);
		List<ICommunicationConnector> Connectors { get; }
	}
}
