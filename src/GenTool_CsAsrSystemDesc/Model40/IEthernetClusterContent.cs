/*
 * Adds MAC multicast groups to cluster content. Each group is created with a short name,
 * description and multicast address string, and is looked up by short name.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IEthernetClusterContent : ICommunicationClusterContent
    {
        #region Operations

        IMacMulticastGroup CreateMacMulticastGroup(string shortName, string desc, string macMulticastAddress);
        IMacMulticastGroup GetMacMulticastGroup(string shortName);

        #endregion
        #region Properties

        List<IMacMulticastGroup> MacMulticastGroups { get; }

        #endregion
    }
}
