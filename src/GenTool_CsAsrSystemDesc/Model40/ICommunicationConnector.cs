/*
 * Describes a connector with both an ECU instance parent and a machine parent, plus a read-only
 * communication controller. It owns three kinds of ports: frame, I-PDU and I-signal. Each kind has
 * a Create call taking a short name, description and direction, a Get by short name and its own
 * list, so ports of different kinds are kept in separate lists. Nm node and ECU types, three Tp
 * addresses and the Pnc gateway type are optional and settable.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICommunicationConnector : IIdentifiable
    {
        #region Operations

        IFramePort CreateFramePort(
            string shortName,
            string desc,
            CommunicationDirection direction);
        IFramePort GetFramePort(string shortName);
        IIPduPort CreateIPduPort(
            string shortName,
            string desc,
            CommunicationDirection direction);
        IIPduPort GetIPduPort(string shortName);
        IISignalPort CreateISignalPort(
            string shortName,
            string desc,
            CommunicationDirection direction);
        IISignalPort GetISignalPort(string shortName);

        #endregion
        #region Properties

        IEcuInstance Parent { get; }
        IMachine ParentMachine { get; }
        ICommunicationController CommController { get; }
        NmNodeType? NmNodeType { get; set; }
        NmEcuType? NmEcuType { get; set; }
        long? TpAddress { get; set; }
        long? SigTpAddress { get; set; }
        long? FunctionalTpAddress { get; set; }
        PncGatewayType? PncGatewayType { get; set; }
        List<IFramePort> FramePorts { get; }
        List<IIPduPort> IPduPorts { get; }
        List<IISignalPort> ISignalPorts { get; }

        #endregion
    }
}
