/*
 * Declares where a PDU sits in a frame: a packing byte order and a start position. It adds an
 * optional update-indication bit position that is null when absent.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IPduToFrameMapping

#pragma warning disable CA1040 // Avoid empty interfaces

    public interface IPduToFrameMapping : IIdentifiable, IReferrable, IArObject
#pragma warning restore CA1040 // Avoid empty interfaces
    {
        ByteOrder PackingByteOrder { get; }

        IPdu Pdu { get; }

        Int64 StartPosition { get; }
        Int64? UpdateIndicationBitPosition { get; }
    }

    #endregion IPduToFrameMapping
}
