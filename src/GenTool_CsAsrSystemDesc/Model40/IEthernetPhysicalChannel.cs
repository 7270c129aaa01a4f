/*
 * An Ethernet physical channel that creates network endpoints from a short name and description
 * and looks them up by short name.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IEthernetPhysicalChannel : IPhysicalChannel
    {
        #region Operations

        INetworkEndpoint CreateNetworkEndpoint(string shortName, string desc);
        INetworkEndpoint GetNetworkEndpoint(string shortName);

        #endregion
        #region Properties

        List<INetworkEndpoint> NetworkEndpoints { get; }

        #endregion
    }
}
