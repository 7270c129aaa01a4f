using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// FlexRay TP channel parameters. MaxAr, MaxAs, MaxBufferRequest, MaxFrIf,
	/// MinimumSeparationTime, TimeBuffer, TimeFrIf, TimeoutAr and TimeoutAs have setters. The
	/// remaining parameters have getters only. All are nullable, so null means not given, as
	/// distinct from zero.
	/// </summary>
	public interface IFlexRayTpChannel : IExtractable
	{
		/// <summary>
		/// Connections come from the two CreateFlexRayTpConnection overloads. They can be read back
		/// from this list or by short name.
		/// </summary>
		List<IFlexRayTpConnection> FlexRayTpConnections { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > FlexRay Tp Parameters
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > FlexRayDirectTp
		/// </summary>
		IPhysicalChannel Parent { get; }
		/// <summary>
		/// ShortName is declared here because this interface extends IExtractable but not
		/// IIdentifiable.
		/// </summary>
		string ShortName { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > ackType
		/// </summary>
		Nullable<TpAckType> AckType { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > FlexRayTp Connection > Attributes > extendedAddressing
		/// </summary>
		Nullable<bool> ExtendedAddressing { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > maxAr
		/// </summary>
		Nullable<long> MaxAr { get; set; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > FlexRayTp Connection > Attributes > maxAs
		/// </summary>
		Nullable<long> MaxAs { get; set; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > FlexRayTp Connection > Attributes > maxBs
		/// </summary>
		Nullable<long> MaxBs { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > maxBufferRequest
		/// </summary>
		Nullable<long> MaxBufferRequest { get; set; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > maxFrIf
		/// </summary>
		Nullable<long> MaxFrIf { get; set; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > maxRetries
		/// </summary>
		Nullable<long> MaxRetries { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > maximumMessageLength
		/// </summary>
		Nullable<TpMaximumMessageLengthType> MaximumMessageLength { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > minimumSeparationTime
		/// </summary>
		Nullable<double> MinimumSeparationTime { get; set; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > multicastSegmentationAllowed
		/// </summary>
		Nullable<bool> MulticastSegmentation { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > timeBuffer
		/// </summary>
		Nullable<double> TimeBuffer { get; set; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > timeCs
		/// </summary>
		Nullable<double> TimeCs { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > timeFrIf
		/// </summary>
		Nullable<double> TimeFrIf { get; set; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > timeoutAr
		/// </summary>
		Nullable<double> TimeoutAr { get; set; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > timeoutAs
		/// </summary>
		Nullable<double> TimeoutAs { get; set; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > timeoutBs
		/// </summary>
		Nullable<double> TimeoutBs { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > timeoutCr
		/// </summary>
		Nullable<double> TimeoutCr { get; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > FlexRayTp Channel > Attributes > transmitCancellation
		/// </summary>
		Nullable<bool> TransmitCancellation { get; }

		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > FlexRay Tp Connection connection
		/// </summary>
		IFlexRayTpConnection CreateFlexRayTpConnection(IIPdu directTpSdu, INPdu flowControlPdu, bool multicastAddressing, IIPdu reversedTpSdu,
			ICommunicationConnector source, ICommunicationConnector target);
		/// <summary>
		/// The first overload takes communication connectors and no short name. This one takes an
		/// explicit short name, a multicast TP address, and FlexRay TP source and target nodes.
		/// Only one target node can be passed here. Further targets go through
		/// IFlexRayTpConnection.AddTargetTpNode.
		/// </summary>
		IFlexRayTpConnection CreateFlexRayTpConnection(string shortName, IIPdu directTpSdu, INPdu flowControlPdu, bool multicastAddressing,
			ITpAddress multicast, IIPdu reversedTpSdu, IFlexRayTpNode sourceTpNode, IFlexRayTpNode targetTpNode);
		/// <summary>
		/// Looks a connection up by its ShortName.
		/// </summary>
		IFlexRayTpConnection GetFlexRayTpConnection(string shortName);
	}
}
