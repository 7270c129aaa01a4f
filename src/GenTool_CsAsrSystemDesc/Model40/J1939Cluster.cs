/*
 * J1939 cluster whose variants are J1939ClusterConditional objects created through it and kept in
 * creation order. The constructor always passes true as the J1939 flag to the base.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class J1939Cluster : AbstractCanCluster, IJ1939Cluster
    {
        private readonly List<J1939ClusterConditional> allJ1939ClusterVariants = new List<J1939ClusterConditional>();

        public J1939Cluster(string package, string shortName, string desc, string toolName, string toolVersion)
            : base(package, shortName, desc, toolName, toolVersion, true)
        {
        }

        /// <summary>
        /// Each call adds a new variant with this cluster as its parent. Nothing checks for a
        /// repeated protocol name or version, so identical variants can coexist.
        /// </summary>
        public IJ1939ClusterConditional CreateJ1939ClusterVariant(string protocolName, string protocolVersion)
        {
            J1939ClusterConditional item = new J1939ClusterConditional(this, protocolName, protocolVersion);
            this.allJ1939ClusterVariants.Add(item);
            return item;
        }

        /// <summary>
        /// This view and AbstractCanClusterVariants copy the same stored variants into a new list
        /// on every read. One is typed for J1939 callers and the other for the base class contract.
        /// </summary>
        public List<IJ1939ClusterConditional> J1939ClusterVariants
        {
            get
            {
                List<IJ1939ClusterConditional> outList = new List<IJ1939ClusterConditional>();
                foreach (J1939ClusterConditional item in this.allJ1939ClusterVariants)
                    outList.Add(item);

                return outList;
            }
        }

        public override List<IAbstractCanClusterContent> AbstractCanClusterVariants
        {
            get
            {
                List<IAbstractCanClusterContent> outList = new List<IAbstractCanClusterContent>();
                foreach (J1939ClusterConditional item in this.allJ1939ClusterVariants)
                    outList.Add(item);

                return outList;
            }
        }
    }
}
