/*
 * Links the current TpNode to the connector named by the ID-REF attribute, looking the connector
 * up through the system manager; other attributes go to the base class.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    /// <summary>
    /// CONNECTOR-REF populator.
    /// </summary>
    class ConnectorRefPopulator : PropertyPopulator
    {
        /// <summary>
        /// Target node, which may be null.
        /// </summary>
        private readonly ITpNode currentTpNode;
        private readonly SystemManager systemManager;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="currentTpNode">current TpNode</param>
        /// <param name="systemManager">system manager</param>
        public ConnectorRefPopulator(ITpNode currentTpNode,
            SystemManager systemManager)
        {
            this.currentTpNode = currentTpNode;
            this.systemManager = systemManager;
        }

        /// <see cref="DataPopulator.AttributeValue"/>
        public override string AttributeValue
        {
            set
            {
                if (attribute == ID_REF)
                {
                    // Without a TpNode the reference is dropped and GetConnector is not called.
                    if (currentTpNode != null)
                    {
                        currentTpNode.AddConnector(systemManager.
                            GetConnector(value));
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
