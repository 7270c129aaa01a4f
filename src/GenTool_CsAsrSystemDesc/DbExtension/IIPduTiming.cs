/*
 * Timing settings for a signal I-PDU or a multiplexed I-PDU: send type, repetitions, repetition
 * period, minimum delay, timeouts and access rights. Every one of these values is nullable, so it
 * may be left unset, and a list holds per-signal timings.
 */
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.DbExtension
{
	public interface IIPduTiming
	{
		ISignalIPdu SignalIPdu
		{
			get;
			set;
		}

		IMultiplexedIPdu MultiplexedIPdu
		{
			get;
			set;
		}

		PduSendType? PduSendType
		{
			get;
			set;
		}

		long? NumberOfRepetitions
		{
			get;
			set;
		}

		double? RepetitionPeriod
		{
			get;
			set;
		}

		double? MinimumDelay
		{
			get;
			set;
		}

		bool? IPduGroupStateIndependentTimeout
		{
			get;
			set;
		}

		long? TxEventDlMonTimeoutFactor
		{
			get;
			set;
		}

		double? GwRoutingTimeout
		{
			get;
			set;
		}

		AccessRights? AccessRights
		{
			get;
			set;
		}

		/// <summary>
		/// Has a getter only; CreateSignalTiming returns an ISignalTiming.
		/// </summary>
		List<ISignalTiming> SignalTimings
		{
			get;
		}

		ISignalTiming CreateSignalTiming();
	}
}
