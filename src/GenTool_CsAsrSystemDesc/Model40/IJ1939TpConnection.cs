/*
 * Declares the contract for a J1939 transport-protocol connection. It has one transmitter node and
 * a receiver list that grows through AddReceiver. It holds the data, direct and flow-control
 * N-PDUs and a list of TP SDUs. Its parameter groups are each built from a direct PDU, a PGN and a
 * TP SDU.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IJ1939TpConnection

    public interface IJ1939TpConnection : IExtractable
    {
        bool Broadcast { get; }
        bool Diagnostic { get; }

        INPdu DataPdu { get; }

        INPdu DirectPdu { get; }

        List<INPdu> FlowControlPdus { get; }

        IJ1939TpNode Transmitter { get; }

        void AddReceiver(IJ1939TpNode receiver);

        bool ContainsReceiver(IJ1939TpNode receiver);

        List<IJ1939TpNode> Receivers { get; }

        IJ1939TpPg CreateJ1939TpPg(INPdu directPdu, Int64 pgn, IIPdu tpSdu);

        /// <summary>
        /// Looks a parameter group up by its PGN, the same Int64 value that is passed to
        /// CreateJ1939TpPg.
        /// </summary>
        IJ1939TpPg GetJ1939TpPg(Int64 pgn);

        List<IJ1939TpPg> J1939TpPgs { get; }

        void AddTpSdu(IIPdu tpSdu);

        bool ContainsTpSdu(IIPdu tpSdu);

        List<IIPdu> TpSdus { get; }
    }

    #endregion IJ1939TpConnection
}
