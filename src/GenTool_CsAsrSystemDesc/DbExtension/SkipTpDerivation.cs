/*
 * Holds a single settable CAN cluster reference, null until assigned, with no other state or
 * behaviour.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class SkipTpDerivation : ISkipTpDerivation
    {
        private ICanCluster canCluster;

        public SkipTpDerivation()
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
    }
}
