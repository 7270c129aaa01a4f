/*
 * Resolves the text of a FlexRay cluster reference element into a FlexRay cluster object and
 * writes it onto the one model object given to the constructor. That object can be a cluster name,
 * a PDU group definition, a PduR, Com message or Com signal routing, or a PNC cluster. For the
 * three routing kinds, the source/target flag picks which side is written, and a CHANNEL attribute
 * on the element is stored as that side's FlexRay channel string. XmlExtensionReader delivers
 * attributes before element text, so the channel is set before the cluster. The two land on
 * separate properties, so the order does not change the result.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    /// <summary>
    /// Populator for FLEXRAY-CLUSTER-REF elements.
    /// </summary>
    internal class FlexrayClusterRefPopulator : DataPopulator
    {
        /// <summary>
        /// Compared by exact, case-sensitive string equality with the inherited attribute field in
        /// the AttributeValue setter.
        /// </summary>
        private const string CHANNEL = "CHANNEL";
        private readonly IFlexrayClusterName currentFlexrayClusterName;
        private readonly IPduGroupDefinition currentPduGroupDefinition;
        private readonly IPduRMessageRouting currentPduRMessageRouting;
        private readonly IComMessageRouting currentComMessageRouting;
        private readonly IComSignalRouting currentComSignalRouting;
        private readonly IPncCluster currentPncCluster;
        /// <summary>
        /// True unless a routing constructor passes false. Field initializers run before the
        /// constructor body, so the passed value wins.
        /// </summary>
        private readonly bool isSourceClusterRef = true;

        private readonly ISystemManager systemManager;

        public FlexrayClusterRefPopulator(IFlexrayClusterName currentFlexrayClusterName, ISystemManager systemManager)
        {
            this.currentFlexrayClusterName = currentFlexrayClusterName;
            this.systemManager = systemManager;
        }

        /// <summary>
        /// The PDU group definition has one FlexRay cluster slot and no channel, so this
        /// constructor takes no flag.
        /// </summary>
        public FlexrayClusterRefPopulator(IPduGroupDefinition currentPduGroupDefinition, ISystemManager systemManager)
        {
            this.currentPduGroupDefinition = currentPduGroupDefinition;
            this.systemManager = systemManager;
        }

        public FlexrayClusterRefPopulator(IPduRMessageRouting currentPduRMessageRouting, bool isSourceClusterRef,
                                          ISystemManager systemManager)
        {
            this.currentPduRMessageRouting = currentPduRMessageRouting;
            this.isSourceClusterRef = isSourceClusterRef;
            this.systemManager = systemManager;
        }

        public FlexrayClusterRefPopulator(IComMessageRouting currentComMessageRouting, bool isSourceClusterRef,
                                          ISystemManager systemManager)
        {
            this.currentComMessageRouting = currentComMessageRouting;
            this.isSourceClusterRef = isSourceClusterRef;
            this.systemManager = systemManager;
        }

        public FlexrayClusterRefPopulator(IComSignalRouting currentComSignalRouting, bool isSourceClusterRef,
                                          ISystemManager systemManager)
        {
            this.currentComSignalRouting = currentComSignalRouting;
            this.isSourceClusterRef = isSourceClusterRef;
            this.systemManager = systemManager;
        }

        public FlexrayClusterRefPopulator(IPncCluster currentPncCluster, ISystemManager systemManager)
        {
            this.currentPncCluster = currentPncCluster;
            this.systemManager = systemManager;
        }

        /// <summary>
        /// At most one branch can match, because each constructor fills one target field. There is
        /// no TP low-level routing or CanTp connection target here, unlike the CAN and J1939
        /// populators.
        /// </summary>
        public override String ElementValue
        {
            set
            {
                if (this.currentFlexrayClusterName != null)
                {
                    this.currentFlexrayClusterName.FlexrayCluster = systemManager.GetFlexrayCluster(value);
                }

                if (this.currentPduGroupDefinition != null)
                {
                    this.currentPduGroupDefinition.FlexrayCluster = systemManager.GetFlexrayCluster(value);
                }

                // Within one instance the source and target checks are mutually exclusive, because
                // the flag is fixed at construction.
                if ((this.currentPduRMessageRouting != null) && (this.isSourceClusterRef))
                {
                    this.currentPduRMessageRouting.SourceFlexrayCluster = systemManager.GetFlexrayCluster(value);
                }

                if ((this.currentPduRMessageRouting != null) && (!this.isSourceClusterRef))
                {
                    this.currentPduRMessageRouting.TargetFlexrayCluster = systemManager.GetFlexrayCluster(value);
                }

                if ((this.currentComMessageRouting != null) && (this.isSourceClusterRef))
                {
                    this.currentComMessageRouting.SourceFlexrayCluster = systemManager.GetFlexrayCluster(value);
                }

                if ((this.currentComMessageRouting != null) && (!this.isSourceClusterRef))
                {
                    this.currentComMessageRouting.TargetFlexrayCluster = systemManager.GetFlexrayCluster(value);
                }

                if ((this.currentComSignalRouting != null) && (this.isSourceClusterRef))
                {
                    this.currentComSignalRouting.SourceFlexrayCluster = systemManager.GetFlexrayCluster(value);
                }

                if ((this.currentComSignalRouting != null) && (!this.isSourceClusterRef))
                {
                    this.currentComSignalRouting.TargetFlexrayCluster = systemManager.GetFlexrayCluster(value);
                }

                if (this.currentPncCluster != null)
                {
                    this.currentPncCluster.FlexrayCluster = systemManager.GetFlexrayCluster(value);
                }
            }
        }

        /// <summary>
        /// Attributes named CHANNEL are consumed here and never reach the base class. That holds
        /// even when the target is a cluster name, PDU group definition or PNC cluster, where
        /// nothing is stored. Any other attribute name is passed to the base implementation.
        /// </summary>
        public override String AttributeValue
        {
            set
            {
                if (this.attribute == CHANNEL)
                {
                    // The channel value is stored verbatim, with no lookup or validation. For
                    // example, CHANNEL="B" on a target-side Com signal routing populator sets
                    // TargetFlexrayChannel to "B".
                    if ((this.currentPduRMessageRouting != null) && (this.isSourceClusterRef))
                    {
                        this.currentPduRMessageRouting.SourceFlexrayChannel = value;
                    }

                    if ((this.currentPduRMessageRouting != null) && (!this.isSourceClusterRef))
                    {
                        this.currentPduRMessageRouting.TargetFlexrayChannel = value;
                    }

                    if ((this.currentComMessageRouting != null) && (this.isSourceClusterRef))
                    {
                        this.currentComMessageRouting.SourceFlexrayChannel = value;
                    }

                    if ((this.currentComMessageRouting != null) && (!this.isSourceClusterRef))
                    {
                        this.currentComMessageRouting.TargetFlexrayChannel = value;
                    }

                    if ((this.currentComSignalRouting != null) && (this.isSourceClusterRef))
                    {
                        this.currentComSignalRouting.SourceFlexrayChannel = value;
                    }

                    if ((this.currentComSignalRouting != null) && (!this.isSourceClusterRef))
                    {
                        this.currentComSignalRouting.TargetFlexrayChannel = value;
                    }
                }
                else
                {
                    base.AttributeValue = value;
                }
            }
        }
    }
}
