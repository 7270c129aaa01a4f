/*
 * Describes a signal or signal group triggering on a physical channel, with a list of signal ports
 * that grows through AddISignalPort.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Super Classes:
     *   Extractable
     */
    public interface IISignalTriggering: IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IPhysicalChannel Parent { get; }
        IISignal ISignal { get; }
        IISignalGroup ISignalGroup { get; }
        void AddISignalPort(IISignalPort iSignalPort);
        List<IISignalPort> ISignalPorts
        {
            get;
        }
    }
}
