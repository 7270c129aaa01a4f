/*
 * Creates a channel filter through the system manager when constructed, then sets its CAN cluster
 * to whatever GetCanCluster returns for the element's text.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {

    internal class CanChannelFilterPopulator : DataPopulator {
        private readonly IChannelFilter currentChannelFilter;
        private readonly ISystemManager systemManager;

        public CanChannelFilterPopulator(ISystemManager systemManager) {
            currentChannelFilter = systemManager.CreateChannelFilter();
            this.systemManager = systemManager;
        }

        public override string ElementValue {
            set {
                // A later value overwrites the cluster set earlier.
                currentChannelFilter.CanCluster = systemManager.GetCanCluster(value);
            }
        }
    }
}
