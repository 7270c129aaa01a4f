/*
 * Resolves the text of a LIN cluster reference into a cluster object and stores it on the record
 * that owns it. The owner can be a LIN cluster name, a LIN TP connection, or one of three routing
 * kinds, where a flag picks the routing's source or target slot. Each constructor fills one owner
 * field, and the ElementValue setter finds the filled one and writes the lookup result there.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class LinClusterRefPopulator:DataPopulator
    {
        private readonly ILinClusterName currentLinClusterName;
        private readonly IPduRMessageRouting currentPduRMessageRouting;
        private readonly IComMessageRouting currentComMessageRouting;
        private readonly IComSignalRouting currentComSignalRouting;
        private readonly ILinTpConnection currentLinTpConnection;

        private readonly ISystemManager systemManager;

        /// <summary>
        /// Defaults to true for the two constructors that take no flag. The branches for the name
        /// record and the LIN TP connection never read it anyway, because each has only one cluster
        /// slot.
        /// </summary>
        private readonly bool isSourceClusterRef = true;

        public LinClusterRefPopulator(ILinClusterName currentLinClusterName, ISystemManager systemManager)
        {
            this.currentLinClusterName = currentLinClusterName;
            this.systemManager = systemManager;
        }

        /// <summary>
        /// This constructor and the two that follow take the flag, because each of these routing
        /// kinds has both a source and a target LIN cluster.
        /// </summary>
        public LinClusterRefPopulator(IPduRMessageRouting currentPduRMessageRouting, bool isSourceClusterRef, 
            ISystemManager systemManager)
        {
            this.currentPduRMessageRouting = currentPduRMessageRouting;
            this.isSourceClusterRef = isSourceClusterRef;
            this.systemManager = systemManager;
        }

        public LinClusterRefPopulator(IComMessageRouting currentComMessageRouting, bool isSourceClusterRef,
            ISystemManager systemManager)
        {
            this.currentComMessageRouting = currentComMessageRouting;
            this.isSourceClusterRef = isSourceClusterRef;
            this.systemManager = systemManager;
        }

        public LinClusterRefPopulator(IComSignalRouting currentComSignalRouting, bool isSourceClusterRef,
            ISystemManager systemManager)
        {
            this.currentComSignalRouting = currentComSignalRouting;
            this.isSourceClusterRef = isSourceClusterRef;
            this.systemManager = systemManager;
        }

        public LinClusterRefPopulator(ILinTpConnection currentLinTpConnection, ISystemManager systemManager)
        {
            this.currentLinTpConnection = currentLinTpConnection;
            this.systemManager = systemManager;
        }

        public override string ElementValue
        {
            set
            {
                // Only one owner field is non-null, so at most one of the eight branches runs per
                // value. A null owner leaves the value unused.
                if (currentLinClusterName != null)
                {
                    currentLinClusterName.LinCluster = systemManager.GetLinCluster(value);
                }

                // For routings, the flag splits each owner into two branches that exclude each
                // other. For example, a populator built with an IComSignalRouting and false skips
                // the source branch and sets TargetLinCluster from GetLinCluster(value).
                if (currentPduRMessageRouting != null && isSourceClusterRef)
                {
                    currentPduRMessageRouting.SourceLinCluster = systemManager.GetLinCluster(value);
                }

                if (currentPduRMessageRouting != null && !isSourceClusterRef)
                {
                    currentPduRMessageRouting.TargetLinCluster = systemManager.GetLinCluster(value);
                }

                if (currentComMessageRouting != null && isSourceClusterRef)
                {
                    currentComMessageRouting.SourceLinCluster = systemManager.GetLinCluster(value);
                }

                if (currentComMessageRouting != null && !isSourceClusterRef)
                {
                    currentComMessageRouting.TargetLinCluster = systemManager.GetLinCluster(value);
                }

                if (currentComSignalRouting != null && isSourceClusterRef)
                {
                    currentComSignalRouting.SourceLinCluster = systemManager.GetLinCluster(value);
                }

                if (currentComSignalRouting != null && !isSourceClusterRef)
                {
                    currentComSignalRouting.TargetLinCluster = systemManager.GetLinCluster(value);
                }

                // A LIN TP connection stores the cluster directly, with no source or target split.
                if (currentLinTpConnection != null)
                {
                    currentLinTpConnection.LinCluster = systemManager.GetLinCluster(value);
                }
            }
        }
    }
}
