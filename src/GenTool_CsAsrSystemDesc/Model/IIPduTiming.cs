using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > I-PDU Timing
	/// </summary>
	public interface IIPduTiming
	{
		/// <summary>
		/// There are two parent links. IPduTriggering builds its timing with itself as the
		/// argument, so ParentIPduTriggering is the way back from there.
		/// </summary>
		ISignalIPdu ParentSignalIPdu { get; }
		IIPduTriggering ParentIPduTriggering { get; }
		CyclicTiming CyclicTiming { get; }
		EventControlledTiming EventControlledTiming { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > I-PDU Timing > EventControlled > Attributes > minimumDelay
		/// </summary>
		Nullable<double> MinimumDelay { get; set; }
		RequestControlledTiming RequestControlledTiming { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > I-PDU Timing > TransmissionModeConditions > TransmissionModeFalseTiming/TransmissionModeConditionTimings (I-PDU Timing)
		/// </summary>
		TransmissionModeFalseTiming TxModeFalse { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > I-PDU Timing > Attributes > accessRights
		/// </summary>
		Nullable<AccessRights> AccessRights { get; set; }
		/// <summary>
		/// The condition holds when the signal's new value masked with mask differs from its old
		/// value masked the same way.
		/// </summary>
		ITransmissionModeCondition CreateTxModeCondition_MaskedNewDiffersMaskedOld(long mask, IISignalToIPduMapping signalInIPdu);
		/// <summary>
		/// The condition holds when the signal's new value masked with mask differs from the
		/// constant x.
		/// </summary>
		ITransmissionModeCondition CreateTxModeCondition_MaskedNewDiffersX(long mask, long x, IISignalToIPduMapping signalInIPdu);
		/// <summary>
		/// Counterpart of the two CreateTxModeCondition methods above.
		/// </summary>
		global::System.Collections.Generic.List<ITransmissionModeCondition> TxModeConditions { get; }

	}
}
