/*
 * Declares a named MAC multicast group kept under Ethernet cluster content, with its address held
 * as a string.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IMacMulticastGroup

    public interface IMacMulticastGroup : IIdentifiable, IReferrable, IArObject
    {
        IEthernetClusterContent Parent { get; }

        String MacMulticastAddress { get; }
    }

    #endregion IMacMulticastGroup
}
