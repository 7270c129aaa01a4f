using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// Common base of all PDU kinds. Receiving and transmitting connectors are kept in separate
	/// lists, each with its own Add and Contains. Suffix and ShortNameSuffix are separate members:
	/// one applies to Name and the other to ShortName of the clone, so keep them distinct when
	/// renaming clones.
	/// </summary>
	public interface IPdu : IIdentifiable, IExtractable
	{
		/// <summary>
		/// Suffix, which will be added to the Name of the clone PDU when a PDU, that is mapped to a communication connector 
		/// in a remote ECU configuration with clones, gets cloned by the STEP 3 Tool.
		/// </summary>
		String Suffix { get; }
		/// <summary>
		/// Suffix, which will be added to the ShortName of the clone PDU when a PDU, that is mapped to a communication connector 
		/// in a remote ECU configuration with clones, gets cloned by the STEP 3 Tool.
		/// </summary>
		String ShortNameSuffix { get; }
		/// <summary>
		/// Add the Communication Connector that receives the PDU.
		/// </summary>
		void AddRxCommunicationConnector(ICommunicationConnector connector);
		/// <summary>
		/// Verify if the Communication Connector is contained in the Rx Communication Connectors.
		/// </summary>
		bool ContainsRxCommunicationConnector(ICommunicationConnector connector);
		/// <summary>
		/// Communication Connectors that receive the PDU.
		/// </summary>
		List<ICommunicationConnector> RxCommunicationConnectors { get; }
		/// <summary>
		/// Add the Communication Connector that transmits the PDU.
		/// </summary>
		void AddTxCommunicationConnector(ICommunicationConnector connector);
		/// <summary>
		/// Verify if the Communication Connector is contained in the Tx Communication Connectors.
		/// </summary>
		bool ContainsTxCommunicationConnector(ICommunicationConnector connector);
		/// <summary>
		/// Communication Connectors that transmit the PDU.
		/// </summary>
		List<ICommunicationConnector> TxCommunicationConnectors { get; }
	}
}
