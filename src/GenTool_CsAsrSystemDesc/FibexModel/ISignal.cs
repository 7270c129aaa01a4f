/*
 * Describes a signal. It has an optional default value, a coding, and optional request flag and
 * CRC id. It holds sending behaviours and PN activation flags, a unique name, several kind flags,
 * its signal type and the ordered signals that refer to it.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface ISignal : INamedElement
	{
		System.Nullable<Double> DefaultValue
		{
			get;
			set;
		}

		ICoding Coding
		{
			get;
			set;
		}

		System.Nullable<bool> IsRequest
		{
			get;
			set;
		}

		System.Nullable<Int64> CrcID
		{
			get;
			set;
		}

		/// <summary>
		/// Sorted by system state, so iteration visits states in key order; getter only, so callers
		/// fill it in place.
		/// </summary>
		SortedDictionary<EcuSendingBehaviorSystemState, EcuSendingBehaviorType> EcuSendingBehaviors
		{
			get;
		}

		Dictionary<string, bool> SignalActivationPns
		{
			get;
		}

		string UniqueName
		{
			get;
			set;
		}

		bool IsMultiplexorSignal
		{
			get;
			set;
		}

		bool IsSafetySignal
		{
			get;
			set;
		}

		bool IsPduGapSignal
		{
			get;
			set;
		}

		bool Hidden
		{
			get;
			set;
		}

		bool Replicated
		{
			get;
			set;
		}

		/// <summary>
		/// A method is offered beside the read-only SignalType property for the same kind of value.
		/// </summary>
		ISignalType GetSignalType();

		ISignalType SignalType
		{
			get;
		}

		/// <summary>
		/// Ordered signals are added here, while ISignalGroup creates its own.
		/// </summary>
		void AddOrderedSignal(IOrderedSignal orderedSignal);

		List<IOrderedSignal> OrderedSignals
		{
			get;
		}

	}
}
