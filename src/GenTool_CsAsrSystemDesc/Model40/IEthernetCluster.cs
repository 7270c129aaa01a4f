/*
 * An Ethernet cluster whose variants are created from a protocol name and version and exposed as a
 * list.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IEthernetCluster : ICommunicationCluster
    {

        #region Operations

        IEthernetClusterConditional CreateEthernetClusterVariant(string protocolName, string protocolVersion);

        #endregion

        #region Properties

        List<IEthernetClusterConditional> EthernetClusterVariants { get; }

        #endregion
    }
}
