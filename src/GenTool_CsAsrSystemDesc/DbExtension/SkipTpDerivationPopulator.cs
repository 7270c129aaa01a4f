/*
 * Creates one skip-TP-derivation entry through the system manager and fills its CAN cluster from
 * the text of a CAN-CLUSTER-REF child.
 */
using GenTool_CsAsrSystemDesc.DbExtension;

namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class SkipTpDerivationPopulator:DataPopulator
    {
        private const string CAN_CLUSTER_REF = "CAN-CLUSTER-REF";

        private readonly ISkipTpDerivation currentSkipTpDerivation;
        private readonly ISystemManager systemManager;

        public SkipTpDerivationPopulator(ISystemManager systemManager)
        {
            currentSkipTpDerivation = systemManager.CreateSkipTpDerivation();

            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == CAN_CLUSTER_REF)
            {
                // Returns this populator for the reference element, so the element's text arrives
                // in the setter below. If several references occur, each lookup overwrites the
                // previous CanCluster.
                return this;
            }

            return base.GetDataPopulator(element);
        }

        public override string ElementValue
        {
            set
            {
                currentSkipTpDerivation.CanCluster = systemManager.GetCanCluster(value);
            }
        }
    }
}
