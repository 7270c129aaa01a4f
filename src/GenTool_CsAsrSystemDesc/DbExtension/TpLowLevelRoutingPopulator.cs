/*
 * Fills one TP low-level routing created in the given gateway routing at construction. Child
 * elements map to the ECU instance, to source or target CAN clusters (flag true or false), and to
 * N-PDU mapping populators. The N-PDU-MAPPINGS wrapper returns this populator, so its
 * N-PDU-MAPPING children dispatch here.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class TpLowLevelRoutingPopulator : DataPopulator
    {
	    #region --- publics ---

        public TpLowLevelRoutingPopulator(IGatewayRouting currentGatewayRouting, ISystemManager systemManager)
		{
			// Created at construction, so each instance adds one low-level routing to the gateway.
			this.currentTpLowLevelRouting = currentGatewayRouting.CreateTpLowLevelRouting();
			this.systemManager = systemManager;
		}

		/// <summary>
		/// Only CAN cluster references are recognised here; other names go to the base class.
		/// </summary>
		public override DataPopulator GetDataPopulator(String element)
		{
		    if (element == ECU_INSTANCE_REF) 
		    {
		        return new EcuInstanceRefPopulator(this.currentTpLowLevelRouting, this.systemManager);
		    } 

		    if (element == SOURCE_CAN_CLUSTER_REF) 
		    { 
		        return new CanClusterRefPopulator(this.currentTpLowLevelRouting, true, this.systemManager);
		    } 

		    if (element == TARGET_CAN_CLUSTER_REF) 
		    { 
		        return new CanClusterRefPopulator(this.currentTpLowLevelRouting, false, this.systemManager);
		    } 

		    if (element == N_PDU_MAPPINGS) 
		    { 
		        return this;
		    } 

		    if (element == N_PDU_MAPPING) 
		    { 
		        return new NPduMappingPopulator(this.currentTpLowLevelRouting, this.systemManager);
		    } 

		    return base.GetDataPopulator(element);
		}

		#endregion

		#region --- privates ---

        private const String ECU_INSTANCE_REF = "ECU-INSTANCE-REF";
        private const String N_PDU_MAPPING = "N-PDU-MAPPING";
        private const String N_PDU_MAPPINGS = "N-PDU-MAPPINGS";
        private const String SOURCE_CAN_CLUSTER_REF = "SOURCE-CAN-CLUSTER-REF";
        private const String TARGET_CAN_CLUSTER_REF = "TARGET-CAN-CLUSTER-REF";

		private readonly ITpLowLevelRouting currentTpLowLevelRouting;
        private readonly ISystemManager systemManager;
		
		#endregion

	}
}
