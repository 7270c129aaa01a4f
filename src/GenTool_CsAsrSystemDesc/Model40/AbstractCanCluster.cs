/*
 * Common base for the CAN-type clusters. It keeps three protocol flags and leaves the list of
 * cluster variants to each subclass. J1939 is set from the constructor argument but can still be
 * changed through its setter afterwards. CanFD and HasTpAddresses start false.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal abstract class AbstractCanCluster : CommunicationCluster, IAbstractCanCluster
    {
        private bool canFD = false;
        private bool j1939 = false;
        private bool hasTpAddresses = false;

        /// <summary>
        /// Each subclass builds this list from its own variant store.
        /// </summary>
        public abstract List<IAbstractCanClusterContent> AbstractCanClusterVariants { get; }

        public AbstractCanCluster(string package, string shortName, string desc, string toolName, string toolVersion, bool j1939)
            : base(package, shortName, desc, toolName, toolVersion)
        {
            this.j1939 = j1939;
        }

        public bool CanFD
        {
            get
            {
                return this.canFD;
            }
            set
            {
                this.canFD = value;
            }
        }

        public bool J1939
        {
            get
            {
                return this.j1939;
            }
            set
            {
                this.j1939 = value;
            }
        }

        public bool HasTpAddresses
        {
            get
            {
                return this.hasTpAddresses;
            }
            set
            {
                this.hasTpAddresses = value;
            }
        }
    }
}
