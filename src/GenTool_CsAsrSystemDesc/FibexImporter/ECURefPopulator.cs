/*
 * Sets the ECU of either an ITpEcu or an IGateway from an ECU reference. The ID-REF attribute is
 * resolved through the SystemManager and assigned to whichever target the constructor received.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class ECURefPopulator : PropertyPopulator
    {
        private readonly ITpEcu currentTpEcu;

        private readonly IGateway currentGateway;

        private readonly SystemManager systemManager;

        #region ECURefPopulator

        /// <summary>
        /// Each constructor fills only one target field and leaves the other null, which is how the
        /// setter tells the two cases apart.
        /// </summary>
        public ECURefPopulator(ITpEcu currentTpEcu, SystemManager systemManager)
        {
            this.currentTpEcu = currentTpEcu;
            this.systemManager = systemManager;
        }

        public ECURefPopulator(IGateway currentGateway, SystemManager systemManager)
        {
            this.currentGateway = currentGateway;
            this.systemManager = systemManager;
        }

        public override string AttributeValue
        {
            set
            {
                if (attribute == ID_REF)
                {
                    if (currentTpEcu != null)
                    {
                        // GetECU is called separately for each non-null target; attributes other
                        // than ID-REF go to the base class.
                        currentTpEcu.ECU = systemManager.GetECU(value);
                    }
                    if (currentGateway != null)
                    {
                        currentGateway.ECU = systemManager.GetECU(value);
                    }
                }
                else
                {
                    base.AttributeValue = value;
                }
            }
        }

        #endregion
    }
}
