/*
 * Declares a LIN frame triggering whose identifier and checksum type are both optional and may be
 * null.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinFrameTriggering

    public interface ILinFrameTriggering : IFrameTriggering
    {
        Int64? Identifier { get; }
        LinChecksumType? LinChecksum { get; }
    }

    #endregion ILinFrameTriggering
}
