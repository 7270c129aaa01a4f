/*
 * Keeps the segment positions of one part of a multiplexed PDU, creating each at most once and
 * listing them by position.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    internal class MultiplexedPart : IMultiplexedPart
    {
        #region -- Attributes --
        /// <summary>
        /// Keyed by segment position, so there is at most one segment per start position and
        /// SegmentPositions lists them in ascending position order.
        /// </summary>
        private readonly SortedDictionary<long, SegmentPosition> allSegmentPositions = new SortedDictionary<long, SegmentPosition>();

        #endregion
        #region -- Constructors --
        public MultiplexedPart()
        {
        }
        #endregion
        #region -- IMultiplexedPart interface methods --
        /// <summary>
        /// Returns null and keeps the existing entry when a segment already starts at
        /// segmentPosition, even if its byte order or length differ; otherwise it creates, stores
        /// and returns the new segment.
        /// </summary>
        public ISegmentPosition CreateSegmentPosition(ByteOrder segmentByteOrder,
                                              long segmentLength,
                                              long segmentPosition)
        {
            SegmentPosition iSegmentPosition;
            if (allSegmentPositions.TryGetValue(segmentPosition, out iSegmentPosition)) {
                return ( null );
            }

            iSegmentPosition = new SegmentPosition(segmentByteOrder, segmentLength, segmentPosition);
            allSegmentPositions.Add(segmentPosition, iSegmentPosition);
            return ( iSegmentPosition );
        }

        public List<ISegmentPosition> SegmentPositions
        {
            get
            {
                // A fresh list on each call, so callers cannot change the stored set through it.
                List<ISegmentPosition> segmentPositions = new List<ISegmentPosition>();
                foreach (KeyValuePair<long, SegmentPosition> entry in allSegmentPositions) {
                    segmentPositions.Add(entry.Value);
                }
                return ( segmentPositions );
            }
        }
        #endregion
    }
}                               // end of namespace GenTool_CsAsrSystemDesc.Model
