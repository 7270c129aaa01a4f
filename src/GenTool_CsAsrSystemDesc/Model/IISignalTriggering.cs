using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// Ties one ISignal to a physical channel. Signal ports are attached one at a time, and no
	/// remove method is declared.
	/// </summary>
	public interface IISignalTriggering : IIdentifiable, IExtractable
	{
		void AddSignalPort(ISignalPort iSignalPort);
		List<ISignalPort> SignalPorts { get; }

		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > IL-Signal Triggering > instance ref: abstractPhysicalChannel
		/// </summary>
		IPhysicalChannel Parent { get; }
		/// <summary>
		/// instance ref: /signalToIPduMapping/signal
		/// </summary>
		IISignal ISignal { get; }
	}
}
