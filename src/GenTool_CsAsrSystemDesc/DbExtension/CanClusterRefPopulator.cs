/*
 * Resolves the text of a CAN cluster reference element into a CAN cluster object and stores it on
 * whichever model object the populator was built for. Each constructor captures one target plus
 * the system manager used for lookup, and every other target field stays null. The target can be a
 * cluster name, a PduR, Com message or Com signal routing, a TP low-level routing, a PNC cluster
 * or a CanTp connection. When the ElementValue setter runs, the null checks pick the captured
 * target. For routing targets, the source/target flag chooses which side of the routing receives
 * the cluster.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    /// <summary>
    /// Populator for CAN-CLUSTER-REF elements.
    /// </summary>
    internal class CanClusterRefPopulator : DataPopulator
    {
        /// <summary>
        /// Each constructor assigns only one of these target fields. The rest remain null, so their
        /// branches in the ElementValue setter are skipped.
        /// </summary>
        private readonly ICanClusterName currentCanClusterName;
        private readonly IPduRMessageRouting currentPduRMessageRouting;
        private readonly IComMessageRouting currentComMessageRouting;
        private readonly IComSignalRouting currentComSignalRouting;
        private readonly ITpLowLevelRouting currentTpLowLevelRouting;
        private readonly IPncCluster currentPncCluster;
        private readonly ICanTpConnection currentCanTpConnection;
        /// <summary>
        /// Defaults to true, so constructors that take no flag leave it set. It only matters for
        /// routing targets, where false sends the cluster to the Target property instead of the
        /// Source property.
        /// </summary>
        private readonly bool isSourceClusterRef = true;

        private readonly ISystemManager systemManager;

        public CanClusterRefPopulator(ICanClusterName currentCanClusterName, ISystemManager systemManager)
        {
            this.currentCanClusterName = currentCanClusterName;
            this.systemManager = systemManager;
        }

        /// <summary>
        /// Routing constructors take the flag because one routing object carries both a source and
        /// a target cluster reference, and a separate populator can fill each side.
        /// </summary>
        public CanClusterRefPopulator(IPduRMessageRouting currentPduRMessageRouting, bool isSourceClusterRef,
                                      ISystemManager systemManager)
        {
            this.currentPduRMessageRouting = currentPduRMessageRouting;
            this.isSourceClusterRef = isSourceClusterRef;
            this.systemManager = systemManager;
        }

        public CanClusterRefPopulator(IComMessageRouting currentComMessageRouting, bool isSourceClusterRef,
                                      ISystemManager systemManager)
        {
            this.currentComMessageRouting = currentComMessageRouting;
            this.isSourceClusterRef = isSourceClusterRef;
            this.systemManager = systemManager;
        }

        public CanClusterRefPopulator(IComSignalRouting currentComSignalRouting, bool isSourceClusterRef,
                                      ISystemManager systemManager)
        {
            this.currentComSignalRouting = currentComSignalRouting;
            this.isSourceClusterRef = isSourceClusterRef;
            this.systemManager = systemManager;
        }

        public CanClusterRefPopulator(ITpLowLevelRouting currentTpLowLevelRouting, bool isSourceClusterRef,
                                      ISystemManager systemManager)
        {
            this.currentTpLowLevelRouting = currentTpLowLevelRouting;
            this.isSourceClusterRef = isSourceClusterRef;
            this.systemManager = systemManager;
        }

        public CanClusterRefPopulator(IPncCluster currentPncCluster, ISystemManager systemManager)
        {
            this.currentPncCluster = currentPncCluster;
            this.systemManager = systemManager;
        }

        public CanClusterRefPopulator(ICanTpConnection currentCanTpConnection, ISystemManager systemManager)
        {
            this.currentCanTpConnection = currentCanTpConnection;
            this.systemManager = systemManager;
        }

        /// <summary>
        /// Only a setter is overridden: the resolved cluster is written onto the target and nothing
        /// is kept here. At most one target field is non-null, so GetCanCluster is called at most
        /// once per value. If the constructor received a null target, nothing is written at all.
        /// </summary>
        public override String ElementValue
        {
            set
            {
                if (this.currentCanClusterName != null)
                {
                    this.currentCanClusterName.CanCluster = systemManager.GetCanCluster(value);
                }

                // Example: for a populator built with a PduR routing and isSourceClusterRef false,
                // setting ElementValue to "CanA" skips this branch. The next branch then assigns
                // TargetCanCluster = GetCanCluster("CanA").
                if ((this.currentPduRMessageRouting != null) && (this.isSourceClusterRef))
                {
                    this.currentPduRMessageRouting.SourceCanCluster = systemManager.GetCanCluster(value);
                }

                if ((this.currentPduRMessageRouting != null) && (!this.isSourceClusterRef))
                {
                    this.currentPduRMessageRouting.TargetCanCluster = systemManager.GetCanCluster(value);
                }

                if ((this.currentComMessageRouting != null) && (this.isSourceClusterRef))
                {
                    this.currentComMessageRouting.SourceCanCluster = systemManager.GetCanCluster(value);
                }

                if ((this.currentComMessageRouting != null) && (!this.isSourceClusterRef))
                {
                    this.currentComMessageRouting.TargetCanCluster = systemManager.GetCanCluster(value);
                }

                if ((this.currentComSignalRouting != null) && (this.isSourceClusterRef))
                {
                    this.currentComSignalRouting.SourceCanCluster = systemManager.GetCanCluster(value);
                }

                if ((this.currentComSignalRouting != null) && (!this.isSourceClusterRef))
                {
                    this.currentComSignalRouting.TargetCanCluster = systemManager.GetCanCluster(value);
                }

                if ((this.currentTpLowLevelRouting != null) && (this.isSourceClusterRef))
                {
                    this.currentTpLowLevelRouting.SourceCanCluster = systemManager.GetCanCluster(value);
                }

                if ((this.currentTpLowLevelRouting != null) && (!this.isSourceClusterRef))
                {
                    this.currentTpLowLevelRouting.TargetCanCluster = systemManager.GetCanCluster(value);
                }

                // PNC cluster and CanTp connection targets have a single cluster slot, so the flag
                // is ignored for them.
                if (this.currentPncCluster != null)
                {
                    this.currentPncCluster.CanCluster = systemManager.GetCanCluster(value);
                }

                if (this.currentCanTpConnection != null)
                {
                    this.currentCanTpConnection.CanCluster = systemManager.GetCanCluster(value);
                }
            }
        }
    }
}
