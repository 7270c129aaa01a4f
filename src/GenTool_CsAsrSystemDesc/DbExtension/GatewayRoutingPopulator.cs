/*
 * Builds one gateway routing record. The constructor gets a new routing object from the system
 * manager, and each routing child element gets a populator bound to that record. The element kinds
 * covered are PduR message, COM message, COM signal, and TP high- and low-level routings.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class GatewayRoutingPopulator:DataPopulator
    {
        private const string COM_MESSAGE_ROUTING = "COM-MESSAGE-ROUTING";
        private const string COM_SIGNAL_ROUTING = "COM-SIGNAL-ROUTING";
        private const string PDUR_MESSAGE_ROUTING = "PDUR-MESSAGE-ROUTING";
        private const string TP_HIGH_LEVEL_ROUTING = "TP-HIGH-LEVEL-ROUTING";
        private const string TP_LOW_LEVEL_ROUTING = "TP-LOW-LEVEL-ROUTING";

        private readonly IGatewayRouting currentGatewayRouting;
        private readonly ISystemManager systemManager;

        public GatewayRoutingPopulator(ISystemManager systemManager)
        {
            currentGatewayRouting = systemManager.CreateGatewayRouting();

            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == PDUR_MESSAGE_ROUTING)
            {
                return new PduRMessageRoutingPopulator(currentGatewayRouting, systemManager);
            }
            
            if (element == COM_MESSAGE_ROUTING)
            {
                // When the system manager's SkipComMessageRoutings flag is set, null is returned
                // instead of a populator, so no ComMessageRoutingPopulator is built for this
                // element.
                return systemManager.SkipComMessageRoutings == false
                    ? new ComMessageRoutingPopulator(currentGatewayRouting, systemManager)
                    : null;
            }

            if (element == COM_SIGNAL_ROUTING)
            {
                return new ComSignalRoutingPopulator(currentGatewayRouting, systemManager);
            }
            
            if (element == TP_HIGH_LEVEL_ROUTING)
            {
                return new TpHighLevelRoutingPopulator(currentGatewayRouting, systemManager);
            }

            if (element == TP_LOW_LEVEL_ROUTING)
            {
                return new TpLowLevelRoutingPopulator(currentGatewayRouting, systemManager);
            }

            // Element names not matched above fall back to the base class handling.
            return base.GetDataPopulator(element);
        }
    }
}
