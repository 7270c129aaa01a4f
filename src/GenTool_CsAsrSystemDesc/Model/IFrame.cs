using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Frame
	/// </summary>
	public interface IFrame : IIdentifiable, IExtractable
	{
		string Suffix { get; }
		string ShortNameSuffix { get; }
		/// <summary>
		/// INTRODUCTION > AUTOSAR TEMPLATE > System Description > Frame > Attributes > frameLength
		/// </summary>
		long Length { get; }

		/// <summary>
		/// startPosition is both where the PDU is placed in the frame and the key used by
		/// GetPduToFrameMapping. Two mappings at the same start position therefore cannot be told
		/// apart by that lookup.
		/// </summary>
		IPduToFrameMapping CreatePduToFrameMapping(string shortName, string desc,
			ByteOrder packingByteOrder, IPdu pdu, long startPosition, Nullable<long> updateIndicationBitPosition);
		IPduToFrameMapping GetPduToFrameMapping(long startPosition);
		List<IPduToFrameMapping> PduToFrameMappings { get; }
	}
}
