/*
 * Dispatches the child elements of an extension document to per-element populators. Wrapper
 * elements such as FILTERING, NAMING and the plural list names return this same populator, so
 * their children are dispatched here again. Each singular entry gets a fresh populator that works
 * through the shared system manager. Names are compared exactly and without regard to nesting, so
 * an entry name resolves the same way at any depth under this populator. Unmatched names go to the
 * base class, and all attribute values are dropped.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension {
    internal class ExtractExtensionPopulator : DataPopulator {
        private const string BIDIRECTIONAL_PDU = "BIDIRECTIONAL-PDU";
        private const string BIDIRECTIONAL_PDUS = "BIDIRECTIONAL-PDUS";
        private const string CAN_CLUSTER_NAME = "CAN-CLUSTER-NAME";
        private const string CAN_CLUSTER_REF = "CAN-CLUSTER-REF";
        private const string CAN_TP_CONNECTION = "CAN-TP-CONNECTION";
        private const string ECU_INSTANCE_NAME = "ECU-INSTANCE-NAME";
        private const string FILTERING = "FILTERING";
        private const string FLEXRAY_CLUSTER_NAME = "FLEXRAY-CLUSTER-NAME";
        private const string FLEXRAY_CLUSTER_REF = "FLEXRAY-CLUSTER-REF";
        private const string GATEWAY_ROUTING = "GATEWAY-ROUTING";
        private const string I_PDU_TIMING = "I-PDU-TIMING";
        private const string I_PDU_TIMINGS = "I-PDU-TIMINGS";
        private const string LIN_CLUSTER_NAME = "LIN-CLUSTER-NAME";
        private const string LIN_TP_CONNECTION = "LIN-TP-CONNECTION";
        private const string NAMING = "NAMING";
        private const string PDU_GROUP = "PDU-GROUP";
        private const string PDU_GROUPS = "PDU-GROUPS";
        private const string PDU_GROUP_DEFINITION = "PDU-GROUP-DEFINITION";
        private const string PDU_GROUP_DEFINITIONS = "PDU-GROUP-DEFINITIONS";
        private const string PNC_CONFIGURATION = "PNC-CONFIGURATION";
        private const string SAFETY_PDU = "SAFETY-PDU";
        private const string SAFETY_PDUS = "SAFETY-PDUS";
        private const string SIGNAL_UPDATE_DEFINITION = "SIGNAL-UPDATE-DEFINITION";
        private const string SIGNAL_UPDATE_DEFINITIONS = "SIGNAL-UPDATE-DEFINITIONS";
        private const string SKIP_SAFETY_PDU_COMPLETION = "SKIP-SAFETY-PDU-COMPLETION";
        private const string SKIP_TP_DERIVATION = "SKIP-TP-DERIVATION";
        private const string SUB_CLUSTER = "SUB-CLUSTER";
        private const string SUB_CLUSTERS = "SUB-CLUSTERS";
        private const string SYSTEM_SIGNAL_GROUP = "SYSTEM-SIGNAL-GROUP";
        private const string SYSTEM_SIGNAL_GROUPS = "SYSTEM-SIGNAL-GROUPS";
        private const string SYSTEM_SIGNAL_NAME = "SYSTEM-SIGNAL-NAME";
        private const string TP_CONNECTIONS = "TP-CONNECTIONS";

        /// <summary>
        /// Handed to every child populator, so all entries act on one manager instance.
        /// </summary>
        private readonly ISystemManager systemManager;

        public ExtractExtensionPopulator(ISystemManager systemManager) {
            this.systemManager = systemManager;
        }

        /// <summary>
        /// Tests the element name against each constant in turn and returns on the first match. For
        /// example, inside SAFETY-PDUS this returns itself, and each nested SAFETY-PDU then
        /// resolves to a new SafetyPduPopulator, so every occurrence creates its own safety PDU.
        /// </summary>
        public override DataPopulator GetDataPopulator(string element) {
            // FILTERING carries no data of its own; returning this lets its cluster references be
            // matched here.
            if (element == FILTERING) {
                return this;
            }
            // Each CAN-CLUSTER-REF occurrence builds a new CanChannelFilterPopulator, whose
            // constructor calls CreateChannelFilter once; FLEXRAY-CLUSTER-REF works the same way
            // for FlexRay.
            if (element == CAN_CLUSTER_REF) {
                return new CanChannelFilterPopulator(systemManager);
            }
            if (element == FLEXRAY_CLUSTER_REF) {
                return new FlexrayChannelFilterPopulator(systemManager);
            }
            // NAMING is a wrapper like FILTERING; the cluster, ECU instance and system signal name
            // entries after this each get their own populator.
            if (element == NAMING) {
                return this;
            }
            if (element == CAN_CLUSTER_NAME) {
                return new CanClusterNamePopulator(systemManager);
            }
            if (element == LIN_CLUSTER_NAME) {
                return new LinClusterNamePopulator(systemManager);
            }
            if (element == FLEXRAY_CLUSTER_NAME) {
                return new FlexrayClusterNamePopulator(systemManager);
            }
            if (element == ECU_INSTANCE_NAME) {
                return new EcuInstanceNamePopulator(systemManager);
            }
            if (element == SYSTEM_SIGNAL_NAME) {
                return new SystemSignalNamePopulator(systemManager);
            }
            // From here on the pattern is a plural wrapper that returns this, followed by its
            // singular entry, which gets a new populator on each occurrence.
            if (element == SYSTEM_SIGNAL_GROUPS) {
                return this;
            }
            if (element == SYSTEM_SIGNAL_GROUP) {
                return new SystemSignalGroupPopulator(systemManager);
            }
            if (element == SAFETY_PDUS) {
                return this;
            }
            if (element == SAFETY_PDU) {
                return new SafetyPduPopulator(systemManager);
            }
            if (element == BIDIRECTIONAL_PDUS) {
                return this;
            }
            if (element == BIDIRECTIONAL_PDU) {
                return new BidirectionalPduPopulator(systemManager);
            }
            if (element == PDU_GROUPS) {
                return this;
            }
            if (element == PDU_GROUP) {
                return new PduGroupPopulator(systemManager);
            }
            if (element == PDU_GROUP_DEFINITIONS) {
                return this;
            }
            if (element == PDU_GROUP_DEFINITION) {
                return new PduGroupDefinitionPopulator(systemManager);
            }
            if (element == SIGNAL_UPDATE_DEFINITIONS) {
                return this;
            }
            if (element == SIGNAL_UPDATE_DEFINITION) {
                return new SignalUpdateDefinitionPopulator(systemManager);
            }
            if (element == I_PDU_TIMINGS) {
                return this;
            }
            if (element == I_PDU_TIMING) {
                return new IPduTimingPopulator(systemManager);
            }
            if (element == SUB_CLUSTERS) {
                return this;
            }
            if (element == SUB_CLUSTER) {
                return new SubClusterPopulator(systemManager);
            }
            if (element == TP_CONNECTIONS) {
                return this;
            }
            // CAN and LIN TP connections share the TP-CONNECTIONS wrapper and are told apart only
            // by their own element names.
            if (element == CAN_TP_CONNECTION) {
                return new CanTpConnectionPopulator(systemManager);
            }
            if (element == LIN_TP_CONNECTION) {
                return new LinTpConnectionPopulator(systemManager);
            }
            // The remaining names are single settings with no wrapper; each is handled by its own
            // populator.
            if (element == SKIP_SAFETY_PDU_COMPLETION) {
                return new SkipSafetyPduCompletionPopulator(systemManager);
            }
            if (element == SKIP_TP_DERIVATION) {
                return new SkipTpDerivationPopulator(systemManager);
            }
            if (element == GATEWAY_ROUTING) {
                return new GatewayRoutingPopulator(systemManager);
            }
            if (element == PNC_CONFIGURATION) {
                return new PncConfigurationPopulator(systemManager);
            }

            return base.GetDataPopulator(element);
        }

        /// <summary>
        /// Overridden as a no-op, so attributes on elements handled by this populator are discarded
        /// instead of reaching the base setter.
        /// </summary>
        public override string AttributeValue {
            set {
                // do nothing
            }
        }
    }
}
