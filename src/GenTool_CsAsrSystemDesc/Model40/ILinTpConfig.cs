/*
 * Declares a LIN TP configuration that holds nodes and connections. A node is created with a
 * connector and a TP address. A connection wires together data and flow-control PDUs, an SDU, a
 * multicast address, and transmitter and receiver nodes.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinTpConfig

    public interface ILinTpConfig : ITpConfig
    {
        ILinTpConnection CreateLinTpConnection(String shortName, INPdu dataPdu, INPdu flowControl, IIPdu linTpNSdu, ITpAddress multicast, ILinTpNode receiver, ILinTpNode transmitter);

        /// <summary>
        /// Returns a list for the given short name rather than a single connection, unlike
        /// GetLinTpNode.
        /// </summary>
        List<ILinTpConnection> GetLinTpConnections(String shortName);
        List<ILinTpConnection> LinTpConnections { get; }

        ILinTpNode CreateLinTpNode(String shortName, String desc, ICommunicationConnector connector, ITpAddress tpAddress);

        ILinTpNode GetLinTpNode(String shortName);
        List<ILinTpNode> LinTpNodes { get; }
    }

    #endregion ILinTpConfig
}
