/*
 * Binds a signal I-PDU and an update-indication signal to lists of updated signals and signal
 * groups. Both lists have getters only and matching Add methods.
 */
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface ISignalUpdateDefinition
	{
		ISignalIPdu SignalIPdu
		{
			get;
			set;
		}

		ISystemSignal UpdateIndicationSignal
		{
			get;
			set;
		}

		List<ISystemSignal> UpdatedSignals
		{
			get;
		}

		List<ISystemSignalGroup> UpdatedSignalGroups
		{
			get;
		}

		void AddUpdatedSignal(ISystemSignal systemSignal);

		void AddUpdatedSignalGroup(ISystemSignalGroup systemSignalGroup);
	}
}
