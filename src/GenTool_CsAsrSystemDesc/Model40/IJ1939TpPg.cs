/*
 * Declares a parameter group of a J1939 TP connection, pairing a PGN with its direct N-PDU and its
 * TP SDU.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IJ1939TpPg

    public interface IJ1939TpPg : IExtractable
    {
        INPdu DirectPdu { get; }

        Int64 PGN { get; }

        IIPdu TpSdu { get; }
    }

    #endregion IJ1939TpPg
}
