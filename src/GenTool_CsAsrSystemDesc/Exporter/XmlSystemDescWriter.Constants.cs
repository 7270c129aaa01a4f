/*
 * Defines the XML element names and the fixed text values that the partial XmlSystemDescWriter
 * class can use, all as private compile-time string constants. Because the class is partial, these
 * private members are visible in every other part of it. Each tag's spelling is therefore kept
 * once here and referenced by identifier elsewhere. The element names come first. Per-enumeration
 * value groups follow, named GROUP__VALUE, and then GID strings with their allowed V values. The
 * constants hold no state; the ar32 flag at the end is the one mutable member, and each instance
 * starts with it false.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Exporter
{
    internal partial class XmlSystemDescWriter : XmlArWriter
    {
        // ----------------------------------------------------------------------
        // Constant string literals
        // ----------------------------------------------------------------------

        // Elements
        private const string ABSOLUTE = "ABSOLUTE";
        /// <summary>
        /// In the element block the identifier spells out its string with underscores in place of
        /// hyphens, because C# identifiers cannot contain hyphens. For example "ABSOLUTE-TOLERANCE"
        /// becomes ABSOLUTE_TOLERANCE. XML element names are matched character for character and
        /// case-sensitively, so the string, not the identifier, decides what text appears in the
        /// output.
        /// </summary>
        private const string ABSOLUTE_TOLERANCE = "ABSOLUTE-TOLERANCE";
        /// <summary>
        /// This constant and the next one differ only by a trailing S. Choosing the wrong one of
        /// the pair still compiles but changes the tag text, so check which form the surrounding
        /// structure expects before picking.
        /// </summary>
        private const string ABSOLUTELY_SCHEDULED_TIMING = "ABSOLUTELY-SCHEDULED-TIMING";
        private const string ABSOLUTELY_SCHEDULED_TIMINGS = "ABSOLUTELY-SCHEDULED-TIMINGS";
        /// <summary>
        /// The order in this block is roughly alphabetical but not strict: ACTION-POINT-OFFSET
        /// comes before ACK-TYPE, and COMM-CONTROLLER-REF comes after COM-PROCESSING-PERIOD.
        /// Position has no effect on behaviour, since every constant stands alone.
        /// </summary>
        private const string ACCEPTED_STARTUP_RANGE = "ACCEPTED-STARTUP-RANGE";
        private const string ACTION_POINT_OFFSET = "ACTION-POINT-OFFSET";
        private const string ACK_TYPE = "ACK-TYPE";
        private const string ADDRESSING_FORMAT = "ADDRESSING-FORMAT";
        private const string ADMIN_DATA = "ADMIN-DATA";
        private const string ALLOW_HALT_DUE_TO_CLOCK = "ALLOW-HALT-DUE-TO-CLOCK";
        private const string ALLOW_PASSIVE_TO_ACTIVE = "ALLOW-PASSIVE-TO-ACTIVE";
        /// <summary>
        /// Each const string is substituted at its point of use at compile time. Editing a value
        /// here changes every place that names it the next time the code is built, with no runtime
        /// lookup in between.
        /// </summary>
        private const string AR_PACKAGE = "AR-PACKAGE";
        private const string ASSIGN_FRAME_ID_TIMING = "ASSIGN-FRAME-ID-TIMING";
        private const string ASSIGN_NAD_TIMING = "ASSIGN-NAD-TIMING";
        private const string ASSIGNED_CONTROLLER_REF = "ASSIGNED-CONTROLLER-REF";
        private const string ASSIGNED_FRAME_TRIGGERING_REF = "ASSIGNED-FRAME-TRIGGERING-REF";
        /// <summary>
        /// The constant ending in -REF and the one ending in -REFS form a pair that differ only by
        /// the final S. The same singular-and-plural pattern repeats for connectors, frame ports,
        /// I-PDU ports, triggerings, receivers and targets further down.
        /// </summary>
        private const string ASSOCIATED_I_PDU_GROUP_REF = "ASSOCIATED-I-PDU-GROUP-REF";
        private const string ASSOCIATED_I_PDU_GROUP_REFS = "ASSOCIATED-I-PDU-GROUP-REFS";
        private const string BANDWIDTH_LIMITATION = "BANDWIDTH-LIMITATION";
        private const string BASE_CYCLE = "BASE-CYCLE";
        /// <summary>
        /// Single-word tags such as BIT, CYCLE, DELAY or FRAME follow the same rule: the identifier
        /// is the string itself because there is no hyphen to replace.
        /// </summary>
        private const string BIT = "BIT";
        private const string BLOCK_SIZE = "BLOCK-SIZE";
        private const string BOOLEAN_LITERAL = "BOOLEAN-LITERAL";
        private const string BOOLEAN_TYPE = "BOOLEAN-TYPE";
        /// <summary>
        /// BYTE-VALUE, BYTE-VALUES and ELEMENT-BYTE-VALUE are three distinct strings. A maintainer
        /// searching for one should not assume the others share a value.
        /// </summary>
        private const string BYTE_VALUE = "BYTE-VALUE";
        private const string BYTE_VALUES = "BYTE-VALUES";
        private const string CAN_ADDRESSING_MODE = "CAN-ADDRESSING-MODE";
        private const string CAN_CLUSTER = "CAN-CLUSTER";
        private const string CAN_COMMUNICATION_CONNECTOR = "CAN-COMMUNICATION-CONNECTOR";
        private const string CAN_COMMUNICATION_CONTROLLER = "CAN-COMMUNICATION-CONTROLLER";
        private const string CAN_CONTROLLER_ATTRIBUTES = "CAN-CONTROLLER-ATTRIBUTES";
        private const string CAN_CONTROLLER_CONFIGURATION = "CAN-CONTROLLER-CONFIGURATION";
        private const string CAN_CONTROLLER_CONFIGURATION_REQUIREMENTS = "CAN-CONTROLLER-CONFIGURATION-REQUIREMENTS";
        private const string CAN_FRAME_TRIGGERING = "CAN-FRAME-TRIGGERING";
        /// <summary>
        /// Names that begin CAN-TP, FLEX-RAY-TP, FLEXRAY-TP and LIN-TP are separate constants with
        /// different text. Each must be picked by the exact spelling required.
        /// </summary>
        private const string CAN_TP_CONNECTION_CHANNEL = "CAN-TP-CONNECTION-CHANNEL";
        private const string CAN_TP_NODE = "CAN-TP-NODE";
        private const string CAS_RX_LOW_MAX = "CAS-RX-LOW-MAX";
        private const string CAS_RX_LOW_MIN = "CAS-RX-LOW-MIN";
        private const string CHANNEL_NAME = "CHANNEL-NAME";
        private const string CHANNEL_REF = "CHANNEL-REF";
        private const string CHAR_LITERAL = "CHAR-LITERAL";
        private const string CHAR_TYPE = "CHAR-TYPE";
        private const string CHECKSUM_TYPE = "CHECKSUM-TYPE";
        private const string CLUSTER_DRIFT_DAMPING = "CLUSTER-DRIFT-DAMPING";
        private const string COLD_START_ATTEMPTS = "COLD-START-ATTEMPTS";
        private const string COM_PROCESSING_PERIOD = "COM-PROCESSING-PERIOD";
        /// <summary>
        /// COMM-CONTROLLER-REF and COMM-CONTROLLERS share a stem but are separate strings.
        /// COMM-CONTROLLER-REF also differs from ASSIGNED-CONTROLLER-REF above, so these are not
        /// interchangeable.
        /// </summary>
        private const string COMM_CONTROLLER_REF = "COMM-CONTROLLER-REF";
        private const string COMM_CONTROLLERS = "COMM-CONTROLLERS";
        private const string COMMUNICATION_CONNECTOR = "COMMUNICATION-CONNECTOR";
        private const string COMMUNICATION_CYCLE = "COMMUNICATION-CYCLE";
        private const string COMMUNICATION_DIRECTION = "COMMUNICATION-DIRECTION";
        /// <summary>
        /// The COMPU- constants that follow are nine separate element names sharing one prefix.
        /// Their alphabetical grouping here is only for reading and implies nothing about nesting
        /// order.
        /// </summary>
        private const string COMPU_CONST = "COMPU-CONST";
        private const string COMPU_DENOMINATOR = "COMPU-DENOMINATOR";
        private const string COMPU_INTERNAL_TO_PHYS = "COMPU-INTERNAL-TO-PHYS";
        private const string COMPU_METHOD = "COMPU-METHOD";
        private const string COMPU_METHOD_REF = "COMPU-METHOD-REF";
        private const string COMPU_NUMERATOR = "COMPU-NUMERATOR";
        private const string COMPU_RATIONAL_COEFFS = "COMPU-RATIONAL-COEFFS";
        private const string COMPU_SCALE = "COMPU-SCALE";
        private const string COMPU_SCALES = "COMPU-SCALES";
        private const string CONFIGURED_NAD = "CONFIGURED-NAD";
        /// <summary>
        /// CONNECTOR-REF, CONNECTOR-REFS and CONNECTORS are three strings. Only the last lacks the
        /// -REF stem, which matters when picking between a reference tag and a container tag.
        /// </summary>
        private const string CONNECTOR_REF = "CONNECTOR-REF";
        private const string CONNECTOR_REFS = "CONNECTOR-REFS";
        private const string CONNECTORS = "CONNECTORS";
        private const string CONSTANT_SPECIFICATION = "CONSTANT-SPECIFICATION";
        private const string CONTAINED_I_PDU_GROUPS_REF = "CONTAINED-I-PDU-GROUPS-REF";
        private const string CONTAINED_I_PDU_GROUPS_REFS = "CONTAINED-I-PDU-GROUPS-REFS";
        private const string CURRENT_EXP = "CURRENT-EXP";
        /// <summary>
        /// The text CYCLE-REPETITION serves both as the element name here and as the prefix of
        /// every value in the CycleRepetitionType group further down.
        /// </summary>
        private const string CYCLE = "CYCLE";
        private const string CYCLE_REPETITION = "CYCLE-REPETITION";
        private const string CYCLE_TIME_MAIN_FUNCTION = "CYCLE-TIME-MAIN-FUNCTION";
        private const string CYCLIC_TIMING = "CYCLIC-TIMING";
        private const string DATA_FILTER = "DATA-FILTER";
        private const string DATA_PDU_REF = "DATA-PDU-REF";
        private const string DATA_TIMING = "DATA-TIMING";
        private const string DATA_TYPE_REF = "DATA-TYPE-REF";
        /// <summary>
        /// DCM-I-PDU, MULTIPLEXED-I-PDU, SIGNAL-I-PDU, NM-PDU and N-PDU each appear here as element
        /// names. The same texts reappear as subtype values in the FIBEX, I-PDU and PDU subtype
        /// groups below.
        /// </summary>
        private const string DCM_I_PDU = "DCM-I-PDU";
        private const string DECODING_CORRECTION = "DECODING-CORRECTION";
        private const string DEFAULT_VALUE = "DEFAULT-VALUE";
        private const string DEFAULT_VALUE_ELEMENT = "DEFAULT-VALUE-ELEMENT";
        private const string DEFAULT_VALUE_ELEMENTS = "DEFAULT-VALUE-ELEMENTS";
        private const string DELAY = "DELAY";
        /// <summary>
        /// Constants ending in -A and -B, such as these and the MACRO and MICRO initial offsets,
        /// come in pairs. The pairs differ only in the last letter.
        /// </summary>
        private const string DELAY_COMPENSATION_A = "DELAY-COMPENSATION-A";
        private const string DELAY_COMPENSATION_B = "DELAY-COMPENSATION-B";
        private const string DESC = "DESC";
        private const string DIAGNOSTIC_ADDRESS = "DIAGNOSTIC-ADDRESS";
        private const string DIRECT_TP_SDU_REF = "DIRECT-TP-SDU-REF";
        private const string DISPLAY_NAME = "DISPLAY-NAME";
        private const string DROP_NOT_REQUESTED_NAD = "DROP-NOT-REQUESTED-NAD";
        private const string DYNAMIC_PART = "DYNAMIC-PART";
        private const string DYNAMIC_PART_ALTERNATIVE = "DYNAMIC-PART-ALTERNATIVE";
        private const string DYNAMIC_PART_ALTERNATIVES = "DYNAMIC-PART-ALTERNATIVES";
        private const string DYNAMIC_SLOT_IDLE_PHASE = "DYNAMIC-SLOT-IDLE-PHASE";
        private const string ECU_COMM_PORT_INSTANCES = "ECU-COMM-PORT-INSTANCES";
        private const string ECU_INSTANCE = "ECU-INSTANCE";
        private const string ECU_INSTANCE_REF = "ECU-INSTANCE-REF";
        private const string ECU_REF = "ECU-REF";
        /// <summary>
        /// ELEMENT-BYTE-VALUE and ELEMENT-POSITION share the ELEMENT- prefix with ELEMENTS, but all
        /// three strings are distinct.
        /// </summary>
        private const string ELEMENT_BYTE_VALUE = "ELEMENT-BYTE-VALUE";
        private const string ELEMENT_POSITION = "ELEMENT-POSITION";
        private const string ELEMENTS = "ELEMENTS";
        private const string ENCODING = "ENCODING";

        private const string EVENT_CONTROLLED_TIMING = "EVENT-CONTROLLED-TIMING";
        private const string EXTENDED_ADDRESSING = "EXTENDED-ADDRESSING";
        private const string EXTERN_OFFSET_CORRECTION = "EXTERN-OFFSET-CORRECTION";
        private const string EXTERN_RATE_CORRECTION = "EXTERN-RATE-CORRECTION";
        private const string FACTOR_SI_TO_UNIT = "FACTOR-SI-TO-UNIT";
        /// <summary>
        /// FIBEX-ELEMENT-REF and FIBEX-ELEMENT-REFS form a reference pair. The FIBEX name is used
        /// here as it stands.
        /// </summary>
        private const string FIBEX_ELEMENT_REF = "FIBEX-ELEMENT-REF";
        private const string FIBEX_ELEMENT_REFS = "FIBEX-ELEMENT-REFS";
        private const string FINAL_REPETITIONS = "FINAL-REPETITIONS";
        /// <summary>
        /// Both the spelling FLEX-RAY and the spelling FLEXRAY occur in this block, each under an
        /// identifier that matches its own text. Unifying them would change the emitted tag, so
        /// each must stay as written.
        /// </summary>
        private const string FLEX_RAY_COMMUNICATION_CONNECTOR = "FLEX-RAY-COMMUNICATION-CONNECTOR";
        private const string FLEX_RAY_TP_CHANNEL = "FLEX-RAY-TP-CHANNEL";
        private const string FLEX_RAY_TP_CONNECTION = "FLEX-RAY-TP-CONNECTION";
        private const string FLEXRAY_CLUSTER = "FLEXRAY-CLUSTER";
        private const string FLEXRAY_COMMUNICATION_CONTROLLER = "FLEXRAY-COMMUNICATION-CONTROLLER";
        private const string FLEXRAY_FRAME_TRIGGERING = "FLEXRAY-FRAME-TRIGGERING";
        private const string FLEXRAY_ISO_TP_CONNECTION = "FLEXRAY-ISO-TP-CONNECTION";
        private const string FLEXRAY_ISO_TP_CONNECTION_CONTROL = "FLEXRAY-ISO-TP-CONNECTION-CONTROL";
        private const string FLEXRAY_ISO_TP_ECU = "FLEXRAY-ISO-TP-ECU";
        private const string FLEXRAY_ISO_TP_NODE = "FLEXRAY-ISO-TP-NODE";
        private const string FLEXRAY_ISO_TP_PDU_POOL = "FLEXRAY-ISO-TP-PDU-POOL";
        private const string FLEXRAY_PHYSICAL_CHANNEL = "FLEXRAY-PHYSICAL-CHANNEL";
        private const string FLEXRAY_TP_CHANNEL = "FLEXRAY-TP-CHANNEL";
        private const string FLEXRAY_TP_NODE = "FLEXRAY-TP-NODE";
        private const string FLOW_CONTROL_REF = "FLOW-CONTROL-REF";
        private const string FLOW_CONTROL_PDU_REF = "FLOW-CONTROL-PDU-REF";
        /// <summary>
        /// The FRAME family that follows (FRAME-LENGTH, FRAME-PORT, FRAME-REF and others) consists
        /// of separate tags. FRAME itself also reappears as a subtype value in the frame and FIBEX
        /// subtype groups.
        /// </summary>
        private const string FRAME = "FRAME";
        private const string FRAME_LENGTH = "FRAME-LENGTH";
        private const string FRAME_PORT = "FRAME-PORT";
        private const string FRAME_PORT_REF = "FRAME-PORT-REF";
        private const string FRAME_PORT_REFS = "FRAME-PORT-REFS";
        private const string FRAME_REF = "FRAME-REF";
        private const string FRAME_TRIGGERING_REF = "FRAME-TRIGGERING-REF";
        private const string FRAME_TRIGGERINGSS = "FRAME-TRIGGERINGSS";
        private const string FREE_FORMAT = "FREE-FORMAT";
        private const string FULL_DUPLEX_ENABLED = "FULL-DUPLEX-ENABLED";
        private const string GATEWAY = "GATEWAY";
        /// <summary>
        /// Identifiers starting with I_ come from strings starting with "I-". For example
        /// "I-PDU-GROUP" becomes I_PDU_GROUP, following the same hyphen-to-underscore rule.
        /// </summary>
        private const string I_PDU_GROUP = "I-PDU-GROUP";
        private const string I_PDU_MAPPING = "I-PDU-MAPPING";
        private const string I_PDU_MAPPINGS = "I-PDU-MAPPINGS";
        private const string I_PDU_PORT = "I-PDU-PORT";
        private const string I_PDU_PORT_REF = "I-PDU-PORT-REF";
        private const string I_PDU_PORT_REFS = "I-PDU-PORT-REFS";
        private const string I_PDU_REF = "I-PDU-REF";
        private const string I_PDU_REFS = "I-PDU-REFS";
        private const string I_PDU_TIMING_SPECIFICATION = "I-PDU-TIMING-SPECIFICATION";
        private const string I_PDU_TRIGGERING = "I-PDU-TRIGGERING";
        private const string I_PDU_TRIGGERING_REF = "I-PDU-TRIGGERING-REF";
        private const string I_PDU_TRIGGERING_REFS = "I-PDU-TRIGGERING-REFS";
        private const string I_PDU_TRIGGERINGS = "I-PDU-TRIGGERINGS";
        /// <summary>
        /// I-SIGNAL and the I-SIGNAL- constants after it are distinct from SIGNAL-PORT, SIGNAL-REF
        /// and SYSTEM-SIGNAL further down, even though all of them contain SIGNAL.
        /// </summary>
        private const string I_SIGNAL = "I-SIGNAL";
        private const string I_SIGNAL_PORT_REF = "I-SIGNAL-PORT-REF";
        private const string I_SIGNAL_PORT_REFS = "I-SIGNAL-PORT-REFS";
        private const string I_SIGNAL_TO_I_PDU_MAPPING = "I-SIGNAL-TO-I-PDU-MAPPING";
        private const string I_SIGNAL_TO_I_PDU_MAPPINGS = "I-SIGNAL-TO-I-PDU-MAPPINGS";
        private const string I_SIGNAL_TRIGGERING = "I-SIGNAL-TRIGGERING";
        private const string I_SIGNAL_TRIGGERING_REF = "I-SIGNAL-TRIGGERING-REF";
        private const string I_SIGNAL_TRIGGERING_REFS = "I-SIGNAL-TRIGGERING-REFS";
        private const string I_SIGNAL_TRIGGERINGS = "I-SIGNAL-TRIGGERINGS";
        private const string IDENTIFIER = "IDENTIFIER";
        private const string INIT_VALUE_REF = "INIT-VALUE-REF";
        private const string INITIAL_DYNAMIC_PART = "INITIAL-DYNAMIC-PART";
        private const string INTEGER_LITERAL = "INTEGER-LITERAL";
        private const string INTEGER_TYPE = "INTEGER-TYPE";
        private const string INVALID_VALUE = "INVALID-VALUE";
        private const string KEY_SLOT_ID = "KEY-SLOT-ID";
        private const string KEY_SLOT_USED_FOR_START_UP = "KEY-SLOT-USED-FOR-START-UP";
        private const string KEY_SLOT_USED_FOR_SYNC = "KEY-SLOT-USED-FOR-SYNC";
        /// <summary>
        /// L_2 and L_4 hold "L-2" and "L-4". Each has its own V-value constant further down (L_2__L
        /// and L_4__L), and both of those hold "L".
        /// </summary>
        private const string L_2 = "L-2";
        private const string L_4 = "L-4";
        private const string LATEST_TX = "LATEST-TX";
        private const string LENGTH = "LENGTH";
        private const string LENGTH_EXP = "LENGTH-EXP";
        private const string LIN_CLUSTER = "LIN-CLUSTER";
        private const string LIN_ERROR_RESPONSE = "LIN-ERROR-RESPONSE";
        private const string LIN_FRAME_TRIGGERING = "LIN-FRAME-TRIGGERING";
        private const string LIN_MASTER = "LIN-MASTER";
        private const string LIN_SCHEDULE_TABLE = "LIN-SCHEDULE-TABLE";
        private const string LIN_SLAVE = "LIN-SLAVE";
        private const string LIN_TP_CHANNEL = "LIN-TP-CHANNEL";
        private const string LIN_TP_N_SDU_REF = "LIN-TP-N-SDU-REF";
        private const string LIN_TP_NODE = "LIN-TP-NODE";
        private const string LISTEN_NOISE = "LISTEN-NOISE";
        private const string LISTEN_TIMEOUT = "LISTEN-TIMEOUT";
        private const string LONG_NAME = "LONG-NAME";
        private const string LOWER_LIMIT = "LOWER-LIMIT";
        private const string LUMINOUS_INTENSITY_EXP = "LUMINOUS-INTENSITY-EXP";
        private const string MACRO_INITIAL_OFFSET_A = "MACRO-INITIAL-OFFSET-A";
        private const string MACRO_INITIAL_OFFSET_B = "MACRO-INITIAL-OFFSET-B";
        private const string MACRO_PER_CYCLE = "MACRO-PER-CYCLE";
        /// <summary>
        /// MACROTICK-DURATION and MICROTICK-DURATION differ in their first letters only. The MACRO-
        /// and MICRO- groups around them pair up the same way, so a one-letter slip yields a
        /// different but valid-looking tag.
        /// </summary>
        private const string MACROTICK_DURATION = "MACROTICK-DURATION";
        private const string MAPPING = "MAPPING";
        private const string MASK = "MASK";
        private const string MASKED_NEW_DIFFERS_MASKED_OLD = "MASKED-NEW-DIFFERS-MASKED-OLD";
        private const string MASKED_NEW_DIFFERS_X = "MASKED-NEW-DIFFERS-X";
        private const string MASS_EXP = "MASS-EXP";
        /// <summary>
        /// MAX-AR, MAX-AS and MAX-BS form a trio that sits beside TIMEOUT-AR, TIMEOUT-AS,
        /// TIMEOUT-BS and TIMEOUT-CR further down. The suffix is the only difference within each
        /// set.
        /// </summary>
        private const string MAX_AR = "MAX-AR";
        private const string MAX_AS = "MAX-AS";
        private const string MAX_BS = "MAX-BS";
        private const string MAX_BUFFER_REQUEST = "MAX-BUFFER-REQUEST";
        private const string MAX_BUFFER_SIZE = "MAX-BUFFER-SIZE";
        private const string MAX_DRIFT = "MAX-DRIFT";
        private const string MAX_FC_WAIT = "MAX-FC-WAIT";
        private const string MAX_FR_IF = "MAX-FR-IF";
        private const string MAX_FRAME_LENGTH = "MAX-FRAME-LENGTH";
        private const string MAX_INITIALISATION_ERROR = "MAX-INITIALISATION-ERROR";
        private const string MAX_NUMBER_OF_CHARS = "MAX-NUMBER-OF-CHARS";
        private const string MAX_NUMBER_OF_NPDU_PER_CYCLE = "MAX-NUMBER-OF-NPDU-PER-CYCLE";
        private const string MAX_NUMBER_OF_TIME_QUANTA_PER_BIT = "MAX-NUMBER-OF-TIME-QUANTA-PER-BIT";
        private const string MAX_RETRIES = "MAX-RETRIES";
        private const string MAX_SAMPLE_POINT = "MAX-SAMPLE-POINT";
        private const string MAX_SYNC_JUMP_WIDTH = "MAX-SYNC-JUMP-WIDTH";
        private const string MAX_WITHOUT_CLOCK_CORRECTION_FATAL = "MAX-WITHOUT-CLOCK-CORRECTION-FATAL";
        private const string MAX_WITHOUT_CLOCK_CORRECTION_PASSIVE = "MAX-WITHOUT-CLOCK-CORRECTION-PASSIVE";
        private const string MAXIMUM_DYNAMIC_PAYLOAD_LENGTH = "MAXIMUM-DYNAMIC-PAYLOAD-LENGTH";
        private const string MAXIMUM_MESSAGE_LENGTH = "MAXIMUM-MESSAGE-LENGTH";
        private const string MICRO_INITIAL_OFFSET_A = "MICRO-INITIAL-OFFSET-A";
        private const string MICRO_INITIAL_OFFSET_B = "MICRO-INITIAL-OFFSET-B";
        private const string MICRO_PER_CYCLE = "MICRO-PER-CYCLE";
        private const string MICRO_PER_MACRO_NOM = "MICRO-PER-MACRO-NOM";
        private const string MICROTICK_DURATION = "MICROTICK-DURATION";
        private const string MIN_NUMBER_OF_TIME_QUANTA_PER_BIT = "MIN-NUMBER-OF-TIME-QUANTA-PER-BIT";
        private const string MIN_SAMPLE_POINT = "MIN-SAMPLE-POINT";
        private const string MIN_SYNC_JUMP_WIDTH = "MIN-SYNC-JUMP-WIDTH";
        private const string MINIMUM_DELAY = "MINIMUM-DELAY";
        private const string MINIMUM_SEPARATION_TIME = "MINIMUM-SEPARATION-TIME";
        private const string MINISLOT_ACTION_POINT_OFFSET = "MINISLOT-ACTION-POINT-OFFSET";
        private const string MINISLOT_DURATION = "MINISLOT-DURATION";
        private const string MOLAR_AMOUNT_EXP = "MOLAR-AMOUNT-EXP";
        private const string MULTICAST_ADDRESSING = "MULTICAST-ADDRESSING";
        private const string MULTICAST_REF = "MULTICAST-REF";
        private const string MULTICAST_SEGMENTATION = "MULTICAST-SEGMENTATION";
        private const string MULTIPLEXED_I_PDU = "MULTIPLEXED-I-PDU";
        private const string N_PDU = "N-PDU";
        private const string N_PDU_REF = "N-PDU-REF";
        private const string N_PDU_REFS = "N-PDU-REFS";
        private const string NETWORK_IDLE_TIME = "NETWORK-IDLE-TIME";
        private const string NETWORK_MANAGEMENT_VECTOR_LENGTH = "NETWORK-MANAGEMENT-VECTOR-LENGTH";
        private const string NEW_NAD = "NEW-NAD";
        /// <summary>
        /// The NM- constants here are element names. They are unrelated to the GID strings such as
        /// DV:CanNmMsgCycleOffset below, which are used as GID text rather than as tags.
        /// </summary>
        private const string NM_ADDRESS = "NM-ADDRESS";
        private const string NM_CBV_POSITION = "NM-CBV-POSITION";
        private const string NM_DATA_CYCLE = "NM-DATA-CYCLE";
        private const string NM_LOWER_CAN_ID = "NM-LOWER-CAN-ID";
        private const string NM_MSG_CYCLE_OFFSET = "NM-MSG-CYCLE-OFFSET";
        private const string NM_MSG_REDUCED_TIME = "NM-MSG-REDUCED-TIME";
        private const string NM_NID_POSITION = "NM-NID-POSITION";
        private const string NM_PDU = "NM-PDU";
        private const string NM_REPEAT_MESSAGE_STATE_TIME = "NM-REPEAT-MESSAGE-STATE-TIME";
        private const string NM_TIMEOUT_TIME = "NM-TIMEOUT-TIME";
        private const string NM_UPPER_CAN_ID = "NM-UPPER-CAN-ID";
        private const string NM_USER_DATA_ENABLED = "NM-USER-DATA-ENABLED";
        private const string NM_USER_DATA_LENGTH = "NM-USER-DATA-LENGTH";
        private const string NM_VOTING_CYCLE = "NM-VOTING-CYCLE";
        private const string NM_WAIT_BUS_SLEEP_TIME = "NM-WAIT-BUS-SLEEP-TIME";
        private const string NUMBER_OF_BITS = "NUMBER-OF-BITS";
        private const string NUMBER_OF_CYCLES = "NUMBER-OF-CYCLES";
        private const string NUMBER_OF_MINISLOTS = "NUMBER-OF-MINISLOTS";
        private const string NUMBER_OF_REPEATS = "NUMBER-OF-REPEATS";
        private const string NUMBER_OF_STATIC_SLOTS = "NUMBER-OF-STATIC-SLOTS";
        private const string OFFSET_CORRECTION_MAX = "OFFSET-CORRECTION-MAX";
        private const string OFFSET_CORRECTION_OUT = "OFFSET-CORRECTION-OUT";
        private const string OFFSET_CORRECTION_START = "OFFSET-CORRECTION-START";
        private const string OFFSET_SI_TO_UNIT = "OFFSET-SI-TO-UNIT";
        private const string OPAQUE_LITERAL = "OPAQUE-LITERAL";
        private const string OPAQUE_TYPE = "OPAQUE-TYPE";
        private const string PACKING_BYTE_ORDER = "PACKING-BYTE-ORDER";
        private const string PADDING_ACTIVATION = "PADDING-ACTIVATION";
        private const string PAYLOAD_LENGTH_STATIC = "PAYLOAD-LENGTH-STATIC";
        private const string PDU_POOLS = "PDU-POOLS";
        private const string PDU_REF = "PDU-REF";
        private const string PDU_TO_FRAME_MAPPING = "PDU-TO-FRAME-MAPPING";
        private const string PDU_TO_FRAME_MAPPINGS = "PDU-TO-FRAME-MAPPINGS";
        private const string PHYSICAL_CHANNEL = "PHYSICAL-CHANNEL";
        private const string PHYSICAL_CHANNELS = "PHYSICAL-CHANNELS";
        private const string PHYSICAL_DIMENSION = "PHYSICAL-DIMENSION";
        private const string PHYSICAL_DIMENSION_REF = "PHYSICAL-DIMENSION-REF";
        /// <summary>
        /// The PNC- constants cover gateway type, group references, identifier, mappings, vector
        /// length and offset, and wake-up fields. PNC-GATEWAY-TYPE is also the attribute whose
        /// three values appear in the PncGatewayType_enum group.
        /// </summary>
        private const string PNC_GATEWAY_TYPE = "PNC-GATEWAY-TYPE";
        private const string PNC_GROUP_REF = "PNC-GROUP-REF";
        private const string PNC_GROUP_REFS = "PNC-GROUP-REFS";
        private const string PNC_IDENTIFIER = "PNC-IDENTIFIER";
        private const string PNC_MAPPING = "PNC-MAPPING";
        private const string PNC_MAPPINGS = "PNC-MAPPINGS";
        private const string PNC_VECTOR_LENGTH = "PNC-VECTOR-LENGTH";
        private const string PNC_VECTOR_OFFSET = "PNC-VECTOR-OFFSET";
        private const string PNC_WAKEUP_CAN_ID = "PNC-WAKEUP-CAN-ID";
        private const string PNC_WAKEUP_CAN_ID_EXTENDED = "PNC-WAKEUP-CAN-ID-EXTENDED";
        private const string PNC_WAKEUP_CAN_ID_MASK = "PNC-WAKEUP-CAN-ID-MASK";
        private const string PNC_WAKEUP_DATA_MASK = "PNC-WAKEUP-DATA-MASK";
        private const string PNC_WAKEUP_DLC = "PNC-WAKEUP-DLC";
        private const string POSITION_IN_TABLE = "POSITION-IN-TABLE";
        private const string PRIORITY = "PRIORITY";
        private const string PROTOCOL_NAME = "PROTOCOL-NAME";
        private const string PROTOCOL_VERSION = "PROTOCOL-VERSION";
        private const string RATE_CORRECTION_OUT = "RATE-CORRECTION-OUT";
        private const string REAL_LITERAL = "REAL-LITERAL";
        private const string REAL_TYPE = "REAL-TYPE";
        private const string RECEIVER_REF = "RECEIVER-REF";
        private const string RECEIVER_REFS = "RECEIVER-REFS";
        private const string RELATIVE = "RELATIVE";
        private const string RELATIVE_TOLERANCE = "RELATIVE-TOLERANCE";
        private const string RELATIVELY_SCHEDULED_TIMING = "RELATIVELY-SCHEDULED-TIMING";
        private const string RELATIVELY_SCHEDULED_TIMINGS = "RELATIVELY-SCHEDULED-TIMINGS";
        private const string REPEATING_TIME = "REPEATING-TIME";
        private const string REPETITION_PERIOD = "REPETITION-PERIOD";
        private const string REQUEST_CONTROLLED_TIMING = "REQUEST-CONTROLLED-TIMING";
        private const string RESPONSE_ERROR_POSITION = "RESPONSE-ERROR-POSITION";
        private const string RESPONSE_TIME = "RESPONSE-TIME";
        private const string REVERSED_TP_SDU_REF = "REVERSED-TP-SDU-REF";
        private const string RUN_MODE = "RUN-MODE";
        private const string RX_PDU_POOL_REF = "RX-PDU-POOL-REF";
        private const string SAMPLE_CLOCK_PERIOD = "SAMPLE-CLOCK-PERIOD";
        private const string SAMPLES_PER_MICROTICK = "SAMPLES-PER-MICROTICK";
        private const string SCHEDULE_TABLE_REF = "SCHEDULE-TABLE-REF";
        private const string SCHEDULE_TABLES = "SCHEDULE-TABLES";
        /// <summary>
        /// SD, SDG and SDGS are three tags that differ only in length. Their GID attribute name is
        /// kept in SD__GID and SDG__GID further down.
        /// </summary>
        private const string SD = "SD";
        private const string SDG = "SDG";
        private const string SDGS = "SDGS";
        private const string SEGMENT_BYTE_ORDER = "SEGMENT-BYTE-ORDER";
        private const string SEGMENT_LENGTH = "SEGMENT-LENGTH";
        private const string SEGMENT_POSITION = "SEGMENT-POSITION";
        private const string SEGMENT_POSITIONS = "SEGMENT-POSITIONS";
        private const string SELECTOR_FIELD_BYTE_ORDER = "SELECTOR-FIELD-BYTE-ORDER";
        private const string SELECTOR_FIELD_CODE = "SELECTOR-FIELD-CODE";
        private const string SELECTOR_FIELD_LENGTH = "SELECTOR-FIELD-LENGTH";
        private const string SELECTOR_FIELD_START_POSITION = "SELECTOR-FIELD-START-POSITION";
        private const string SEPARATION_CYCLE_EXPONENT = "SEPARATION-CYCLE-EXPONENT";
        /// <summary>
        /// SHORT-NAME, LONG-NAME, DESC and DISPLAY-NAME are separate strings, so each must be
        /// chosen by its exact text.
        /// </summary>
        private const string SHORT_NAME = "SHORT-NAME";
        private const string SIGNAL_I_PDU = "SIGNAL-I-PDU";
        private const string SIGNAL_IN_I_PDU_REF = "SIGNAL-IN-I-PDU-REF";
        private const string SIGNAL_MAPPING = "SIGNAL-MAPPING";
        private const string SIGNAL_MAPPINGS = "SIGNAL-MAPPINGS";
        private const string SIGNAL_PORT = "SIGNAL-PORT";
        private const string SIGNAL_REF = "SIGNAL-REF";
        private const string SIGNAL_TO_PDU_MAPPINGS = "SIGNAL-TO-PDU-MAPPINGS";
        private const string SINGLE_SLOT_ENABLED = "SINGLE-SLOT-ENABLED";
        private const string SLOT_ID = "SLOT-ID";
        private const string SOURCE_I_PDU = "SOURCE-I-PDU";
        private const string SOURCE_I_PDU_REF = "SOURCE-I-PDU-REF";
        private const string SOURCE_REF = "SOURCE-REF";
        private const string SOURCE_SIGNAL_REF = "SOURCE-SIGNAL-REF";
        private const string SPEED = "SPEED";
        private const string START_POSITION = "START-POSITION";
        private const string STARTING_TIME = "STARTING-TIME";
        private const string STATIC_PART = "STATIC-PART";
        private const string STATIC_SLOT_DURATION = "STATIC-SLOT-DURATION";
        private const string STRING_LITERAL = "STRING-LITERAL";
        private const string STRING_TYPE = "STRING-TYPE";
        private const string SUB_PACKAGES = "SUB-PACKAGES";
        private const string SUBSTITUTED_FRAME_REF = "SUBSTITUTED-FRAME-REF";
        private const string SUBSTITUTED_FRAME_REFS = "SUBSTITUTED-FRAME-REFS";
        private const string SUBSTITUTION_FRAME = "SUBSTITUTION-FRAME";
        private const string SUBSTITUTION_TYPE = "SUBSTITUTION-TYPE";
        private const string SW_DATA_DEF_PROPS = "SW-DATA-DEF-PROPS";
        private const string SYMBOL_WINDOW = "SYMBOL-WINDOW";
        private const string SYNC_FRAME_ID_COUNT_MAX = "SYNC-FRAME-ID-COUNT-MAX";
        private const string SYNC_JUMP_WIDTH = "SYNC-JUMP-WIDTH";
        private const string SYNC_NODE_MAX = "SYNC-NODE-MAX";
        /// <summary>
        /// SYSTEM, SYSTEM-SIGNAL and SYSTEM-SIGNAL-GROUP are element names. The last two are
        /// repeated as values of the AbstractSignalSubtypes_enum group, with identical text.
        /// </summary>
        private const string SYSTEM = "SYSTEM";
        private const string SYSTEM_SIGNAL = "SYSTEM-SIGNAL";
        private const string SYSTEM_SIGNAL_GROUP = "SYSTEM-SIGNAL-GROUP";
        private const string SYSTEM_SIGNAL_REF = "SYSTEM-SIGNAL-REF";
        private const string SYSTEM_SIGNAL_REFS = "SYSTEM-SIGNAL-REFS";
        private const string TA_TYPE = "TA-TYPE";
        private const string TARGET_I_PDU = "TARGET-I-PDU";
        private const string TARGET_I_PDU_REF = "TARGET-I-PDU-REF";
        private const string TARGET_REF = "TARGET-REF";
        private const string TARGET_REFS = "TARGET-REFS";
        private const string TARGET_SIGNAL_REF = "TARGET-SIGNAL-REF";
        private const string TEMPERATURE_EXP = "TEMPERATURE-EXP";
        private const string TIME_BASE = "TIME-BASE";
        private const string TIME_BASE_JITTER = "TIME-BASE-JITTER";
        /// <summary>
        /// The TIME- and TIMEOUT- constants are kept separate: for example TIME-BR and TIMEOUT-BS
        /// are different strings, as are TIME-CS and TIMEOUT-CR.
        /// </summary>
        private const string TIME_BR = "TIME-BR";
        private const string TIME_BUFFER = "TIME-BUFFER";
        private const string TIME_CS = "TIME-CS";
        private const string TIME_EXP = "TIME-EXP";
        private const string TIME_FR_IF = "TIME-FR-IF";
        private const string TIME_SEG_1 = "TIME-SEG-1";
        private const string TIME_SEG_2 = "TIME-SEG-2";
        private const string TIMEOUT = "TIMEOUT";
        private const string TIMEOUT_AR = "TIMEOUT-AR";
        private const string TIMEOUT_AS = "TIMEOUT-AS";
        private const string TIMEOUT_BS = "TIMEOUT-BS";
        private const string TIMEOUT_CR = "TIMEOUT-CR";
        private const string TIMING_REQUIREMENT = "TIMING-REQUIREMENT";
        private const string TOLERANCE = "TOLERANCE";
        /// <summary>
        /// TP-ADDRESS, TP-ADDRESS-REF and the other TP- constants each carry their own spelling.
        /// Each must be used exactly as written here.
        /// </summary>
        private const string TP_ADDRESS = "TP-ADDRESS";
        private const string TP_ADDRESS_REF = "TP-ADDRESS-REF";
        private const string TP_ADDRESSS = "TP-ADDRESSS";
        private const string TP_CHANNELS = "TP-CHANNELS";
        private const string TP_CONNECTION_CONTROL_REF = "TP-CONNECTION-CONTROL-REF";
        private const string TP_CONNECTION_CONTROLS = "TP-CONNECTION-CONTROLS";
        private const string TP_CONNECTIONS = "TP-CONNECTIONS";
        private const string TP_ECUSS = "TP-ECUSS";
        private const string TP_NODES = "TP-NODES";
        private const string TP_SDU_REF = "TP-SDU-REF";
        private const string TRANSFER_PROPERTY = "TRANSFER-PROPERTY";
        private const string TRANSMISSION_MODE_CONDITION = "TRANSMISSION-MODE-CONDITION";
        private const string TRANSMISSION_MODE_CONDITIONS = "TRANSMISSION-MODE-CONDITIONS";
        private const string TRANSMISSION_MODE_DECLARATION = "TRANSMISSION-MODE-DECLARATION";
        private const string TRANSMISSION_MODE_FALSE_TIMING = "TRANSMISSION-MODE-FALSE-TIMING";
        private const string TRANSMISSION_START_SEQUENCE_DURATION = "TRANSMISSION-START-SEQUENCE-DURATION";
        private const string TRANSMIT_CANCELLATION = "TRANSMIT-CANCELLATION";
        private const string TRANSMIT_PDU_REF = "TRANSMIT-PDU-REF";
        private const string TRANSMIT_PDU_REFS = "TRANSMIT-PDU-REFS";
        private const string TRANSMITTER_REF = "TRANSMITTER-REF";
        private const string TX_PDU_POOL_REF = "TX-PDU-POOL-REF";
        private const string TYPE_TREF = "TYPE-TREF";
        private const string UNASSIGN_FRAME_ID_TIMING = "UNASSIGN-FRAME-ID-TIMING";
        private const string UNASSIGNED_FRAME_TRIGGERING_REF = "UNASSIGNED-FRAME-TRIGGERING-REF";
        private const string UNIT = "UNIT";
        private const string UNIT_REF = "UNIT-REF";
        private const string UPDATE_INDICATION_BIT_POSITION = "UPDATE-INDICATION-BIT-POSITION";
        private const string UPPER_LIMIT = "UPPER-LIMIT";
        /// <summary>
        /// V and VT each hold a string equal to their own identifier.
        /// </summary>
        private const string V = "V";
        private const string VALUE = "VALUE";
        private const string VT = "VT";
        /// <summary>
        /// Two spellings of the prefix occur, WAKE-UP- and WAKEUP-, and each matches its own
        /// identifier. WAKE-UP-SYMBOL-RX-LOW and WAKEUP-RX-LOW are therefore two different tags.
        /// </summary>
        private const string WAKE_UP_CHANNEL = "WAKE-UP-CHANNEL";
        private const string WAKE_UP_PATTERN = "WAKE-UP-PATTERN";
        private const string WAKE_UP_SYMBOL_RX_IDLE = "WAKE-UP-SYMBOL-RX-IDLE";
        private const string WAKE_UP_SYMBOL_RX_LOW = "WAKE-UP-SYMBOL-RX-LOW";
        private const string WAKE_UP_SYMBOL_RX_WINDOW = "WAKE-UP-SYMBOL-RX-WINDOW";
        private const string WAKE_UP_SYMBOL_TX_IDLE = "WAKE-UP-SYMBOL-TX-IDLE";
        private const string WAKE_UP_SYMBOL_TX_LOW = "WAKE-UP-SYMBOL-TX-LOW";
        private const string WAKEUP_RX_IDLE = "WAKEUP-RX-IDLE";
        private const string WAKEUP_RX_LOW = "WAKEUP-RX-LOW";
        private const string WAKEUP_RX_WINDOW = "WAKEUP-RX-WINDOW";
        private const string WAKEUP_TX_ACTIVE = "WAKEUP-TX-ACTIVE";
        private const string WAKEUP_TX_IDLE = "WAKEUP-TX-IDLE";
        /// <summary>
        /// X holds the one-letter string "X".
        /// </summary>
        private const string X = "X";

        // Attribute values of the Attribute BYTE-ORDER / Enumeration ByteOrderEnum
        private const string BYTE_ORDER_ENUM__MOST_SIGNIFICANT_BYTE_LAST = "MOST-SIGNIFICANT-BYTE-LAST";
        private const string BYTE_ORDER_ENUM__MOST_SIGNIFICANT_BYTE_FIRST = "MOST-SIGNIFICANT-BYTE-FIRST";

        // Attribute values of the Attribute CAN-ADRESSING-MODE / Enumeration CanAdressingModeType
        private const string CAN_ADRESSING_MODE_TYPE__STANDARD = "STANDARD";
        private const string CAN_ADRESSING_MODE_TYPE__EXTENDED = "EXTENDED";

        // Attribute values of the Attribute ADDRESSING-FORMAT / Enumeration CanTpAddressingFormatType
        private const string CAN_TP_ADDRESSING_FORMAT_TYPE__STANDARD = "STANDARD";
        private const string CAN_TP_ADDRESSING_FORMAT_TYPE__EXTENDED = "EXTENDED";

        // Attribute values of the Attribute TYPE-ENCODING / Enumeration CharTypeEncodingEnum
        private const string CHAR_TYPE_ENCODING_ENUM__ISO_8859_1 = "ISO-8859-1";
        private const string CHAR_TYPE_ENCODING_ENUM__UTF_16 = "UTF-16";

        // Attribute values of the Attribute COMMUNICATION-DIRECTION / Enumeration CommunicationDirectionType
        private const string COMMUNICATION_DIRECTION_TYPE__IN = "IN";
        private const string COMMUNICATION_DIRECTION_TYPE__OUT = "OUT";

        // Attribute values of the Attribute CYCLE-REPETITION / Enumeration CycleRepetitionType
        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_1 = "CYCLE-REPETITION-1";
        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_2 = "CYCLE-REPETITION-2";
        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_4 = "CYCLE-REPETITION-4";
        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_8 = "CYCLE-REPETITION-8";
        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_16 = "CYCLE-REPETITION-16";
        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_32 = "CYCLE-REPETITION-32";
        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_64 = "CYCLE-REPETITION-64";

        // Attribute values of the Attribute CHANNEL-NAME / Enumeration FlexrayChannelNameEnum
        private const string FLEXRAY_CHANNEL_NAME__CHANNEL_A = "CHANNEL-A";
        private const string FLEXRAY_CHANNEL_NAME__CHANNEL_B = "CHANNEL-B";

        // Attribute values of the Attribute CHECKSUM-TYPE / Enumeration LinChecksumType
        private const string LIN_CHECKSUM_TYPE__CLASSIC = "CLASSIC";
        private const string LIN_CHECKSUM_TYPE__ENHANCED = "ENHANCED";

        // Attribute values of the Attribute MAXIMUM-MESSAGE-LENGTH / Enumeration MaximumMessageLengthType
        private const string MAXIMUM_MESSAGE_LENGTH_TYPE__ISO = "ISO";
        private const string MAXIMUM_MESSAGE_LENGTH_TYPE__ISO_6 = "ISO-6";
        private const string MAXIMUM_MESSAGE_LENGTH_TYPE__L_4_G = "L-4-G";

        // Attribute values of the Attribute TA-TYPE / Enumeration NetworkTargetAddressType
        private const string NETWORK_TARGET_ADDRESS_TYPE__FUNCTIONAL = "FUNCTIONAL";
        private const string NETWORK_TARGET_ADDRESS_TYPE__PHYSICAL = "PHYSICAL";

        // Attribute values of the Attribute PNC-GATEWAY-TYPE / Enumeration PncGatewayType_enum
        private const string PNC_GATEWAY_TYPE_ENUM__NONE = "NONE";
        private const string PNC_GATEWAY_TYPE_ENUM__ACTIVE = "ACTIVE";
        private const string PNC_GATEWAY_TYPE_ENUM__PASSIVE = "PASSIVE";

        // Attribute values of the Attribute TYPE-ENCODING / Enumeration RealTypeEncodingEnum
        private const string REAL_TYPE_ENCODING_ENUM__DOUBLE = "DOUBLE";
        private const string REAL_TYPE_ENCODING_ENUM__SINGLE = "SINGLE";

        // Attribute values of the Attribute RUN-MODE / Enumeration RunMode
        private const string RUN_MODE__RUN_CONTINUOUS = "RUN-CONTINUOUS";
        private const string RUN_MODE__RUN_ONCE = "RUN-ONCE";

        // Attribute values of the Attribute TYPE-ENCODING / Enumeration StringTypeEncodingEnum
        private const string STRING_TYPE_ENCODING_ENUM__ISO_8859_1 = "ISO-8859-1";
        private const string STRING_TYPE_ENCODING_ENUM__UTF_16 = "UTF-16";

        // Attribute values of the Attribute SUBSTITUTION-TYPE / Enumeration SubstitutionType
        private const string SUBSTITUTION_TYPE__SPORADIC = "SPORADIC";
        private const string SUBSTITUTION_TYPE__EVENT_TRIGGERED = "EVENT-TRIGGERED";

        // Attribute values of the Attribute ACK-TYPE / Enumeration TpAckType
        private const string TP_ACK_TYPE__NO_ACK = "NO-ACK";
        private const string TP_ACK_TYPE__ACK_WITHOUT_RT = "ACK-WITHOUT-RT";
        private const string TP_ACK_TYPE__ACK_WITH_RT = "ACK-WITH-RT";

        // Attribute values of the Attribute TRANSFER-PROPERTY / Enumeration TransferPropertyEnum
        private const string TRANSFER_PROPERTY_ENUM__PENDING = "PENDING";
        private const string TRANSFER_PROPERTY_ENUM__TRIGGERED = "TRIGGERED";
        private const string TRANSFER_PROPERTY_ENUM__TRIGGERED_WITHOUT_REPETITION = "TRIGGERED-WITHOUT-REPETITION";
        private const string TRANSFER_PROPERTY_ENUM__TRIGGERED_ON_CHANGE = "TRIGGERED-ON-CHANGE";
        private const string TRANSFER_PROPERTY_ENUM__TRIGGERED_ON_CHANGE_WITHOUT_REPETITION = "TRIGGERED-ON-CHANGE-WITHOUT-REPETITION";

        // Values of the attribute V in the undefined element ArObject, Type string
        private const string AR_OBJECT__S = "S";

        // Values of the attribute V in the undefined element L-2, Type string
        private const string L_2__L = "L";

        // Values of the attribute V in the undefined element L-4, Type string
        private const string L_4__L = "L";

        // Values of the attribute INTERVAL-TYPE in the undefined element LOWER-LIMIT, Type string
        private const string LOWER_LIMIT__INTERVAL_TYPE = "INTERVAL-TYPE";

        // Values of the attribute GID in the undefined element SD, Type string
        private const string SD__GID = "GID";

        // Values of the attribute GID in the undefined element SDG, Type string
        private const string SDG__GID = "GID";

        // Values of the attribute INTERVAL-TYPE in the undefined element UPPER-LIMIT, Type string
        private const string UPPER_LIMIT__INTERVAL_TYPE = "INTERVAL-TYPE";

        // Attribute values of the Attribute ABSTRACT-SIGNAL-SUBTYPES / Enumeration AbstractSignalSubtypes_enum
        private const string ABSTRACT_SIGNAL_SUBTYPES_ENUM__SYSTEM_SIGNAL = "SYSTEM-SIGNAL";
        private const string ABSTRACT_SIGNAL_SUBTYPES_ENUM__SYSTEM_SIGNAL_GROUP = "SYSTEM-SIGNAL-GROUP";

        // Attribute values of the Attribute CAN-TP-NODE-SUBTYPES / Enumeration CanTpNodeSubtypes_enum
        private const string CAN_TP_NODE_SUBTYPES_ENUM__CAN_TP_NODE = "CAN-TP-NODE";

        // Attribute values of the Attribute COMMUNICATION-CONNECTOR-SUBTYPES / Enumeration CommunicationConnectorSubtypes_enum
        private const string COMMUNICATION_CONNECTOR_SUBTYPES_ENUM__CAN_COMMUNICATION_CONNECTOR = "CAN-COMMUNICATION-CONNECTOR";
        private const string COMMUNICATION_CONNECTOR_SUBTYPES_ENUM__COMMUNICATION_CONNECTOR = "COMMUNICATION-CONNECTOR";
        private const string COMMUNICATION_CONNECTOR_SUBTYPES_ENUM__FLEX_RAY_COMMUNICATION_CONNECTOR = "FLEX-RAY-COMMUNICATION-CONNECTOR";

        // Attribute values of the Attribute COMMUNICATION-CONTROLLER-SUBTYPES / Enumeration CommunicationControllerSubtypes_enum
        private const string COMMUNICATION_CONTROLLER_SUBTYPES_ENUM__CAN_COMMUNICATION_CONTROLLER = "CAN-COMMUNICATION-CONTROLLER";
        private const string COMMUNICATION_CONTROLLER_SUBTYPES_ENUM__FLEXRAY_COMMUNICATION_CONTROLLER = "FLEXRAY-COMMUNICATION-CONTROLLER";
        private const string COMMUNICATION_CONTROLLER_SUBTYPES_ENUM__LIN_MASTER = "LIN-MASTER";
        private const string COMMUNICATION_CONTROLLER_SUBTYPES_ENUM__LIN_SLAVE = "LIN-SLAVE";

        // Attribute values of the Attribute COMPU-METHOD-SUBTYPES / Enumeration CompuMethodSubtypes_enum
        private const string COMPU_METHOD_SUBTYPES_ENUM__COMPU_METHOD = "COMPU-METHOD";

        // Attribute values of the Attribute DATA-TYPE-SUBTYPES / Enumeration DataTypeSubtypes_enum
        private const string DATA_TYPE_SUBTYPES_ENUM__BOOLEAN_TYPE = "BOOLEAN-TYPE";
        private const string DATA_TYPE_SUBTYPES_ENUM__OPAQUE_TYPE = "OPAQUE-TYPE";
        private const string DATA_TYPE_SUBTYPES_ENUM__INTEGER_TYPE = "INTEGER-TYPE";
        private const string DATA_TYPE_SUBTYPES_ENUM__REAL_TYPE = "REAL-TYPE";
        private const string DATA_TYPE_SUBTYPES_ENUM__CHAR_TYPE = "CHAR-TYPE";
        private const string DATA_TYPE_SUBTYPES_ENUM__STRING_TYPE = "STRING-TYPE";

        // Attribute values of the Attribute ECU-INSTANCE-SUBTYPES / Enumeration EcuInstanceSubtypes_enum
        private const string ECU_INSTANCE_SUBTYPES_ENUM__ECU_INSTANCE = "ECU-INSTANCE";

        // Attribute values of the Attribute FIBEX-ELEMENT-SUBTYPES / Enumeration FibexElementSubtypes_enum
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__CAN_CLUSTER = "CAN-CLUSTER";
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__LIN_CLUSTER = "LIN-CLUSTER";
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__FLEXRAY_CLUSTER = "FLEXRAY-CLUSTER";
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__ECU_INSTANCE = "ECU-INSTANCE";
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__GATEWAY = "GATEWAY";
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__I_PDU_GROUP = "I-PDU-GROUP";
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__FRAME = "FRAME";
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__SUBSTITUTION_FRAME = "SUBSTITUTION-FRAME";
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__SIGNAL_I_PDU = "SIGNAL-I-PDU";
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__MULTIPLEXED_I_PDU = "MULTIPLEXED-I-PDU";
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__DCM_I_PDU = "DCM-I-PDU";
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__NM_PDU = "NM-PDU";
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__N_PDU = "N-PDU";
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__I_SIGNAL = "I-SIGNAL";

        // Attribute values of the Attribute FLEXRAY-ISO-TP-CONNECTION-CONTROL-SUBTYPES / Enumeration FlexrayIsoTpConnectionControlSubtypes_enum
        private const string FLEXRAY_ISO_TP_CONNECTION_CONTROL_SUBTYPES_ENUM__FLEXRAY_ISO_TP_CONNECTION_CONTROL = "FLEXRAY-ISO-TP-CONNECTION-CONTROL";

        // Attribute values of the Attribute FLEXRAY-ISO-TP-NODE-SUBTYPES / Enumeration FlexrayIsoTpNodeSubtypes_enum
        private const string FLEXRAY_ISO_TP_NODE_SUBTYPES_ENUM__FLEXRAY_ISO_TP_NODE = "FLEXRAY-ISO-TP-NODE";

        // Attribute values of the Attribute FLEXRAY-ISO-TP-PDU-POOL-SUBTYPES / Enumeration FlexrayIsoTpPduPoolSubtypes_enum
        private const string FLEXRAY_ISO_TP_PDU_POOL_SUBTYPES_ENUM__FLEXRAY_ISO_TP_PDU_POOL = "FLEXRAY-ISO-TP-PDU-POOL";

        // Attribute values of the Attribute FLEXRAY-TP-NODE-SUBTYPES / Enumeration FlexrayTpNodeSubtypes_enum
        private const string FLEXRAY_TP_NODE_SUBTYPES_ENUM__FLEXRAY_TP_NODE = "FLEXRAY-TP-NODE";

        // Attribute values of the Attribute FRAME-PORT-SUBTYPES / Enumeration FramePortSubtypes_enum
        private const string FRAME_PORT_SUBTYPES_ENUM__FRAME_PORT = "FRAME-PORT";

        // Attribute values of the Attribute FRAME-SUBTYPES / Enumeration FrameSubtypes_enum
        private const string FRAME_SUBTYPES_ENUM__FRAME = "FRAME";
        private const string FRAME_SUBTYPES_ENUM__SUBSTITUTION_FRAME = "SUBSTITUTION-FRAME";

        // Attribute values of the Attribute I-PDU-GROUP-SUBTYPES / Enumeration IPduGroupSubtypes_enum
        private const string I_PDU_GROUP_SUBTYPES_ENUM__I_PDU_GROUP = "I-PDU-GROUP";

        // Attribute values of the Attribute I-PDU-PORT-SUBTYPES / Enumeration IPduPortSubtypes_enum
        private const string I_PDU_PORT_SUBTYPES_ENUM__I_PDU_PORT = "I-PDU-PORT";

        // Attribute values of the Attribute I-PDU-SUBTYPES / Enumeration IPduSubtypes_enum
        private const string I_PDU_SUBTYPES_ENUM__SIGNAL_I_PDU = "SIGNAL-I-PDU";
        private const string I_PDU_SUBTYPES_ENUM__MULTIPLEXED_I_PDU = "MULTIPLEXED-I-PDU";
        private const string I_PDU_SUBTYPES_ENUM__DCM_I_PDU = "DCM-I-PDU";

        // Attribute values of the Attribute I-PDU-TRIGGERING-SUBTYPES / Enumeration IPduTriggeringSubtypes_enum
        private const string I_PDU_TRIGGERING_SUBTYPES_ENUM__I_PDU_TRIGGERING = "I-PDU-TRIGGERING";

        // Attribute values of the Attribute I-SIGNAL-SUBTYPES / Enumeration ISignalSubtypes_enum
        private const string I_SIGNAL_SUBTYPES_ENUM__I_SIGNAL = "I-SIGNAL";

        // Attribute values of the Attribute I-SIGNAL-TO-I-PDU-MAPPING-SUBTYPES / Enumeration ISignalToIPduMappingSubtypes_enum
        private const string I_SIGNAL_TO_I_PDU_MAPPING_SUBTYPES_ENUM__I_SIGNAL_TO_I_PDU_MAPPING = "I-SIGNAL-TO-I-PDU-MAPPING";

        // Attribute values of the Attribute I-SIGNAL-TRIGGERING-SUBTYPES / Enumeration ISignalTriggeringSubtypes_enum
        private const string I_SIGNAL_TRIGGERING_SUBTYPES_ENUM__I_SIGNAL_TRIGGERING = "I-SIGNAL-TRIGGERING";

        // Attribute values of the Attribute INTERVAL-TYPE / Enumeration IntervalTypeEnum
        private const string INTERVAL_TYPE_ENUM__CLOSED = "CLOSED";

        // Attribute values of the Attribute L / Enumeration L_enum
        private const string L_ENUM__FOR_ALL = "FOR-ALL";

        // Attribute values of the Attribute LIN-COMMUNICATION-CONTROLLER-SUBTYPES / Enumeration LinCommunicationControllerSubtypes_enum
        private const string LIN_COMMUNICATION_CONTROLLER_SUBTYPES_ENUM__LIN_MASTER = "LIN-MASTER";
        private const string LIN_COMMUNICATION_CONTROLLER_SUBTYPES_ENUM__LIN_SLAVE = "LIN-SLAVE";

        // Attribute values of the Attribute LIN-FRAME-TRIGGERING-SUBTYPES / Enumeration LinFrameTriggeringSubtypes_enum
        private const string LIN_FRAME_TRIGGERING_SUBTYPES_ENUM__LIN_FRAME_TRIGGERING = "LIN-FRAME-TRIGGERING";

        // Attribute values of the Attribute LIN-SCHEDULE-TABLE-SUBTYPES / Enumeration LinScheduleTableSubtypes_enum
        private const string LIN_SCHEDULE_TABLE_SUBTYPES_ENUM__LIN_SCHEDULE_TABLE = "LIN-SCHEDULE-TABLE";

        // Attribute values of the Attribute LIN-TP-NODE-SUBTYPES / Enumeration LinTpNodeSubtypes_enum
        private const string LIN_TP_NODE_SUBTYPES_ENUM__LIN_TP_NODE = "LIN-TP-NODE";

        // Attribute values of the Attribute N-PDU-SUBTYPES / Enumeration NPduSubtypes_enum
        private const string N_PDU_SUBTYPES_ENUM__N_PDU = "N-PDU";

        // Attribute values of the Attribute PDU-SUBTYPES / Enumeration PduSubtypes_enum
        private const string PDU_SUBTYPES_ENUM__SIGNAL_I_PDU = "SIGNAL-I-PDU";
        private const string PDU_SUBTYPES_ENUM__MULTIPLEXED_I_PDU = "MULTIPLEXED-I-PDU";
        private const string PDU_SUBTYPES_ENUM__DCM_I_PDU = "DCM-I-PDU";
        private const string PDU_SUBTYPES_ENUM__NM_PDU = "NM-PDU";
        private const string PDU_SUBTYPES_ENUM__N_PDU = "N-PDU";

        // Attribute values of the Attribute PHYSICAL-CHANNEL-SUBTYPES / Enumeration PhysicalChannelSubtypes_enum
        private const string PHYSICAL_CHANNEL_SUBTYPES_ENUM__PHYSICAL_CHANNEL = "PHYSICAL-CHANNEL";
        private const string PHYSICAL_CHANNEL_SUBTYPES_ENUM__FLEXRAY_PHYSICAL_CHANNEL = "FLEXRAY-PHYSICAL-CHANNEL";

        // Attribute values of the Attribute PHYSICAL-DIMENSION-SUBTYPES / Enumeration PhysicalDimensionSubtypes_enum
        private const string PHYSICAL_DIMENSION_SUBTYPES_ENUM__PHYSICAL_DIMENSION = "PHYSICAL-DIMENSION";

        // Attribute values of the Attribute PRIMITIVE-TYPE-SUBTYPES / Enumeration PrimitiveTypeSubtypes_enum
        private const string PRIMITIVE_TYPE_SUBTYPES_ENUM__BOOLEAN_TYPE = "BOOLEAN-TYPE";
        private const string PRIMITIVE_TYPE_SUBTYPES_ENUM__OPAQUE_TYPE = "OPAQUE-TYPE";
        private const string PRIMITIVE_TYPE_SUBTYPES_ENUM__INTEGER_TYPE = "INTEGER-TYPE";
        private const string PRIMITIVE_TYPE_SUBTYPES_ENUM__REAL_TYPE = "REAL-TYPE";
        private const string PRIMITIVE_TYPE_SUBTYPES_ENUM__CHAR_TYPE = "CHAR-TYPE";
        private const string PRIMITIVE_TYPE_SUBTYPES_ENUM__STRING_TYPE = "STRING-TYPE";

        // Attribute values of the Attribute SIGNAL-PORT-SUBTYPES / Enumeration SignalPortSubtypes_enum
        private const string SIGNAL_PORT_SUBTYPES_ENUM__SIGNAL_PORT = "SIGNAL-PORT";

        // Attribute values of the Attribute SYSTEM-SIGNAL-SUBTYPES / Enumeration SystemSignalSubtypes_enum
        private const string SYSTEM_SIGNAL_SUBTYPES_ENUM__SYSTEM_SIGNAL = "SYSTEM-SIGNAL";

        // Attribute values of the Attribute TP-ADDRESS-SUBTYPES / Enumeration TpAddressSubtypes_enum
        private const string TP_ADDRESS_SUBTYPES_ENUM__TP_ADDRESS = "TP-ADDRESS";

        // Attribute values of the Attribute UNIT-SUBTYPES / Enumeration UnitSubtypes_enum
        private const string UNIT_SUBTYPES_ENUM__UNIT = "UNIT";

        // Attribute values of the Attribute VALUE-SPECIFICATION-SUBTYPES / Enumeration ValueSpecificationSubtypes_enum
        private const string VALUE_SPECIFICATION_SUBTYPES_ENUM__BOOLEAN_LITERAL = "BOOLEAN-LITERAL";
        private const string VALUE_SPECIFICATION_SUBTYPES_ENUM__OPAQUE_LITERAL = "OPAQUE-LITERAL";
        private const string VALUE_SPECIFICATION_SUBTYPES_ENUM__INTEGER_LITERAL = "INTEGER-LITERAL";
        private const string VALUE_SPECIFICATION_SUBTYPES_ENUM__REAL_LITERAL = "REAL-LITERAL";
        private const string VALUE_SPECIFICATION_SUBTYPES_ENUM__CHAR_LITERAL = "CHAR-LITERAL";
        private const string VALUE_SPECIFICATION_SUBTYPES_ENUM__STRING_LITERAL = "STRING-LITERAL";

        // Values of the attribute GID in the undefined element DV:AccessRights, Type DvAccessRights_GIDEnum
        private const string GID__DV_AccessRights = "DV:AccessRights";

        // Values of the attribute GID in the undefined element DV:IPduTimingSpecification, Type DvIpduTimingSpecification_GIDEnum
        private const string GID__DV_IPduTimingSpecification = "DV:IPduTimingSpecification";

        // Values of the attribute GID in the undefined element DV:CompanyData, Type DvSwdcompanyData_GIDEnum
        private const string GID__DV_CompanyData = "DV:CompanyData";

        // Values of the attribute GID in the undefined element DV:CompanyName, Type DvSwdcompanyName_GIDEnum
        private const string GID__DV_CompanyName = "DV:CompanyName";

        // Values of the attribute GID in the undefined element DV:CanNmConfiguration, Type DvSwdNmBuscompanyData_GIDEnum
        private const string GID__DV_CanNmConfiguration = "DV:CanNmConfiguration";

        // Values of the attribute GID in the undefined element DV:CanNmBaseAddress, Type DvSwdNmBuscompanyDataNMBaseAddress_GIDEnum
        private const string GID__DV_CanNmBaseAddress = "DV:CanNmBaseAddress";

        // Values of the attribute GID in the undefined element DV:CanNmMessageCount, Type DvSwdNmBuscompanyDataNMMessageCount_GIDEnum
        private const string GID__DV_CanNmMessageCount = "DV:CanNmMessageCount";

        // Values of the attribute GID in the undefined element DV:CanNmMsgCycleTime, Type DvSwdNmBuscompanyDataNMMsgCycleTime_GIDEnum
        private const string GID__DV_CanNmMsgCycleTime = "DV:CanNmMsgCycleTime";

        // Values of the attribute GID in the undefined element DV:CanNmMsgCycleOffset, Type DvSwdNmBuscompanyDataNMMsgCycleOffset_GIDEnum
        private const string GID__DV_CanNmMsgCycleOffset = "DV:CanNmMsgCycleOffset";

        // Values of the attribute GID in the undefined element DV:CanNmMsgReducedTime, Type DvSwdNmBuscompanyDataNMMsgReducedTime_GIDEnum
        private const string GID__DV_CanNmMsgReducedTime = "DV:CanNmMsgReducedTime";

        // Values of the attribute GID in the undefined element DV:BusNmType, Type DvSwdNmBuscompanyDataNMType_GIDEnum
        private const string GID__DV_BusNmType = "DV:BusNmType";

        // Values of the attribute GID in the undefined element CanNm, Type DvSwdNmBuscompanyDataNMTypeValues_string
        private const string GID__CanNm = "CanNm";

        // Values of the attribute GID in the undefined element OsekNm, Type DvSwdNmBuscompanyDataNMTypeValues_string
        private const string GID__OsekNm = "OSEK_Nm";

        // Values of the attribute GID in the undefined element DV:NmStMgr, Type DvSwdNmBuscompanyDataNodeProperties_GIDEnum
        private const string GID__DV_NmStMgr = "DV:NmStMgr";

        // Values of the attribute GID in the undefined element DV:NmRalretorB, Type DvSwdNmBuscompanyDataNodeProperties_GIDEnum
        private const string GID__DV_NmRalretorB = "DV:NmRalretorB";

        // Values of the attribute GID in the undefined element DV:NmRalretorC, Type DvSwdNmBuscompanyDataNodeProperties_GIDEnum
        private const string GID__DV_NmRalretorC = "DV:NmRalretorC";
        /// <summary>
        /// These GID constants follow the "DV:" pattern without separate comments. The identifier
        /// part after GID__DV_ becomes the text after "DV:"; for example GID__DV_ToolName holds
        /// "DV:ToolName".
        /// </summary>
        private const string GID__DV_ComConfiguration = "DV:ComConfiguration";
        private const string GID__DV_ComGwRouteDlc = "DV:ComGwRouteDlc";
        private const string GID__DV_ComIPduSignalProcessing = "DV:ComIPduSignalProcessing";
        private const string GID__DV_ComIPduGroupStateIndependentTimeout = "DV:ComIPduGroupStateIndependentTimeout";
        private const string GID__DV_ComTxEventDlMonTimeoutFactor = "DV:ComTxEventDlMonTimeoutFactor";
        private const string GID__DV_DcmConfiguration = "DV:DcmConfiguration";
        private const string GID__DV_DcmIsOBDrelevant = "DV:DcmIsOBDrelevant";
        private const string GID__DV_DcmMulticastTpAddress = "DV:DcmMulticastTpAddress";
        private const string GID__DV_DcmConnectionCommunicationType = "DV:DcmConnectionCommunicationType";
        private const string GID__DV_DcmConnectionProtocolType = "DV:DcmConnectionProtocolType";
        private const string GID__DV_DcmConnectionID = "DV:DcmConnectionID";
        private const string GID__DV_FrNmConfiguration = "DV:FrNmConfiguration";
        private const string GID__DV_FrNmPnFilterMaskByte = "DV:FrNmPnFilterMaskByte";
        private const string GID__DV_J1939TpConfiguration = "DV:J1939TpConfiguration";
        private const string GID__DV_J1939TpPg = "DV:J1939TpPg";
        private const string GID__DV_J1939TpPgDynLength = "DV:J1939TpPgDynLength";
        private const string GID__DV_PncRequesters = "DV:PncRequesters";
        private const string GID__DV_PncCanCommunicationConnector = "DV:PncCanCommunicationConnector";
        private const string GID__DV_PncFlexrayCommunicationConnector = "DV:PncFlexrayCommunicationConnector";
        /// <summary>
        /// Here the underscores in the identifier stand for hyphens, giving "DV:SIGNAL-I-PDU-REF".
        /// It is the only GID value in this list whose text after the colon is upper case with
        /// hyphens.
        /// </summary>
        private const string GID__DV_SIGNAL_I_PDU_REF = "DV:SIGNAL-I-PDU-REF";
        private const string GID__DV_SlaveConfiguration = "DV:SlaveConfiguration";
        private const string GID__DV_SlaveInitialNAD = "DV:SlaveInitialNAD";
        private const string GID__DV_SlaveConfiguredNAD = "DV:SlaveConfiguredNAD";
        private const string GID__DV_SlaveSupplierID = "DV:SlaveSupplierID";
        private const string GID__DV_SlaveFunctionID = "DV:SlaveFunctionID";
        private const string GID__DV_SlaveMessageID = "DV:SlaveMessageID";
        private const string GID__DV_ToolData = "DV:ToolData";
        private const string GID__DV_ToolName = "DV:ToolName";
        private const string GID__DV_ToolVersion = "DV:ToolVersion";

        // Values of the attribute V in the undefined element Values, Type DvAccessRights_GIDEnum
        private const string GID__DV_AccessRights__ReadOnly = "ReadOnly";
        private const string GID__DV_AccessRights__ReadWrite = "ReadWrite";

        // Values of the attribute V in the undefined element Values, Type DvComIPduSignalProcessing_GIDEnum
        private const string GID__DV_ComIPduSignalProcessing__DEFERED = "DEFERED";
        private const string GID__DV_ComIPduSignalProcessing__IMMEDIATE = "IMMEDIATE";

        // Values of the attribute V in the undefined element Values, Type DvSwdcompanyName_GIDEnum
        private const string GID__DV_CompanyName__Ixvivan = "Ixvivan";
        private const string GID__DV_CompanyName__Daimler = "Daimler";
        private const string GID__DV_CompanyName__Ralretor = "Ralretor";
        private const string GID__DV_CompanyName__Ford = "Ford";
        private const string GID__DV_CompanyName__GM = "GM";
        private const string GID__DV_CompanyName__Selrodex = "Selrodex";
        private const string GID__DV_CompanyName__Telbevo = "Telbevo";
        private const string GID__DV_CompanyName__TorronixAb = "TorronixAb";

        // Values of the attribute V in the undefined element Values, Type DvSwdNmBuscompanyDataNodeProperties_Master
        private const string GID__DV_NmStMgr__Master = "Master";
        private const string GID__DV_NmStMgr__Slave = "Slave";
        private const string GID__DV_NmStMgr__NoSleep = "NoSleep";

        // Values of the attribute V in the undefined element Values, Type DvSwdNmBuscompanyDataNodeProperties_RalretorBOption
        private const string GID__DV_NmRalretorB__kMaster = "kMaster";
        private const string GID__DV_NmRalretorB__kSlave15 = "kSlave15";
        private const string GID__DV_NmRalretorB__kSlave30 = "kSlave30";

        // Values of the attribute V in the undefined element Values, Type DvSwdNmBuscompanyDataNodeProperties_RalretorCOption
        private const string GID__DV_NmRalretorC__kMaster = "kMaster";
        private const string GID__DV_NmRalretorC__kSlave = "kSlave";

        // Values of the attribute V in the undefined element Values, Type DvDcmConnectionCommunicationType_GIDEnum
        private const string GID__DV_DcmConnectionCommunicationType__Functional = "FUNCTIONAL";
        private const string GID__DV_DcmConnectionCommunicationType__Physical = "PHYSICAL";
        private const string GID__DV_DcmConnectionCommunicationType__PhysicalUudt = "PHYSICAL_UUDT";

        // Values of the attribute V in the undefined element Values, Type DvDcmConnectionProtocolType_GIDEnum
        private const string GID__DV_DcmConnectionProtocolType__OBD = "OBD";
        private const string GID__DV_DcmConnectionProtocolType__UDS = "UDS";
        private const string GID__DV_DcmConnectionProtocolType__ROE = "ROE";

        /// <summary>
        /// Unlike the constants above, ar32 is an instance field, so each writer object has its own
        /// copy and other parts of the class can set it. The explicit false is the same value a
        /// bool field gets by default, so the initializer does not change the starting state.
        /// </summary>
        private bool ar32 = false;
    }
}
