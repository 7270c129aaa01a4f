/*
 * Collects optional timing settings for one I-PDU, together with the per-signal timings created
 * through it. Signal timings enter the internal list only through CreateSignalTiming, while
 * SignalTimings hands out a fresh list over the same objects. copy builds a separate IPduTiming
 * with the same settings and new signal-timing objects.
 */
using GenTool_CsAsrSystemDesc.DbExtension;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
	internal class IPduTiming : IIPduTiming
	{
		/// <summary>
		/// Owns the signal timings. Entries are added only by CreateSignalTiming, and nothing here
		/// removes them.
		/// </summary>
		private readonly List<SignalTiming> allSignalTimings = new List<SignalTiming>();

		private ISignalIPdu signalIPdu;
		private IMultiplexedIPdu multiplexedIPdu;
		/// <summary>
		/// Each setting below stays null until assigned, and copy carries a null over unchanged.
		/// </summary>
		private PduSendType? pduSendType = null;
		private long? numberOfRepetitions = null;
		private double? repetitionPeriod = null;
		private double? minimumDelay = null;
		private bool? iPduGroupStateIndependentTimeout = null;
		private long? txEventDlMonTimeoutFactor = null;
		private double? gwRoutingTimeout = null;
		private AccessRights? accessRights = null;

		// Public methods

		public ISignalIPdu SignalIPdu
		{
			get { return signalIPdu; }
			set { signalIPdu = value; }
		}

		public IMultiplexedIPdu MultiplexedIPdu
		{
			get { return multiplexedIPdu; }
			set { multiplexedIPdu = value; }
		}

		public PduSendType? PduSendType
		{
			get { return pduSendType; }
			set { pduSendType = value; }
		}

		public long? NumberOfRepetitions
		{
			get { return numberOfRepetitions; }
			set { numberOfRepetitions = value; }
		}

		public double? RepetitionPeriod
		{
			get { return repetitionPeriod; }
			set { repetitionPeriod = value; }
		}

		public double? MinimumDelay
		{
			get { return minimumDelay; }
			set { minimumDelay = value; }
		}

		public bool? IPduGroupStateIndependentTimeout
		{
			get { return iPduGroupStateIndependentTimeout; }
			set { iPduGroupStateIndependentTimeout = value; }
		}

		public long? TxEventDlMonTimeoutFactor
		{
			get { return txEventDlMonTimeoutFactor; }
			set { txEventDlMonTimeoutFactor = value; }
		}

		public double? GwRoutingTimeout
		{
			get { return gwRoutingTimeout; }
			set { gwRoutingTimeout = value; }
		}

		public AccessRights? AccessRights
		{
			get { return accessRights; }
			set { accessRights = value; }
		}

		/// <summary>
		/// Adds the new timing to the owned list before returning it, so values set on the returned
		/// object show up in SignalTimings and in copy.
		/// </summary>
		public ISignalTiming CreateSignalTiming()
		{
			SignalTiming signalTiming;

			signalTiming = new SignalTiming();
			allSignalTimings.Add(signalTiming);

			return signalTiming;
		}

		public List<ISignalTiming> SignalTimings
		{
			get
			{
				// Builds a fresh list on each call, so changing it does not alter the owned list;
				// its items are still the stored objects.
				List<ISignalTiming> allSignalTimings;

				allSignalTimings = new List<ISignalTiming>();
				foreach(SignalTiming sig in this.allSignalTimings)
				{
					allSignalTimings.Add(sig);
				}

				return allSignalTimings;
			}
		}

		/// <summary>
		/// Settings and the signalIPdu and multiplexedIPdu references are shared with the source.
		/// Each signal timing is recreated through CreateSignalTiming, taking over SystemSignal,
		/// SignalSendType and RxTimeout, so editing the copy's timings leaves the source's alone.
		/// </summary>
		public IPduTiming copy()
		{
			IPduTiming newPduTiming;
			ISignalTiming tmpSignalTiming;

			newPduTiming = new IPduTiming();

			// Pdu Timing
			newPduTiming.signalIPdu = signalIPdu;
			newPduTiming.multiplexedIPdu = multiplexedIPdu;
			newPduTiming.pduSendType = pduSendType;
			newPduTiming.numberOfRepetitions = numberOfRepetitions;
			newPduTiming.repetitionPeriod = repetitionPeriod;
			newPduTiming.minimumDelay = minimumDelay;
			newPduTiming.iPduGroupStateIndependentTimeout = iPduGroupStateIndependentTimeout;
			newPduTiming.txEventDlMonTimeoutFactor = txEventDlMonTimeoutFactor;
			newPduTiming.gwRoutingTimeout = gwRoutingTimeout;
			newPduTiming.accessRights = accessRights;

			// Pdu Signal Timings
			foreach(SignalTiming sig in allSignalTimings)
			{
				tmpSignalTiming = newPduTiming.CreateSignalTiming();

				tmpSignalTiming.SystemSignal = sig.SystemSignal;
				tmpSignalTiming.SignalSendType = sig.SignalSendType;
				tmpSignalTiming.RxTimeout = sig.RxTimeout;
			}

			return newPduTiming;
		}
	}
}
