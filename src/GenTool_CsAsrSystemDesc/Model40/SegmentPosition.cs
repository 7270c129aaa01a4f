using System;

namespace GenTool_CsAsrSystemDesc.Model40
{

	/// <summary>
	/// SegmentPosition.
	///
	/// Version 2.2 network configuration model for padding
	/// </summary>

	internal class
	SegmentPosition : ISegmentPosition
	{
		/// <summary>Holds the byte order of an I-Pdu segment.</summary>
		private readonly ByteOrder segmentByteOrder;

		/// <summary>Holds the size of a segment.</summary>
		private readonly long segmentLength;

		/// <summary>Holds the segment position of an I-Pdu segment.</summary>
		private readonly long segmentPosition;


		/// <summary>
		/// Create a segment position instance.
		/// </summary>
		///
		/// <param name="segmentByteOrder">The byte order of an I-Pdu segment.</param>
		///
		/// <param name="segmentLength">The size of a segment.</param>
		///
		/// <param name="segmentPosition">The segment position of an I-Pdu segment</param>
		public SegmentPosition(ByteOrder segmentByteOrder, long segmentLength, long segmentPosition)
		{
			// Values are stored unchecked, so a negative length or position is accepted. Every
			// field is readonly, so an instance never changes after construction.
			this.segmentByteOrder = segmentByteOrder;
			this.segmentLength = segmentLength;
			this.segmentPosition = segmentPosition;
		} // ctor


		/// <summary>Returns the byte order of an I-Pdu segment.</summary>
		public ByteOrder SegmentByteOrder
		{
			get { return this.segmentByteOrder; }
		} // SegmentByteOrder


		/// <summary>Returns the size of a segment.</summary>
		public long SegmentLength
		{
			get { return this.segmentLength; }
		} // SegmentLength


		/// <summary>Returns the segment position of an I-Pdu segment.</summary>
		public long SegmentPosition_
		{
			// The trailing underscore in SegmentPosition_ is required because C# forbids a member
			// with the same name as its enclosing type.
			get { return this.segmentPosition; }
		} // SegmentPosition_
	} // SegmentPosition
} // namespace
