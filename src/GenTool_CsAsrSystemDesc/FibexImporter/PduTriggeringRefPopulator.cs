/*
 * Resolves a PDU triggering reference for one of three owners: an included PDU, a TP PDU usage, or
 * a TP flow-control PDU usage. Each constructor sets only its own owner field. The ID_REF setter
 * assigns the triggering to every owner field that is not null.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using FibexModel;

    internal class PduTriggeringRefPopulator : PropertyPopulator
    {
        /// <summary>
        /// Only the field set by the constructor in use is non-null; the other two stay null.
        /// </summary>
        private readonly IIncludedPdu currentIncludedPdu;
        private readonly ITpPduUsage currentTpPduUsage;
        private readonly ITpFcPduUsage currentTpFcPduUsage;
        /// <summary>
        /// The included-PDU constructor leaves this null, because that path does not use
        /// SystemManager.
        /// </summary>
        private readonly SystemManager systemManager;

        public PduTriggeringRefPopulator(IIncludedPdu currentIncludedPdu)
        {
            this.currentIncludedPdu = currentIncludedPdu;
        }

        public PduTriggeringRefPopulator(ITpPduUsage currentTpPduUsage, SystemManager systemManager)
        {
            this.currentTpPduUsage = currentTpPduUsage;
            this.systemManager = systemManager;
        }

        public PduTriggeringRefPopulator(ITpFcPduUsage currentTpFcPduUsage, SystemManager systemManager)
        {
            this.currentTpFcPduUsage = currentTpFcPduUsage;
            this.systemManager = systemManager;
        }

        public override String AttributeValue
        {
            set
            {
                if (this.attribute == ID_REF)
                {
                    if (this.currentIncludedPdu != null)
                    {
                        // An included PDU looks the id up on the channel two parent levels above
                        // it, not in SystemManager. If there is no channel there, the reference is
                        // left unset.
                        if (this.currentIncludedPdu.Parent.Parent.Channel == null)
                        {
                            return;
                        }
                        this.currentIncludedPdu.PduTriggering = this.currentIncludedPdu.Parent.Parent.Channel.GetPduTriggering(value);
                    }
                    if (this.currentTpPduUsage != null)
                    {
                        // Both TP usages look the id up globally through SystemManager.
                        this.currentTpPduUsage.PduTriggering = systemManager.GetPduTriggering(value);
                    }
                    if (this.currentTpFcPduUsage != null)
                    {
                        this.currentTpFcPduUsage.PduTriggering = systemManager.GetPduTriggering(value);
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
