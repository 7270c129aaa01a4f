/*
 * Describes a gateway on an ECU that holds two kinds of routing entries. I-PDU mappings link a
 * source and a target PDU triggering, and signal mappings link a source and a target signal
 * triggering.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Super Classes:
     *   Identifiable
     */
    public interface IGateway: IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IEcuInstance Ecu { get; }

        IIPduMapping CreateIPduMapping(
            IPduTriggering sourceIPdu,
            IPduTriggering targetIPdu,
            bool computeTargetDefaultValue);
        List<IIPduMapping> IPduMappings
        {
            get;
        }


        ISignalMapping CreateSignalMapping(
            IISignalTriggering sourceSignal,
            IISignalTriggering targetSignal);
        List<ISignalMapping> SignalMappings
        {
            get;
        }
    }
}
