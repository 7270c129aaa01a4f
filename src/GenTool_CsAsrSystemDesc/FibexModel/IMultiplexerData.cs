/*
 * The data part of a frame multiplexer. It has an optional bit position, length and byte order,
 * plus the sub-frames it can switch between, found by id or listed.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IMultiplexerData : INamedElement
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

		ISubFrame GetSubFrame(string id);

		List<ISubFrame> SubFrames
		{
			get;
		}
	}
}
