/*
 * Builds one PDU group definition per element: constructing the populator creates the definition
 * in the system manager, and child elements are routed by name to handlers that fill its FlexRay
 * cluster reference, ECU instance reference or channel-specific flag.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class PduGroupDefinitionPopulator : DataPopulator
    {
        private const string CHANNEL_SPECIFIC = "CHANNEL-SPECIFIC";
        private const string ECU_INSTANCE_REF = "ECU-INSTANCE-REF";
        private const string FLEXRAY_CLUSTER_REF = "FLEXRAY-CLUSTER-REF";
        private readonly IPduGroupDefinition currentPduGroupDefinition;
        private readonly ISystemManager systemManager;

        /// <summary>
        /// The definition exists as soon as this object is built, even if no child element follows.
        /// </summary>
        public PduGroupDefinitionPopulator(ISystemManager systemManager)
        {
            currentPduGroupDefinition = systemManager.CreatePduGroupDefinition();
            this.systemManager = systemManager;
        }

        /// <summary>
        /// Names are compared exactly and case-sensitively, and any other child falls back to the
        /// base handler.
        /// </summary>
        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == FLEXRAY_CLUSTER_REF)
            {
                return new FlexrayClusterRefPopulator(currentPduGroupDefinition, systemManager);
            }

            if (element == ECU_INSTANCE_REF)
            {
                return new EcuInstanceRefPopulator(currentPduGroupDefinition, systemManager);
            }

            if (element == CHANNEL_SPECIFIC)
            {
                return new ChannelSpecificPopulator(currentPduGroupDefinition);
            }

            return base.GetDataPopulator(element);
        }

        private class ChannelSpecificPopulator : DataPopulator
        {
            private readonly IPduGroupDefinition currentPduGroupDefinition;

            public ChannelSpecificPopulator(IPduGroupDefinition currentPduGroupDefinition)
            {
                this.currentPduGroupDefinition = currentPduGroupDefinition;
            }

            public override string ElementValue
            {
                set
                {
                    bool parsedValue;

                    // bool.TryParse accepts "true" or "false" in any letter case with surrounding
                    // whitespace, so text such as "1" or "yes" leaves ChannelSpecific unchanged.
                    if (!bool.TryParse(value, out parsedValue))
                    {
                        return;
                    }

                    currentPduGroupDefinition.ChannelSpecific = parsedValue;
                }
            }
        }
    }
}
