/*
 * A signal group with an optional bit length, position, byte order and frame type, plus safety,
 * hidden and replication flags and the ordered signals it creates.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface ISignalGroup : INamedElement
	{
		System.Nullable<Int64> BitLength
		{
			get;
			set;
		}

		System.Nullable<Int64> BitPosition
		{
			get;
			set;
		}

		System.Nullable<bool> IsHighLowByteOrder
		{
			get;
			set;
		}

		bool IsSafetyGroup
		{
			get;
			set;
		}

		System.Nullable<FrameType> FrameType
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

		IOrderedSignal CreateOrderedSignal();

		List<IOrderedSignal> OrderedSignals
		{
			get;
		}
	}
}
