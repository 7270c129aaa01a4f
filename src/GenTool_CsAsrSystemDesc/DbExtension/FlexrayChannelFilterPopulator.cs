/*
 * Builds one channel filter for a FlexRay cluster. The constructor creates the filter, the element
 * text selects the cluster through GetFlexrayCluster, and a CHANNEL attribute sets the filter's
 * FlexRay channel as raw text.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {

    internal class FlexrayChannelFilterPopulator : DataPopulator {
        private const string CHANNEL = "CHANNEL";

        private readonly IChannelFilter currentChannelFilter;
        private readonly ISystemManager systemManager;

        public FlexrayChannelFilterPopulator(ISystemManager systemManager) {
            currentChannelFilter = systemManager.CreateChannelFilter();
            this.systemManager = systemManager;
        }

        public override string ElementValue {
            set {
                currentChannelFilter.FlexrayCluster = systemManager.GetFlexrayCluster(value);
            }
        }

        public override string AttributeValue {
            set {
                // attribute is an inherited member; attributes other than CHANNEL go to the base
                // setter.
                if (attribute == CHANNEL) {
                    currentChannelFilter.FlexrayChannel = value;
                } else {
                    base.AttributeValue = value;
                }
            }
        }
    }
}
