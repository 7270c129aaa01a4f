/*
 * Declares a machine that owns Ethernet communication connectors, which are created and looked up
 * by short name. It also holds SOME/IP service-discovery settings built from a multicast network
 * endpoint and a port.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IMachine

    public interface IMachine : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IEthernetCommunicationConnector CreateEthernetCommunicationConnector(String shortName, String desc);

        IEthernetCommunicationConnector GetEthernetCommunicationConnector(String shortName);
        List<IEthernetCommunicationConnector> EthernetCommunicationConnectors { get; }

        /// <summary>
        /// The port parameter is nullable, so discovery can be created without a port.
        /// </summary>
        ISomeipServiceDiscovery CreateSomeipServiceDiscovery(INetworkEndpoint multicastSdIpAddress, Int64? someipServiceDiscoveryPort);

        List<ISomeipServiceDiscovery> SomeipServiceDiscoverys { get; }
    }

    #endregion IMachine
}
