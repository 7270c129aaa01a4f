/*
 * Declares a LIN TP connection owned by a LIN TP configuration. Its PDUs, SDU, multicast address
 * and transmitter are read-only, while receivers are added afterwards with AddReceiver.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinTpConnection

    public interface ILinTpConnection : ITpConnection
    {
        ILinTpConfig Parent { get; }

        INPdu DataPdu { get; }

        INPdu FlowControl { get; }

        IIPdu LinTpNSdu { get; }

        ITpAddress Multicast { get; }

        ILinTpNode Transmitter { get; }

        void AddReceiver(ILinTpNode receiver);

        List<ILinTpNode> Receivers { get; }
    }

    #endregion ILinTpConnection
}
