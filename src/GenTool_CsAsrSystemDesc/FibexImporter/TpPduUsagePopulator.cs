/*
 * Fills one ITpPduUsage taken from the ITpChannel given at construction. The ID attribute fetches
 * the usage by ID and marks it resolved. The PDU-TRIGGERING-REF child then goes to a populator
 * bound to that usage and the SystemManager.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class TpPduUsagePopulator : ElementPopulator
    {
        private const string PDU_TRIGGERING_REF = "PDU-TRIGGERING-REF";

        private readonly ITpChannel currentTpChannel;

        private ITpPduUsage currentTpPduUsage;

        private readonly SystemManager systemManager;

        #region TpPduUsagePopulator

        public TpPduUsagePopulator(ITpChannel currentTpChannel, SystemManager systemManager)
        {
            this.currentTpChannel = currentTpChannel;
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            // No child is accepted before the ID, and other attributes are dropped until then.
            if (currentTpPduUsage == null)
            {
                return null;
            }
            else if (element == PDU_TRIGGERING_REF)
            {
                return new PduTriggeringRefPopulator(currentTpPduUsage, systemManager);
            }
            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                if (attribute == ID)
                {
                    // Example: ID "U1" calls GetTpPduUsage("U1") on the channel; a later ID
                    // attribute on the same populator would replace the current usage.
                    currentTpPduUsage = currentTpChannel.GetTpPduUsage(value);
                    currentTpPduUsage.SetResolved();
                }
                else
                {
                    if (currentTpPduUsage == null)
                    {
                        return;
                    }
                    base.AttributeValue = value;
                }
            }
        }

        #endregion
    }
}
