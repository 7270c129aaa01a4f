/*
 * Adds optional TpFcFrameId, TpBs and TpSTmin settings to an I-PDU; each is nullable and settable
 * after creation.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region INPdu

    public interface INPdu : IIPdu
    {
        Int64? TpFcFrameId { get; set; }
        Int64? TpBs { get; set; }
        Double? TpSTmin { get; set; }
    }

    #endregion INPdu
}
