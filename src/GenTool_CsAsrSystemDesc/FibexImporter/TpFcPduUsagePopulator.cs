/*
 * Resolves an ITpFcPduUsage of the given TP channel from the element's ID attribute and marks it
 * resolved. Its PDU-TRIGGERING-REF child then sets the referenced PDU triggering through the
 * system manager. Until the ID has been processed, every child gets null and other attributes are
 * ignored.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class TpFcPduUsagePopulator : ElementPopulator
    {
        #region Constants

        private const string PDU_TRIGGERING_REF = "PDU-TRIGGERING-REF";

        #endregion

        #region Fields

        private readonly SystemManager systemManager;

        private readonly ITpChannel currentTpChannel;

        private ITpFcPduUsage currentTpFcPduUsage;

        #endregion

        #region Constructor

        public TpFcPduUsagePopulator(ITpChannel currentTpChannel,
            SystemManager systemManager)
        {
            this.currentTpChannel = currentTpChannel;
            this.systemManager = systemManager;
        }

        #endregion

        public override DataPopulator GetDataPopulator(string element)
        {
            if (currentTpFcPduUsage == null)
            {
                return null;
            }

            if (element == PDU_TRIGGERING_REF)
            {
                return new PduTriggeringRefPopulator(currentTpFcPduUsage, systemManager);
            }

            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                if (this.attribute == ID)
                {
                    // The usage is looked up by the ID text on the channel passed to the
                    // constructor; the ID branch never reaches the DataPopulator handling.
                    this.currentTpFcPduUsage = this.currentTpChannel.GetTpFcPduUsage(value);
                    this.currentTpFcPduUsage.SetResolved();
                }
                else
                {
                    if (currentTpFcPduUsage == null)
                    { }
                    else
                    {
                        base.AttributeValue = value;
                    }
                }
            }
        }
    }
}
