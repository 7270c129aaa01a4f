/*
 * Holds a multiplexed part's segment positions, each added through CreateSegmentPosition with a
 * byte order, length and position.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IMultiplexedPart
	{
		ISegmentPosition CreateSegmentPosition(ByteOrder segmentByteOrder, Int64 segmentLength, Int64 segmentPosition_);
		List<ISegmentPosition> SegmentPositions { get; }
	}
}
