/*
 * Describes a J1939 transport configuration that holds connections and nodes. Nodes are created
 * with a short name, a communication connector and a TP address, and can be looked up by short
 * name. Connections link a transmitter node and a receiver node with data, direct and two
 * flow-control PDUs.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   J1939TpConfig
     * 
     * Specializations of:
     *   TpConfig
     * 
     * Super Classes:
     *   TpConfig
     */
    public interface IJ1939TpConfig: ITpConfig, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IJ1939TpConnection CreateJ1939TpConnection(
            bool broadcast,
            bool fptp,
            bool diagnostic,
            INPdu dataPdu,
            INPdu directPdu,
            INPdu flowControlPdu0,
            INPdu flowControlPdu1,
            IJ1939TpNode receiver,
            IIPdu tpSdu,
            IJ1939TpNode transmitter);

        /// <summary>
        /// Connections have no name, so lookup uses the three flags plus the receiver and the
        /// transmitter, the same values CreateJ1939TpConnection takes.
        /// </summary>
        IJ1939TpConnection GetJ1939TpConnection(
            bool broadcast,
            bool fptp,
            bool diagnostic,
            IJ1939TpNode receiver,
            IJ1939TpNode transmitter);
        List<IJ1939TpConnection> J1939TpConnections
        {
            get;
        }

        IJ1939TpNode CreateJ1939TpNode(
            string shortName,
            string desc,
            ICommunicationConnector connector,
            ITpAddress tpAddress);
        IJ1939TpNode GetJ1939TpNode(
            string shortName);
        List<IJ1939TpNode> J1939TpNodes
        {
            get;
        }
    }
}
