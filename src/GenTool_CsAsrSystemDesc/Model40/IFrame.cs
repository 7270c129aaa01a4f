/*
 * Describes a frame with its length, its name suffixes and the PDU-to-frame mappings placed into
 * it. A mapping is created with a byte order, a PDU and a non-nullable start position, and
 * GetPduToFrameMapping finds it again by that start position rather than by name.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   Frame
     * 
     * Indirect Sub-classes:
     *   CanFrame, FlexRayFrame
     * 
     * Super Classes:
     *   Identifiable
     */
    public interface IFrame:
        IIdentifiable, IReferrable, IArObject, IExtractable
    {
        string Suffix { get; }
        string ShortNameSuffix { get; }
        long Length { get; }
        IPduToFrameMapping CreatePduToFrameMapping(
            string shortName,
            string desc,
            ByteOrder packingByteOrder,
            IPdu pdu,
            long startPosition,
            long? updateIndicationBitPosition);
        IPduToFrameMapping GetPduToFrameMapping(
            long startPosition);
        List<IPduToFrameMapping> PduToFrameMappings
        {
            get;
        }
    }
}
