/*
 * Places a PDU in a frame at a start position, with a byte order and an optional update bit
 * position.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IPduToFrameMapping : IIdentifiable
	{
		ByteOrder PackingByteOrder { get; }
		IPdu Pdu { get; }
		Int64 StartPosition { get; }
		Nullable<Int64> UpdateIndicationBitPosition { get; }
	}
}
