/*
 * Ties an ECU to its routing: I-PDU mappings pair source and target I-PDU triggerings, and signal
 * mappings pair source and target I-Signal triggerings.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IGateway : IIdentifiable, IExtractable
	{
		IEcuInstance Ecu { get; }

		IIPduMapping CreateIPduMapping(IIPduTriggering sourceIPdu, bool computeSourceDefaultValue,
			IIPduTriggering targetIPdu, bool computeTargetDefaultValue);
		List<IIPduMapping> IPduMappings { get; }
		ISignalMapping CreateSignalMapping(IISignalTriggering sourceSignal, IISignalTriggering targetSignal);
		List<ISignalMapping> SignalMappings { get; }
	}
}
