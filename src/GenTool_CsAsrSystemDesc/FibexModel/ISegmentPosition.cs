/*
 * One segment of a multiplexer, given by an optional bit position, bit length and byte order.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface ISegmentPosition
	{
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

		System.Nullable<Int64> BitLength
		{
			get;
			set;
		}
	}
}
