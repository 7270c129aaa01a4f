/*
 * Turns an ID-REF attribute into a PDU through the SystemManager and assigns it to the Pdu
 * property of the owner passed to the constructor. That owner is a PDU triggering, a PDU instance,
 * a static PDU instance or a switched PDU instance. Each constructor fills exactly one owner field
 * and leaves the other three null, so a reference makes at most one assignment. Every other
 * attribute is passed to the base populator.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using FibexModel;

    internal class PduRefPopulator : PropertyPopulator
    {
        /// <summary>
        /// Only the field matching the constructor used is set; the rest remain null and are
        /// skipped by the checks in the setter.
        /// </summary>
        private readonly IPduTriggering currentPduTriggering;
        private readonly IPduInstance currentPduInstance;
        private readonly IStaticPduInstance currentStaticPduInstance;
        private readonly ISwitchedPduInstance currentSwitchedPduInstance;
        private readonly SystemManager systemManager;

        public PduRefPopulator(IPduTriggering currentPduTriggering, SystemManager systemManager)
        {
            this.currentPduTriggering = currentPduTriggering;
            this.systemManager = systemManager;
        }

        public PduRefPopulator(IPduInstance currentPduInstance, SystemManager systemManager)
        {
            this.currentPduInstance = currentPduInstance;
            this.systemManager = systemManager;
        }

        public PduRefPopulator(IStaticPduInstance currentStaticPduInstance, SystemManager systemManager)
        {
            this.currentStaticPduInstance = currentStaticPduInstance;
            this.systemManager = systemManager;
        }

        public PduRefPopulator(ISwitchedPduInstance currentSwitchedPduInstance, SystemManager systemManager)
        {
            this.currentSwitchedPduInstance = currentSwitchedPduInstance;
            this.systemManager = systemManager;
        }

        public override String AttributeValue
        {
            set
            {
                if (this.attribute == ID_REF)
                {
                    // These checks run in sequence rather than as else-if, but with a single owner
                    // set only one branch fires. GetPdu is therefore called once per reference.
                    if (this.currentPduTriggering != null)
                    {
                        this.currentPduTriggering.Pdu = systemManager.GetPdu(value);
                    }
                    if (this.currentPduInstance != null)
                    {
                        this.currentPduInstance.Pdu = systemManager.GetPdu(value);
                    }
                    if (this.currentStaticPduInstance != null)
                    {
                        this.currentStaticPduInstance.Pdu = systemManager.GetPdu(value);
                    }
                    if (this.currentSwitchedPduInstance != null)
                    {
                        this.currentSwitchedPduInstance.Pdu = systemManager.GetPdu(value);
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
