using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SYSTEM TEMPLATE > System Description > Communication > Communication Controller
	/// </summary>
	public interface IFlexRayCommunicationController : ICommunicationController, IIdentifiable
    {
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > acceptedStartupRange
		/// </summary>
		Nullable<long> AcceptedStartupRange { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > allowHaltDueToClock
		/// </summary>
		Nullable<bool> AllowHaltDueToClock { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > allowPassiveToActive
		/// </summary>
		Nullable<long> AllowPassiveToActive { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > clusterDriftDamping
		/// </summary>
		Nullable<long> ClusterDriftDamping { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > decodingCorrection
		/// </summary>
		Nullable<long> DecodingCorrection { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > delayCompensationA
		/// </summary>
		Nullable<long> DelayCompensationA { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > delayCompensationB
		/// </summary>
		Nullable<long> DelayCompensationB { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > externOffsetCorrection
		/// </summary>
		Nullable<long> ExternOffsetCorrection { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > externRateCorrection
		/// </summary>
		Nullable<long> ExternRateCorrection { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > keySlotID
		/// </summary>
		Nullable<long> KeySlotID { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > keySlotUsedForStartup
		/// </summary>
		Nullable<bool> KeySlotUsedForStartUp { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > keySlotUsedForSync
		/// </summary>
		Nullable<bool> KeySlotUsedForSync { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > latestTx
		/// </summary>
		Nullable<long> LatestTx { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > listenTimeout
		/// </summary>
		Nullable<long> ListenTimeout { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > macroInitialOffsetA
		/// </summary>
		Nullable<long> MacroInitialOffsetA { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > macroInitialOffsetB
		/// </summary>
		Nullable<long> MacroInitialOffsetB { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > maxDrift
		/// </summary>
		Nullable<long> MaxDrift { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > maxDynamicPayloadLength
		/// </summary>
		Nullable<long> MaxDynamicPayloadLength { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > microInitialOffsetA
		/// </summary>
		Nullable<long> MicroInitialOffsetA { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > microInitialOffsetB
		/// </summary>
		Nullable<long> MicroInitialOffsetB { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > microPerCycle
		/// </summary>
		Nullable<long> MicroPerCycle { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > microPerMacroNom
		/// </summary>
		Nullable<double> MicroPerMacroNom { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > microtickDuration
		/// </summary>
		Nullable<double> MicrotickDuration { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > nmUserDataEnabled
		/// </summary>
		Nullable<bool> NmUserDataEnabled { get; set; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > offsetCorrectionOut
		/// </summary>
		Nullable<long> OffsetCorrectionOut { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > rateCorrectionOut
		/// </summary>
		Nullable<long> RateCorrectionOut { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > samplesPerMicrotick
		/// </summary>
		Nullable<long> SamplesPerMicrotick { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > singleSlotEnabled
		/// </summary>
		Nullable<bool> SingleSlotEnabled { get; }
		/// <summary>
		/// INTRODUCTION > NON-AUTOSAR > System Description > FlexRay Attributes > wakeUpPattern
		/// </summary>
		Nullable<long> WakeUpPattern { get; }
	}
}
