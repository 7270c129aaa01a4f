/*
 * Describes one ECU in the system model and is the factory and registry for what belongs to it,
 * such as CAN, FlexRay and LIN controllers and connectors. Each kind has a Create method that
 * takes a short name and description, a Get lookup by short name, and a List property. A connector
 * takes a physical channel and a controller, so the controller must exist before it can be passed
 * in; the connector then joins it to the channel. I-PDU groups and triggerings are not created
 * here; they are attached through Add methods.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > AUTOSAR TEMPLATE > System Template > System Description > ECU Instance
	/// </summary>
	public interface IEcuInstance : IIdentifiable, IExtractable
	{
		/// <summary>
		/// These network-management timings are nullable, and null leaves a value unset.
		/// </summary>
		Nullable<double> NmMsgCycleOffset { get; set; }
		Nullable<double> NmMsgReducedTime { get; set; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > ECU Instance > Attributes > isOBDrelevant
		/// </summary>
		bool IsOBDrelevant { get; set; }
		/// <summary>
		/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > Communication Connector / Connector Port > j6039:Signals (imported from and therefor belong to J6039) : ...
		/// </summary>
		double ComProcessingPeriod { get; set; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > ISO TP Addressing Extensions > extendedTpAddress
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > ISO TP Addressing Extensions > functionalTpAddress
		/// </summary>
		Nullable<long> DiagnosticAddress { get; set; }
		int Index { get; set; }
		bool Extract { get; }

		void AddAssociatedIPduGroup(IIPduGroup iPduGroup);
		List<IIPduGroup> AssociatedIPduGroups { get; }
		ICanCommunicationController CreateCanCommunicationController(string shortName, string desc);
		ICanCommunicationController GetCanCommunicationController(string shortName);
		List<ICanCommunicationController> CanCommunicationControllers { get; }
		/// <summary>
		/// FlexRay controller attributes are fixed when the controller is created and come in as
		/// nullable values, where null leaves an attribute unset. Most of them are get-only on
		/// IFlexRayCommunicationController, so this call is the only place to give them values.
		/// </summary>
		IFlexRayCommunicationController CreateFlexRayCommunicationController(string shortName, string desc, Nullable<long> acceptedStartupRange, Nullable<bool> allowHaltDueToClock, Nullable<long> allowPassiveToActive, Nullable<long> clusterDriftDamping, Nullable<long> decodingCorrection, Nullable<long> delayCompensationA, Nullable<long> delayCompensationB, Nullable<long> externOffsetCorrection, Nullable<long> externRateCorrection, Nullable<long> keySlotID, Nullable<bool> keySlotUsedForStartUp, Nullable<bool> keySlotUsedForSync, Nullable<long> latestTx, Nullable<long> listenTimeout, Nullable<long> macroInitialOffsetA, Nullable<long> macroInitialOffsetB, Nullable<long> maxDrift, Nullable<long> maxDynamicPayloadLength, Nullable<long> microInitialOffsetA, Nullable<long> microInitialOffsetB, Nullable<long> microPerCycle, Nullable<double> microPerMacroNom, Nullable<double> microtickDuration, Nullable<long> offsetCorrectionOut, Nullable<long> rateCorrectionOut, Nullable<long> samplesPerMicrotick, Nullable<bool> singleSlotEnabled, Nullable<long> wakeUpPattern);
		IFlexRayCommunicationController GetFlexRayCommunicationController(string shortName);
		List<IFlexRayCommunicationController> FlexRayCommunicationControllers { get; }
		/// <summary>
		/// LIN masters and slaves take plain, non-nullable values: a time base and jitter for a
		/// master, and a configured NAD and protocol version for a slave.
		/// </summary>
		ILinMaster CreateLinMaster(string shortName, string desc, double timeBase, double timeBaseJitter);
		ILinMaster GetLinMaster(string shortName);
		List<ILinMaster> LinMasters { get; }
		ILinSlave CreateLinSlave(string shortName, string desc, long configuredNAD, string protocolVersion);
		ILinSlave GetLinSlave(string shortName);
		List<ILinSlave> LinSlaves { get; }
		/// <summary>
		/// Generic connector; the CAN and FlexRay variants below take the same channel and
		/// controller, and the FlexRay one adds an optional wake-up channel flag.
		/// </summary>
		ICommunicationConnector CreateCommunicationConnector(string shortName, string desc, IPhysicalChannel channel, ICommunicationController commController);
		ICommunicationConnector GetCommunicationConnector(string shortName);
		List<ICommunicationConnector> CommunicationConnectors { get; }
		ICanCommunicationConnector CreateCanCommunicationConnector(string shortName, string desc, IPhysicalChannel channel, ICommunicationController commController);
		ICanCommunicationConnector GetCanCommunicationConnector(string shortName);
		List<ICanCommunicationConnector> CanCommunicationConnectors { get; }
		IFlexRayCommunicationConnector CreateFlexRayCommunicationConnector(string shortName, string desc, IPhysicalChannel channel, ICommunicationController commController, Nullable<bool> wakeUpChannel);
		IFlexRayCommunicationConnector GetFlexRayCommunicationConnector(string shortName);
		List<IFlexRayCommunicationConnector> FlexRayCommunicationConnectors { get; }
		/// <summary>
		/// The method called sets the direction: Rx and Tx are separate for both I-PDU and I-Signal
		/// triggerings.
		/// </summary>
		void AddRxIPduTriggering(IIPduTriggering iPduTriggering);
		void AddTxIPduTriggering(IIPduTriggering iPduTriggering);
		void AddRxISignalTriggering(IISignalTriggering iSignalTriggering);
		void AddTxISignalTriggering(IISignalTriggering iSignalTriggering);
		/// <summary>
		/// Takes a whole gateway, whose mappings pair source and target triggerings, instead of
		/// single triggerings.
		/// </summary>
		void DeriveGateway(IGateway gateway);
	}
}
