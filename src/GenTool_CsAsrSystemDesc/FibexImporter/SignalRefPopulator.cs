/*
 * Points a signal instance or an ordered signal at the signal named by the ID_REF attribute,
 * looked up through SystemManager. Other attributes go to the base setter.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using FibexModel;

    internal class SignalRefPopulator : PropertyPopulator
    {
        /// <summary>
        /// Only one of these two fields is set, by whichever constructor was used.
        /// </summary>
        private readonly ISignalInstance currentSignalInstance;
        private readonly IOrderedSignal currentOrderedSignal;
        private readonly SystemManager systemManager;

        public SignalRefPopulator(ISignalInstance currentSignalInstance, SystemManager systemManager)
        {
            this.currentSignalInstance = currentSignalInstance;
            this.systemManager = systemManager;
        }

        public SignalRefPopulator(IOrderedSignal currentOrderedSignal, SystemManager systemManager)
        {
            this.currentOrderedSignal = currentOrderedSignal;
            this.systemManager = systemManager;
        }

        public override String AttributeValue
        {
            set
            {
                if (this.attribute == ID_REF)
                {
                    if (this.currentSignalInstance != null)
                    {
                        // Each owner has its own null check, so only the owner that was set
                        // receives the signal looked up for this id.
                        this.currentSignalInstance.Signal = systemManager.GetSignal(value);
                    }
                    if (this.currentOrderedSignal != null)
                    {
                        this.currentOrderedSignal.Signal = systemManager.GetSignal(value);
                    }
                }
                else
                {
                    base.AttributeValue = value;
                }
            }
        }
    }
}
