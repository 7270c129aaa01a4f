/*
 * Acts as container and factory for CAN Tp addresses, channels, connections, per-ECU entries and
 * nodes, each with a Create call and a list property. Objects built by earlier calls are arguments
 * to later ones. CreateCanTpNode takes an ICanTpAddress, and CreateCanTpConnection takes a
 * channel, nodes, PDUs and an optional multicast address. A caller that passes these objects
 * therefore has to create them first.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICanTpConfig : ITpConfig, IExtractable
    {

        #region Operations

        ICanTpAddress CreateCanTpAddress(string shortName, string desc, long tpAddress);
        ICanTpAddress GetCanTpAddress(string shortName);
        ICanTpChannel CreateCanTpChannel(
            string shortName,
            string desc,
            long? channelID,
            CanTpChannelMode? channelMode);
        ICanTpChannel GetCanTpChannel(string shortName);
        ICanTpConnection CreateCanTpConnection(
            string shortName,
            CanTpAddressingFormat? addressingFormat,
            ICanTpChannel canTpChannel,
            INPdu dataPdu,
            INPdu flowControlPdu,
            ICanTpAddress multicast,
            ICanTpNode receiver,
            NetworkTargetAddressType taType,
            IIPdu tpSdu,
            ICanTpNode transmitter);
        /// <summary>
        /// Unlike the other lookups, this one returns a list rather than a single connection for a
        /// short name.
        /// </summary>
        List<ICanTpConnection> GetCanTpConnections(string shortName);
        ICanTpEcu CreateCanTpEcu(
            double? cycleTimeMainFunction,
            IEcuInstance ecuInstance);
        /// <summary>
        /// ECU entries are looked up by ECU instance rather than by short name, because
        /// CreateCanTpEcu takes no name.
        /// </summary>
        ICanTpEcu GetCanTpEcu(IEcuInstance ecuInstance);
        ICanTpNode CreateCanTpNode(
            string shortName,
            string desc,
            ICommunicationConnector connector,
            ICanTpAddress tpAddress);
        ICanTpNode GetCanTpNode(string shortName);

        #endregion
        #region Properties

        List<ICanTpAddress> CanTpAddresss { get; }
        List<ICanTpChannel> CanTpChannels { get; }
        List<ICanTpConnection> CanTpConnections { get; }
        List<ICanTpEcu> CanTpEcus { get; }
        List<ICanTpNode> CanTpNodes { get; }

        #endregion
    }
}
