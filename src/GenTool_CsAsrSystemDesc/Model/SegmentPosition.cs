/*
 * Immutable record of one segment's byte order, length and position, all fixed at construction.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    class SegmentPosition : ISegmentPosition
    {
        private readonly ByteOrder segmentByteOrder;
        private readonly long segmentLength;
        private readonly long segmentPosition;

        public SegmentPosition(ByteOrder segmentByteOrder, long segmentLength, long segmentPosition)
        {
            this.segmentByteOrder = segmentByteOrder;
            this.segmentLength = segmentLength;
            this.segmentPosition = segmentPosition;
        }

        public ByteOrder SegmentByteOrder { get { return segmentByteOrder; } }

        public long SegmentLength { get { return segmentLength; } }

        /// <summary>
        /// The name has a trailing underscore because C# forbids a member with the same name as its
        /// enclosing type.
        /// </summary>
        public long SegmentPosition_ { get { return segmentPosition; } }
    }
}
