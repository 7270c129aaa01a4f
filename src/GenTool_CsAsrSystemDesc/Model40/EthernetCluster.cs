/*
 * An Ethernet communication cluster that creates and keeps its conditional variants. Each variant
 * is built with this cluster as its parent plus the given protocol name and version, and is
 * appended in creation order.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class EthernetCluster : CommunicationCluster, IEthernetCluster
    {
        private List<EthernetClusterConditional> allEthernetClusterVariants = new List<EthernetClusterConditional>();
        public EthernetCluster(string package, string shortName, string desc, string toolName, string toolVersion) : base(package, shortName, desc, toolName, toolVersion)
        {
        }
        public IEthernetClusterConditional CreateEthernetClusterVariant(string protocolName, string protocolVersion)
        {
            EthernetClusterConditional ecc = new EthernetClusterConditional(this, protocolName, protocolVersion);
            // No duplicate check: the same protocol name and version may yield several variants.
            this.allEthernetClusterVariants.Add(ecc);
            return ecc;
        }
        public List<IEthernetClusterConditional> EthernetClusterVariants
        {
            get
            {
                // A new list on each read, so callers cannot change the stored variants through
                // it.
                List<IEthernetClusterConditional> all = new List<IEthernetClusterConditional>();
                foreach (EthernetClusterConditional ecc in this.allEthernetClusterVariants)
                {
                    all.Add(ecc);
                }
                return all;
            }
        }
    }
}
