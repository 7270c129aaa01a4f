/*
 * An Ethernet connector with a settable unicast network endpoint and a list of network endpoints
 * that AddNetworkEndpoint takes one at a time.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IEthernetCommunicationConnector : ICommunicationConnector
    {
        #region Operations

        void AddNetworkEndpoint(INetworkEndpoint networkEndpoint);

        #endregion
        #region Properties

        INetworkEndpoint UnicastNetworkEndpoint { get; set; }
        List<INetworkEndpoint> NetworkEndpoints { get; }

        #endregion
    }
}
