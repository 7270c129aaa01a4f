/*
 * The switch of a multiplexer: an optional bit position, bit length and byte order locating the
 * switch value.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IMultiplexerSwitch : INamedElement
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
