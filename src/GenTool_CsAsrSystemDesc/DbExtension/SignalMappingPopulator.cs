/*
 * Creates one signal mapping in a COM signal routing and dispatches its child elements: processing
 * information, and source or target I-PDU and system signal references.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class SignalMappingPopulator : DataPopulator
    {
        private const string PROCESSING = "PROCESSING";
        private const string SOURCE_I_PDU_REF = "SOURCE-I-PDU-REF";
        private const string SOURCE_SIGNAL_REF = "SOURCE-SIGNAL-REF";
        private const string TARGET_I_PDU_REF = "TARGET-I-PDU-REF";
        private const string TARGET_SIGNAL_REF = "TARGET-SIGNAL-REF";
        private readonly ISignalMapping currentSignalMapping;
        private readonly ISystemManager systemManager;

        public SignalMappingPopulator(IComSignalRouting currentComSignalRouting, ISystemManager systemManager)
        {
            // The mapping is added to the routing when the populator is built, so it exists even
            // if no child elements follow.
            currentSignalMapping = currentComSignalRouting.CreateSignalMapping();
            this.systemManager = systemManager;
        }

        /// <summary>
        /// Source and target references share the same handler classes; the boolean second argument
        /// selects the side, true for SOURCE-* and false for TARGET-*, so swapping it would attach
        /// a reference to the wrong end of the mapping.
        /// </summary>
        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == PROCESSING)
            {
                return new SignalProcessingPopulator(currentSignalMapping);
            }
            if (element == SOURCE_I_PDU_REF)
            {
                return new SignalIPduRefPopulator(currentSignalMapping, true, systemManager);
            }
            if (element == SOURCE_SIGNAL_REF)
            {
                return new SystemSignalRefPopulator(currentSignalMapping, true, systemManager);
            }
            if (element == TARGET_I_PDU_REF)
            {
                return new SignalIPduRefPopulator(currentSignalMapping, false, systemManager);
            }
            if (element == TARGET_SIGNAL_REF)
            {
                return new SystemSignalRefPopulator(currentSignalMapping, false, systemManager);
            }

            return base.GetDataPopulator(element);
        }
    }
}
