/*
 * Physical channel that records which FlexRay channel name it carries. The name is fixed at
 * construction, while the parent and identity are passed to PhysicalChannel.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class FlexrayPhysicalChannel : PhysicalChannel, IFlexrayPhysicalChannel
    {
        private readonly FlexrayChannelName channelName;

        public FlexrayPhysicalChannel(CommunicationClusterContent parent, string package, string shortName, string desc, FlexrayChannelName channelName)
            : base(parent, package, shortName, desc)
        {
            this.channelName = channelName;
        }

        public FlexrayChannelName ChannelName
        {
            get
            {
                return this.channelName;
            }
        }
    }
}
