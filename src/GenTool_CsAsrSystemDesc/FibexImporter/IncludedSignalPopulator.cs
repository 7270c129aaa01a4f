/*
 * Builds one included signal per element. The constructor immediately asks the included PDU to
 * create it, so no ID lookup is needed. The only child handled here, the signal instance
 * reference, goes to a populator bound to that signal and the SystemManager.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class IncludedSignalPopulator : ElementPopulator
    {
        private const string SIGNAL_INSTANCE_REF = "SIGNAL-INSTANCE-REF";

        private readonly IIncludedSignal currentIncludedSignal;

        private readonly SystemManager systemManager;

        #region IncludedSignalPopulator

        public IncludedSignalPopulator(IIncludedPdu currentIncludedPdu, SystemManager systemManager)
        {
            currentIncludedSignal = currentIncludedPdu.CreateIncludedSignal();
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (currentIncludedSignal == null)
            {
                return null;
            }
            else if (element == SIGNAL_INSTANCE_REF)
            {
                return new SignalInstanceRefPopulator(currentIncludedSignal, systemManager);
            }
            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                // The ID attribute is discarded because the signal comes from its creation, not
                // from a lookup; every other attribute reaches the base class.
                if (attribute == ID)
                {
                    return;
                }
                base.AttributeValue = value;
            }
        }

        #endregion
    }
}
