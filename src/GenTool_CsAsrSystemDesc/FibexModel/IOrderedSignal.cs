/*
 * A signal placed inside a signal group at an optional bit position and byte order, with a
 * settable signal and a read-only hidden flag.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IOrderedSignal
	{
		ISignalGroup Parent
		{
			get;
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

		ISignal Signal
		{
			get;
			set;
		}

		bool Hidden
		{
			get;
		}
	}
}
