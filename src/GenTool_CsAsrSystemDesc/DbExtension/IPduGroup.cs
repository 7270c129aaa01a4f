/*
 * Identifiable group holding lists of signal I-PDUs and multiplexed I-PDUs. The lists have getters
 * only, and each list has an Add method.
 */
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IPduGroup : IIdentifiable
	{
		List<ISignalIPdu> SignalIPdus
		{
			get;
		}

		List<IMultiplexedIPdu> MultiplexedIPdus
		{
			get;
		}

		void AddSignalIPdu(ISignalIPdu signalIPdu);

		void AddMultiplexedIPdu(IMultiplexedIPdu multiplexedIPdu);
	}
}
