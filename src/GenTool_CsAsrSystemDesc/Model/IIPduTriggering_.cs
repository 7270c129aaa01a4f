using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Communication Topology > PduTriggering
	/// </summary>
	public interface IIPduTriggering : IIdentifiable, IExtractable
	{
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Communication Topology > PduTriggering (and also for Frames since Frame is the child class of Pdu) > instance ref: .../physicalChannel
		/// </summary>
		IPhysicalChannel Parent { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Communication Topology > PduTriggering (and also for Frames since Frame is the child class of Pdu) > instance ref: .../pdu
		/// </summary>
		IPdu IPdu { get; }
		/// <summary>
		/// Read-only, and no creator for it is declared on this interface.
		/// </summary>
		IIPduTiming TimingRequirement { get; }

		/// <summary>
		/// Ports and signal triggerings are added one at a time. IPdu is typed as IPdu rather than
		/// IIPdu, so it can hold other PDU kinds.
		/// </summary>
		void AddIPduPort(IIPduPort iPduPort);
		List<IIPduPort> IPduPorts { get; }
		void AddISignalTriggering(IISignalTriggering signalTriggering);
		List<IISignalTriggering> ISignalTriggerings { get; }
	}
}
