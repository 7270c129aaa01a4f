/*
 * Groups system signals, which are added one at a time and can be checked for membership.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ISystemSignalGroup : IAbstractSignal, IIdentifiable, IExtractable
	{
		void AddSystemSignal(ISystemSignal systemSignal);
		bool ContainsSystemSignal(ISystemSignal systemSignal);
		List<ISystemSignal> SystemSignals { get; }
	}
}
