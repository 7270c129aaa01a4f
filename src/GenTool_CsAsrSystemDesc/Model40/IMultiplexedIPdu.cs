/*
 * Declares a multiplexed I-PDU whose selector field is described by a byte order, a length and a
 * start position. The selector code picks among dynamic-part I-PDUs, and there is also an optional
 * static part. ComputeSegmentPositions takes the byte order to use for segments and reports its
 * outcome as a bool.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IMultiplexedIPdu

    public interface IMultiplexedIPdu : IIPdu
    {
        ByteOrder SelectorFieldByteOrder { get; }
        Int64 SelectorFieldLength { get; }
        Int64 SelectorFieldStartPosition { get; }
        TriggerMode? TriggerMode { get; }
        Int64 UnusedBitPattern { get; }
        /// <summary>
        /// Among these settings, only the checksum flag is settable and nullable; the others are
        /// read-only.
        /// </summary>
        Boolean? ChecksumEnable { get; set; }

        IDynamicPart CreateDynamicPart();

        IDynamicPart DynamicPart { get; }

        IStaticPart CreateStaticPart(IISignalIPdu iPdu);

        IStaticPart StaticPart { get; }

        /// <summary>
        /// Takes a nullable selector code, unlike GetDynamicPartIPdu, so a null code can be passed
        /// here.
        /// </summary>
        IISignalIPdu GetMultiplexedPartIPdu(Int64? selectorFieldCode);

        IISignalIPdu GetDynamicPartIPdu(Int64 selectorFieldCode);

        IISignalIPdu GetStaticPartIPdu();

        IISignalIPdu GetISignalIPdu(String signalShortName);

        bool ComputeSegmentPositions(ByteOrder segmentByteOrder);
    }

    #endregion IMultiplexedIPdu

    #region IMultiplexedPart

    /// <summary>
    /// Declares the segment-position list that a multiplexed part exposes; each segment is created
    /// from a byte order, a length and a position.
    /// </summary>
    public interface IMultiplexedPart
    {
        ISegmentPosition CreateSegmentPosition(ByteOrder segmentByteOrder, Int64 segmentLength, Int64 segmentPosition_);

        List<ISegmentPosition> SegmentPositions { get; }
    }

    #endregion IMultiplexedPart

    #region ISegmentPosition

    /// <summary>
    /// Holds one segment as a byte order, a length and a position, mirroring the arguments of
    /// CreateSegmentPosition.
    /// </summary>
    public interface ISegmentPosition
    {
        ByteOrder SegmentByteOrder { get; }
        Int64 SegmentLength { get; }
        Int64 SegmentPosition_ { get; }
    }

    #endregion ISegmentPosition
}
