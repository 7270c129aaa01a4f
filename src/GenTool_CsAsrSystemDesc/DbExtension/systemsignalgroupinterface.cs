/*
 * Holds system signals, added one at a time and listed back.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    public interface ISystemSignalGroup : IIdentifiable
    {
        void AddSystemSignal(ISystemSignal systemSignal);
        List<ISystemSignal> SystemSignals { get; }
    }
}
