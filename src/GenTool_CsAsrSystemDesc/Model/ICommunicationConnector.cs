using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > Communication Connector / Connector Port
	/// </summary>
	public interface ICommunicationConnector : IIdentifiable
	{
		/// <summary>
		/// Owning ECU. Connectors are created through IEcuInstance.CreateCommunicationConnector,
		/// which receives the channel and controller the connector binds.
		/// </summary>
		IEcuInstance Parent { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > Communication Connector / Connector Port > instance ref: /communicationConnector
		/// </summary>
		IPhysicalChannel Channel { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > Communication Connector / Connector Port > Attributes > communicationController
		/// </summary>
		ICommunicationController CommController { get; }
		/// <summary>
		/// INTRODUCTION > LIN TEMPLATE > System Description > Communication > Communication Connector > NmNode > Attributes > nmNodeType
		/// </summary>
		Nullable<NmNodeType> NmNodeType { get; set; }
		/// <summary>
		/// INTRODUCTION > NON AUTOSAR TEMPLATE > System Description > LinAddress
		/// </summary>
		Nullable<long> NmAddress { get; set; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > ISO TP Addressing Extensions > Attributes > extendedTpAddress
		/// </summary>
		Nullable<long> TpAddress { get; set; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > ISO TP Addressing Extensions > Attributes > functionalTpAddress
		/// </summary>
		Nullable<long> FunctionalTpAddress { get; set; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > Communication Connector / Connector Port > /gatewayType
		/// </summary>
		Nullable<PncGatewayType> PncGatewayType { get; set; }

		/// <summary>
		/// Frame, I-PDU and signal ports follow the same pattern: Create, Get by short name, and a
		/// list. The direction is given only at creation, and no setter for it is declared here.
		/// </summary>
		IFramePort CreateFramePort(string shortName, string desc, CommunicationDirection direction);
		/// <summary>
		/// Looks a port up by the shortName passed to CreateFramePort. GetIPduPort and
		/// GetSignalPort mirror this for their own port kinds.
		/// </summary>
		IFramePort GetFramePort(string shortName);
		List<IFramePort> FramePorts { get; }
		IIPduPort CreateIPduPort(string shortName, string desc, CommunicationDirection direction);
		IIPduPort GetIPduPort(string shortName);
		List<IIPduPort> IPduPorts { get; }
		ISignalPort CreateSignalPort(string shortName, string desc, CommunicationDirection direction);
		ISignalPort GetSignalPort(string shortName);
		List<ISignalPort> SignalPorts { get; }
	}
}
