/*
 * Records partial-networking system triggers of a send condition. The three vehicle-state elements
 * only set a flag and return this populator. Each element text then becomes a key in
 * SystemTriggersPn, with the flag as its value: true for the basic state and false for both
 * functional states.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class PnSendConditionSystemTriggerPopulator : PropertyPopulator
    {
        #region Constants

        private const string BASIC_PN_VEHICLE_STATE = "BASIC-PN-VEHICLE-STATE";
        private const string FUNCTIONAL_PN_VEHICLE_STATE_ON =
            "FUNCTIONAL-PN-VEHICLE-STATE-ON";
        private const string FUNCTIONAL_PN_VEHICLE_STATE_OFF =
            "FUNCTIONAL-PN-VEHICLE-STATE-OFF";

        #endregion

        #region Fields

        private readonly PnSendConditionType currentPnSendCondition;

        /// <summary>
        /// Keeps its last setting until another of the three state elements is opened; text that
        /// comes before any of them is stored as false.
        /// </summary>
        private bool basicPn = false;

        #endregion
        public PnSendConditionSystemTriggerPopulator(
            PnSendConditionType currentPnSendCondition)
        {
            this.currentPnSendCondition = currentPnSendCondition;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == BASIC_PN_VEHICLE_STATE)
            {
                this.basicPn = true;
                return this;
            }

            if (element == FUNCTIONAL_PN_VEHICLE_STATE_ON)
            {
                this.basicPn = false;
                return this;
            }

            if (element == FUNCTIONAL_PN_VEHICLE_STATE_OFF)
            {
                this.basicPn = false;
                return this;
            }

            return base.GetDataPopulator(element);
        }

        public override string ElementValue
        {
            set
            {
                // The first occurrence of a trigger name wins: "X" seen under
                // BASIC-PN-VEHICLE-STATE and later under FUNCTIONAL-PN-VEHICLE-STATE-ON keeps
                // true, and the duplicate key raises no exception.
                if (this.currentPnSendCondition
                    .SystemTriggersPn.ContainsKey(value))
                {
                }
                else
                {
                    this.currentPnSendCondition
                        .SystemTriggersPn.Add(value, this.basicPn);
                }
            }
        }
    }
}
