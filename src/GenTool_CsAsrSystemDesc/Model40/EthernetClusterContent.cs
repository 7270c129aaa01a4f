/*
 * Holds the MAC multicast groups of an Ethernet communication cluster, keyed by short name in a
 * sorted dictionary. Groups are made only through CreateMacMulticastGroup and read back by name or
 * as a list.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    class EthernetClusterContent : CommunicationClusterContent, IEthernetClusterContent
    {
        public EthernetClusterContent(CommunicationCluster parent, string protocolName, string protocolVersion)
            : base(parent, protocolName, protocolVersion)
        {
        }

        private readonly SortedDictionary<string, MacMulticastGroup> allMacMulticastGroups
            = new SortedDictionary<string, MacMulticastGroup>();

        public IMacMulticastGroup CreateMacMulticastGroup(string shortName, string desc, string macMulticastAddress)
        {
            // A repeated short name returns null and keeps the existing group.
            if (allMacMulticastGroups.TryGetValue(shortName, out MacMulticastGroup retVal))
            {
                return null;
            }
            // Each group takes this content as parent and the owning cluster's Package.
            retVal = new MacMulticastGroup(this, Parent.Package, shortName, desc, macMulticastAddress);
            allMacMulticastGroups.Add(shortName, retVal);
            return retVal;
        }

        public IMacMulticastGroup GetMacMulticastGroup(string shortName)
        {
            allMacMulticastGroups.TryGetValue(shortName, out MacMulticastGroup retVal);
            return retVal;
        }

        /// <summary>
        /// Builds a new list on each call, ordered by short name.
        /// </summary>
        public List<IMacMulticastGroup> MacMulticastGroups 
        { 
            get
            {
                List<IMacMulticastGroup> retVal = new List<IMacMulticastGroup>();
                foreach (KeyValuePair<string, MacMulticastGroup> kvp in allMacMulticastGroups)
                {
                    retVal.Add(kvp.Value);
                }
                return retVal;
            }
        }
    }
}
