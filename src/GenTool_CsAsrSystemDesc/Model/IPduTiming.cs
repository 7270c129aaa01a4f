/*
 * Collects the transmission timing of one I-PDU: cyclic, event-controlled and request-controlled
 * timings, the timing used when the transmission mode is false, a minimum delay, and transmission
 * mode conditions keyed by signal start position. Each instance is tied to either a signal I-PDU
 * or an I-PDU triggering, depending on which constructor was used. AccessRights is derived from
 * the timing objects unless it has been set explicitly.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	internal class IPduTiming : IIPduTiming
	{
		/// <summary>
		/// Each constructor sets only its own parent. When the argument is non-null, exactly one of
		/// ParentSignalIPdu and ParentIPduTriggering is non-null.
		/// </summary>
		public IPduTiming( SignalIPdu signalIPdu )
		{
			parentSignalIPdu = signalIPdu;
		}

		public IPduTiming( IPduTriggering iPduTriggering )
		{
			parentIPduTriggering = iPduTriggering;
		}

		public ISignalIPdu ParentSignalIPdu
		{
			get { return parentSignalIPdu; }
		}

		public IIPduTriggering ParentIPduTriggering
		{
			get { return parentIPduTriggering; }
		}

		public CyclicTiming CyclicTiming
		{
			get { return cyclicTiming; }
		}

		public EventControlledTiming EventControlledTiming
		{
			get { return eventControlledTiming; }
		}

		public Double? MinimumDelay
		{
			get { return minimumDelay; }
			set { minimumDelay = value; }
		}

		public RequestControlledTiming RequestControlledTiming
		{
			get { return requestControlledTiming; }
		}

		public TransmissionModeFalseTiming TxModeFalse
		{
			get { return txModeFalse; }
		}

		public AccessRights? AccessRights
		{
			get
			{
				// An explicit value takes precedence. Assigning null returns to the derived result
				// below.
				if ( accessRights.HasValue )
					return accessRights;

				// Any repetition count, repeating time, starting time, repetition period or
				// response time in the main timings makes the result null. MinimumDelay is not
				// part of this check.
				if ( cyclicTiming.FinalRepetitions.HasValue ||
					 cyclicTiming.RepeatingTime.Value.HasValue ||
					 cyclicTiming.StartingTime.Value.HasValue ||
					 eventControlledTiming.NumberOfRepeats.HasValue ||
					 eventControlledTiming.RepetitionPeriod.Value.HasValue ||
					 requestControlledTiming.ResponseTime.Value.HasValue )
					return null; // not R/W

				// The same check covers the transmission-mode-false timings, here without a
				// request-controlled part.
				if ( txModeFalse.CyclicTiming.FinalRepetitions.HasValue ||
					 txModeFalse.CyclicTiming.RepeatingTime.Value.HasValue ||
					 txModeFalse.CyclicTiming.StartingTime.Value.HasValue ||
					 txModeFalse.EventControlledTiming.NumberOfRepeats.HasValue ||
					 txModeFalse.EventControlledTiming.RepetitionPeriod.Value.HasValue )
					return null; // not R/W

				return GenTool_CsAsrSystemDesc.Model.AccessRights.ReadWrite;
			}
			set
			{
				accessRights = value;
			}
		}

		public ITransmissionModeCondition CreateTxModeCondition_MaskedNewDiffersMaskedOld( Int64 mask, IISignalToIPduMapping signalInIPdu )
		{
			// Conditions are keyed by the signal's start position, so there is at most one
			// condition per start position, whichever create method made it.
			Int64 key = signalInIPdu.StartPosition;
			TransmissionModeCondition txModeCondition;

			// Returning null keeps the first condition. For example, after a MaskedNewDiffersX
			// condition at position 8, this call for another signal at 8 returns null and adds
			// nothing.
			if ( allTransmissionModeConditions.TryGetValue( key, out txModeCondition ) )
				return null; // a condition already exists

			MaskedNewDiffersMaskedOld dataFilter = new MaskedNewDiffersMaskedOld( mask );

			txModeCondition = new TransmissionModeCondition( dataFilter, signalInIPdu );
			allTransmissionModeConditions.Add( key, txModeCondition );
			return txModeCondition;
		}

		public ITransmissionModeCondition CreateTxModeCondition_MaskedNewDiffersX( Int64 mask, Int64 x, IISignalToIPduMapping signalInIPdu )
		{
			// Shares the dictionary with the other create method, so a condition from either
			// method blocks both at the same start position.
			Int64 key = signalInIPdu.StartPosition;
			TransmissionModeCondition txModeCondition;

			if ( allTransmissionModeConditions.TryGetValue( key, out txModeCondition ) )
				return null; // a condition already exists

			MaskedNewDiffersX dataFilter = new MaskedNewDiffersX( mask, x );

			txModeCondition = new TransmissionModeCondition( dataFilter, signalInIPdu );
			allTransmissionModeConditions.Add( key, txModeCondition );
			return txModeCondition;
		}

		public List<ITransmissionModeCondition> TxModeConditions
		{
			get
			{
				// Each read returns a new list in ascending start position: conditions created at
				// 16 and then at 0 come back as 0, 16.
				List<ITransmissionModeCondition> allConditions = new List<ITransmissionModeCondition>();

				foreach ( KeyValuePair<Int64, TransmissionModeCondition> item in allTransmissionModeConditions )
				{
					allConditions.Add( item.Value );
				}
				return allConditions;
			}
		}

		// can be null
		private readonly SignalIPdu parentSignalIPdu;
		// can be null
		private readonly IPduTriggering parentIPduTriggering;

		// not null
		private readonly CyclicTiming cyclicTiming = new CyclicTiming();
		// not null
		private readonly EventControlledTiming eventControlledTiming = new EventControlledTiming();

		private Double? minimumDelay = null;

		// not null
		private readonly RequestControlledTiming requestControlledTiming = new RequestControlledTiming();

		// not null
		private readonly TransmissionModeFalseTiming txModeFalse = new TransmissionModeFalseTiming();

		// when not set, ReadWrite is reported unless any timing value is present
		private AccessRights? accessRights = null;

		// this is set by method CreateTxModeCondition_MaskedNewDiffersMaskedOld or CreateTxModeCondition_MaskedNewDiffersX
		private readonly SortedDictionary<Int64, TransmissionModeCondition>	allTransmissionModeConditions = new SortedDictionary<Int64,TransmissionModeCondition>();
	}
}
