/*
 * Fills one TP high-level routing inside a gateway routing. The constructor has the gateway
 * routing create the record, and each child reference element gets a populator bound to it. The
 * ECU instance reference goes to EcuInstanceRefPopulator. The six connection references map onto
 * three connection-type populators, each told whether it fills the source or the target slot.
 */
using GenTool_CsAsrSystemDesc.DbExtension;

namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class TpHighLevelRoutingPopulator : DataPopulator
    {
        private const string ECU_INSTANCE_REF = "ECU-INSTANCE-REF";
        private const string SOURCE_CAN_TP_CONNECTION_REF = "SOURCE-CAN-TP-CONNECTION-REF";
        private const string SOURCE_LIN_TP_CONNECTION_REF = "SOURCE-LIN-TP-CONNECTION-REF";
        private const string SOURCE_FLEXRAY_TP_CONNECTION_REF = "SOURCE-FLEXRAY-TP-CONNECTION-REF";
        private const string TARGET_CAN_TP_CONNECTION_REF = "TARGET-CAN-TP-CONNECTION-REF";
        private const string TARGET_LIN_TP_CONNECTION_REF = "TARGET-LIN-TP-CONNECTION-REF";
        private const string TARGET_FLEXRAY_TP_CONNECTION_REF = "TARGET-FLEXRAY-TP-CONNECTION-REF";

        private readonly ITpHighLevelRouting currentTpHighLevelRouting;
        private readonly ISystemManager systemManager;

        public TpHighLevelRoutingPopulator(IGatewayRouting currentGatewayRouting, ISystemManager systemManager)
        {
            // Each populator instance adds one new high-level routing to the gateway routing it
            // was given.
            currentTpHighLevelRouting = currentGatewayRouting.CreateTpHighLevelRouting();

            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == ECU_INSTANCE_REF)
            {
                return new EcuInstanceRefPopulator(currentTpHighLevelRouting, systemManager);
            }
                    
            if (element == SOURCE_CAN_TP_CONNECTION_REF)
            {
                // The boolean selects the slot: true for the SOURCE- elements and false for the
                // TARGET- elements. For example, TARGET-CAN-TP-CONNECTION-REF builds a
                // CanTpConnectionRefPopulator with false, which stores its lookup in
                // TargetCanTpConnection.
                return new CanTpConnectionRefPopulator(currentTpHighLevelRouting, true, systemManager);
            }
            if (element == SOURCE_LIN_TP_CONNECTION_REF)
            {
                return new LinTpConnectionRefPopulator(currentTpHighLevelRouting, true, systemManager);
            }
            if (element == SOURCE_FLEXRAY_TP_CONNECTION_REF)
            {
                return new FlexrayTpConnectionRefPopulator(currentTpHighLevelRouting, true, systemManager);
            }
            if (element == TARGET_CAN_TP_CONNECTION_REF)
            {
                return new CanTpConnectionRefPopulator(currentTpHighLevelRouting, false, systemManager);
            }
            if (element == TARGET_LIN_TP_CONNECTION_REF)
            {
                return new LinTpConnectionRefPopulator(currentTpHighLevelRouting, false, systemManager);
            }
            if (element == TARGET_FLEXRAY_TP_CONNECTION_REF)
            {
                return new FlexrayTpConnectionRefPopulator(currentTpHighLevelRouting, false, systemManager);
            }

            // Other element names fall through to the base class.
            return base.GetDataPopulator(element);
        }
    }
}
