/*
 * Models a CAN cluster that owns a list of protocol-specific variants, each a
 * CanClusterConditional created with this cluster as its parent. Variants are added only through
 * CreateCanClusterVariant. Both list properties copy the internal list in insertion order, so a
 * caller can change a returned list without touching the cluster.
 */
namespace GenTool_CsAsrSystemDesc.Model40 {
    using global::System;
    using global::System.Collections.Generic;
    
    internal class CanCluster : AbstractCanCluster, ICanCluster {
        
        private readonly List<CanClusterConditional> allCanClusterVariants = new List<CanClusterConditional>();
        
        /// <summary>
        /// The trailing false passed to the base is fixed for every CanCluster.
        /// </summary>
        public CanCluster(String package, String shortName, String desc, String toolName, String toolVersion):
                base(package, shortName, desc, toolName, toolVersion, false) {
        }
        
        /// <summary>
        /// There is no duplicate check, so calling twice with the same protocol name and version
        /// adds two separate variants.
        /// </summary>
        public ICanClusterConditional CreateCanClusterVariant(String protocolName, String protocolVersion) {
            CanClusterConditional result = new CanClusterConditional(this, protocolName, protocolVersion);
            allCanClusterVariants.Add(result);
            return result;
        }
        
        public List<ICanClusterConditional> CanClusterVariants {
            get {
                List<ICanClusterConditional> result = new List<ICanClusterConditional>();
                foreach (CanClusterConditional ccc in allCanClusterVariants) {
                    result.Add(ccc);
                }
                return result;
            }
        }
        
        /// <summary>
        /// Exposes the same variants under the base-class content interface, again as a fresh copy
        /// in insertion order.
        /// </summary>
        public override List<IAbstractCanClusterContent> AbstractCanClusterVariants {
            get {
                List<IAbstractCanClusterContent> result = new List<IAbstractCanClusterContent>();
                foreach (CanClusterConditional ccc in allCanClusterVariants) {
                    result.Add(ccc);
                }
                return result;
            }
        }
    }
}
