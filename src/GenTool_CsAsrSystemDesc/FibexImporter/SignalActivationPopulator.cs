/*
 * Records the activation entries of a signal. A BASIC-PN-VEHICLE-STATE or
 * FUNCTIONAL-PN-VEHICLE-STATE-ON child sets a flag and is handled by this same instance, and the
 * text that follows is added to the signal's SignalActivationPns together with that flag.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    /// <summary>
    /// Signal Activation populator.
    /// </summary>
    class SignalActivationPopulator : PropertyPopulator
    {
        private const string ACTIVE_TIME = "ACTIVE-TIME";
        private const string BASIC_PN_VEHICLE_STATE = "BASIC-PN-VEHICLE-STATE";
        private const string FUNCTIONAL_PN_VEHICLE_STATE_ON =
            "FUNCTIONAL-PN-VEHICLE-STATE-ON";

        private readonly ISignal currentSignal;
        /// <summary>
        /// True after BASIC-PN-VEHICLE-STATE and false after FUNCTIONAL-PN-VEHICLE-STATE-ON; the
        /// text is stored with whichever of the two was opened last.
        /// </summary>
        private bool basicPn;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="currentSignal">current signal</param>
        public SignalActivationPopulator(ISignal currentSignal)
        {
            this.currentSignal = currentSignal;
        }

        /// <see cref="DataPopulator.GetDataPopulator(
        /// System.String)"/>
        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == BASIC_PN_VEHICLE_STATE)
            {
                basicPn = true;
                return this;
            }
            if (element == FUNCTIONAL_PN_VEHICLE_STATE_ON)
            {
                basicPn = false;
                return this;
            }
            if (element == ACTIVE_TIME)
            {
                // ACTIVE-TIME and its contents are skipped.
                return null;
            }
            return base.GetDataPopulator(element);
        }

        /// <see cref="DataPopulator.ElementValue"/>
        public override string ElementValue
        {
            set
            {
                // The first entry for a name wins. For example, text "PN1" under
                // BASIC-PN-VEHICLE-STATE stores PN1 with true, and a later PN1 under the
                // functional element is ignored.
                if (currentSignal.SignalActivationPns.ContainsKey(value))
                {
                    return;
                }

                currentSignal.SignalActivationPns.Add(value, basicPn);
            }
        }
    }
}
