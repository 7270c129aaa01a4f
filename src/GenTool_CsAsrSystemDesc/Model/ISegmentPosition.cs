/*
 * Locates one segment of a multiplexed part by byte order, length and position.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface ISegmentPosition
	{
		ByteOrder SegmentByteOrder { get; }
		Int64 SegmentLength { get; }
		Int64 SegmentPosition_ { get; }
	}
}
