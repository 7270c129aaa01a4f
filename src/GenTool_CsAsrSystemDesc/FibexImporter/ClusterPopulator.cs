/*
 * Fills a cluster object from the XML element that describes it and from its nested child
 * elements. The ID attribute on the element looks the cluster up through the system manager and
 * marks it resolved; until that happens every child element and most attributes are ignored. Each
 * known child element name is then mapped to a small populator that writes one cluster property
 * found by reflection, or to a helper for channels, protocol, bit counting or multicast groups.
 * Wrapper elements such as the channel reference list and the wake-up block return this same
 * populator, so their children are matched against the same table.
 */
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class ClusterPopulator : RootObjectPopulator
    {
        #region Constants

        /// <summary>
        /// Element names are compared by exact, case-sensitive string equality in GetDataPopulator;
        /// a child whose name matches none of these falls through to the base populator.
        /// </summary>
        private const string BIT_COUNTING_POLICY           = "BIT-COUNTING-POLICY";
        private const string CHANNEL_REF                   = "CHANNEL-REF";
        private const string CHANNEL_REFS                  = "CHANNEL-REFS";
        private const string IS_HIGH_LOW_BIT_ORDER         = "IS-HIGH-LOW-BIT-ORDER";
        private const string MAC_MULTICAST_GROUP           = "MAC-MULTICAST-GROUP";
        private const string MAC_MULTICAST_GROUPS          = "MAC-MULTICAST-GROUPS";
        private const string MANUFACTURER_EXTENSION        = "MANUFACTURER-EXTENSION";
        private const string MAX_FRAME_LENGTH              = "MAX-FRAME-LENGTH";
        private const string MEDIUM                        = "MEDIUM";
        private const string NUMBER_OF_CYCLES              = "NUMBER-OF-CYCLES";
        private const string PROTOCOL                      = "PROTOCOL";
        private const string PROTOCOL_VERSION              = "PROTOCOL-VERSION";
        private const string SPEED                         = "SPEED";
        private const string COLD_START_ATTEMPTS           = "COLD-START-ATTEMPTS";
        private const string ACTION_POINT_OFFSET           = "ACTION-POINT-OFFSET";
        private const string DYNAMIC_SLOT_IDLE_PHASE       = "DYNAMIC-SLOT-IDLE-PHASE";
        private const string MINISLOT                      = "MINISLOT";
        private const string MINISLOT_ACTION_POINT_OFFSET  = "MINISLOT-ACTION-POINT-OFFSET";
        private const string N_I_T                         = "N-I-T";
        private const string SAMPLE_CLOCK_PERIOD           = "SAMPLE-CLOCK-PERIOD";
        private const string STATIC_SLOT                   = "STATIC-SLOT";
        private const string SYMBOL_WINDOW                 = "SYMBOL-WINDOW";
        private const string T_S_S_TRANSMITTER             = "T-S-S-TRANSMITTER";
        private const string WAKE_UP                       = "WAKE-UP";
        private const string WAKE_UP_SYMBOL_RX_IDLE        = "WAKE-UP-SYMBOL-RX-IDLE";
        private const string WAKE_UP_SYMBOL_RX_LOW         = "WAKE-UP-SYMBOL-RX-LOW";
        private const string WAKE_UP_SYMBOL_RX_WINDOW      = "WAKE-UP-SYMBOL-RX-WINDOW";
        private const string WAKE_UP_SYMBOL_TX_IDLE        = "WAKE-UP-SYMBOL-TX-IDLE";
        private const string WAKE_UP_SYMBOL_TX_LOW         = "WAKE-UP-SYMBOL-TX-LOW";
        private const string LISTEN_NOISE                  = "LISTEN-NOISE";
        private const string MACRO_PER_CYCLE               = "MACRO-PER-CYCLE";
        private const string MACROTICK                     = "MACROTICK";
        private const string MAX_INITIALIZATION_ERROR      = "MAX-INITIALIZATION-ERROR";
        private const string MAX_WITHOUT_CLOCK_CORRECTION_FATAL = "MAX-WITHOUT-CLOCK-CORRECTION-FATAL";
        private const string MAX_WITHOUT_CLOCK_CORRECTION_PASSIVE =	"MAX-WITHOUT-CLOCK-CORRECTION-PASSIVE";
        private const string NETWORK_MANAGEMENT_VECTOR_LENGTH       = "NETWORK-MANAGEMENT-VECTOR-LENGTH";
        private const string NUMBER_OF_MINISLOTS           = "NUMBER-OF-MINISLOTS";
        private const string NUMBER_OF_STATIC_SLOTS        = "NUMBER-OF-STATIC-SLOTS";
        private const string OFFSET_CORRECTION_START       = "OFFSET-CORRECTION-START";
        private const string PAYLOAD_LENGTH_STATIC         = "PAYLOAD-LENGTH-STATIC";
        private const string SYNC_NODE_MAX                 = "SYNC-NODE-MAX";
        private const string CAS_RX_LOW_MAX                = "CAS-RX-LOW-MAX";
        private const string CAS_RX_LOW_MIN                = "CAS-RX-LOW-MIN";
        private const string BIT                           = "BIT";
        private const string CYCLE                         = "CYCLE";
        private const string CLUSTER_DRIFT_DAMPING         = "CLUSTER-DRIFT-DAMPING";
        private const string OFFSET_CORRECTION_MAX         = "OFFSET-CORRECTION-MAX";

        #endregion

        /// <summary>
        /// Reflected cluster properties shared by every ClusterPopulator instance. They stay null
        /// until the first ID attribute is handled and are then filled once from the runtime type
        /// of that first cluster. Later clusters are written through the same PropertyInfo objects,
        /// so they must be of a type those properties belong to.
        /// </summary>
        private static PropertyInfo PROP_IS_HIGH_LOW_BIT_ORDER;
        private static PropertyInfo PROP_MAX_FRAME_LENGTH;
        private static PropertyInfo PROP_PROTOCOL_VERSION;
        private static PropertyInfo PROP_NUMBER_OF_CYCLES;
        private static PropertyInfo PROP_SPEED;
        private static PropertyInfo PROP_COLD_START_ATTEMPTS;
        private static PropertyInfo PROP_ACTION_POINT_OFFSET;
        private static PropertyInfo PROP_DYNAMIC_SLOT_IDLE_PHASE;
        private static PropertyInfo PROP_MINISLOT;
        private static PropertyInfo PROP_MINISLOT_ACTION_POINT_OFFSET;
        private static PropertyInfo PROP_N_I_T;
        private static PropertyInfo PROP_SAMPLE_CLOCK_PERIOD;
        private static PropertyInfo PROP_STATIC_SLOT;
        private static PropertyInfo PROP_SYMBOL_WINDOW;
        private static PropertyInfo PROP_T_S_S_TRANSMITTER;
        private static PropertyInfo PROP_WAKE_UP_SYMBOL_RX_IDLE;
        private static PropertyInfo PROP_WAKE_UP_SYMBOL_RX_LOW;
        private static PropertyInfo PROP_WAKE_UP_SYMBOL_RX_WINDOW;
        private static PropertyInfo PROP_WAKE_UP_SYMBOL_TX_IDLE;
        private static PropertyInfo PROP_WAKE_UP_SYMBOL_TX_LOW;
        private static PropertyInfo PROP_LISTEN_NOISE;
        private static PropertyInfo PROP_MACRO_PER_CYCLE;
        private static PropertyInfo PROP_MACROTICK;
        private static PropertyInfo PROP_MAX_INITIALIZATION_ERROR;
        private static PropertyInfo PROP_MAX_WITHOUT_CLOCK_CORRECTION_FATAL;
        private static PropertyInfo PROP_MAX_WITHOUT_CLOCK_CORRECTION_PASSIVE;
        private static PropertyInfo PROP_NETWORK_MANAGEMENT_VECTOR_LENGTH;
        private static PropertyInfo PROP_NUMBER_OF_MINISLOTS;
        private static PropertyInfo PROP_NUMBER_OF_STATIC_SLOTS;
        private static PropertyInfo PROP_OFFSET_CORRECTION_START;
        private static PropertyInfo PROP_PAYLOAD_LENGTH_STATIC;
        private static PropertyInfo PROP_SYNC_NODE_MAX;
        private static PropertyInfo PROP_CAS_RX_LOW_MAX;
        private static PropertyInfo PROP_CAS_RX_LOW_MIN;
        private static PropertyInfo PROP_BIT;
        private static PropertyInfo PROP_CYCLE;
        private static PropertyInfo PROP_CLUSTER_DRIFT_DAMPING;
        private static PropertyInfo PROP_OFFSET_CORRECTION_MAX;

        /// <summary>
        /// The cluster being filled. It is null until the ID attribute arrives, and both
        /// GetDataPopulator and AttributeValue treat null as meaning the element has not been
        /// identified yet.
        /// </summary>
        private ICluster currentCluster;

        /// <summary>
        /// Starts with no cluster; the cluster is chosen later by the ID attribute. The system
        /// manager goes to the base class and is used later to look up the cluster and its
        /// channels.
        /// </summary>
        public ClusterPopulator(SystemManager systemManager)
            : base(systemManager)
        {
        }

        /// <summary>
        /// Hands the cluster to RootObjectPopulator as the current named element; this is null
        /// before the ID attribute has been read.
        /// </summary>
        protected override INamedElement CurrentObject
        {
            get { return currentCluster; }
        }

        /// <summary>
        /// Picks the populator for a child element by comparing its name against the constants in
        /// turn; the first match wins, and names that match none go to the base class. For example,
        /// a SPEED child yields a LongValuePopulator bound to the cluster's Speed property, while a
        /// MACROTICK child yields a DoubleValuePopulator bound to Macrotick.
        /// </summary>
        public override DataPopulator GetDataPopulator(string element)
        {
            // Child elements seen before the ID attribute has set the cluster get no populator,
            // because every populator below needs the cluster as its target.
            if (currentCluster == null)
            {
                return null;
            }

            if (element == SPEED)
            {
                return new LongValuePopulator(currentCluster, PROP_SPEED);
            }

            if (element == IS_HIGH_LOW_BIT_ORDER)
            {
                return new BoolValuePopulator(currentCluster, PROP_IS_HIGH_LOW_BIT_ORDER);
            }

            // Bit counting policy and protocol get dedicated populators instead of a reflected
            // property setter; both receive the cluster directly.
            if (element == BIT_COUNTING_POLICY)
            {
                return new BitCountingPolicyPopulator(currentCluster);
            }

            if (element == PROTOCOL)
            {
                return new ProtocolPopulator(currentCluster);
            }

            if (element == PROTOCOL_VERSION)
            {
                return new StringValuePopulator(currentCluster, PROP_PROTOCOL_VERSION);
            }

            // CHANNEL-REFS only wraps the individual references. Returning this lets each
            // CHANNEL-REF inside it be matched here, where it gets a ChannelRefPopulator that adds
            // one channel to the cluster.
            if (element == CHANNEL_REFS)
            {
                return this;
            }

            if (element == CHANNEL_REF)
            {
                return new ChannelRefPopulator(currentCluster, systemManager);
            }

            // MEDIUM and MANUFACTURER-EXTENSION are matched only to return null. This keeps them
            // from reaching the base class, and nothing is created for them.
            if (element == MEDIUM)
            {
                return null;
            }

            if (element == NUMBER_OF_CYCLES)
            {
                return new LongValuePopulator(currentCluster, PROP_NUMBER_OF_CYCLES);
            }

            if (element == MAX_FRAME_LENGTH)
            {
                return new LongValuePopulator(currentCluster, PROP_MAX_FRAME_LENGTH);
            }

            if (element == MANUFACTURER_EXTENSION)
            {
                return null;
            }


            // Most of the remaining scalar elements map to one cluster property through a
            // LongValuePopulator. SAMPLE-CLOCK-PERIOD, MACROTICK, MAX-INITIALIZATION-ERROR, BIT
            // and OFFSET-CORRECTION-MAX use a DoubleValuePopulator instead, so the populator kind
            // chosen for a name decides how its value is handled.
            if (element == COLD_START_ATTEMPTS)
            {
                return new LongValuePopulator(currentCluster, PROP_COLD_START_ATTEMPTS);
            }

            if (element == ACTION_POINT_OFFSET)
            {
                return new LongValuePopulator(currentCluster, PROP_ACTION_POINT_OFFSET);
            }

            if (element == DYNAMIC_SLOT_IDLE_PHASE)
            {
                return new LongValuePopulator(currentCluster, PROP_DYNAMIC_SLOT_IDLE_PHASE);
            }

            if (element == MINISLOT)
            {
                return new LongValuePopulator(currentCluster, PROP_MINISLOT);
            }

            if (element == MINISLOT_ACTION_POINT_OFFSET)
            {
                return new LongValuePopulator(currentCluster, PROP_MINISLOT_ACTION_POINT_OFFSET);
            }

            if (element == N_I_T)
            {
                return new LongValuePopulator(currentCluster, PROP_N_I_T);
            }

            if (element == SAMPLE_CLOCK_PERIOD)
            {
                return new DoubleValuePopulator(currentCluster, PROP_SAMPLE_CLOCK_PERIOD);
            }

            if (element == STATIC_SLOT)
            {
                return new LongValuePopulator(currentCluster, PROP_STATIC_SLOT);
            }

            if (element == SYMBOL_WINDOW)
            {
                return new LongValuePopulator(currentCluster, PROP_SYMBOL_WINDOW);
            }

            if (element == T_S_S_TRANSMITTER)
            {
                return new LongValuePopulator(currentCluster, PROP_T_S_S_TRANSMITTER);
            }

            // Returning this for WAKE-UP lets its nested elements, such as the WAKE-UP-SYMBOL-*
            // values, be matched by the checks that follow.
            if (element == WAKE_UP)
            {
                return this;
            }

            if (element == WAKE_UP_SYMBOL_RX_IDLE)
            {
                return new LongValuePopulator(currentCluster, PROP_WAKE_UP_SYMBOL_RX_IDLE);
            }

            if (element == WAKE_UP_SYMBOL_RX_LOW)
            {
                return new LongValuePopulator(currentCluster, PROP_WAKE_UP_SYMBOL_RX_LOW);
            }

            if (element == WAKE_UP_SYMBOL_RX_WINDOW)
            {
                return new LongValuePopulator(currentCluster, PROP_WAKE_UP_SYMBOL_RX_WINDOW);
            }

            if (element == WAKE_UP_SYMBOL_TX_IDLE)
            {
                return new LongValuePopulator(currentCluster, PROP_WAKE_UP_SYMBOL_TX_IDLE);
            }

            if (element == WAKE_UP_SYMBOL_TX_LOW)
            {
                return new LongValuePopulator(currentCluster, PROP_WAKE_UP_SYMBOL_TX_LOW);
            }

            if (element == LISTEN_NOISE)
            {
                return new LongValuePopulator(currentCluster, PROP_LISTEN_NOISE);
            }

            if (element == MACRO_PER_CYCLE)
            {
                return new LongValuePopulator(currentCluster, PROP_MACRO_PER_CYCLE);
            }

            if (element == MACROTICK)
            {
                return new DoubleValuePopulator(currentCluster, PROP_MACROTICK);
            }

            if (element == MAX_INITIALIZATION_ERROR)
            {
                return new DoubleValuePopulator(currentCluster, PROP_MAX_INITIALIZATION_ERROR);
            }

            if (element == MAX_WITHOUT_CLOCK_CORRECTION_FATAL)
            {
                return new LongValuePopulator(currentCluster, PROP_MAX_WITHOUT_CLOCK_CORRECTION_FATAL);
            }

            if (element == MAX_WITHOUT_CLOCK_CORRECTION_PASSIVE)
            {
                return new LongValuePopulator(currentCluster, PROP_MAX_WITHOUT_CLOCK_CORRECTION_PASSIVE);
            }

            if (element == NETWORK_MANAGEMENT_VECTOR_LENGTH)
            {
                return new LongValuePopulator(currentCluster, PROP_NETWORK_MANAGEMENT_VECTOR_LENGTH);
            }

            if (element == NUMBER_OF_MINISLOTS)
            {
                return new LongValuePopulator(currentCluster, PROP_NUMBER_OF_MINISLOTS);
            }

            if (element == NUMBER_OF_STATIC_SLOTS)
            {
                return new LongValuePopulator(currentCluster, PROP_NUMBER_OF_STATIC_SLOTS);
            }

            if (element == OFFSET_CORRECTION_START)
            {
                return new LongValuePopulator(currentCluster, PROP_OFFSET_CORRECTION_START);
            }

            if (element == PAYLOAD_LENGTH_STATIC)
            {
                return new LongValuePopulator(currentCluster, PROP_PAYLOAD_LENGTH_STATIC);
            }

            if (element == SYNC_NODE_MAX)
            {
                return new LongValuePopulator(currentCluster, PROP_SYNC_NODE_MAX);
            }

            if (element == CAS_RX_LOW_MAX)
            {
                return new LongValuePopulator(currentCluster, PROP_CAS_RX_LOW_MAX);
            }

            if (element == CAS_RX_LOW_MIN)
            {
                return new LongValuePopulator(currentCluster, PROP_CAS_RX_LOW_MIN);
            }

            if (element == BIT)
            {
                return new DoubleValuePopulator(currentCluster, PROP_BIT);
            }

            if (element == CYCLE)
            {
                return new LongValuePopulator(currentCluster, PROP_CYCLE);
            }

            if (element == CLUSTER_DRIFT_DAMPING)
            {
                return new LongValuePopulator(currentCluster, PROP_CLUSTER_DRIFT_DAMPING);
            }

            if (element == OFFSET_CORRECTION_MAX)
            {
                return new DoubleValuePopulator(currentCluster, PROP_OFFSET_CORRECTION_MAX);
            }

            // MAC-MULTICAST-GROUPS is another wrapper. Each MAC-MULTICAST-GROUP inside it gets its
            // own MacMulticastGroupPopulator for the cluster.
            if (element == MAC_MULTICAST_GROUPS)
            {
                return this;
            }

            if (element == MAC_MULTICAST_GROUP)
            {
                return new MacMulticastGroupPopulator(currentCluster);
            }

            // Names not matched above fall through to RootObjectPopulator.
            return base.GetDataPopulator(element);
        }

        /// <summary>
        /// FINAL_TYPE, FINAL_TYPE2 and OID attributes are dropped, and ID selects the cluster. Any
        /// other attribute reaches the base class only once a cluster has been set.
        /// </summary>
        public override string AttributeValue
        {
            set
            {
                if (attribute == RootObjectPopulator.FINAL_TYPE)
                {
                    return;
                }

                if (attribute == RootObjectPopulator.FINAL_TYPE2)
                {
                    return;
                }

                if (attribute == RootObjectPopulator.OID)
                {
                    return;
                }

                if (attribute == RootObjectPopulator.ID)
                {
                    // The cluster is looked up by its ID value and marked resolved before any
                    // child element is requested. XmlFibexReader delivers an element's attributes
                    // before it reads that element's children, so children always find
                    // currentCluster set.
                    currentCluster = systemManager.GetCluster(value);
                    currentCluster.SetResolved();

                    // The property table is filled only once for all instances, and a non-null
                    // IsHighLowBitOrder entry signals that it is done. If the first cluster's type
                    // had no such public property, GetProperty would return null here, and the
                    // whole lookup would run again on every later ID.
                    if (PROP_IS_HIGH_LOW_BIT_ORDER != null)
                    {
                        return;
                    }

                    // GetProperty finds public properties by exact name on the cluster's runtime
                    // type. If a cluster property is renamed, its entry here becomes null, and no
                    // error is raised at this point.
                    PROP_IS_HIGH_LOW_BIT_ORDER = currentCluster.GetType().GetProperty("IsHighLowBitOrder");
                    PROP_PROTOCOL_VERSION = currentCluster.GetType().GetProperty("ProtocolVersion");
                    PROP_NUMBER_OF_CYCLES = currentCluster.GetType().GetProperty("NumberOfCycles");
                    PROP_MAX_FRAME_LENGTH = currentCluster.GetType().GetProperty("MaxFrameLength");
                    PROP_SPEED = currentCluster.GetType().GetProperty("Speed");
                    PROP_COLD_START_ATTEMPTS = currentCluster.GetType().GetProperty("ColdStartAttempts");
                    PROP_ACTION_POINT_OFFSET = currentCluster.GetType().GetProperty("ActionPointOffset");
                    PROP_DYNAMIC_SLOT_IDLE_PHASE = currentCluster.GetType().GetProperty("DynamicSlotIdlePhase");
                    PROP_MINISLOT = currentCluster.GetType().GetProperty("Minislot");
                    PROP_MINISLOT_ACTION_POINT_OFFSET = currentCluster.GetType().GetProperty("MinislotActionPointOffset");
                    PROP_N_I_T = currentCluster.GetType().GetProperty("NIT");
                    PROP_SAMPLE_CLOCK_PERIOD = currentCluster.GetType().GetProperty("SampleClockPeriod");
                    PROP_STATIC_SLOT = currentCluster.GetType().GetProperty("StaticSlot");
                    PROP_SYMBOL_WINDOW = currentCluster.GetType().GetProperty("SymbolWindow");
                    PROP_T_S_S_TRANSMITTER = currentCluster.GetType().GetProperty("TSSTransmitter");
                    PROP_WAKE_UP_SYMBOL_RX_IDLE = currentCluster.GetType().GetProperty("WakeUpSymbolRxIdle"); ;
                    PROP_WAKE_UP_SYMBOL_RX_LOW = currentCluster.GetType().GetProperty("WakeUpSymbolRxLow");
                    PROP_WAKE_UP_SYMBOL_RX_WINDOW = currentCluster.GetType().GetProperty("WakeUpSymbolRxWindow");
                    PROP_WAKE_UP_SYMBOL_TX_IDLE = currentCluster.GetType().GetProperty("WakeUpSymbolTxIdle");
                    PROP_WAKE_UP_SYMBOL_TX_LOW = currentCluster.GetType().GetProperty("WakeUpSymbolTxLow");
                    PROP_LISTEN_NOISE = currentCluster.GetType().GetProperty("ListenNoise");
                    PROP_MACRO_PER_CYCLE = currentCluster.GetType().GetProperty("MacroPerCycle");
                    PROP_MACROTICK = currentCluster.GetType().GetProperty("Macrotick");
                    PROP_MAX_INITIALIZATION_ERROR = currentCluster.GetType().GetProperty("MaxInitializationError");
                    PROP_MAX_WITHOUT_CLOCK_CORRECTION_FATAL = currentCluster.GetType().GetProperty("MaxWithoutClockCorrectionFatal");
                    PROP_MAX_WITHOUT_CLOCK_CORRECTION_PASSIVE = currentCluster.GetType().GetProperty("MaxWithoutClockCorrectionPassive");
                    PROP_NETWORK_MANAGEMENT_VECTOR_LENGTH = currentCluster.GetType().GetProperty("NetworkManagementVectorLength");
                    PROP_NUMBER_OF_MINISLOTS = currentCluster.GetType().GetProperty("NumberOfMinislots");
                    PROP_NUMBER_OF_STATIC_SLOTS = currentCluster.GetType().GetProperty("NumberOfStaticSlots");
                    PROP_OFFSET_CORRECTION_START = currentCluster.GetType().GetProperty("OffsetCorrectionStart");
                    PROP_PAYLOAD_LENGTH_STATIC = currentCluster.GetType().GetProperty("PayloadLengthStatic");
                    PROP_SYNC_NODE_MAX = currentCluster.GetType().GetProperty("SyncNodeMax");
                    PROP_CAS_RX_LOW_MAX = currentCluster.GetType().GetProperty("CasRxLowMax");
                    PROP_CAS_RX_LOW_MIN = currentCluster.GetType().GetProperty("CasRxLowMin");
                    PROP_BIT = currentCluster.GetType().GetProperty("Bit");
                    PROP_CYCLE = currentCluster.GetType().GetProperty("Cycle");
                    PROP_CLUSTER_DRIFT_DAMPING = currentCluster.GetType().GetProperty("ClusterDriftDamping");
                    PROP_OFFSET_CORRECTION_MAX = currentCluster.GetType().GetProperty("OffsetCorrectionMax");

                    return;
                }

                // Other attributes that arrive before ID has selected a cluster are dropped, since
                // CurrentObject would still be null for the base class.
                if (currentCluster == null)
                {
                    return;
                }

                base.AttributeValue = value;
            }
        }
    }
}
