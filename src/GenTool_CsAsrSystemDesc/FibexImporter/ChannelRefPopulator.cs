/*
 * Resolves a channel reference attribute and attaches the channel it names either to a cluster's
 * channel list or to a connector, depending on which constructor built the instance. Only the
 * ID-REF attribute is handled here; every other attribute is passed to the base populator.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class ChannelRefPopulator : PropertyPopulator
    {
        private readonly ICluster currentCluster;
        private readonly IConnector currentConnector;
        private readonly SystemManager systemManager;

        public ChannelRefPopulator(ICluster currentCluster, SystemManager systemManager)
        {
            this.currentCluster = currentCluster;
            this.systemManager = systemManager;
        }

        public ChannelRefPopulator(IConnector currentConnector, SystemManager systemManager)
        {
            this.currentConnector = currentConnector;
            this.systemManager = systemManager;
        }

        public override string AttributeValue
        {
            set
            {
                // Each constructor sets only one of the two targets, so at most one branch below
                // runs. A cluster gains one more channel per reference, while a connector's single
                // channel is replaced.
                if (attribute == RootObjectPopulator.ID_REF)
                {
                    if (currentCluster != null)
                    {
                        currentCluster.AddChannel(systemManager.GetChannel(value));
                    }

                    if (currentConnector != null)
                    {
                        currentConnector.Channel = systemManager.GetChannel(value);
                    }

                    return;
                }

                base.AttributeValue = value;
            }
        }
    }
}
