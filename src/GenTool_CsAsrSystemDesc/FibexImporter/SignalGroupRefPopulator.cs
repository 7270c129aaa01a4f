/*
 * Resolves the signal group named by an ID-REF attribute through the system manager and stores it
 * on a signal instance.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class SignalGroupRefPopulator : PropertyPopulator
    {
        private readonly ISignalInstance currentSignalInstance;
        private readonly SystemManager systemManager;

        public SignalGroupRefPopulator(ISignalInstance currentSignalInstance, SystemManager systemManager)
        {
            this.currentSignalInstance = currentSignalInstance;
            this.systemManager = systemManager;
        }

        public override string AttributeValue
        {
            set
            {
                // Only ID-REF is handled here; every other attribute goes to the base class.
                if (attribute == ID_REF)
                {
                    // A null signal instance skips the lookup, but the ID-REF is still consumed
                    // rather than passed to the base class.
                    if (currentSignalInstance != null)
                    {
                        currentSignalInstance.SignalGroup = systemManager.GetSignalGroup(value);
                    }
                    return;
                }

                base.AttributeValue = value;
            }
        }
    }
}
