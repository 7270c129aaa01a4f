/*
 * Builds one included PDU on an ECU port and fills it from nested elements: a PDU triggering
 * reference, a list of included signals and a complete-PDU marker. The PDU is created as soon as
 * the populator is constructed, and its ID attribute is ignored.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class IncludedPduPopulator : ElementPopulator
    {
        private const string COMPLETE_PDU = "COMPLETE-PDU";
        private const string INCLUDED_SIGNAL = "INCLUDED-SIGNAL";
        private const string INCLUDED_SIGNALS = "INCLUDED-SIGNALS";
        private const string PDU_TRIGGERING_REF = "PDU-TRIGGERING-REF";
        private readonly IIncludedPdu currentIncludedPdu;
        private readonly SystemManager systemManager;

        /// <summary>
        /// Because the included PDU is created here, each new instance adds a PDU to the port even
        /// if no child element follows.
        /// </summary>
        public IncludedPduPopulator(IECUPort currentECUPort, SystemManager systemManager)
        {
            currentIncludedPdu = currentECUPort.CreateIncludedPdu();
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            // The null check covers a port that returned no PDU; in that case no child element
            // gets a populator.
            if (currentIncludedPdu == null)
            {
                return null;
            }

            if (element == PDU_TRIGGERING_REF)
            {
                return new PduTriggeringRefPopulator(currentIncludedPdu);
            }

            if (element == INCLUDED_SIGNALS)
            {
                return this;
            }

            if (element == INCLUDED_SIGNAL)
            {
                return new IncludedSignalPopulator(currentIncludedPdu, systemManager);
            }

            // COMPLETE-PDU acts as a marker: its presence alone sets the flag, so it needs no
            // populator of its own.
            if (element == COMPLETE_PDU)
            {
                currentIncludedPdu.CompletePdu = true;
                return null;
            }

            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                if (attribute == RootObjectPopulator.ID)
                {
                    return;
                }

                base.AttributeValue = value;
            }
        }
    }
}
