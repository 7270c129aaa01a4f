/*
 * One PNC group with a nullable identifier, a name and a nullable direction. Its lists of signal
 * and multiplexed I-PDUs have both Add and Remove methods, unlike the lists in IPduGroup.
 */
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IPncGroup
	{
		long? PncIdentifier
		{
			get;
			set;
		}

		string PncName
		{
			get;
			set;
		}

		CommunicationDirection? CommunicationDirection
		{
			get;
			set;
		}

		List<ISignalIPdu> SignalIPdus
		{
			get;
		}

		List<IMultiplexedIPdu> MultiplexedIPdus
		{
			get;
		}

		void AddSignalIPdu(ISignalIPdu signalIPdu);

		void RemoveSignalIPdu(ISignalIPdu signalIPdu);

		void AddMultiplexedIPdu(IMultiplexedIPdu multiplexedIPdu);

		void RemoveMultiplexedIPdu(IMultiplexedIPdu multiplexedIPdu);
	}
}
