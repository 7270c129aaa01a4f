using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>A TP-SDU (I-PDU) that contains multiple `dynamic parts'.
	/// Each `dynamic part' is a multiplexed PDU (N-PDU).
	/// The multiplexed N-PDU contained in the TP-SDU must obey the following restrictions:
	/// - The length of the TP-SDU (including its header) must be 8 bytes.
	/// - The segment position(s) must be given and the byte order of the segment positions must be little endian.
	/// - All segment positions must have a bitPosition of 7.</summary>
	internal class MultiplexedPart : IMultiplexedPart
	{
		/// <summary>
		/// Keyed by segment position only. SegmentPositions returns the segments in ascending
		/// position order.
		/// </summary>
		private readonly SortedDictionary<long, SegmentPosition> allSegmentPositions = new SortedDictionary<long, SegmentPosition>();

		public MultiplexedPart()
		{}

		public ISegmentPosition CreateSegmentPosition(ByteOrder segmentByteOrder, long segmentLength, long segmentPosition_)
		{
			SegmentPosition pos;
			// A second segment at the same position returns null, even with a different byte order
			// or length.
			if (allSegmentPositions.TryGetValue(segmentPosition_, out pos))
				return null;
			
			pos = new SegmentPosition(segmentByteOrder, segmentLength, segmentPosition_);
			allSegmentPositions.Add(segmentPosition_, pos);
			return pos;
		}

		public List<ISegmentPosition> SegmentPositions 
		{ 
			get 
			{ 
				var poss = new List<ISegmentPosition>(); 
				foreach(var pair in allSegmentPositions)
					poss.Add(pair.Value);

				return poss;
			} 
		}
	}
	/// <summary>A specialization of the I-PDU (normal PDU) for J1939 carried over CAN.</summary>
	internal class J1939DcmIPdu : IPdu_, IJ1939DcmIPdu
	{
		/// <summary>
		/// Set once in the constructor. Everything else about the PDU is handled by the base.
		/// </summary>
		private readonly long diagnosticMessageType;

		public J1939DcmIPdu(string package, string shortName, string suffix,  
		                    string desc, long length, long diagnosticMessageType) : 
		                    base(package, shortName, suffix, desc, length)
		{
			this.diagnosticMessageType = diagnosticMessageType;
		}
		public long DiagnosticMessageType { get { return diagnosticMessageType; } }
	}
#pragma warning restore 1591
}
