/*
 * Fills in one PNC ECU, which the enclosing PNC cluster creates when this populator is
 * constructed. Each recognised child element gets a small nested populator bound to that ECU,
 * which parses the element's text and sets one property. The ECU instance reference and the PNC
 * groups get populators that also receive the system manager. Numbers and booleans are read with
 * TryParse, so text that does not parse leaves the property as it was instead of throwing.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {
    internal class PncEcuPopulator : DataPopulator {
        private const string ECU_INSTANCE_REF = "ECU-INSTANCE-REF";
        private const string ECU_SOURCE_NODE_IDENTIFIER = "ECU-SOURCE-NODE-IDENTIFIER";
        private const string PNC_GATEWAY_TYPE = "PNC-GATEWAY-TYPE";
        private const string PNC_GROUP = "PNC-GROUP";
        private const string PNC_GROUPS = "PNC-GROUPS";
        private const string PNC_WAKEUP_CAN_ID = "PNC-WAKEUP-CAN-ID";
        private const string PNC_WAKEUP_CAN_ID_EXTENDED = "PNC-WAKEUP-CAN-ID-EXTENDED";
        private const string PNC_WAKEUP_CAN_ID_MASK = "PNC-WAKEUP-CAN-ID-MASK";
        private const string PNC_WAKEUP_DATA_MASK = "PNC-WAKEUP-DATA-MASK";
        private const string PNC_WAKEUP_DLC = "PNC-WAKEUP-DLC";

        /// <summary>
        /// Shared by every nested populator below, so all values read inside one element of this
        /// kind land on the same ECU.
        /// </summary>
        private readonly IPncEcu currentPncEcu;
        /// <summary>
        /// Passed on only to the ECU-instance reference and PNC group populators; the value
        /// populators need just the ECU.
        /// </summary>
        private readonly ISystemManager systemManager;

        public PncEcuPopulator(IPncCluster currentPncCluster, ISystemManager systemManager) {
            currentPncEcu = currentPncCluster.CreatePncEcu();
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element) {
            if (element == ECU_INSTANCE_REF) {
                return new EcuInstanceRefPopulator(currentPncEcu, systemManager);
            }
            if (element == ECU_SOURCE_NODE_IDENTIFIER) {
                // This element gets no populator: null is returned, so nothing from it is stored
                // on the ECU here.
                return null;
            }
            if (element == PNC_GATEWAY_TYPE) {
                return new PncGatewayTypePopulator(currentPncEcu);
            }
            if (element == PNC_WAKEUP_CAN_ID) {
                return new PncWakeupCanIDPopulator(currentPncEcu);
            }
            if (element == PNC_WAKEUP_CAN_ID_EXTENDED) {
                return new PncWakeupCanIDExtendedPopulator(currentPncEcu);
            }
            if (element == PNC_WAKEUP_CAN_ID_MASK) {
                return new PncWakeupCanIDMaskPopulator(currentPncEcu);
            }
            if (element == PNC_WAKEUP_DATA_MASK) {
                return new PncWakeupDataMaskPopulator(currentPncEcu);
            }
            if (element == PNC_WAKEUP_DLC) {
                return new PncWakeupDlcPopulator(currentPncEcu);
            }
            // PNC-GROUPS only wraps the groups; returning this lets each nested PNC-GROUP reach
            // the check below and get its own PncGroupPopulator.
            if (element == PNC_GROUPS) {
                return this;
            }
            if (element == PNC_GROUP) {
                return new PncGroupPopulator(currentPncEcu, systemManager);
            }

            return base.GetDataPopulator(element);
        }

        /// <summary>
        /// Maps the gateway type text using exact, case-sensitive comparison: 'PASSIVE' sets
        /// Passive, while 'passive' or any unknown text leaves the previous value.
        /// </summary>
        private class PncGatewayTypePopulator : DataPopulator {
            private const string PNC_GATEWAY_TYPE__NONE = "NONE";
            private const string PNC_GATEWAY_TYPE__ACTIVE = "ACTIVE";
            private const string PNC_GATEWAY_TYPE__PASSIVE = "PASSIVE";

            private readonly IPncEcu currentPncEcu;

            public PncGatewayTypePopulator(IPncEcu currentPncEcu) {
                this.currentPncEcu = currentPncEcu;
            }

            public override string ElementValue {
                set {
                    if (value == PNC_GATEWAY_TYPE__NONE) {
                        currentPncEcu.PncGatewayType = PncGatewayType.None;
                    } else if (value == PNC_GATEWAY_TYPE__ACTIVE) {
                        currentPncEcu.PncGatewayType = PncGatewayType.Active;
                    } else if (value == PNC_GATEWAY_TYPE__PASSIVE) {
                        currentPncEcu.PncGatewayType = PncGatewayType.Passive;
                    }
                }
            }
        }

        private class PncWakeupCanIDPopulator : DataPopulator {
            private readonly IPncEcu currentPncEcu;

            public PncWakeupCanIDPopulator(IPncEcu currentPncEcu) {
                this.currentPncEcu = currentPncEcu;
            }

            public override string ElementValue {
                set {
                    long currentPncWakeUpCANId;
                    // Parsing with default integer styles accepts only decimal digits, an optional
                    // sign and surrounding spaces, so a hex text such as '0x1B' fails and the CAN
                    // ID keeps its prior value.
                    if (long.TryParse(value, out currentPncWakeUpCANId)) {
                        currentPncEcu.PncWakeupCanID = currentPncWakeUpCANId;
                    }
                }
            }
        }

        private class PncWakeupCanIDExtendedPopulator : DataPopulator {
            private readonly IPncEcu currentPncEcu;

            public PncWakeupCanIDExtendedPopulator(IPncEcu currentPncEcu) {
                this.currentPncEcu = currentPncEcu;
            }

            public override string ElementValue {
                set {
                    bool currentPncWakeupCanIDExtended;
                    // bool.TryParse accepts 'true' or 'false' in any letter case; '1' or 'yes'
                    // fail and leave the extended flag unchanged.
                    if (bool.TryParse(value, out currentPncWakeupCanIDExtended)) {
                        currentPncEcu.PncWakeupCanIDExtended = currentPncWakeupCanIDExtended;
                    }
                }
            }
        }

        private class PncWakeupCanIDMaskPopulator : DataPopulator {
            private readonly IPncEcu currentPncEcu;

            public PncWakeupCanIDMaskPopulator(IPncEcu currentPncEcu) {
                this.currentPncEcu = currentPncEcu;
            }

            public override string ElementValue {
                set {
                    ulong currentPncWakeUpCANIdMask;
                    // Unsigned parsing rejects a negative text such as '-1' and leaves the mask
                    // unchanged; any decimal value up to 18446744073709551615 is accepted.
                    if (ulong.TryParse(value, out currentPncWakeUpCANIdMask)) {
                        currentPncEcu.PncWakeupCanIDMask = currentPncWakeUpCANIdMask;
                    }
                }
            }
        }

        private class PncWakeupDataMaskPopulator : DataPopulator {
            private readonly IPncEcu currentPncEcu;

            public PncWakeupDataMaskPopulator(IPncEcu currentPncEcu) {
                this.currentPncEcu = currentPncEcu;
            }

            public override string ElementValue {
                set {
                    ulong currentPncWakeUpDataMask;
                    // Follows the same unsigned decimal rule as the CAN ID mask.
                    if (ulong.TryParse(value, out currentPncWakeUpDataMask)) {
                        currentPncEcu.PncWakeupDataMask = currentPncWakeUpDataMask;
                    }
                }
            }
        }

        private class PncWakeupDlcPopulator : DataPopulator {
            private readonly IPncEcu currentPncEcu;

            public PncWakeupDlcPopulator(IPncEcu currentPncEcu) {
                this.currentPncEcu = currentPncEcu;
            }

            public override string ElementValue {
                set {
                    long currentPncWakeUpDLC;
                    // No range check is applied, so any decimal that fits a long, for example 64,
                    // is stored as the DLC as it is.
                    if (long.TryParse(value, out currentPncWakeUpDLC)) {
                        currentPncEcu.PncWakeupDlc = currentPncWakeUpDLC;
                    }
                }
            }
        }
    }
}
