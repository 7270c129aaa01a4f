/*
 * Resolves the text of a J1939 cluster reference element into a J1939 cluster object and stores it
 * on the single model object captured at construction. That object can be a cluster name, a PduR,
 * Com message or Com signal routing, a TP low-level routing, a PNC cluster or a CanTp connection.
 * The setter tests each target field for null. For routing targets it uses the source/target flag
 * to choose between the Source and Target J1939 properties. Lookup goes through the system manager
 * each time a value arrives.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    /// <summary>
    /// Overrides only the ElementValue setter, so attributes are left to the DataPopulator base.
    /// </summary>
    internal class J1939ClusterRefPopulator : DataPopulator
    {
        /// <summary>
        /// Each constructor sets one of these fields. Being readonly, the others stay null for the
        /// object's lifetime.
        /// </summary>
        private readonly IJ1939ClusterName currentJ1939ClusterName;
        private readonly IPduRMessageRouting currentPduRMessageRouting;
        private readonly IComMessageRouting currentComMessageRouting;
        private readonly IComSignalRouting currentComSignalRouting;
        private readonly ITpLowLevelRouting currentTpLowLevelRouting;
        private readonly IPncCluster currentPncCluster;
        private readonly ICanTpConnection currentCanTpConnection;
        /// <summary>
        /// Starts true and is overwritten only by the four routing constructors. Cluster name, PNC
        /// cluster and CanTp connection populators never consult it.
        /// </summary>
        private readonly bool isSourceClusterRef = true;

        private readonly ISystemManager systemManager;

        public J1939ClusterRefPopulator(IJ1939ClusterName currentJ1939ClusterName, ISystemManager systemManager)
        {
            this.currentJ1939ClusterName = currentJ1939ClusterName;
            this.systemManager = systemManager;
        }

        public J1939ClusterRefPopulator(IPduRMessageRouting currentPduRMessageRouting, bool isSourceClusterRef,
                                      ISystemManager systemManager)
        {
            this.currentPduRMessageRouting = currentPduRMessageRouting;
            this.isSourceClusterRef = isSourceClusterRef;
            this.systemManager = systemManager;
        }

        public J1939ClusterRefPopulator(IComMessageRouting currentComMessageRouting, bool isSourceClusterRef,
                                      ISystemManager systemManager)
        {
            this.currentComMessageRouting = currentComMessageRouting;
            this.isSourceClusterRef = isSourceClusterRef;
            this.systemManager = systemManager;
        }

        public J1939ClusterRefPopulator(IComSignalRouting currentComSignalRouting, bool isSourceClusterRef,
                                      ISystemManager systemManager)
        {
            this.currentComSignalRouting = currentComSignalRouting;
            this.isSourceClusterRef = isSourceClusterRef;
            this.systemManager = systemManager;
        }

        /// <summary>
        /// TP low-level routings have source and target sides, so this constructor takes the flag
        /// like the message and signal routings.
        /// </summary>
        public J1939ClusterRefPopulator(ITpLowLevelRouting currentTpLowLevelRouting, bool isSourceClusterRef,
                                      ISystemManager systemManager)
        {
            this.currentTpLowLevelRouting = currentTpLowLevelRouting;
            this.isSourceClusterRef = isSourceClusterRef;
            this.systemManager = systemManager;
        }

        public J1939ClusterRefPopulator(IPncCluster currentPncCluster, ISystemManager systemManager)
        {
            this.currentPncCluster = currentPncCluster;
            this.systemManager = systemManager;
        }

        public J1939ClusterRefPopulator(ICanTpConnection currentCanTpConnection, ISystemManager systemManager)
        {
            this.currentCanTpConnection = currentCanTpConnection;
            this.systemManager = systemManager;
        }

        /// <summary>
        /// GetJ1939Cluster runs at most once per assignment, since at most one target field is
        /// non-null. A populator created with a null target ignores every value.
        /// </summary>
        public override String ElementValue
        {
            set
            {
                if (this.currentJ1939ClusterName != null)
                {
                    this.currentJ1939ClusterName.J1939Cluster = systemManager.GetJ1939Cluster(value);
                }

                if ((this.currentPduRMessageRouting != null) && (this.isSourceClusterRef))
                {
                    this.currentPduRMessageRouting.SourceJ1939Cluster = systemManager.GetJ1939Cluster(value);
                }

                if ((this.currentPduRMessageRouting != null) && (!this.isSourceClusterRef))
                {
                    this.currentPduRMessageRouting.TargetJ1939Cluster = systemManager.GetJ1939Cluster(value);
                }

                if ((this.currentComMessageRouting != null) && (this.isSourceClusterRef))
                {
                    this.currentComMessageRouting.SourceJ1939Cluster = systemManager.GetJ1939Cluster(value);
                }

                if ((this.currentComMessageRouting != null) && (!this.isSourceClusterRef))
                {
                    this.currentComMessageRouting.TargetJ1939Cluster = systemManager.GetJ1939Cluster(value);
                }

                // Example: a populator built with a Com signal routing and isSourceClusterRef
                // true, given "J1", assigns SourceJ1939Cluster = GetJ1939Cluster("J1") here. It
                // then skips the target branch below.
                if ((this.currentComSignalRouting != null) && (this.isSourceClusterRef))
                {
                    this.currentComSignalRouting.SourceJ1939Cluster = systemManager.GetJ1939Cluster(value);
                }

                if ((this.currentComSignalRouting != null) && (!this.isSourceClusterRef))
                {
                    this.currentComSignalRouting.TargetJ1939Cluster = systemManager.GetJ1939Cluster(value);
                }

                
                if ((this.currentTpLowLevelRouting != null) && (this.isSourceClusterRef))
                {
                    this.currentTpLowLevelRouting.SourceJ1939Cluster = systemManager.GetJ1939Cluster(value);
                }

                if ((this.currentTpLowLevelRouting != null) && (!this.isSourceClusterRef))
                {
                    this.currentTpLowLevelRouting.TargetJ1939Cluster = systemManager.GetJ1939Cluster(value);
                }


                // The PNC cluster and CanTp connection each hold a single J1939 cluster, so no
                // side selection applies.
                if (this.currentPncCluster != null)
                {
                    this.currentPncCluster.J1939Cluster = systemManager.GetJ1939Cluster(value);
                }

                if (this.currentCanTpConnection != null)
                {
                    this.currentCanTpConnection.J1939Cluster = systemManager.GetJ1939Cluster(value);
                }
            }
        }
    }
}
