/*
 * Extends a communication cluster with FlexRay cluster-wide timing parameters. Almost all of them
 * are read-only and nullable, and null leaves a parameter unset. Values that may be fractional,
 * such as cycle and macrotick duration, are double, and counts are long.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SYSTEM TEMPLATE > FlexRay Description > FlexRay Cluster
	/// INTRODUCTION > FLEXRAY TEMPLATE > System Description > FlexRay Cluster
	/// </summary>
	public interface IFlexRayCluster : ICommunicationCluster, IIdentifiable, IExtractable
	{
		Nullable<long> ActionPointOffset { get; }
		/// <summary>
		/// INTRODUCTION > FLEXRAY TEMPLATE > System Description > FlexRay Communication Controller > bitRate
		/// </summary>
		Nullable<double> Bit { get; }
		Nullable<long> CasRxLowMin { get; }
		Nullable<long> CasRxLowMax { get; }
		Nullable<long> ColdStartAttempts { get; }
		/// <summary>
		/// INTRODUCTION > FLEXRAY TEMPLATE > System Description > FlexRay Communication Controller > Attributes > cycle
		/// </summary>
		Nullable<double> Cycle { get; }
		Nullable<long> DynamicSlotIdlePhase { get; }
		Nullable<long> ListenNoise { get; }
		Nullable<long> MacroPerCycle { get; }
		Nullable<double> MacrotickDuration { get; }
		Nullable<double> MaxInitialisationError { get; }
		Nullable<long> MaxWithoutClockCorrectionFatal { get; }
		Nullable<long> MaxWithoutClockCorrectionPassive { get; }
		Nullable<long> MinislotActionPointOffset { get; }
		Nullable<long> MinislotDuration { get; }
		Nullable<long> NetworkIdleTime { get; }
		Nullable<long> NetworkManagementVectorLength { get; }
		/// <summary>
		/// These two network-management cycles are the only settable members here, so they can be
		/// filled in after the cluster exists.
		/// </summary>
		Nullable<long> NmDataCycle { get; set; }
		Nullable<long> NmVotingCycle { get; set; }
		Nullable<long> NumberOfCycles { get; }
		Nullable<long> NumberOfMinislots { get; }
		Nullable<long> NumberOfStaticSlots { get; }
		Nullable<double> OffsetCorrectionMax { get; }
		Nullable<long> OffsetCorrectionStart { get; }
		Nullable<long> PayloadLengthStatic { get; }
		Nullable<double> SampleClockPeriod { get; }
		Nullable<long> StaticSlotDuration { get; }
		Nullable<long> SymbolWindow { get; }
		Nullable<long> SyncNodeMax { get; }
		Nullable<long> SyncFrameIDCountMax { get; }
		Nullable<long> TransmissionStartSequenceDuration { get; }
		/// <summary>
		/// The WakeUpSymbol and Wakeup groups are separate properties, each with its own value.
		/// </summary>
		Nullable<long> WakeUpSymbolRxIdle { get; }
		Nullable<long> WakeUpSymbolRxLow { get; }
		Nullable<long> WakeUpSymbolRxWindow { get; }
		Nullable<long> WakeUpSymbolTxIdle { get; }
		Nullable<long> WakeUpSymbolTxLow { get; }
		Nullable<long> WakeupRxIdle { get; }
		Nullable<long> WakeupRxLow { get; }
		Nullable<long> WakeupRxWindow { get; }
		Nullable<long> WakeupTxActive { get; }
		Nullable<long> WakeupTxIdle { get; }
	}
}
