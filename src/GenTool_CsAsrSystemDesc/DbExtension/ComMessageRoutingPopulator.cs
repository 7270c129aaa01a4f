/*
 * Handles the child elements of one COM message routing while the description is read. The
 * constructor creates the routing inside the given gateway routing. GetDataPopulator then maps
 * each child element name to a populator that fills that routing. CAN, LIN and FlexRay cluster
 * references use one populator class per bus, with true for the source side and false for the
 * target side.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class ComMessageRoutingPopulator : DataPopulator
	{
	    #region --- publics ---

        public ComMessageRoutingPopulator(IGatewayRouting currentGatewayRouting, ISystemManager systemManager)
		{
			// The routing is created and attached here, so each populator instance adds exactly
			// one routing to the gateway, even if no child elements follow.
			this.currentComMessageRouting = currentGatewayRouting.CreateComMessageRouting();
			this.systemManager = systemManager;
		}

		/// <summary>
		/// Names are matched exactly and case-sensitively. For example, "SOURCE-LIN-CLUSTER-REF"
		/// yields a LinClusterRefPopulator with true, and "TARGET-LIN-CLUSTER-REF" yields the same
		/// class with false. Both write into this same routing.
		/// </summary>
		public override DataPopulator GetDataPopulator(String element)
		{
		    if (element == ECU_INSTANCE_REF) 
		    {
		        return new EcuInstanceRefPopulator(this.currentComMessageRouting, this.systemManager);
		    } 

		    if (element == SOURCE_CAN_CLUSTER_REF) 
		    { 
		        return new CanClusterRefPopulator(this.currentComMessageRouting, true, this.systemManager);
		    } 

		    if (element == SOURCE_LIN_CLUSTER_REF) 
		    { 
		        return new LinClusterRefPopulator(this.currentComMessageRouting, true, this.systemManager);
		    }

            if (element == SOURCE_FLEXRAY_CLUSTER_REF)
            { 
                return new FlexrayClusterRefPopulator(this.currentComMessageRouting, true, this.systemManager);
            }
            
		    if (element == TARGET_CAN_CLUSTER_REF) 
		    { 
		        return new CanClusterRefPopulator(this.currentComMessageRouting, false, this.systemManager);
		    } 

		    if (element == TARGET_LIN_CLUSTER_REF) 
		    { 
		        return new LinClusterRefPopulator(this.currentComMessageRouting, false, this.systemManager);
		    }

            if (element == TARGET_FLEXRAY_CLUSTER_REF)
            { 
                return new FlexrayClusterRefPopulator(this.currentComMessageRouting, false, this.systemManager);
            }

            // The wrapper element returns this populator itself, so its I-PDU-MAPPING children are
            // dispatched by this same method.
            if (element == I_PDU_MAPPINGS) 
		    { 
		        return this;
		    } 

		    // Each mapping element gets its own populator, bound to this routing and the system
		    // manager.
		    if (element == I_PDU_MAPPING) 
		    { 
		        return new IPduMappingPopulator(this.currentComMessageRouting, this.systemManager);
		    } 

		    // Any other element name is left to the base class.
		    return base.GetDataPopulator(element);
		}

		#endregion

		#region --- privates ---

        /// <summary>
        /// Element names matched in GetDataPopulator.
        /// </summary>
        private const String ECU_INSTANCE_REF = "ECU-INSTANCE-REF";
        private const String I_PDU_MAPPING = "I-PDU-MAPPING";
        private const String I_PDU_MAPPINGS = "I-PDU-MAPPINGS";
        private const String SOURCE_CAN_CLUSTER_REF = "SOURCE-CAN-CLUSTER-REF";
        private const String SOURCE_FLEXRAY_CLUSTER_REF = "SOURCE-FLEXRAY-CLUSTER-REF";
        private const String SOURCE_LIN_CLUSTER_REF = "SOURCE-LIN-CLUSTER-REF";
        private const String TARGET_CAN_CLUSTER_REF = "TARGET-CAN-CLUSTER-REF";
        private const String TARGET_FLEXRAY_CLUSTER_REF = "TARGET-FLEXRAY-CLUSTER-REF";
        private const String TARGET_LIN_CLUSTER_REF = "TARGET-LIN-CLUSTER-REF";

		private readonly IComMessageRouting currentComMessageRouting;
        private readonly ISystemManager systemManager;
		
		#endregion

	}
}
