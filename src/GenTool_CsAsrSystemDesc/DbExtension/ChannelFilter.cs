/*
 * Carries a channel filter as three settable values with no checks or links between them: a CAN
 * cluster, a FlexRay cluster and a FlexRay channel name. Both cluster references start null. The
 * channel name starts as an empty string, so a reader can test it for emptiness without a null
 * check.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class ChannelFilter : IChannelFilter
    {
        private ICanCluster canCluster;
        private IFlexrayCluster flexrayCluster;
        private string flexrayChannel = "";

        public ChannelFilter()
        {
        }

        public ICanCluster CanCluster
        {
            get
            {
                return this.canCluster;
            }

            set
            {
                this.canCluster = value;
            }
        }

        public IFlexrayCluster FlexrayCluster
        {
            get
            {
                return this.flexrayCluster;
            }

            set
            {
                this.flexrayCluster = value;
            }
        }

        public string FlexrayChannel
        {
            get
            {
                return this.flexrayChannel;
            }

            set
            {
                this.flexrayChannel = value;
            }
        }
    }
}
