/*
 * Handles the container element for a LIN cluster name. Its constructor creates a fresh LIN
 * cluster name object through the system manager. The LIN-CLUSTER-REF and SHORT-NAME child
 * elements get populators that fill that same object.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    /// <summary>
    /// Populator for LIN-CLUSTER-REF elements.
    /// </summary>
    internal class LinClusterNamePopulator : DataPopulator
    {
        private const string LIN_CLUSTER_REF = "LIN-CLUSTER-REF";
        private const string SHORT_NAME = "SHORT-NAME";

        private readonly ILinClusterName currentLinClusterName;
        private readonly ISystemManager systemManager;

        public LinClusterNamePopulator(ISystemManager systemManager)
        {
            // Created eagerly, once per populator, before any child element is read.
            this.currentLinClusterName = systemManager.CreateLinClusterName();
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            if (element == LIN_CLUSTER_REF)
            {
                return new LinClusterRefPopulator(this.currentLinClusterName, this.systemManager);
            }
            else if (element == SHORT_NAME)
            {
                return new NamingShortNamePopulator(this.currentLinClusterName);
            }
            // Other child elements fall back to the base lookup.
            return base.GetDataPopulator(element);
        }
    }
}
