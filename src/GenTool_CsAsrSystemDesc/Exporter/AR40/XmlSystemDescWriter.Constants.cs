/*
 * Defines, as private string constants of the partial writer class, the element names, enumeration
 * literals and DV:-prefixed identifiers of the XML system description output, followed by fields
 * that hold per-call state. WriteSystem and WriteDiagnostics in the other part of the class pass
 * these strings to writeStartElementCR and writeElementValue, so spelling and case are part of the
 * output format. WriteSystem copies the system's version flags into the fields here before writing
 * anything, so calls made later in the same run can branch on them. Several constants carry
 * identical text, so a string value alone does not tell which constant produced it.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Exporter.AR40
{
    /// <summary>
    /// The XML file writer.
    /// </summary>
    internal partial class XmlSystemDescWriter : XmlArWriter
    {
        #region CONSTANTS

        // COMDB

        private const string ABSOLUTELY_SCHEDULED_TIMINGS = "ABSOLUTELY-SCHEDULED-TIMINGS";
        /// <summary>
        /// Most constants in this first block follow one rule: the identifier is the element text
        /// with each hyphen turned into an underscore. So ACCEPTED-STARTUP-RANGE becomes
        /// ACCEPTED_STARTUP_RANGE, and a tag seen in an output file can be found here by that
        /// mapping. Renaming an identifier only touches source code. Editing a value changes the
        /// element name emitted wherever the constant is used.
        /// </summary>
        private const string ACCEPTED_STARTUP_RANGE = "ACCEPTED-STARTUP-RANGE";
        /// <summary>
        /// ACK-TYPE is only the element name. The value constants whose names start with
        /// FR_AR_TP_ACK_TYPE and TP_ACK_TYPE are declared further down and differ in count: the
        /// first set has three literals, the second only NO-ACK and ACK-WITH-RT.
        /// </summary>
        private const string ACK_TYPE = "ACK-TYPE";
        /// <summary>
        /// Three distinct tags end in ACTION-POINT-OFFSET: this one, MINISLOT-ACTION-POINT-OFFSET
        /// and SYMBOL-WINDOW-ACTION-POINT-OFFSET. A plain substring search for this value matches
        /// all three, so check the whole constant name when tracing where a particular offset
        /// element is written.
        /// </summary>
        private const string ACTION_POINT_OFFSET = "ACTION-POINT-OFFSET";

        /// <remarks>Since R4.0.3</remarks>
        private const string ADDRESSING_FORMAT = "ADDRESSING-FORMAT";

        private const string ADMIN_DATA = "ADMIN-DATA";
        private const string ALIGNMENT = "ALIGNMENT";
        private const string ALLOW_DYNAMIC_L_SDU_LENGTH = "ALLOW-DYNAMIC-L-SDU-LENGTH";
        private const string ALLOW_HALT_DUE_TO_CLOCK = "ALLOW-HALT-DUE-TO-CLOCK";
        private const string ALLOW_PASSIVE_TO_ACTIVE = "ALLOW-PASSIVE-TO-ACTIVE";
        /// <summary>
        /// The same text AP-SOMEIP-TRANSFORMATION-PROPS is held again by the subtype constant
        /// AP_SOMEIP_TRANSFORMATION_PROPS_SUBTYPES_ENUM__AP_SOMEIP_TRANSFORMATION_PROPS near the
        /// end of the file. The two constants are independent, so an edit to one leaves the other
        /// unchanged.
        /// </summary>
        private const string AP_SOMEIP_TRANSFORMATION_PROPS = "AP-SOMEIP-TRANSFORMATION-PROPS";
        private const string APPLICATION_DATA_TYPE_REF = "APPLICATION-DATA-TYPE-REF";
        private const string APPLICATION_ENTRY = "APPLICATION-ENTRY";
        /// <summary>
        /// APPLICATION-PRIMITIVE-DATA-TYPE is also the text of
        /// APPLICATION_DATA_TYPE_SUBTYPES_ENUM__APPLICATION_PRIMITIVE_DATA_TYPE and
        /// AUTOSAR_DATA_TYPE_SUBTYPES_ENUM__APPLICATION_PRIMITIVE_DATA_TYPE. The three constants
        /// are separate copies of one string.
        /// </summary>
        private const string APPLICATION_PRIMITIVE_DATA_TYPE = "APPLICATION-PRIMITIVE-DATA-TYPE";
        /// <summary>
        /// ARGUMENT-DATA-PROTOTYPE is repeated as
        /// DATA_PROTOTYPE_SUBTYPES_ENUM__ARGUMENT_DATA_PROTOTYPE. ARGUMENTS is a separate, shorter
        /// element text.
        /// </summary>
        private const string ARGUMENT_DATA_PROTOTYPE = "ARGUMENT-DATA-PROTOTYPE";
        private const string ARGUMENTS = "ARGUMENTS";
        private const string AR_PACKAGE = "AR-PACKAGE";
        /// <summary>
        /// AR-PACKAGE and AR-PACKAGES are an item tag and its plural container, a pairing that
        /// recurs throughout the list. The shown writer code builds such nesting in three steps:
        /// writeStartElementCR for the container, then the children, then writeEndElementCR, which
        /// takes no name. Every start therefore needs exactly one matching end, or every later
        /// close lands on the wrong element.
        /// </summary>
        private const string AR_PACKAGES = "AR-PACKAGES";
        private const string ARBITRARY_ADDRESS_CAPABLE = "ARBITRARY-ADDRESS-CAPABLE";

        /// <remarks>Since R4.0.3</remarks>
        private const string ARRAY_SIZE = "ARRAY-SIZE";

        /// <remarks>Since R4.0.3</remarks>
        private const string ARRAY_SIZE_SEMANTICS = "ARRAY-SIZE-SEMANTICS";

        private const string ARRAY_VALUE_SPECIFICATION = "ARRAY-VALUE-SPECIFICATION";
        private const string ASSIGN_FRAME_ID = "ASSIGN-FRAME-ID";
        private const string ASSIGN_FRAME_ID_RANGE = "ASSIGN-FRAME-ID-RANGE";
        private const string ASSIGN_NAD = "ASSIGN-NAD";
        private const string ASSIGNED_CONTROLLER_REF = "ASSIGNED-CONTROLLER-REF";

        /// <summary>Since R4.0.3</summary>
        private const string ASSIGNED_FRAME_TRIGGERING_REF = "ASSIGNED-FRAME-TRIGGERING-REF";

        /// <summary>
        /// The singular ASSOCIATED-COM-I-PDU-GROUP-REF and the plural
        /// ASSOCIATED-COM-I-PDU-GROUP-REFS differ only by a trailing S, as do many REF and REFS
        /// pairs here. Both are plain strings, so passing the wrong one writes a different element
        /// name without any compile-time error.
        /// </summary>
        private const string ASSOCIATED_COM_I_PDU_GROUP_REF = "ASSOCIATED-COM-I-PDU-GROUP-REF";

        /// <remarks>Since R4.0.3</remarks>
        private const string ASSOCIATED_COM_I_PDU_GROUP_REFS = "ASSOCIATED-COM-I-PDU-GROUP-REFS";

        private const string ASSOCIATED_PDUR_I_PDU_GROUP_REF = "ASSOCIATED-PDUR-I-PDU-GROUP-REF";
        private const string ASSOCIATED_PDUR_I_PDU_GROUP_REFS = "ASSOCIATED-PDUR-I-PDU-GROUP-REFS";

        /// <summary>Since R4.0.3</summary>
        private const string AUTH_INFO_TX_LENGTH = "AUTH-INFO-TX-LENGTH";

        private const string BANDWIDTH_LIMITATION = "BANDWIDTH-LIMITATION";

        /// <remarks>Since R4.0.3</remarks>
        private const string BASE_CYCLE = "BASE-CYCLE";

        /// <summary>
        /// BASE-TYPE-ENCODING is an element name. The encoding literals, such as 2C, IEEE754 or
        /// UTF-8, are separate constants whose names start with BASE_TYPE_ENCODING__. The double
        /// underscore is what separates a value constant from an element constant with the same
        /// stem, so BASE_TYPE_ENCODING and BASE_TYPE_ENCODING__NONE hold unrelated texts.
        /// </summary>
        private const string BASE_TYPE_ENCODING = "BASE-TYPE-ENCODING";
        private const string BASE_TYPE_REF = "BASE-TYPE-REF";
        private const string BASE_TYPE_SIZE = "BASE-TYPE-SIZE";
        /// <summary>
        /// BAUDRATE and CAN-FD-BAUDRATE are two separate element names. The mixed-case identifier
        /// DV:LinChannelBaudRate declared near the end is a third string, and none of the three
        /// equals another.
        /// </summary>
        private const string BAUDRATE = "BAUDRATE";
        private const string BIT = "BIT";
        private const string BROADCAST = "BROADCAST";
        private const string BUS_SPECIFIC_NM_ECU = "BUS-SPECIFIC-NM-ECU";

        /// <remarks>Since R4.0.3</remarks>
        private const string BYTE = "BYTE";

        private const string BYTE_ORDER = "BYTE-ORDER";

        /// <remarks>Since R4.0.3</remarks>
        private const string BYTE_VALUE = "BYTE-VALUE";

        /// <remarks>Since R4.0.3</remarks>
        private const string BYTE_VALUES = "BYTE-VALUES";

        /// <summary>
        /// CAN-ADDRESSING-MODE has the value constants STANDARD and EXTENDED under the
        /// CAN_ADDRESSING_MODE_TYPE stem, while the similar set under CAN_TP_ADDRESSING_FORMAT_TYPE
        /// adds MIXED. STANDARD and EXTENDED are identical text in both sets, so choosing the wrong
        /// stem still emits the same word. MIXED exists only in the transport-protocol set.
        /// </summary>
        private const string CAN_ADDRESSING_MODE = "CAN-ADDRESSING-MODE";
        private const string CAN_CLUSTER = "CAN-CLUSTER";
        private const string CAN_CLUSTER_CONDITIONAL = "CAN-CLUSTER-CONDITIONAL";
        /// <summary>
        /// CAN-CLUSTER, CAN-CLUSTER-CONDITIONAL and CAN-CLUSTER-VARIANTS form a triple of base tag,
        /// -CONDITIONAL and -VARIANTS. The same triple is declared for the Ethernet, FlexRay, J1939
        /// and LIN clusters, for the CAN and FlexRay communication controllers, for LIN master and
        /// slave, and for SW-DATA-DEF-PROPS. A new kind written in this style would therefore take
        /// three constants.
        /// </summary>
        private const string CAN_CLUSTER_VARIANTS = "CAN-CLUSTER-VARIANTS";
        private const string CAN_COMMUNICATION_CONNECTOR = "CAN-COMMUNICATION-CONNECTOR";
        private const string CAN_COMMUNICATION_CONTROLLER = "CAN-COMMUNICATION-CONTROLLER";
        private const string CAN_COMMUNICATION_CONTROLLER_CONDITIONAL = "CAN-COMMUNICATION-CONTROLLER-CONDITIONAL";
        private const string CAN_COMMUNICATION_CONTROLLER_VARIANTS = "CAN-COMMUNICATION-CONTROLLER-VARIANTS";
        private const string CAN_CONTROLLER_ATTRIBUTES = "CAN-CONTROLLER-ATTRIBUTES";
        private const string CAN_CONTROLLER_CONFIGURATION = "CAN-CONTROLLER-CONFIGURATION";
        private const string CAN_CONTROLLER_CONFIGURATION_REQUIREMENTS = "CAN-CONTROLLER-CONFIGURATION-REQUIREMENTS";
        private const string CAN_FD_BAUDRATE = "CAN-FD-BAUDRATE";
        private const string CAN_FD_FRAME_SUPPORT = "CAN-FD-FRAME-SUPPORT";
        private const string CAN_FRAME = "CAN-FRAME";
        private const string CAN_FRAME_RX_BEHAVIOR = "CAN-FRAME-RX-BEHAVIOR";
        private const string CAN_FRAME_TX_BEHAVIOR = "CAN-FRAME-TX-BEHAVIOR";
        private const string CAN_FRAME_TRIGGERING = "CAN-FRAME-TRIGGERING";
        private const string CAN_NM_CLUSTER = "CAN-NM-CLUSTER";
        /// <summary>
        /// CAN NM and FlexRay NM each have CLUSTER, CLUSTER-COUPLING, ECU and NODE tags, while
        /// J1939 NM has only CLUSTER, ECU and NODE. There is no J-1939-NM-CLUSTER-COUPLING
        /// constant, so coupling element names exist only for the first two families in this file.
        /// </summary>
        private const string CAN_NM_CLUSTER_COUPLING = "CAN-NM-CLUSTER-COUPLING";
        private const string CAN_NM_ECU = "CAN-NM-ECU";
        private const string CAN_NM_NODE = "CAN-NM-NODE";
        private const string CAN_PHYSICAL_CHANNEL = "CAN-PHYSICAL-CHANNEL";
        private const string CAN_TP_ADDRESS = "CAN-TP-ADDRESS";
        private const string CAN_TP_CHANNEL = "CAN-TP-CHANNEL";
        private const string CAN_TP_CHANNEL_REF = "CAN-TP-CHANNEL-REF";
        /// <summary>
        /// Every transport-protocol family here has its own CONFIG, CONNECTION and NODE texts: CAN
        /// TP, FlexRay AR TP, FlexRay TP, LIN TP and J1939 TP. Only some add extras, such as ECU,
        /// CHANNEL, ADDRESS, CONNECTION-CONTROL, PDU-POOL, N-SDU-REF or PG, so code shared across
        /// families cannot count on the extras. The configuration kinds are the ones WriteSystem
        /// lists as FIBEX element references.
        /// </summary>
        private const string CAN_TP_CONFIG = "CAN-TP-CONFIG";
        private const string CAN_TP_CONNECTION = "CAN-TP-CONNECTION";
        private const string CAN_TP_ECU = "CAN-TP-ECU";
        private const string CAN_TP_NODE = "CAN-TP-NODE";
        private const string CAS_RX_LOW_MAX = "CAS-RX-LOW-MAX";
        private const string CATEGORY = "CATEGORY";

        /// <remarks>Since R4.0.3</remarks>
        private const string CDD_TYPE = "CDD-TYPE";

        /// <summary>Since R4.0.3</summary>
        private const string CHANNEL_ID = "CHANNEL-ID";

        /// <summary>
        /// CHANNEL-MODE is an element name. The FULL-DUPLEX-MODE and HALF-DUPLEX-MODE texts live in
        /// the value constants under the CAN_TP_CHANNEL_MODE_TYPE stem. FULL-DUPLEX-ENABLED is a
        /// separate tag and not one of these values.
        /// </summary>
        private const string CHANNEL_MODE = "CHANNEL-MODE";
        /// <summary>
        /// CHANNEL-NAME shares its stem with the CHANNEL-A and CHANNEL-B constants under
        /// FLEXRAY_CHANNEL_NAME. CHANNEL-ID and NM-CHANNEL-ID are separate element texts.
        /// </summary>
        private const string CHANNEL_NAME = "CHANNEL-NAME";
        private const string CLIENT_SERVER_OPERATION = "CLIENT-SERVER-OPERATION";

        /// <remarks>Since R4.0.3</remarks>
        private const string CLUSTER_DRIFT_DAMPING = "CLUSTER-DRIFT-DAMPING";

        private const string COLD_START_ATTEMPTS = "COLD-START-ATTEMPTS";
        private const string COLLISION_RESOLVING_SCHEDULE_REF = "COLLISION-RESOLVING-SCHEDULE-REF";

        /// <remarks>Since R4.0.3</remarks>
        private const string COM_CONFIGURATION_RX_TIME_BASE = "COM-CONFIGURATION-RX-TIME-BASE";

        /// <remarks>Since R4.0.3</remarks>
        private const string COM_CONFIGURATION_TX_TIME_BASE = "COM-CONFIGURATION-TX-TIME-BASE";

        /// <remarks>Since R4.0.3</remarks>
        private const string COM_ENABLE_MDT_FOR_CYCLIC_TRANSMISSION = "COM-ENABLE-MDT-FOR-CYCLIC-TRANSMISSION";

        /// <summary>
        /// Three container names with related meaning are declared: COMM-CONNECTORS,
        /// COMMUNICATION-CONNECTORS and CONNECTORS. Their texts all differ, so substituting one for
        /// another changes the emitted element. Choose by the exact text expected at that position,
        /// not by the identifier's meaning.
        /// </summary>
        private const string COMM_CONNECTORS = "COMM-CONNECTORS";
        /// <summary>
        /// Controller references use three distinct texts: COMM-CONTROLLER-REF, CONTROLLER-REF and
        /// ASSIGNED-CONTROLLER-REF. They are not aliases; each produces its own element name.
        /// </summary>
        private const string COMM_CONTROLLER_REF = "COMM-CONTROLLER-REF";
        private const string COMM_CONTROLLERS = "COMM-CONTROLLERS";

        /// <summary>Since R4.0.3</summary>
        private const string COMMUNICATION_CLUSTER_REF = "COMMUNICATION-CLUSTER-REF";

        private const string COMMUNICATION_CONNECTOR_REF = "COMMUNICATION-CONNECTOR-REF";
        /// <summary>
        /// A -REF-CONDITIONAL element wraps one plain reference. WriteDiagnostics shows the pattern
        /// with the service-table and connection conditionals: it opens the wrapper, calls a helper
        /// that writes the single reference, then closes the wrapper. In that code each conditional
        /// holds exactly one reference.
        /// </summary>
        private const string COMMUNICATION_CONNECTOR_REF_CONDITIONAL = "COMMUNICATION-CONNECTOR-REF-CONDITIONAL";
        private const string COMMUNICATION_CONNECTORS = "COMMUNICATION-CONNECTORS";
        private const string COMMUNICATION_CYCLE = "COMMUNICATION-CYCLE";
        /// <summary>
        /// COMMUNICATION-DIRECTION and DIRECTION are two element names. The IN and OUT texts under
        /// COMMUNICATION_DIRECTION_TYPE are the same strings as the IN and OUT under
        /// ARGUMENT_DIRECTION_ENUM, which additionally has INOUT.
        /// </summary>
        private const string COMMUNICATION_DIRECTION = "COMMUNICATION-DIRECTION";
        private const string COMPOSITION_DATA_PROTOTYPE_REF = "COMPOSITION-DATA-PROTOTYPE-REF";
        private const string COMPU_CONST = "COMPU-CONST";
        private const string COMPU_DENOMINATOR = "COMPU-DENOMINATOR";
        private const string COMPU_INTERNAL_TO_PHYS = "COMPU-INTERNAL-TO-PHYS";
        private const string COMPU_METHOD = "COMPU-METHOD";

        /// <remarks>Since R4.0.3</remarks>
        private const string COMPU_METHOD_REF = "COMPU-METHOD-REF";

        private const string COMPU_NUMERATOR = "COMPU-NUMERATOR";
        private const string COMPU_RATIONAL_COEFFS = "COMPU-RATIONAL-COEFFS";
        private const string COMPU_SCALE = "COMPU-SCALE";
        /// <summary>
        /// COMPU-SCALES and COMPU-SCALE follow the plural-container pattern. COMPU-RATIONAL-COEFFS,
        /// COMPU-NUMERATOR, COMPU-DENOMINATOR and COMPU-CONST are separate singular tags.
        /// COMPU-METHOD also appears as COMPU_METHOD_SUBTYPES_ENUM__COMPU_METHOD with identical
        /// text.
        /// </summary>
        private const string COMPU_SCALES = "COMPU-SCALES";

        /// <remarks>Since R4.0.3</remarks>
        private const string CONDITIONAL_CHANGE_NAD = "CONDITIONAL-CHANGE-NAD";

        /// <summary>Since R4.0.3</summary>
        private const string CONFIGURED_NAD = "CONFIGURED-NAD";

        private const string CONNECTOR_REF = "CONNECTOR-REF";
        /// <summary>
        /// CONNECTOR-REF and CONNECTOR-REFS are a singular and plural pair, distinct from
        /// COMMUNICATION-CONNECTOR-REF. That one has a -REF-CONDITIONAL wrapper, and there is no
        /// CONNECTOR-REF-CONDITIONAL constant.
        /// </summary>
        private const string CONNECTOR_REFS = "CONNECTOR-REFS";
        private const string CONNECTORS = "CONNECTORS";

        /// <summary>Since R4.0.3</summary>
        private const string CONTEXT_ROOT_SW_COMPONENT_PROTOTYPE_REF =
            "CONTEXT-ROOT-SW-COMPONENT-PROTOTYPE-REF";

        private const string CONTROLLER_REF = "CONTROLLER-REF";

        /// <summary>Since R4.0.3</summary>
        private const string COUPLED_CLUSTER_REF = "COUPLED-CLUSTER-REF";

        /// <remarks>Since R4.0.3</remarks>
        private const string COUPLED_CLUSTER_REFS = "COUPLED-CLUSTER-REFS";

        /// <summary>
        /// CURRENT-EXP is one of seven element texts ending in -EXP: CURRENT, LENGTH,
        /// LUMINOUS-INTENSITY, MASS, MOLAR-AMOUNT, TEMPERATURE and TIME. They sit at their
        /// alphabetical positions rather than together. Searching for the -EXP ending finds them,
        /// apart from SEPARATION-CYCLE-EXPONENT, which only contains it.
        /// </summary>
        private const string CURRENT_EXP = "CURRENT-EXP";
        private const string CYCLE = "CYCLE";

        /// <summary>Since R4.0.3</summary>
        private const string CYCLE_COUNT_MAX = "CYCLE-COUNT-MAX";

        /// <summary>
        /// CYCLE-REPETITION is the element name. Each of its value constants spells
        /// CYCLE-REPETITION- followed by the number in the constant's suffix; for example,
        /// CYCLE_REPETITION_TYPE__CYCLE_REPETITION_16 holds CYCLE-REPETITION-16. Twelve numbers are
        /// declared, from 1 to 64, and a number outside that set has no constant here.
        /// </summary>
        private const string CYCLE_REPETITION = "CYCLE-REPETITION";

        /// <summary>Since R4.0.3</summary>
        private const string CYCLE_TIME_MAIN_FUNCTION = "CYCLE-TIME-MAIN-FUNCTION";

        private const string CYCLIC_TIMING = "CYCLIC-TIMING";
        private const string DATA_DUMP_ENTRY = "DATA-DUMP-ENTRY";
        private const string DATA_CONSTR = "DATA-CONSTR";
        private const string DATA_CONSTR_REF = "DATA-CONSTR-REF";
        /// <summary>
        /// DATA-CONSTR, DATA-CONSTR-REF, DATA-CONSTR-RULE and DATA-CONSTR-RULES share one stem.
        /// INTERNAL-CONSTRS and PHYS-CONSTRS are declared elsewhere in the alphabetical list.
        /// LOWER-LIMIT, UPPER-LIMIT and the INTERVAL-TYPE literals are also declared separately.
        /// </summary>
        private const string DATA_CONSTR_RULE = "DATA-CONSTR-RULE";
        private const string DATA_CONSTR_RULES = "DATA-CONSTR-RULES";
        private const string DATA_ELEMENT_REF = "DATA-ELEMENT-REF";
        private const string DATA_ELEMENTS = "DATA-ELEMENTS";
        private const string DATA_FILTER = "DATA-FILTER";

        /// <remarks>Since R4.0.3</remarks>
        private const string DATA_FILTER_TYPE = "DATA-FILTER-TYPE";

        private const string DATA_ID = "DATA-ID";
        private const string DATA_PDU_REF = "DATA-PDU-REF";
        private const string DATA_PROTOTYPE_IREF = "DATA-PROTOTYPE-IREF";
        private const string DATA_PROTOTYPE_REF = "DATA-PROTOTYPE-REF";
        private const string DATA_PROTOTYPES = "DATA-PROTOTYPES";
        private const string DATA_TYPE_MAP = "DATA-TYPE-MAP";

        /// <remarks>Since R4.0.3</remarks>
        private const string DATA_TYPE_MAPPING_SET = "DATA-TYPE-MAPPING-SET";

        /// <summary>
        /// DATA-TYPE-MAP and DATA-TYPE-MAPS are the item and container texts, and
        /// DATA-TYPE-MAPPING-SET is a third, separate tag. None of them equals MAPPINGS, the
        /// container WriteSystem opens for the PNC mapping block.
        /// </summary>
        private const string DATA_TYPE_MAPS = "DATA-TYPE-MAPS";

        /// <remarks>Since R4.0.3</remarks>
        private const string DATA_TYPE_POLICY = "DATA-TYPE-POLICY";

        /// <summary>
        /// DCM-I-PDU is the text of four separate constants: this one and the DCM_I_PDU constants
        /// in the FIBEX element, I-PDU and PDU subtype sets.
        /// </summary>
        private const string DCM_I_PDU = "DCM-I-PDU";

        // OVTP is spelled out as "USER-DEFINED" since r4.0.3
        private const string OVTP_I_PDU = "USER-DEFINED-I-PDU";
        private const string DECODING_CORRECTION = "DECODING-CORRECTION";
        private const string DEFAULT_VALUE = "DEFAULT-VALUE";

        /// <summary>Since R4.0.3</summary>
        private const string DEFAULT_VALUE_ELEMENT = "DEFAULT-VALUE-ELEMENT";

        /// <remarks>Since R4.0.3</remarks>
        private const string DEFAULT_VALUE_ELEMENTS = "DEFAULT-VALUE-ELEMENTS";

        private const string DELAY = "DELAY";
        private const string DELAY_COMPENSATION_A = "DELAY-COMPENSATION-A";
        private const string DELAY_COMPENSATION_B = "DELAY-COMPENSATION-B";
        private const string DESC = "DESC";
        private const string DETECT_NIT_ERROR = "DETECT-NIT-ERROR";

        /// <remarks>Since R4.0.3</remarks>
        private const string DIAG_PDU_TYPE = "DIAG-PDU-TYPE";

        private const string DIAGNOSTIC_ADDRESS = "DIAGNOSTIC-ADDRESS";
        /// <summary>
        /// WriteDiagnostics starts each diagnostic connection with the string literal
        /// DIAGNOSTIC-CONNECTION rather than this constant, so editing this value does not change
        /// that start tag. Inside the element it writes the short name, long name and description,
        /// then the optional functional request and periodic response containers. The physical
        /// request and response references follow, each only when it is not null.
        /// </summary>
        private const string DIAGNOSTIC_CONNECTION = "DIAGNOSTIC-CONNECTION";
        private const string DIAGNOSTIC_CONNECTION_REF = "DIAGNOSTIC-CONNECTION-REF";
        /// <summary>
        /// WriteDiagnostics writes one such wrapper per entry of a service table's
        /// DiagnosticConnectionRefConditionals, each holding a single connection reference. Unlike
        /// the service-table conditionals in a contribution set, these iterations do not call
        /// setFilter, so the filter in force is the one set for the enclosing service table.
        /// </summary>
        private const string DIAGNOSTIC_CONNECTION_REF_CONDITIONAL = "DIAGNOSTIC-CONNECTION-REF-CONDITIONAL";
        /// <summary>
        /// For every diagnostic service table, WriteDiagnostics opens and closes
        /// DIAGNOSTIC-CONNECTIONS even when the table has no connection conditionals, so an empty
        /// container is still emitted. After it come the table's ECU instance reference and then
        /// PROTOCOL-KIND. That order is fixed by the sequence of calls.
        /// </summary>
        private const string DIAGNOSTIC_CONNECTIONS = "DIAGNOSTIC-CONNECTIONS";
        /// <summary>
        /// WriteDiagnostics writes one DIAGNOSTIC-CONTRIBUTION-SET per list entry, with children in
        /// this order: short name, long name, description, ECU-INSTANCE-REFS, then SERVICE-TABLES.
        /// Both containers are written even when their lists are empty. The set is closed by a
        /// third writeEndElementCR after the two container closes, so a new child needs its own
        /// start and end to keep the count balanced.
        /// </summary>
        private const string DIAGNOSTIC_CONTRIBUTION_SET = "DIAGNOSTIC-CONTRIBUTION-SET";
        private const string DIAGNOSTIC_MESSAGE_TYPE = "DIAGNOSTIC-MESSAGE-TYPE";
        /// <summary>
        /// WriteDiagnostics opens each diagnostic service table with the literal
        /// DIAGNOSTIC-SERVICE-TABLE instead of this constant, so a change here does not reach that
        /// tag. DIAGNOSTIC_SERVICE_TABLE_SUBTYPES_ENUM__DIAGNOSTIC_SERVICE_TABLE holds a third copy
        /// of the same text.
        /// </summary>
        private const string DIAGNOSTIC_SERVICE_TABLE = "DIAGNOSTIC-SERVICE-TABLE";
        private const string DIAGNOSTIC_SERVICE_TABLE_REF = "DIAGNOSTIC-SERVICE-TABLE-REF";
        /// <summary>
        /// Inside SERVICE-TABLES, WriteDiagnostics writes one of these wrappers per entry of
        /// DiagnosticServiceTableRefConditionals, setting the filter to the conditional before each
        /// one. After the loop it sets the filter back to the contribution set before closing
        /// SERVICE-TABLES. The writes that follow therefore run under the set's filter rather than
        /// the last conditional's.
        /// </summary>
        private const string DIAGNOSTIC_SERVICE_TABLE_REF_CONDITIONAL = "DIAGNOSTIC-SERVICE-TABLE-REF-CONDITIONAL";

        /// <summary>Since R4.0.3</summary>
        private const string DIRECT_PDU_REF = "DIRECT-PDU-REF";
        private const string DIRECT_TP_SDU_REF = "DIRECT-TP-SDU-REF";
        private const string DIRECTION = "DIRECTION";

        /// <summary>Since R4.0.3</summary>
        private const string DISPLAY_NAME = "DISPLAY-NAME";

        /// <summary>Since R4.0.3</summary>
        private const string DYNAMIC_LENGTH = "DYNAMIC-LENGTH";

        /// <summary>Since R4.0.3</summary>
        private const string DYNAMIC_PART = "DYNAMIC-PART";

        /// <remarks>Since R4.0.3</remarks>
        private const string DYNAMIC_PART_ALTERNATIVE = "DYNAMIC-PART-ALTERNATIVE";

        /// <remarks>Since R4.0.3</remarks>
        private const string DYNAMIC_PART_ALTERNATIVES = "DYNAMIC-PART-ALTERNATIVES";

        /// <remarks>Since R4.0.3</remarks>
        private const string DYNAMIC_PARTS = "DYNAMIC-PARTS";

        private const string DYNAMIC_SLOT_IDLE_PHASE = "DYNAMIC-SLOT-IDLE-PHASE";
        private const string ECU_COMM_PORT_INSTANCES = "ECU-COMM-PORT-INSTANCES";
        /// <summary>
        /// ECU-INSTANCE has two more copies, in FIBEX_ELEMENT_SUBTYPES_ENUM__ECU_INSTANCE and
        /// ECU_INSTANCE_SUBTYPES_ENUM__ECU_INSTANCE. ECU-INSTANCE-REF, ECU-INSTANCE-REFS and
        /// ECU-REF are separate reference texts.
        /// </summary>
        private const string ECU_INSTANCE = "ECU-INSTANCE";
        private const string ECU_INSTANCE_REF = "ECU-INSTANCE-REF";
        /// <summary>
        /// In a contribution set, ECU-INSTANCE-REFS holds one reference per entry of EcuInstances.
        /// For each reference WriteDiagnostics calls setFilter with both the set and the ECU
        /// instance; after the loop it calls setFilter with the set alone, before the close and
        /// SERVICE-TABLES. The same sequence of a two-argument filter and then a one-argument
        /// restore is used for functional requests, periodic responses, the physical request and
        /// the response.
        /// </summary>
        private const string ECU_INSTANCE_REFS = "ECU-INSTANCE-REFS";
        private const string ECU_REF = "ECU-REF";
        private const string ELEMENT_BYTE_VALUE = "ELEMENT-BYTE-VALUE";
        private const string ELEMENT_POSITION = "ELEMENT-POSITION";
        /// <summary>
        /// ELEMENTS is opened first and closed last by both WriteSystem and WriteDiagnostics, so
        /// each call produces one self-contained ELEMENTS block. WriteDiagnostics returns before
        /// writing anything, and before setting LineBreak, when all three of its lists are empty.
        /// WriteSystem has no such check and always writes the block, even when every list is
        /// empty.
        /// </summary>
        private const string ELEMENTS = "ELEMENTS";
        private const string ETHERNET_CLUSTER = "ETHERNET-CLUSTER";
        private const string ETHERNET_CLUSTER_CONDITIONAL = "ETHERNET-CLUSTER-CONDITIONAL";
        private const string ETHERNET_CLUSTER_VARIANTS = "ETHERNET-CLUSTER-VARIANTS";
        private const string ETHERNET_COMMUNICATION_CONNECTOR = "ETHERNET-COMMUNICATION-CONNECTOR";
        private const string ETHERNET_PHYSICAL_CHANNEL = "ETHERNET-PHYSICAL-CHANNEL";
        private const string EVENT_CONTROLLED_TIMING = "EVENT-CONTROLLED-TIMING";
        private const string EVENT_DEPLOYMENTS = "EVENT-DEPLOYMENTS";
        private const string EVENT_GROUP_ID = "EVENT-GROUP-ID";
        private const string EVENT_GROUP_REF = "EVENT-GROUP-REF";
        private const string EVENT_GROUPS = "EVENT-GROUPS";
        private const string EVENT_ID = "EVENT-ID";
        private const string EVENT_REF = "EVENT-REF";
        private const string EVENT_REFS = "EVENT-REFS";
        private const string EVENTS = "EVENTS";

        /// <remarks>Since R4.0.3</remarks>
        private const string EXTENDED_ADDRESSING = "EXTENDED-ADDRESSING";

        private const string EXTERN_OFFSET_CORRECTION = "EXTERN-OFFSET-CORRECTION";
        private const string EXTERN_RATE_CORRECTION = "EXTERN-RATE-CORRECTION";
        private const string EXTERNAL_SYNC = "EXTERNAL-SYNC";
        private const string FACTOR_SI_TO_UNIT = "FACTOR-SI-TO-UNIT";
        private const string FALL_BACK_INTERNAL = "FALL-BACK-INTERNAL";
        private const string FIBEX_ELEMENT_REF = "FIBEX-ELEMENT-REF";
        private const string FIBEX_ELEMENT_REF_CONDITIONAL = "FIBEX-ELEMENT-REF-CONDITIONAL";
        /// <summary>
        /// WriteSystem opens FIBEX-ELEMENTS after the system's names and description and fills it
        /// from 33 lists, one loop per element kind. Each loop sets the filter for the element and
        /// calls writeFibexElementRef. The loops run in the same order as the
        /// FIBEX_ELEMENT_SUBTYPES_ENUM constants declared below, from NM configurations to I-Signal
        /// groups. The container is still opened and closed when every list is empty, and
        /// resetFilter runs once after the last loop, before the close.
        /// </summary>
        private const string FIBEX_ELEMENTS = "FIBEX-ELEMENTS";
        /// <summary>
        /// FIELD is the text of three constants: this one, DATA_PROTOTYPE_SUBTYPES_ENUM__FIELD and
        /// FIELD_SUBTYPES_ENUM__FIELD. FIELDS, FIELD-REF and FIELD-DEPLOYMENTS are different texts.
        /// </summary>
        private const string FIELD = "FIELD";
        private const string FIELD_DEPLOYMENTS = "FIELD-DEPLOYMENTS";
        private const string FIELD_REF = "FIELD-REF";
        private const string FIELDS = "FIELDS";
        private const string FLEXRAY_ABSOLUTELY_SCHEDULED_TIMING = "FLEXRAY-ABSOLUTELY-SCHEDULED-TIMING";
        private const string FLEXRAY_AR_TP_CHANNEL = "FLEXRAY-AR-TP-CHANNEL";
        private const string FLEXRAY_AR_TP_CONFIG = "FLEXRAY-AR-TP-CONFIG";
        private const string FLEXRAY_AR_TP_CONNECTION = "FLEXRAY-AR-TP-CONNECTION";
        private const string FLEXRAY_AR_TP_NODE = "FLEXRAY-AR-TP-NODE";
        private const string FLEXRAY_CLUSTER = "FLEXRAY-CLUSTER";
        private const string FLEXRAY_CLUSTER_CONDITIONAL = "FLEXRAY-CLUSTER-CONDITIONAL";
        private const string FLEXRAY_CLUSTER_VARIANTS = "FLEXRAY-CLUSTER-VARIANTS";
        private const string FLEXRAY_COMMUNICATION_CONNECTOR = "FLEXRAY-COMMUNICATION-CONNECTOR";
        private const string FLEXRAY_COMMUNICATION_CONTROLLER = "FLEXRAY-COMMUNICATION-CONTROLLER";
        private const string FLEXRAY_COMMUNICATION_CONTROLLER_CONDITIONAL = "FLEXRAY-COMMUNICATION-CONTROLLER-CONDITIONAL";
        private const string FLEXRAY_COMMUNICATION_CONTROLLER_VARIANTS = "FLEXRAY-COMMUNICATION-CONTROLLER-VARIANTS";
        private const string FLEXRAY_FRAME = "FLEXRAY-FRAME";
        private const string FLEXRAY_FRAME_TRIGGERING = "FLEXRAY-FRAME-TRIGGERING";
        private const string FLEXRAY_NM_CLUSTER = "FLEXRAY-NM-CLUSTER";
        private const string FLEXRAY_NM_CLUSTER_COUPLING = "FLEXRAY-NM-CLUSTER-COUPLING";
        private const string FLEXRAY_NM_ECU = "FLEXRAY-NM-ECU";
        private const string FLEXRAY_NM_NODE = "FLEXRAY-NM-NODE";
        private const string FLEXRAY_PHYSICAL_CHANNEL = "FLEXRAY-PHYSICAL-CHANNEL";
        private const string FLEXRAY_TP_CONFIG = "FLEXRAY-TP-CONFIG";
        private const string FLEXRAY_TP_CONNECTION = "FLEXRAY-TP-CONNECTION";
        private const string FLEXRAY_TP_CONNECTION_CONTROL = "FLEXRAY-TP-CONNECTION-CONTROL";
        private const string FLEXRAY_TP_ECU = "FLEXRAY-TP-ECU";
        private const string FLEXRAY_TP_NODE = "FLEXRAY-TP-NODE";
        private const string FLEXRAY_TP_PDU_POOL = "FLEXRAY-TP-PDU-POOL";

        /// <summary>Since R4.0.3</summary>
        private const string FLOW_CONTROL_REF = "FLOW-CONTROL-REF";

        /// <summary>
        /// FLOW-CONTROL-PDU-REF and FLOW-CONTROL-REF are separate texts. FLOW-CONTROL-PDU-REFS is
        /// the plural of the first only; this file declares no plural of FLOW-CONTROL-REF.
        /// </summary>
        private const string FLOW_CONTROL_PDU_REF = "FLOW-CONTROL-PDU-REF";

        /// <remarks>Since R4.0.3</remarks>
        private const string FLOW_CONTROL_PDU_REFS = "FLOW-CONTROL-PDU-REFS";

        private const string FRAME_LENGTH = "FRAME-LENGTH";

        /// <summary>Since R4.0.3</summary>
        private const string FRAME_PID = "FRAME-PID";

        /// <remarks>Since R4.0.3</remarks>
        private const string FRAME_PIDS = "FRAME-PIDS";

        /// <remarks>Since R4.0.3</remarks>
        private const string FRAME_PORT = "FRAME-PORT";

        private const string FRAME_PORT_REF = "FRAME-PORT-REF";

        /// <remarks>Since R4.0.3</remarks>
        private const string FRAME_PORT_REFS = "FRAME-PORT-REFS";

        private const string FRAME_REF = "FRAME-REF";

        /// <summary>Since R4.0.3</summary>
        private const string FRAME_TRIGGERING_REF = "FRAME-TRIGGERING-REF";

        private const string FRAME_TRIGGERINGS = "FRAME-TRIGGERINGS";
        private const string FREE_FORMAT = "FREE-FORMAT";

        /// <remarks>Since R4.0.3</remarks>
        private const string FRESHNESS_COUNTER_SYNC_ATTEMPTS = "FRESHNESS-COUNTER-SYNC-ATTEMPTS";

        /// <remarks>Since R4.0.3</remarks>
        private const string FRESHNESS_VALUE_ID = "FRESHNESS-VALUE-ID";

        /// <remarks>Since R4.0.3</remarks>
        private const string FRESHNESS_VALUE_LENGTH = "FRESHNESS-VALUE-LENGTH";

        /// <remarks>Since R4.0.3</remarks>
        private const string FRESHNESS_VALUE_TX_LENGTH = "FRESHNESS-VALUE-TX-LENGTH";

        private const string FULL_DUPLEX_ENABLED = "FULL-DUPLEX-ENABLED";
        private const string FUNCTION = "FUNCTION";

        /// <remarks>Since R4.0.3</remarks>
        private const string FUNCTION_ID = "FUNCTION-ID";

        private const string FUNCTION_INSTANCE = "FUNCTION-INSTANCE";
        /// <summary>
        /// WriteDiagnostics writes FUNCTIONAL-REQUEST-REFS only when a connection has at least one
        /// functional request. For each request it sets the filter to the connection and the
        /// request and calls writeFunctionalRequestRef; after the loop it restores the connection's
        /// filter before closing the container. A connection with zero requests gets no container
        /// at all, unlike the contribution-set containers, which are always written.
        /// </summary>
        private const string FUNCTIONAL_REQUEST_REF = "FUNCTIONAL-REQUEST-REF";

        /// <remarks>Since R4.0.3</remarks>
        private const string FUNCTIONAL_REQUEST_REFS = "FUNCTIONAL-REQUEST-REFS";

        private const string GATEWAY = "GATEWAY";
        private const string GET = "GET";
        private const string HANDLE_INVALID = "HANDLE-INVALID";
        private const string HAS_GETTER = "HAS-GETTER";
        private const string HAS_NOTIFIER = "HAS-NOTIFIER";
        private const string HAS_SETTER = "HAS-SETTER";
        private const string I_PDU_MAPPING = "I-PDU-MAPPING";
        private const string I_PDU_MAPPINGS = "I-PDU-MAPPINGS";
        private const string I_PDU_PORT = "I-PDU-PORT";
        private const string I_PDU_PORT_REF = "I-PDU-PORT-REF";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_PDU_PORT_REFS = "I-PDU-PORT-REFS";
        
        private const string I_PDU_REF = "I-PDU-REF";
        private const string I_PDU_SIGNAL_PROCESSING = "I-PDU-SIGNAL-PROCESSING";
        private const string I_PDU_TIMING = "I-PDU-TIMING";
        private const string I_PDU_TIMING_SPECIFICATIONS = "I-PDU-TIMING-SPECIFICATIONS";
        private const string I_PDUS = "I-PDUS";
        /// <summary>
        /// I-SIGNAL also appears in the FIBEX element and I-Signal subtype constants.
        /// I-SIGNAL-GROUP likewise has copies in the FIBEX element and I-Signal-group subtype sets.
        /// </summary>
        private const string I_SIGNAL = "I-SIGNAL";
        private const string I_SIGNAL_GROUP = "I-SIGNAL-GROUP";
        private const string I_SIGNAL_GROUP_REF = "I-SIGNAL-GROUP-REF";
        /// <summary>
        /// I-SIGNAL-I-PDU is the text of five constants: this one and the FIBEX element, I-PDU,
        /// I-Signal I-PDU and PDU subtype constants. I-SIGNAL-I-PDUS, I-SIGNAL-I-PDU-GROUP and
        /// I-SIGNAL-I-PDU-REF are separate texts built on it.
        /// </summary>
        private const string I_SIGNAL_I_PDU = "I-SIGNAL-I-PDU";
        private const string I_SIGNAL_I_PDU_GROUP = "I-SIGNAL-I-PDU-GROUP";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_SIGNAL_I_PDU_REF = "I-SIGNAL-I-PDU-REF";
        private const string I_SIGNAL_I_PDU_REF_CONDITIONAL = "I-SIGNAL-I-PDU-REF-CONDITIONAL";
        private const string I_SIGNAL_I_PDUS = "I-SIGNAL-I-PDUS";
        private const string I_SIGNAL_IN_I_PDU_REF = "I-SIGNAL-IN-I-PDU-REF";
        private const string I_SIGNAL_MAPPING = "I-SIGNAL-MAPPING";
        private const string I_SIGNAL_PORT = "I-SIGNAL-PORT";
        private const string I_SIGNAL_PORT_REF = "I-SIGNAL-PORT-REF";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_SIGNAL_PORT_REFS = "I-SIGNAL-PORT-REFS";

        private const string I_SIGNAL_REF = "I-SIGNAL-REF";

        /// <summary>Since R4.0.3</summary>
        private const string I_SIGNAL_REFS = "I-SIGNAL-REFS";

        private const string I_SIGNAL_TO_I_PDU_MAPPING = "I-SIGNAL-TO-I-PDU-MAPPING";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_SIGNAL_TO_I_PDU_MAPPINGS = "I-SIGNAL-TO-I-PDU-MAPPINGS";

        /// <summary>
        /// I-SIGNAL-TO-PDU-MAPPINGS and I-SIGNAL-TO-I-PDU-MAPPINGS differ only by the I- before PDU
        /// and are two distinct container texts. I-SIGNAL-TO-I-PDU-MAPPING is the singular of the
        /// second one only, so pair an item with its container by exact text.
        /// </summary>
        private const string I_SIGNAL_TO_PDU_MAPPINGS = "I-SIGNAL-TO-PDU-MAPPINGS";
        private const string I_SIGNAL_TRIGGERING = "I-SIGNAL-TRIGGERING";
        private const string I_SIGNAL_TRIGGERING_REF = "I-SIGNAL-TRIGGERING-REF";
        private const string I_SIGNAL_TRIGGERING_REF_CONDITIONAL = "I-SIGNAL-TRIGGERING-REF-CONDITIONAL";
        private const string I_SIGNAL_TRIGGERINGS = "I-SIGNAL-TRIGGERINGS";
        private const string ID = "ID";
        private const string IDENT = "IDENT";
        /// <summary>
        /// ID, IDENT and IDENTIFIER are three separate tags. None is a shortened form of another in
        /// the output; each emits its own element name.
        /// </summary>
        private const string IDENTIFIER = "IDENTIFIER";
        private const string IDENTITIY_NUMBER = "IDENTITIY-NUMBER";
        private const string IGNORE_AFTER_TX = "IGNORE-AFTER-TX";
        /// <summary>
        /// IMPLEMENTATION-DATA-TYPE appears three times: here, in
        /// AUTOSAR_DATA_TYPE_SUBTYPES_ENUM__IMPLEMENTATION_DATA_TYPE and in
        /// IMPLEMENTATION_DATA_TYPE_SUBTYPES_ENUM__IMPLEMENTATION_DATA_TYPE.
        /// IMPLEMENTATION-DATA-TYPE-ELEMENT and IMPLEMENTATION-DATA-TYPE-REF extend the same stem.
        /// </summary>
        private const string IMPLEMENTATION_DATA_TYPE = "IMPLEMENTATION-DATA-TYPE";
        private const string IMPLEMENTATION_DATA_TYPE_ELEMENT = "IMPLEMENTATION-DATA-TYPE-ELEMENT";
        private const string IMPLEMENTATION_DATA_TYPE_REF = "IMPLEMENTATION-DATA-TYPE-REF";
        private const string INDEX = "INDEX";
        private const string INDUSTRY_GROUP = "INDUSTRY-GROUP";
        private const string INIT_VALUE = "INIT-VALUE";
        private const string INIT_VALUES = "INIT-VALUES";

        /// <summary>Since R4.0.3</summary>
        private const string INITIAL_DELAY_MAX_VALUE = "INITIAL-DELAY-MAX-VALUE";

        /// <summary>Since R4.0.3</summary>
        private const string INITIAL_DELAY_MIN_VALUE = "INITIAL-DELAY-MIN-VALUE";

        /// <summary>Since R4.0.3</summary>
        private const string INITIAL_DYNAMIC_PART = "INITIAL-DYNAMIC-PART";

        /// <remarks>Since R4.0.3</remarks>
        private const string INITIAL_FIND_BEHAVIOR = "INITIAL-FIND-BEHAVIOR";

        /// <summary>
        /// INITIAL-NAD, CONFIGURED-NAD, NEW-NAD, ASSIGN-NAD and CONDITIONAL-CHANGE-NAD are all
        /// separate tags. The mixed-case identifier DV:SlaveConfiguredNAD never equals
        /// CONFIGURED-NAD as a string.
        /// </summary>
        private const string INITIAL_NAD = "INITIAL-NAD";

        /// <remarks>Since R4.0.3</remarks>
        private const string INITIAL_OFFER_BEHAVIOR = "INITIAL-OFFER-BEHAVIOR";

        /// <remarks>Since R4.0.3</remarks>
        private const string INITIAL_REPETITIONS_BASE_DELAY = "INITIAL-REPETITIONS-BASE-DELAY";

        /// <remarks>Since R4.0.3</remarks>
        private const string INITIAL_REPETITIONS_MAX = "INITIAL-REPETITIONS-MAX";

        private const string INTERFACE_REF = "INTERFACE-REF";
        private const string INTERNAL_CONSTRS = "INTERNAL-CONSTRS";
        private const string INVALID_VALUE = "INVALID-VALUE";
        private const string INVALIDATION_POLICY = "INVALIDATION-POLICY";
        /// <summary>
        /// Plural container texts here append S to the singular even where that gives an unusual
        /// spelling, as in INVALIDATION-POLICYS, TABLE-ENTRYS, TP-ADDRESSS and
        /// TRANSFORMATION-PROPSS. The value is emitted as written, so changing the spelling changes
        /// the element name in the output.
        /// </summary>
        private const string INVALIDATION_POLICYS = "INVALIDATION-POLICYS";
        private const string INVERT = "INVERT";

        /// <summary>Since R4.0.3</summary>
        private const string IP_ADDRESS_PREFIX_LENGTH = "IP-ADDRESS-PREFIX-LENGTH";

        /// <remarks>Since R4.0.3</remarks>
        private const string IPV_4_ADDRESS = "IPV-4-ADDRESS";
        
        /// <summary>
        /// IPV-4-ADDRESS-SOURCE and IPV-6-ADDRESS-SOURCE are element names. The source literals are
        /// the constants under the IPV_4_ADDRESS_SOURCE_ENUM and IPV_6_ADDRESS_SOURCE_ENUM stems.
        /// The digit is its own hyphenated segment, giving IPV-4 rather than IPV4, and the same
        /// split shows in literals such as DHCPV-4.
        /// </summary>
        private const string IPV_4_ADDRESS_SOURCE = "IPV-4-ADDRESS-SOURCE";
        private const string IPV_4_CONFIGURATION = "IPV-4-CONFIGURATION";
        private const string IPV_4_MULTICAST_IP_ADDRESS = "IPV-4-MULTICAST-IP-ADDRESS";
        private const string IPV_6_ADDRESS = "IPV-6-ADDRESS";
        private const string IPV_6_ADDRESS_SOURCE = "IPV-6-ADDRESS-SOURCE";
        private const string IPV_6_CONFIGURATION = "IPV-6-CONFIGURATION";
        private const string IPV_6_MULTICAST_IP_ADDRESS = "IPV-6-MULTICAST-IP-ADDRESS";

        /// <remarks>Since R4.0.3</remarks>
        private const string IS_SERVICE = "IS-SERVICE";

        /// <remarks>Since R4.0.3</remarks>
        private const string J_1939_CLUSTER = "J-1939-CLUSTER";

        /// <remarks>Since R4.0.3</remarks>
        private const string J_1939_CLUSTER_CONDITIONAL = "J-1939-CLUSTER-CONDITIONAL";

        /// <remarks>Since R4.0.3</remarks>
        private const string J_1939_CLUSTER_VARIANTS = "J-1939-CLUSTER-VARIANTS";

        /// <remarks>Since R4.0.3</remarks>
        private const string J_1939_DCM_I_PDU = "J-1939-DCM-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string J_1939_NM_CLUSTER = "J-1939-NM-CLUSTER";

        /// <remarks>Since R4.0.3</remarks>
        private const string J_1939_NM_ECU = "J-1939-NM-ECU";

        /// <remarks>Since R4.0.3</remarks>
        private const string J_1939_NM_NODE = "J-1939-NM-NODE";

        /// <remarks>Since R4.0.3</remarks>
        private const string J_1939_TP_CONFIG = "J-1939-TP-CONFIG";

        /// <remarks>Since R4.0.3</remarks>
        private const string J_1939_TP_CONNECTION = "J-1939-TP-CONNECTION";

        /// <remarks>Since R4.0.3</remarks>
        private const string J_1939_TP_NODE = "J-1939-TP-NODE";

        /// <remarks>Since R4.0.3</remarks>
        private const string J_1939_TP_PG = "J-1939-TP-PG";

        private const string KEY_SLOT_ID = "KEY-SLOT-ID";
        private const string KEY_SLOT_ONLY_ENABLED = "KEY-SLOT-ONLY-ENABLED";
        private const string KEY_SLOT_USED_FOR_START_UP = "KEY-SLOT-USED-FOR-START-UP";
        private const string KEY_SLOT_USED_FOR_SYNC = "KEY-SLOT-USED-FOR-SYNC";
        private const string L_2 = "L-2";
        private const string L_4 = "L-4";
        private const string LATEST_TX = "LATEST-TX";
        private const string LENGTH = "LENGTH";
        private const string LENGTH_EXP = "LENGTH-EXP";
        private const string LIN_CHECKSUM = "LIN-CHECKSUM";
        private const string LIN_CLUSTER = "LIN-CLUSTER";
        private const string LIN_CLUSTER_CONDITIONAL = "LIN-CLUSTER-CONDITIONAL";
        private const string LIN_CLUSTER_VARIANTS = "LIN-CLUSTER-VARIANTS";
        private const string LIN_COMMUNICATION_CONNECTOR = "LIN-COMMUNICATION-CONNECTOR";
        private const string LIN_ERROR_RESPONSE = "LIN-ERROR-RESPONSE";
        private const string LIN_EVENT_TRIGGERED_FRAME = "LIN-EVENT-TRIGGERED-FRAME";
        private const string LIN_FRAME_TRIGGERING = "LIN-FRAME-TRIGGERING";
        private const string LIN_MASTER = "LIN-MASTER";
        private const string LIN_MASTER_CONDITIONAL = "LIN-MASTER-CONDITIONAL";
        private const string LIN_MASTER_VARIANTS = "LIN-MASTER-VARIANTS";
        private const string LIN_SCHEDULE_TABLE = "LIN-SCHEDULE-TABLE";
        private const string LIN_SLAVE = "LIN-SLAVE";
        private const string LIN_SLAVE_CONDITIONAL = "LIN-SLAVE-CONDITIONAL";
        private const string LIN_SLAVE_VARIANTS = "LIN-SLAVE-VARIANTS";
        private const string LIN_SPORADIC_FRAME = "LIN-SPORADIC-FRAME";
        private const string LIN_PHYSICAL_CHANNEL = "LIN-PHYSICAL-CHANNEL";
        private const string LIN_TP_CONFIG = "LIN-TP-CONFIG";
        private const string LIN_TP_CONNECTION = "LIN-TP-CONNECTION";
        private const string LIN_TP_N_SDU_REF = "LIN-TP-N-SDU-REF";
        private const string LIN_TP_NODE = "LIN-TP-NODE";
        private const string LIN_UNCONDITIONAL_FRAME = "LIN-UNCONDITIONAL-FRAME";
        private const string LIN_UNCONDITIONAL_FRAME_REF = "LIN-UNCONDITIONAL-FRAME-REF";
        private const string LIN_UNCONDITIONAL_FRAME_REFS = "LIN-UNCONDITIONAL-FRAME-REFS";
        private const string LISTEN_NOISE = "LISTEN-NOISE";
        private const string LISTEN_TIMEOUT = "LISTEN-TIMEOUT";
        private const string LONG_NAME = "LONG-NAME";
        private const string LOWER_CAN_ID = "LOWER-CAN-ID";
        private const string LOWER_LIMIT = "LOWER-LIMIT";
        private const string LUMINOUS_INTENSITY_EXP = "LUMINOUS-INTENSITY-EXP";
        private const string MAC_MULTICAST_ADDRESS = "MAC-MULTICAST-ADDRESS";
        private const string MAC_MULTICAST_GROUP = "MAC-MULTICAST-GROUP";
        private const string MAC_MULTICAST_GROUPS = "MAC-MULTICAST-GROUPS";
        private const string MACHINE = "MACHINE";
        private const string MACRO_INITIAL_OFFSET_A = "MACRO-INITIAL-OFFSET-A";
        private const string MACRO_INITIAL_OFFSET_B = "MACRO-INITIAL-OFFSET-B";
        private const string MACRO_PER_CYCLE = "MACRO-PER-CYCLE";
        private const string MACROTICK_DURATION = "MACROTICK-DURATION";
        private const string MAJOR_VERSION = "MAJOR-VERSION";
        private const string MANUFACTURER_CODE = "MANUFACTURER-CODE";
        /// <summary>
        /// WriteSystem writes MAPPINGS only when pncMappings has at least one entry. Inside come
        /// SYSTEM-MAPPING, the system's short name written a second time, and PNC-MAPPINGS with one
        /// entry per mapping written by writePncMapping under that mapping's filter. resetFilter
        /// runs after the last mapping. Three writeEndElementCR calls then close PNC-MAPPINGS,
        /// SYSTEM-MAPPING and MAPPINGS, in that order.
        /// </summary>
        private const string MAPPINGS = "MAPPINGS";
        private const string MASK = "MASK";
        private const string MASS_EXP = "MASS-EXP";
        private const string MAX_AR = "MAX-AR";
        private const string MAX_AS = "MAX-AS";
        private const string MAX_BASE_TYPE_SIZE = "MAX-BASE-TYPE-SIZE";
        private const string MAX_BLOCK_SIZE = "MAX-BLOCK-SIZE";
        private const string MAX_BS = "MAX-BS";
        private const string MAX_BUFFER_SIZE = "MAX-BUFFER-SIZE";
        private const string MAX_FC_WAIT = "MAX-FC-WAIT";
        private const string MAX_FR_IF = "MAX-FR-IF";

        /// <summary>Since R4.0.3</summary>
        private const string MAX_NUMBER_OF_NPDU_PER_CYCLE = "MAX-NUMBER-OF-NPDU-PER-CYCLE";

        /// <summary>Since R4.0.3</summary>
        private const string MAX_NUMBER_OF_TIME_QUANTA_PER_BIT = "MAX-NUMBER-OF-TIME-QUANTA-PER-BIT";

        private const string MAX_RETRIES = "MAX-RETRIES";
        private const string MAX_SAMPLE_POINT = "MAX-SAMPLE-POINT";
        private const string MAX_SYNC_JUMP_WIDTH = "MAX-SYNC-JUMP-WIDTH";
        private const string MAX_VALUE = "MAX-VALUE";
        private const string MAX_WITHOUT_CLOCK_CORRECTION_FATAL = "MAX-WITHOUT-CLOCK-CORRECTION-FATAL";
        private const string MAX_WITHOUT_CLOCK_CORRECTION_PASSIVE = "MAX-WITHOUT-CLOCK-CORRECTION-PASSIVE";

        /// <remarks>Since R4.0.3</remarks>
        private const string MAXIMUM_DYNAMIC_PAYLOAD_LENGTH = "MAXIMUM-DYNAMIC-PAYLOAD-LENGTH";
        
        /// <summary>Since R4.0.3</summary>
        private const string MAXIMUM_MESSAGE_LENGTH = "MAXIMUM-MESSAGE-LENGTH";
        
        private const string MESSAGE_ID = "MESSAGE-ID";

        /// <remarks>Since R4.0.3</remarks>
        private const string META_DATA_LENGTH = "META-DATA-LENGTH";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string METHOD_DEPLOYMENTS = "METHOD-DEPLOYMENTS";

        private const string METHOD_ID = "METHOD-ID";
        private const string METHOD_REF = "METHOD-REF";
        private const string METHODS = "METHODS";
        private const string MICRO_INITIAL_OFFSET_A = "MICRO-INITIAL-OFFSET-A";
        private const string MICRO_INITIAL_OFFSET_B = "MICRO-INITIAL-OFFSET-B";
        private const string MICRO_PER_CYCLE = "MICRO-PER-CYCLE";
        private const string MICROTICK_DURATION = "MICROTICK-DURATION";
        private const string MIN_NUMBER_OF_TIME_QUANTA_PER_BIT = "MIN-NUMBER-OF-TIME-QUANTA-PER-BIT";
        private const string MIN_SAMPLE_POINT = "MIN-SAMPLE-POINT";
        private const string MIN_SYNC_JUMP_WIDTH = "MIN-SYNC-JUMP-WIDTH";
        private const string MIN_VALUE = "MIN-VALUE";
        private const string MINIMUM_DELAY = "MINIMUM-DELAY";

        /// <remarks>Since R4.0.3</remarks>
        private const string MINIMUM_MULTICAST_SEPERATION_TIME = "MINIMUM-MULTICAST-SEPERATION-TIME";

        private const string MINIMUM_SEPARATION_TIME = "MINIMUM-SEPARATION-TIME";
        private const string MINISLOT_ACTION_POINT_OFFSET = "MINISLOT-ACTION-POINT-OFFSET";
        private const string MINISLOT_DURATION = "MINISLOT-DURATION";
        private const string MINOR_VERSION = "MINOR-VERSION";
        private const string MOLAR_AMOUNT_EXP = "MOLAR-AMOUNT-EXP";

        /// <summary>Since R4.0.3</summary>
        private const string MULTICAST_REF = "MULTICAST-REF";

        private const string MULTICAST_SD_IP_ADDRESS_REF = "MULTICAST-SD-IP-ADDRESS-REF";
        private const string MULTICAST_SEGMENTATION = "MULTICAST-SEGMENTATION";
        private const string MULTICAST_THRESHOLD = "MULTICAST-THRESHOLD";
        private const string MULTIPLEXED_I_PDU = "MULTIPLEXED-I-PDU";
        /// <summary>
        /// N-PDU is also held by N_PDU_SUBTYPES_ENUM__N_PDU and by the N_PDU constants of the FIBEX
        /// element, I-PDU and PDU subtype sets. N-PDU-REF and its plural N-PDU-REFS are reference
        /// texts.
        /// </summary>
        private const string N_PDU = "N-PDU";
        private const string N_PDU_REF = "N-PDU-REF";

        /// <summary>Since R4.0.3</summary>
        private const string N_PDU_REFS = "N-PDU-REFS";

        private const string NAMESPACES = "NAMESPACES";
        private const string NATIVE_DECLARATION = "NATIVE-DECLARATION";
        /// <summary>
        /// NETWORK-ENDPOINT, NETWORK-ENDPOINT-REF, NETWORK-ENDPOINT-REFS, NETWORK-ENDPOINTS and
        /// NETWORK-ENDPOINT-ADDRESSES are separate texts. UNICAST-NETWORK-ENDPOINT-REF and
        /// MULTICAST-SD-IP-ADDRESS-REF are further reference tags with their own names.
        /// </summary>
        private const string NETWORK_ENDPOINT = "NETWORK-ENDPOINT";
        private const string NETWORK_ENDPOINT_ADDRESSES = "NETWORK-ENDPOINT-ADDRESSES";
        private const string NETWORK_ENDPOINT_REF = "NETWORK-ENDPOINT-REF";
        private const string NETWORK_ENDPOINT_REFS = "NETWORK-ENDPOINT-REFS";
        private const string NETWORK_ENDPOINTS = "NETWORK-ENDPOINTS";

        /// <remarks>Since R4.0.3</remarks>
        private const string NETWORK_IDLE_TIME = "NETWORK-IDLE-TIME";

        /// <remarks>Since R4.0.3</remarks>
        private const string NETWORK_MANAGEMENT_VECTOR_LENGTH = "NETWORK-MANAGEMENT-VECTOR-LENGTH";

        private const string NETWORK_MASK = "NETWORK-MASK";

        /// <summary>Since R4.0.3</summary>
        private const string NETWORK_REPRESENTATION_PROPS = "NETWORK-REPRESENTATION-PROPS";

        private const string NEW_NAD = "NEW-NAD";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_BUS_SYNCHRONIZATION_ENABLED = "NM-BUS-SYNCHRONIZATION-ENABLED";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string NM_BUSLOAD_REDUCTION_ACTIVE = "NM-BUSLOAD-REDUCTION-ACTIVE";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string NM_BUSLOAD_REDUCTION_ENABLED = "NM-BUSLOAD-REDUCTION-ENABLED";
        
        /// <summary>Since R4.0.3</summary>
        private const string NM_CBV_POSITION = "NM-CBV-POSITION";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string NM_CHANNEL_ACTIVE = "NM-CHANNEL-ACTIVE";

        /// <summary>Since R4.0.3</summary>
        private const string NM_CHANNEL_ID = "NM-CHANNEL-ID";
        
        /// <summary>Since R4.0.3</summary>
        private const string NM_CHANNEL_SLEEP_MASTER = "NM-CHANNEL-SLEEP-MASTER";

        /// <summary>
        /// NM-CLUSTER-COUPLINGS, NM-CLUSTERS and NM-NODES carry no bus prefix, while the
        /// bus-specific texts begin with CAN-NM-, FLEXRAY-NM- or J-1939-NM-.
        /// </summary>
        private const string NM_CLUSTER_COUPLINGS = "NM-CLUSTER-COUPLINGS";
        private const string NM_CLUSTERS = "NM-CLUSTERS";
        private const string NM_CONFIG = "NM-CONFIG";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_CONTROL_BIT_VECTOR_ACTIVE = "NM-CONTROL-BIT-VECTOR-ACTIVE";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_CONTROL_BIT_VECTOR_ENABLED = "NM-CONTROL-BIT-VECTOR-ENABLED";
        
        private const string NM_COORDINATOR = "NM-COORDINATOR";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_DATA_CYCLE = "NM-DATA-CYCLE";
        
        /// <summary>Since R4.0.3</summary>
        private const string NM_DATA_INFORMATION = "NM-DATA-INFORMATION";
        
        /// <summary>
        /// NM-ECU appears again as NM_ECU_SUBTYPES_ENUM__NM_ECU, and BUS-SPECIFIC-NM-ECU is a
        /// separate tag. NM-IF-ECUS and NM-IF-ECU-REF form another pair containing an IF segment.
        /// </summary>
        private const string NM_ECU = "NM-ECU";
        private const string NM_IF_ECU_REF = "NM-IF-ECU-REF";
        private const string NM_IF_ECUS = "NM-IF-ECUS";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string NM_IMMEDIATE_RESTART_ENABLED = "NM-IMMEDIATE-RESTART-ENABLED";
        
        private const string NM_MESSAGE_TIMEOUT_TIME = "NM-MESSAGE-TIMEOUT-TIME";
        private const string NM_MSG_CYCLE_OFFSET = "NM-MSG-CYCLE-OFFSET";
        private const string NM_MSG_CYCLE_TIME = "NM-MSG-CYCLE-TIME";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_MSG_REDUCED_TIME = "NM-MSG-REDUCED-TIME";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string NM_MULTIPLE_CHANNELS_ENABLED = "NM-MULTIPLE-CHANNELS-ENABLED";

        private const string NM_NETWORK_TIMEOUT = "NM-NETWORK-TIMEOUT";
        private const string NM_NID_POSITION = "NM-NID-POSITION";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_NODE_DETECTION_ENABLED = "NM-NODE-DETECTION-ENABLED";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_NODE_ID = "NM-NODE-ID";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_NODE_ID_ENABLED = "NM-NODE-ID-ENABLED";

        private const string NM_NODE_REF = "NM-NODE-REF";
        private const string NM_NODE_REFS = "NM-NODE-REFS";
        private const string NM_NODES = "NM-NODES";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_PASSIVE_MODE_ENABLED = "NM-PASSIVE-MODE-ENABLED";

        /// <summary>
        /// NM-PDU is also the text of the FIBEX element, NM-PDU and PDU subtype constants for NM
        /// PDUs, and NM-PDUS is the container text. RX-NM-PDU-REF and TX-NM-PDU-REF each have a
        /// plural. NM-PDU-REF has a -REF-CONDITIONAL wrapper instead of a plural.
        /// </summary>
        private const string NM_PDU = "NM-PDU";
        private const string NM_PDU_REF = "NM-PDU-REF";
        private const string NM_PDU_REF_CONDITIONAL = "NM-PDU-REF-CONDITIONAL";
        private const string NM_PDU_RX_INDICATION_ENABLED = "NM-PDU-RX-INDICATION-ENABLED";
        private const string NM_PDUS = "NM-PDUS";
        private const string NM_RANGE_CONFIG = "NM-RANGE-CONFIG";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_REMOTE_SLEEP_INDICATION_TIME = "NM-REMOTE-SLEEP-INDICATION-TIME";

        private const string NM_REPEAT_MESSAGE_TIME = "NM-REPEAT-MESSAGE-TIME";
        /// <summary>
        /// NM-REPEAT-MSG-IND-ENABLED and NM-REPEAT-MSG-INDICATION-ENABLED are two distinct texts
        /// declared side by side. They are not interchangeable strings; the constant used decides
        /// which element name appears in the output.
        /// </summary>
        private const string NM_REPEAT_MSG_IND_ENABLED = "NM-REPEAT-MSG-IND-ENABLED";

        /// <summary>Since R4.0.3</summary>
        private const string NM_REPEAT_MSG_INDICATION_ENABLED = "NM-REPEAT-MSG-INDICATION-ENABLED";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_SCHEDULE_VARIANT = "NM-SCHEDULE-VARIANT";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_SYNCHRONIZING_NETWORK = "NM-SYNCHRONIZING-NETWORK";

        private const string NM_USER_DATA_ENABLED = "NM-USER-DATA-ENABLED";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_USER_DATA_LENGTH = "NM-USER-DATA-LENGTH";

        private const string NM_VECTOR_EARLY_UPDATE = "NM-VECTOR-EARLY-UPDATE";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_VOTE_INFORMATION = "NM-VOTE-INFORMATION";

        /// <summary>Since R4.0.3</summary>
        private const string NM_VOTING_CYCLE = "NM-VOTING-CYCLE";
        
        private const string NM_WAIT_BUS_SLEEP_TIME = "NM-WAIT-BUS-SLEEP-TIME";
        private const string NODE_NAME = "NODE-NAME";
        private const string NOTIFIER = "NOTIFIER";
        private const string NUMBER_OF_MINISLOTS = "NUMBER-OF-MINISLOTS";
        private const string NUMBER_OF_REPETITIONS = "NUMBER-OF-REPETITIONS";
        private const string NUMBER_OF_STATIC_SLOTS = "NUMBER-OF-STATIC-SLOTS";
        private const string NUMERICAL_VALUE_SPECIFICATION = "NUMERICAL-VALUE-SPECIFICATION";

        /// <remarks>Since R4.0.3</remarks>
        private const string OFFER_CYCLIC_DELAY = "OFFER-CYCLIC-DELAY";

        private const string OFFSET_CORRECTION_OUT = "OFFSET-CORRECTION-OUT";
        private const string OFFSET_CORRECTION_START = "OFFSET-CORRECTION-START";
        private const string OFFSET_SI_TO_UNIT = "OFFSET-SI-TO-UNIT";
        private const string PACKING_BYTE_ORDER = "PACKING-BYTE-ORDER";

        /// <remarks>Since R4.0.3</remarks>
        private const string PADDING_ACTIVATION = "PADDING-ACTIVATION";

        /// <remarks>Since R4.0.3</remarks>
        private const string PAYLOAD_LENGTH_STATIC = "PAYLOAD-LENGTH-STATIC";

        /// <remarks>Since R4.0.3</remarks>
        private const string PAYLOAD_PREAMBLE_INDICATOR = "PAYLOAD-PREAMBLE-INDICATOR";

        /// <remarks>Since R4.0.3</remarks>
        private const string PAYLOAD_REF = "PAYLOAD-REF";

        /// <summary>Since R4.0.3</summary>
        private const string PDU_POOLS = "PDU-POOLS";

        private const string PDU_REF = "PDU-REF";
        private const string PDU_TO_FRAME_MAPPING = "PDU-TO-FRAME-MAPPING";

        /// <summary>Since R4.0.3</summary>
        private const string PDU_TO_FRAME_MAPPINGS = "PDU-TO-FRAME-MAPPINGS";

        /// <summary>
        /// PDU-TRIGGERING, PDU-TRIGGERING-REF, PDU-TRIGGERING-REF-CONDITIONAL and PDU-TRIGGERINGS
        /// follow the same set pattern as the I-SIGNAL-TRIGGERING texts. The periodic response
        /// references that WriteDiagnostics writes take PDU triggering objects as input.
        /// </summary>
        private const string PDU_TRIGGERING = "PDU-TRIGGERING";
        private const string PDU_TRIGGERING_REF = "PDU-TRIGGERING-REF";
        private const string PDU_TRIGGERING_REF_CONDITIONAL = "PDU-TRIGGERING-REF-CONDITIONAL";
        private const string PDU_TRIGGERINGS = "PDU-TRIGGERINGS";
        private const string PDUR_I_PDU_GROUP = "PDUR-I-PDU-GROUP";
        /// <summary>
        /// WriteDiagnostics writes PERIODIC-RESPONSE-UUDT-REFS only when PeriodicResponseUudts is
        /// non-empty. It calls writePeriodicResponseUudtRef once per PDU triggering, with the
        /// filter set to the connection and that triggering, then restores the connection's filter.
        /// In each connection it comes after the functional request container and before the
        /// physical request reference.
        /// </summary>
        private const string PERIODIC_RESPONSE_UUDT_REF = "PERIODIC-RESPONSE-UUDT-REF";

        /// <remarks>Since R4.0.3</remarks>
        private const string PERIODIC_RESPONSE_UUDT_REFS = "PERIODIC-RESPONSE-UUDT-REFS";

        private const string PGN = "PGN";
        private const string PHYS_CONSTRS = "PHYS-CONSTRS";
        private const string PHYSICAL_CHANNELS = "PHYSICAL-CHANNELS";
        private const string PHYSICAL_DIMENSION = "PHYSICAL-DIMENSION";
        private const string PHYSICAL_DIMENSION_REF = "PHYSICAL-DIMENSION-REF";
        private const string PHYSICAL_PROPS = "PHYSICAL-PROPS";

        /// <summary>Since R4.0.3</summary>
        private const string PHYSICAL_REQUEST_REF = "PHYSICAL-REQUEST-REF";

        /// <remarks>Since R4.0.3</remarks>
        private const string PID = "PID";

        /// <summary>
        /// PNC-FILTER-DATA-MASK and PNC-WAKEUP-DATA-MASK are two different tags. PNC-WAKEUP-CAN-ID,
        /// PNC-WAKEUP-CAN-ID-EXTENDED and PNC-WAKEUP-CAN-ID-MASK share a stem but remain three
        /// separate element names.
        /// </summary>
        private const string PNC_FILTER_DATA_MASK = "PNC-FILTER-DATA-MASK";

        /// <remarks>Since R4.0.3</remarks>
        private const string PNC_GATEWAY_TYPE = "PNC-GATEWAY-TYPE";

        private const string PNC_GROUP_REF = "PNC-GROUP-REF";
        private const string PNC_GROUP_REFS = "PNC-GROUP-REFS";
        private const string PNC_IDENTIFIER = "PNC-IDENTIFIER";
        private const string PNC_MAPPING = "PNC-MAPPING";
        /// <summary>
        /// PNC-MAPPINGS and PNC-MAPPING are the container and item texts. WriteSystem nests the
        /// container in SYSTEM-MAPPING, itself inside MAPPINGS, and writes all three only when
        /// pncMappings is non-empty.
        /// </summary>
        private const string PNC_MAPPINGS = "PNC-MAPPINGS";
        /// <summary>
        /// WriteSystem always writes PNC-VECTOR-LENGTH and then PNC-VECTOR-OFFSET through
        /// base.writeElementValue. They come after FIBEX-ELEMENTS and the optional MAPPINGS block,
        /// just before SYSTEM is closed. The values come straight from system.PncVectorLength and
        /// system.PncVectorOffset, and how any particular value is rendered is up to
        /// base.writeElementValue.
        /// </summary>
        private const string PNC_VECTOR_LENGTH = "PNC-VECTOR-LENGTH";
        private const string PNC_VECTOR_OFFSET = "PNC-VECTOR-OFFSET";
        private const string PNC_WAKEUP_CAN_ID = "PNC-WAKEUP-CAN-ID";
        private const string PNC_WAKEUP_CAN_ID_EXTENDED = "PNC-WAKEUP-CAN-ID-EXTENDED";

        /// <summary>Since R4.0.3</summary>
        private const string PNC_WAKEUP_CAN_ID_MASK = "PNC-WAKEUP-CAN-ID-MASK";

        private const string PNC_WAKEUP_DATA_MASK = "PNC-WAKEUP-DATA-MASK";

        /// <summary>Since R4.0.3</summary>
        private const string PNC_WAKEUP_DLC = "PNC-WAKEUP-DLC";

        /// <remarks>Since R4.0.3</remarks>
        private const string PORT_CONFIGS = "PORT-CONFIGS";

        /// <remarks>Since R4.0.3</remarks>
        private const string PORT_NUMBER = "PORT-NUMBER";
        
        /// <summary>Since R4.0.3</summary>
        private const string PORT_PROTOTYPE_BLUEPRINT = "PORT-PROTOTYPE-BLUEPRINT";

        /// <remarks>Since R4.0.3</remarks>
        private const string PORT_PROTOTYPE_BLUEPRINT_INIT_VALUE = "PORT-PROTOTYPE-BLUEPRINT-INIT-VALUE";

        /// <summary>Since R4.0.3</summary>
        private const string PORT_PROTOTYPE_IREF = "PORT-PROTOTYPE-IREF";

        /// <remarks>Since R4.0.3</remarks>
        private const string POSITION_IN_TABLE = "POSITION-IN-TABLE";

        /// <summary>
        /// PROTOCOL-KIND is the last child WriteDiagnostics writes in each diagnostic service
        /// table. It goes through base.writeElementValue with the table's ProtocolKind, immediately
        /// before the closing writeEndElementCR. PROTOCOL-NAME and PROTOCOL-VERSION are separate
        /// tags with similar names.
        /// </summary>
        private const string PROTOCOL_KIND = "PROTOCOL-KIND";
        private const string PROTOCOL_NAME = "PROTOCOL-NAME";
        private const string PROTOCOL_VERSION = "PROTOCOL-VERSION";

        /// <remarks>Since R4.0.3</remarks>
        private const string PROVIDED_EVENT_GROUPS = "PROVIDED-EVENT-GROUPS";

        /// <remarks>Since R4.0.3</remarks>
        private const string PROVIDED_SOMEIP_SERVICE_INSTANCE = "PROVIDED-SOMEIP-SERVICE-INSTANCE";

        private const string RATE_CORRECTION_OUT = "RATE-CORRECTION-OUT";
        private const string RECEIVER_REF = "RECEIVER-REF";
        private const string RECEIVER_REFS = "RECEIVER-REFS";
        private const string REPETITION_PERIOD = "REPETITION-PERIOD";

        /// <remarks>Since R4.0.3</remarks>
        private const string REQUEST_RESPONSE_DELAY = "REQUEST-RESPONSE-DELAY";

        /// <remarks>Since R4.0.3</remarks>
        private const string REQUIRED_EVENT_GROUPS = "REQUIRED-EVENT-GROUPS";

        /// <remarks>Since R4.0.3</remarks>
        private const string REQUIRED_SERVICE_INSTANCE_ID = "REQUIRED-SERVICE-INSTANCE-ID";

        /// <remarks>Since R4.0.3</remarks>
        private const string REQUIRED_SERVICE_VERSION = "REQUIRED-SERVICE-VERSION";

        /// <remarks>Since R4.0.3</remarks>
        private const string REQUIRED_SOMEIP_SERVICE_INSTANCE = "REQUIRED-SOMEIP-SERVICE-INSTANCE";

        private const string RESPONSE_ERROR_POSITION = "RESPONSE-ERROR-POSITION";
        private const string RESPONSE_REF = "RESPONSE-REF";
        /// <summary>
        /// REVERSED-TP-SDU-REF, DIRECT-TP-SDU-REF and TP-SDU-REF are three distinct texts. Only the
        /// last has a plural, TP-SDU-REFS.
        /// </summary>
        private const string REVERSED_TP_SDU_REF = "REVERSED-TP-SDU-REF";
        private const string RUN_MODE = "RUN-MODE";
        private const string RX_MASK = "RX-MASK";
        private const string RX_NM_PDU_REF = "RX-NM-PDU-REF";
        private const string RX_NM_PDU_REFS = "RX-NM-PDU-REFS";

        /// <summary>Since R4.0.3</summary>
        private const string RX_PDU_POOL_REF = "RX-PDU-POOL-REF";

        private const string SAFETY_MARGIN = "SAFETY-MARGIN";
        private const string SAMPLE_CLOCK_PERIOD = "SAMPLE-CLOCK-PERIOD";
        private const string SAMPLES_PER_MICROTICK = "SAMPLES-PER-MICROTICK";
        private const string SAVE_CONFIGURATION_ENTRY = "SAVE-CONFIGURATION-ENTRY";

        /// <summary>Since R4.0.3</summary>
        private const string SCHEDULE_TABLES = "SCHEDULE-TABLES";

        /// <remarks>Since R4.0.3</remarks>
        private const string SD = "SD";

        /// <remarks>Since R4.0.3</remarks>
        private const string SD_CLIENT_CONFIG = "SD-CLIENT-CONFIG";

        /// <remarks>Since R4.0.3</remarks>
        private const string SD_SERVER_CONFIG = "SD-SERVER-CONFIG";

        private const string SDG = "SDG";
        /// <summary>
        /// SDG and SDGS are the item and container texts. The SD__GID and SDG__GID constants
        /// further down both hold GID, so either name produces the same string.
        /// </summary>
        private const string SDGS = "SDGS";
        private const string SECOND_KEY_SLOT_ID = "SECOND-KEY-SLOT-ID";
        private const string SECURE_COMMUNICATION_PROPS = "SECURE-COMMUNICATION-PROPS";
        /// <summary>
        /// SECURED-I-PDU is repeated in the FIBEX element, I-PDU and PDU subtype sets.
        /// SECURE-COMMUNICATION-PROPS, spelled SECURE rather than SECURED, is a separate element
        /// text.
        /// </summary>
        private const string SECURED_I_PDU = "SECURED-I-PDU";
        private const string SEGMENT_BYTE_ORDER = "SEGMENT-BYTE-ORDER";
        private const string SEGMENT_LENGTH = "SEGMENT-LENGTH";
        private const string SEGMENT_POSITION = "SEGMENT-POSITION";
        private const string SEGMENT_POSITIONS = "SEGMENT-POSITIONS";
        private const string SELECTOR_FIELD_BYTE_ORDER = "SELECTOR-FIELD-BYTE-ORDER";
        private const string SELECTOR_FIELD_CODE = "SELECTOR-FIELD-CODE";
        private const string SELECTOR_FIELD_LENGTH = "SELECTOR-FIELD-LENGTH";
        private const string SELECTOR_FIELD_START_POSITION = "SELECTOR-FIELD-START-POSITION";
        private const string SENDER_RECEIVER_INTERFACE = "SENDER-RECEIVER-INTERFACE";
        private const string SEPARATION_CYCLE_EXPONENT = "SEPARATION-CYCLE-EXPONENT";

        /// <remarks>Since R4.0.3</remarks>
        private const string SERVICE_DISCOVER_CONFIGS = "SERVICE-DISCOVER-CONFIGS";

        /// <remarks>Since R4.0.3</remarks>
        private const string SERVICE_FIND_TIME_TO_LIVE = "SERVICE-FIND-TIME-TO-LIVE";

        /// <remarks>Since R4.0.3</remarks>
        private const string SERVICE_INSTANCE_ID = "SERVICE-INSTANCE-ID";

        /// <remarks>Since R4.0.3</remarks>
        private const string SERVICE_INSTANCE_PORT_CONFIG = "SERVICE-INSTANCE-PORT-CONFIG";

        private const string SERVICE_INSTANCE_REF = "SERVICE-INSTANCE-REF";
        private const string SERVICE_INSTANCE_TO_APPLICATION_ENDPOINT_MAPPING = "SERVICE-INSTANCE-TO-APPLICATION-ENDPOINT-MAPPING";

        /// <remarks>Since R4.0.3</remarks>
        private const string SERVICE_INTERFACE = "SERVICE-INTERFACE";

        /// <remarks>Since R4.0.3</remarks>
        private const string SERVICE_INTERFACE_ID = "SERVICE-INTERFACE-ID";

        /// <remarks>Since R4.0.3</remarks>
        private const string SERVICE_INTERFACE_REF = "SERVICE-INTERFACE-REF";

        /// <remarks>Since R4.0.3</remarks>
        private const string SERVICE_INTERFACE_VERSION = "SERVICE-INTERFACE-VERSION";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string SERVICE_OFFER_TIME_TO_LIVE = "SERVICE-OFFER-TIME-TO-LIVE";

        /// <summary>
        /// Each contribution set gets a SERVICE-TABLES container even without service table
        /// conditionals. WriteDiagnostics closes it and then closes the contribution set with a
        /// further writeEndElementCR, so the two closes in a row end two different elements.
        /// </summary>
        private const string SERVICE_TABLES = "SERVICE-TABLES";
        private const string SET = "SET";

        /// <summary>Since R4.0.3</summary>
        private const string SHORT_LABEL = "SHORT-LABEL";

        private const string SHORT_NAME = "SHORT-NAME";
        private const string SIGNAL_MAPPINGS = "SIGNAL-MAPPINGS";
        private const string SIZE_OF_ARRAY_LENGTH_FIELD = "SIZE-OF-ARRAY-LENGTH-FIELD";
        private const string SIZE_OF_UNION_TYPE_SELECTOR_FIELD = "SIZE-OF-UNION-TYPE-SELECTOR-FIELD";
        private const string SLEEP_MODE_SUPPORTED = "SLEEP-MODE-SUPPORTED";
        private const string SLOT_ID = "SLOT-ID";
        /// <summary>
        /// SOMEIP-DATA-PROTOTYPE-TRANSFORMATION-PROPS and AP-SOMEIP-TRANSFORMATION-PROPS are
        /// distinct texts. TRANSFORMATION-PROPS-SET and the plural TRANSFORMATION-PROPSS are
        /// separate containers.
        /// </summary>
        private const string SOMEIP_DATA_PROTOTYPE_TRANSFORMATION_PROPS = "SOMEIP-DATA-PROTOTYPE-TRANSFORMATION-PROPS";

        /// <remarks>Since R4.0.3</remarks>
        private const string SOMEIP_EVENT = "SOMEIP-EVENT";

        /// <remarks>Since R4.0.3</remarks>
        private const string SOMEIP_EVENT_GROUP = "SOMEIP-EVENT-GROUP";

        /// <remarks>Since R4.0.3</remarks>
        private const string SOMEIP_FIELD = "SOMEIP-FIELD";

        /// <remarks>Since R4.0.3</remarks>
        private const string SOMEIP_METHOD = "SOMEIP-METHOD";

        /// <remarks>Since R4.0.3</remarks>
        private const string SOMEIP_PROVIDED_EVENT_GROUP = "SOMEIP-PROVIDED-EVENT-GROUP";

        /// <remarks>Since R4.0.3</remarks>
        private const string SOMEIP_REQUIRED_EVENT_GROUP = "SOMEIP-REQUIRED-EVENT-GROUP";

        /// <remarks>Since R4.0.3</remarks>
        private const string SOMEIP_SERVICE_DISCOVERY = "SOMEIP-SERVICE-DISCOVERY";

        /// <remarks>Since R4.0.3</remarks>
        private const string SOMEIP_SERVICE_DISCOVERY_PORT = "SOMEIP-SERVICE-DISCOVERY-PORT";

        /// <remarks>Since R4.0.3</remarks>
        private const string SOMEIP_SERVICE_INSTANCE_TO_MACHINE_MAPPING = "SOMEIP-SERVICE-INSTANCE-TO-MACHINE-MAPPING";

        /// <remarks>Since R4.0.3</remarks>
        private const string SOMEIP_SERVICE_INTERFACE = "SOMEIP-SERVICE-INTERFACE";

        private const string SOMEIP_TRANSFORMATION_PROPS_REF = "SOMEIP-TRANSFORMATION-PROPS-REF";

        /// <remarks>Since R4.0.3</remarks>
        private const string SOURCE_I_PDU_REF = "SOURCE-I-PDU-REF";
        
        private const string SOURCE_REF = "SOURCE-REF";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string SOURCE_SIGNAL_REF = "SOURCE-SIGNAL-REF";
        
        private const string SPEED = "SPEED";
        private const string ST_MIN = "ST-MIN";
        private const string START_INDEX = "START-INDEX";
        private const string START_POSITION = "START-POSITION";

        /// <remarks>Since R4.0.3</remarks>
        private const string STATIC_PART = "STATIC-PART";

        /// <remarks>Since R4.0.3</remarks>
        private const string STATIC_PARTS = "STATIC-PARTS";

        /// <remarks>Since R4.0.3</remarks>
        private const string STATIC_SLOT_DURATION = "STATIC-SLOT-DURATION";

        /// <remarks>Since R4.0.3</remarks>
        private const string SUB_ELEMENTS = "SUB-ELEMENTS";

        /// <remarks>Since R4.0.3</remarks>
        private const string SUBSTITUTED_FRAME_REF = "SUBSTITUTED-FRAME-REF";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string SUBSTITUTED_FRAME_REFS = "SUBSTITUTED-FRAME-REFS";

        /// <remarks>Since R4.0.3</remarks>
        private const string SUPPLIER_ID = "SUPPLIER-ID";

        /// <remarks>Since R4.0.3</remarks>
        private const string SW_BASE_TYPE = "SW-BASE-TYPE";

        /// <remarks>Since R4.0.3</remarks>
        private const string SW_CALIBRATION_ACCESS = "SW-CALIBRATION-ACCESS";
        
        private const string SW_DATA_DEF_PROPS = "SW-DATA-DEF-PROPS";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string SW_DATA_DEF_PROPS_CONDITIONAL = "SW-DATA-DEF-PROPS-CONDITIONAL";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string SW_DATA_DEF_PROPS_VARIANTS = "SW-DATA-DEF-PROPS-VARIANTS";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string SW_IMPL_POLICY = "SW-IMPL-POLICY";

        private const string SYMBOL = "SYMBOL";
        private const string SYMBOL_PROPS = "SYMBOL-PROPS";
        private const string SYMBOL_WINDOW = "SYMBOL-WINDOW";
        private const string SYMBOL_WINDOW_ACTION_POINT_OFFSET = "SYMBOL-WINDOW-ACTION-POINT-OFFSET";
        private const string SYNC_FRAME_ID_COUNT_MAX = "SYNC-FRAME-ID-COUNT-MAX";

        /// <remarks>Since R4.0.3</remarks>
        private const string SYNC_JUMP_WIDTH = "SYNC-JUMP-WIDTH";
        
        /// <summary>
        /// SYSTEM sits directly inside ELEMENTS in WriteSystem's output. Its children are written
        /// in a fixed sequence: short name, long name, description, FIBEX-ELEMENTS, the optional
        /// MAPPINGS block, PNC-VECTOR-LENGTH and PNC-VECTOR-OFFSET. The order of the calls decides
        /// the order of the elements.
        /// </summary>
        private const string SYSTEM = "SYSTEM";
        /// <summary>
        /// SYSTEM-MAPPING repeats system.ShortName as its own short name. WriteSystem writes it
        /// only inside MAPPINGS when pncMappings has entries, so a system without PNC mappings has
        /// no SYSTEM-MAPPING at all.
        /// </summary>
        private const string SYSTEM_MAPPING = "SYSTEM-MAPPING";
        private const string SYSTEM_SIGNAL = "SYSTEM-SIGNAL";
        private const string SYSTEM_SIGNAL_GROUP = "SYSTEM-SIGNAL-GROUP";

        /// <remarks>Since R4.0.3</remarks>
        private const string SYSTEM_SIGNAL_GROUP_REF = "SYSTEM-SIGNAL-GROUP-REF";
        
        private const string SYSTEM_SIGNAL_REF = "SYSTEM-SIGNAL-REF";
        private const string SYSTEM_SIGNAL_REFS = "SYSTEM-SIGNAL-REFS";
        private const string TA_TYPE = "TA-TYPE";
        private const string TABLE_ENTRYS = "TABLE-ENTRYS";
        private const string TARGET_DATA_PROTOTYPE_REF = "TARGET-DATA-PROTOTYPE-REF";
        private const string TARGET_I_PDU = "TARGET-I-PDU";
        private const string TARGET_I_PDU_REF = "TARGET-I-PDU-REF";
        private const string TARGET_REF = "TARGET-REF";

        /// <remarks>Since R4.0.3</remarks>
        private const string TARGET_REFS = "TARGET-REFS";

        /// <summary>Since R4.0.3</summary>
        private const string TARGET_PORT_PROTOTYPE_REF = "TARGET-PORT-PROTOTYPE-REF";

        private const string TARGET_SIGNAL_REF = "TARGET-SIGNAL-REF";
        private const string TCP_PORT = "TCP-PORT";
        private const string TEMPERATURE_EXP = "TEMPERATURE-EXP";
        private const string TIME_BASE = "TIME-BASE";
        private const string TIME_BASE_JITTER = "TIME-BASE-JITTER";
        private const string TIME_BR = "TIME-BR";

        /// <summary>Since R4.0.3</summary>
        private const string TIME_BUFFER = "TIME-BUFFER";
        
        private const string TIME_CS = "TIME-CS";
        private const string TIME_EXP = "TIME-EXP";
        private const string TIME_FR_IF = "TIME-FR-IF";
        private const string TIME_OFFSET = "TIME-OFFSET";

        /// <remarks>Since R4.0.3</remarks>
        private const string TIME_PERIOD = "TIME-PERIOD";

        /// <remarks>Since R4.0.3</remarks>
        private const string TIME_SEG_1 = "TIME-SEG-1";

        /// <remarks>Since R4.0.3</remarks>
        private const string TIME_SEG_2 = "TIME-SEG-2";

        /// <summary>
        /// Six TIMEOUT- tags end in the two-letter segments AR, AS, BR, BS, CR and CS, and plain
        /// TIMEOUT is a seventh, separate tag. Among the related texts, MAX- forms exist only for
        /// AR, AS and BS, and TIME- forms only for BR and CS.
        /// </summary>
        private const string TIMEOUT = "TIMEOUT";
        private const string TIMEOUT_AR = "TIMEOUT-AR";
        private const string TIMEOUT_AS = "TIMEOUT-AS";
        private const string TIMEOUT_BR = "TIMEOUT-BR";
        private const string TIMEOUT_BS = "TIMEOUT-BS";
        private const string TIMEOUT_CR = "TIMEOUT-CR";
        private const string TIMEOUT_CS = "TIMEOUT-CS";
        private const string TP_ADDRESS = "TP-ADDRESS";
        private const string TP_ADDRESS_REF = "TP-ADDRESS-REF";
        private const string TP_ADDRESSS = "TP-ADDRESSS";
        private const string TP_CHANNELS = "TP-CHANNELS";
        private const string TP_CONNECTION_CONTROL_REF = "TP-CONNECTION-CONTROL-REF";
        private const string TP_CONNECTION_CONTROLS = "TP-CONNECTION-CONTROLS";
        private const string TP_CONNECTIONS = "TP-CONNECTIONS";
        private const string TP_ECUS = "TP-ECUS";
        private const string TP_NODES = "TP-NODES";
        private const string TP_PGS = "TP-PGS";
        private const string TP_SDU_REF = "TP-SDU-REF";
        private const string TP_SDU_REFS = "TP-SDU-REFS";
        private const string TRANSFER_PROPERTY = "TRANSFER-PROPERTY";
        private const string TRANSFORMATION_PROPS_SET = "TRANSFORMATION-PROPS-SET";
        private const string TRANSFORMATION_PROPSS = "TRANSFORMATION-PROPSS";

        /// <summary>Since R4.0.3</summary>
        private const string TRANSMISSION_MODE_CONDITION = "TRANSMISSION-MODE-CONDITION";

        /// <remarks>Since R4.0.3</remarks>
        private const string TRANSMISSION_MODE_CONDITIONS = "TRANSMISSION-MODE-CONDITIONS";

        /// <remarks>Since R4.0.3</remarks>
        private const string TRANSMISSION_MODE_DECLARATION = "TRANSMISSION-MODE-DECLARATION";

        /// <remarks>Since R4.0.3</remarks>
        private const string TRANSMISSION_MODE_FALSE_TIMING = "TRANSMISSION-MODE-FALSE-TIMING";

        /// <remarks>Since R4.0.3</remarks>
        private const string TRANSMISSION_MODE_TRUE_TIMING = "TRANSMISSION-MODE-TRUE-TIMING";

        private const string TRANSMISSION_START_SEQUENCE_DURATION = "TRANSMISSION-START-SEQUENCE-DURATION";
        private const string TRANSMIT_CANCELLATION = "TRANSMIT-CANCELLATION";
        private const string TRANSMIT_PDU_REF = "TRANSMIT-PDU-REF";
        private const string TRANSMIT_PDU_REFS = "TRANSMIT-PDU-REFS";
        private const string TRANSMITTER_REF = "TRANSMITTER-REF";
        /// <summary>
        /// TRANSPORT-PROTOCOL is the element name, and TCP and UDP are the literals under
        /// TRANSPORT_LAYER_PROTOCOL_ENUM. TCP-PORT and UDP-PORT are separate element names, so the
        /// protocol word alone is never a port tag.
        /// </summary>
        private const string TRANSPORT_PROTOCOL = "TRANSPORT-PROTOCOL";

        /// <remarks>Since R4.0.3</remarks>
        private const string TRIGGER_MODE = "TRIGGER-MODE";

        private const string TWO_KEY_SLOT_MODE = "TWO-KEY-SLOT-MODE";
        private const string TX_MASK = "TX-MASK";
        private const string TX_NM_PDU_REF = "TX-NM-PDU-REF";
        private const string TX_NM_PDU_REFS = "TX-NM-PDU-REFS";

        /// <summary>Since R4.0.3</summary>
        private const string TX_PDU_POOL_REF = "TX-PDU-POOL-REF";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string TYPE_EMITTER = "TYPE-EMITTER";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string TYPE_TREF = "TYPE-TREF";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string UDP_PORT = "UDP-PORT";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string UNASSIGN_FRAME_ID = "UNASSIGN-FRAME-ID";
        
        /// <summary>Since 4.0.3</summary>
        private const string UNASSIGNED_FRAME_TRIGGERING_REF = "UNASSIGNED-FRAME-TRIGGERING-REF";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string UNICAST_NETWORK_ENDPOINT_REF = "UNICAST-NETWORK-ENDPOINT-REF";
        /// <summary>
        /// UNIT has a second copy in UNIT_SUBTYPES_ENUM__UNIT, and UNIT-REF is the reference text.
        /// </summary>
        private const string UNIT = "UNIT";
        private const string UNIT_REF = "UNIT-REF";

        /// <summary>Since R4.0.3</summary>
        private const string UNUSED_BIT_PATTERN = "UNUSED-BIT-PATTERN";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string UPDATE_INDICATION_BIT_POSITION = "UPDATE-INDICATION-BIT-POSITION";

        /// <remarks>Since R4.0.3</remarks>
        private const string UPPER_CAN_ID = "UPPER-CAN-ID";
        /// <summary>
        /// UPPER-LIMIT and LOWER-LIMIT are element texts. The CLOSED, OPEN and INFINITE literals
        /// and the INTERVAL-TYPE text are declared among the value constants. MAX-VALUE and
        /// MIN-VALUE are different tags again.
        /// </summary>
        private const string UPPER_LIMIT = "UPPER-LIMIT";
        /// <summary>
        /// USER-DEFINED-I-PDU is also the text of OVTP_I_PDU and of both the OVTP_I_PDU and
        /// USER_DEFINED_I_PDU subtype constants in the FIBEX element, I-PDU and PDU sets. OvTP and
        /// user-defined I-PDUs therefore produce identical strings wherever these constants are
        /// used, even though WriteSystem handles them in separate loops. USER-DEFINED-PDU, without
        /// the I-, is a different text.
        /// </summary>
        private const string USER_DEFINED_I_PDU = "USER-DEFINED-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string USER_DEFINED_PDU = "USER-DEFINED-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string V = "V";

        private const string VALUE = "VALUE";

        /// <summary>Since R4.0.3</summary>
        private const string VARIABLE_DATA_PROTOTYPE = "VARIABLE-DATA-PROTOTYPE";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string VARIANT_ID = "VARIANT-ID";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string VEHICLE_SYSTEM = "VEHICLE-SYSTEM";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string VEHICLE_SYSTEM_INSTANCE = "VEHICLE-SYSTEM-INSTANCE";

        /// <remarks>Since R4.0.3</remarks>
        private const string VT = "VT";
        
        /// <summary>Since R4.0.3</summary>
        private const string WAKE_UP_CHANNEL = "WAKE-UP-CHANNEL";

        /// <remarks>Since R4.0.3</remarks>
        private const string WAKE_UP_OVER_BUS_SUPPORTED = "WAKE-UP-OVER-BUS-SUPPORTED";
        
        /// <remarks>Since R4.0.3</remarks>
        private const string WAKE_UP_PATTERN = "WAKE-UP-PATTERN";
        
        /// <summary>Since R4.0.3</summary>
        private const string WAKEUP_RX_IDLE = "WAKEUP-RX-IDLE";

        /// <summary>Since R4.0.3</summary>
        private const string WAKEUP_RX_LOW = "WAKEUP-RX-LOW";

        /// <summary>Since R4.0.3</summary>
        private const string WAKEUP_RX_WINDOW = "WAKEUP-RX-WINDOW";

        /// <summary>Since R4.0.3</summary>
        private const string WAKEUP_TX_ACTIVE = "WAKEUP-TX-ACTIVE";

        /// <summary>Since R4.0.3</summary>
        private const string WAKEUP_TX_IDLE = "WAKEUP-TX-IDLE";

        /// <summary>Since R4.0.3</summary>
        private const string X = "X";

        /// <remarks>Since 4.0.3</remarks>
        private const string XCP_PDU = "XCP-PDU";

        // Enum value literals not defined by constants or attributes
        // previously.
        // ANY_VERSION_STRING
        private const string ANY_VERSION_STRING__ANY = "ANY";

        // ARGUMENT_DIRECTION_ENUM
        private const string ARGUMENT_DIRECTION_ENUM__IN = "IN";

        /// <summary>
        /// Value constants from here on join an enumeration stem and a literal with a double
        /// underscore, so ARGUMENT_DIRECTION_ENUM__INOUT holds INOUT. The stem only groups the
        /// constants in source; the text carries no stem. IN and OUT here are the same strings as
        /// the IN and OUT under COMMUNICATION_DIRECTION_TYPE, so an emitted value cannot show which
        /// set it came from.
        /// </summary>
        private const string ARGUMENT_DIRECTION_ENUM__INOUT = "INOUT";
        private const string ARGUMENT_DIRECTION_ENUM__OUT = "OUT";

        // ARRAY_SIZE_SEMANTICS_ENUM
        private const string ARRAY_SIZE_SEMANTICS_ENUM__FIXED_SIZE =
            "FIXED-SIZE";

        /// <summary>
        /// FIXED-SIZE and VARIABLE-SIZE keep the -SIZE suffix, so they never equal the plain FIXED
        /// literals of the IP address source and implementation policy sets.
        /// </summary>
        private const string ARRAY_SIZE_SEMANTICS_ENUM__VARIABLE_SIZE =
            "VARIABLE-SIZE";

        // BASE_TYPE_ENCODING
        private const string BASE_TYPE_ENCODING__1C = "1C";

        /// <summary>
        /// The literals 1C and 2C begin with a digit, yet still get valid identifiers because the
        /// stem comes first: BASE_TYPE_ENCODING__2C holds 2C. The capital C is part of the text
        /// that is emitted.
        /// </summary>
        private const string BASE_TYPE_ENCODING__2C = "2C";
        private const string BASE_TYPE_ENCODING__BCD_P = "BCD-P";
        private const string BASE_TYPE_ENCODING__BCD_UP = "BCD-UP";
        private const string BASE_TYPE_ENCODING__DSP_FRACTIONAL =
            "DSP-FRACTIONAL";
        private const string BASE_TYPE_ENCODING__SM = "SM";
        /// <summary>
        /// IEEE754 has no hyphen, unlike ISO-8859-1 and most other encodings here, so its
        /// identifier suffix and its text are exactly the same characters.
        /// </summary>
        private const string BASE_TYPE_ENCODING__IEEE754 = "IEEE754";
        private const string BASE_TYPE_ENCODING__ISO_8859_1 = "ISO-8859-1";
        private const string BASE_TYPE_ENCODING__ISO_8859_2 = "ISO-8859-2";
        private const string BASE_TYPE_ENCODING__WINDOWS_1252 = "WINDOWS-1252";
        private const string BASE_TYPE_ENCODING__UTF_8 = "UTF-8";
        private const string BASE_TYPE_ENCODING__UCS_2 = "UCS-2";
        /// <summary>
        /// NONE is the text of four constants: BASE_TYPE_ENCODING__NONE,
        /// PNC_GATEWAY_TYPE_ENUM__NONE, TRIGGER_MODE__NONE and GID__DV_ComDataTimeoutAction__None.
        /// The last is spelled in mixed case in its name but holds upper-case NONE.
        /// </summary>
        private const string BASE_TYPE_ENCODING__NONE = "NONE";
        private const string BASE_TYPE_ENCODING__VOID = "VOID";

        /// <summary>Since R4.0.3</summary>
        private const string BASE_TYPE_ENCODING__BOOLEAN = "BOOLEAN";

        // BYTE_ORDER_ENUM
        private const string BYTE_ORDER_ENUM__MOST_SIGNIFICANT_BYTE_LAST =
            "MOST-SIGNIFICANT-BYTE-LAST";

        /// <summary>
        /// MOST-SIGNIFICANT-BYTE-FIRST and MOST-SIGNIFICANT-BYTE-LAST are the byte order literals,
        /// with OPAQUE as a third. BYTE-ORDER, PACKING-BYTE-ORDER, SEGMENT-BYTE-ORDER and
        /// SELECTOR-FIELD-BYTE-ORDER are element names that share the stem but are not values.
        /// </summary>
        private const string BYTE_ORDER_ENUM__MOST_SIGNIFICANT_BYTE_FIRST =
            "MOST-SIGNIFICANT-BYTE-FIRST";

        /// <summary>Since R4.0.3</summary>
        private const string BYTE_ORDER_ENUM__OPAQUE = "OPAQUE";

        // CAN_ADDRESSING_MODE_TYPE
        private const string CAN_ADDRESSING_MODE_TYPE__STANDARD = "STANDARD";

        /// <summary>
        /// STANDARD and EXTENDED here are the same text as the CAN_TP_ADDRESSING_FORMAT_TYPE
        /// literals, and STANDARD also equals SW_IMPL_POLICY_ENUM__STANDARD. EXTENDED-ADDRESSING
        /// and PNC-WAKEUP-CAN-ID-EXTENDED are element names, not values of this set.
        /// </summary>
        private const string CAN_ADDRESSING_MODE_TYPE__EXTENDED = "EXTENDED";

        // OVTP_OPERATION_MODE_TYPE
        private const string OVTP_OPERATION_MODE_TYPE__SERVER = "SERVER";

        /// <summary>
        /// SERVER and CLIENT are the only two literals under the OVTP_OPERATION_MODE_TYPE stem. The
        /// mixed-case DV:OvtpOperationMode near the end is a different string from both.
        /// </summary>
        private const string OVTP_OPERATION_MODE_TYPE__CLIENT = "CLIENT";

        // CAN_FRAME_RX_BEHAVIOR
        private const string CAN_FRAME_RX_BEHAVIOR__ANY = "ANY";

        /// <summary>
        /// The receive set has three literals, ANY, CAN-20 and CAN-FD, while the transmit set below
        /// has only CAN-20 and CAN-FD. ANY here is the same text as ANY_VERSION_STRING__ANY.
        /// </summary>
        private const string CAN_FRAME_RX_BEHAVIOR__CAN_20 = "CAN-20";
        private const string CAN_FRAME_RX_BEHAVIOR__CAN_FD = "CAN-FD";

        // CAN_FRAME_TX_BEHAVIOR
        private const string CAN_FRAME_TX_BEHAVIOR__CAN_20 = "CAN-20";

        private const string CAN_FRAME_TX_BEHAVIOR__CAN_FD = "CAN-FD";

        // CAN_TP_ADDRESSING_FORMAT_TYPE
        private const string CAN_TP_ADDRESSING_FORMAT_TYPE__STANDARD =
            "STANDARD";

        private const string CAN_TP_ADDRESSING_FORMAT_TYPE__EXTENDED =
            "EXTENDED";

        /// <summary>
        /// MIXED is the only CAN TP addressing format with no counterpart under
        /// CAN_ADDRESSING_MODE_TYPE.
        /// </summary>
        private const string CAN_TP_ADDRESSING_FORMAT_TYPE__MIXED = "MIXED";

        // CAN_TP_CHANNEL_MODE_TYPE
        private const string CAN_TP_CHANNEL_MODE_TYPE__FULL_DUPLEX_MODE =
            "FULL-DUPLEX-MODE";

        private const string CAN_TP_CHANNEL_MODE_TYPE__HALF_DUPLEX_MODE =
            "HALF-DUPLEX-MODE";

        // COMMUNICATION_DIRECTION_TYPE
        private const string COMMUNICATION_DIRECTION_TYPE__IN = "IN";

        private const string COMMUNICATION_DIRECTION_TYPE__OUT = "OUT";

        // CYCLE_REPETITION_TYPE
        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_1 =
            "CYCLE-REPETITION-1";

        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_2 =
            "CYCLE-REPETITION-2";

        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_4 =
            "CYCLE-REPETITION-4";

        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_5 =
            "CYCLE-REPETITION-5";

        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_8 =
            "CYCLE-REPETITION-8";

        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_10 =
            "CYCLE-REPETITION-10";

        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_16 =
            "CYCLE-REPETITION-16";

        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_20 =
            "CYCLE-REPETITION-20";

        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_32 =
            "CYCLE-REPETITION-32";

        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_40 =
            "CYCLE-REPETITION-40";

        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_50 =
            "CYCLE-REPETITION-50";

        private const string CYCLE_REPETITION_TYPE__CYCLE_REPETITION_64 =
            "CYCLE-REPETITION-64";

        // DATA_FILTER_TYPE_ENUM
        private const string DATA_FILTER_TYPE_ENUM__NEVER = "NEVER";

        /// <summary>
        /// NEVER and MASKED-NEW-DIFFERS-X are the only data filter literals declared. DATA-FILTER
        /// and DATA-FILTER-TYPE are the element names, and MASK is a separate tag.
        /// </summary>
        private const string DATA_FILTER_TYPE_ENUM__MASKED_NEW_DIFFERS_X =
            "MASKED-NEW-DIFFERS-X";

        // DATA_TYPE_POLICY_ENUM
        private const string DATA_TYPE_POLICY_ENUM__LEGACY = "LEGACY";

        // DIAG_PDU_TYPE
        private const string DIAG_PDU_TYPE__DIAG_REQUEST = "DIAG-REQUEST";

        /// <summary>
        /// DIAG-REQUEST and DIAG-RESPONSE are the two literals under DIAG_PDU_TYPE. DIAG-PDU-TYPE
        /// and DIAGNOSTIC-MESSAGE-TYPE are distinct element names.
        /// </summary>
        private const string DIAG_PDU_TYPE__DIAG_RESPONSE = "DIAG-RESPONSE";

        // FLEXRAY_CHANNEL_NAME
        private const string FLEXRAY_CHANNEL_NAME__CHANNEL_A = "CHANNEL-A";

        private const string FLEXRAY_CHANNEL_NAME__CHANNEL_B = "CHANNEL-B";

        // FLEXRAY_NM_SCHEDULE_VARIANT
        private const string FLEXRAY_NM_SCHEDULE_VARIANT__SCHEDULE_VARIANT_1 =
            "SCHEDULE-VARIANT-1";

        /// <summary>
        /// SCHEDULE-VARIANT-1 through SCHEDULE-VARIANT-7 are declared consecutively, seven values
        /// in all, each with the number matching its constant suffix. NM-SCHEDULE-VARIANT is the
        /// element name declared in the first block.
        /// </summary>
        private const string FLEXRAY_NM_SCHEDULE_VARIANT__SCHEDULE_VARIANT_2 =
            "SCHEDULE-VARIANT-2";

        private const string FLEXRAY_NM_SCHEDULE_VARIANT__SCHEDULE_VARIANT_3 =
            "SCHEDULE-VARIANT-3";

        private const string FLEXRAY_NM_SCHEDULE_VARIANT__SCHEDULE_VARIANT_4 =
            "SCHEDULE-VARIANT-4";

        private const string FLEXRAY_NM_SCHEDULE_VARIANT__SCHEDULE_VARIANT_5 =
            "SCHEDULE-VARIANT-5";

        private const string FLEXRAY_NM_SCHEDULE_VARIANT__SCHEDULE_VARIANT_6 =
            "SCHEDULE-VARIANT-6";

        private const string FLEXRAY_NM_SCHEDULE_VARIANT__SCHEDULE_VARIANT_7 =
            "SCHEDULE-VARIANT-7";

        /// <summary>
        /// The FlexRay AR TP ack set has NO-ACK, ACK-WITH-RT and ACK-WITHOUT-RT. The first two are
        /// the same strings as TP_ACK_TYPE__NO_ACK and TP_ACK_TYPE__ACK_WITH_RT, and ACK-WITHOUT-RT
        /// exists only in this set.
        /// </summary>
        private const string FR_AR_TP_ACK_TYPE__NO_ACK = "NO-ACK";

        private const string FR_AR_TP_ACK_TYPE__ACK_WITH_RT = "ACK-WITH-RT";

        private const string FR_AR_TP_ACK_TYPE__ACK_WITHOUT_RT =
            "ACK-WITHOUT-RT";

        // HANDLE_INVALID_ENUM
        private const string HANDLE_INVALID_ENUM__DONT_INVALIDATE =
            "DONT-INVALIDATE";

        /// <summary>
        /// DONT-INVALIDATE, KEEP and REPLACE are the literals under HANDLE_INVALID_ENUM. REPLACE is
        /// also the text of GID__DV_ComDataTimeoutAction__Replace, which is upper case in its text
        /// although mixed case in its name.
        /// </summary>
        private const string HANDLE_INVALID_ENUM__KEEP = "KEEP";
        private const string HANDLE_INVALID_ENUM__REPLACE = "REPLACE";

        // IPV_4_ADDRESS_SOURCE_ENUM
        private const string IPV_4_ADDRESS_SOURCE_ENUM__AUTO_IP = "AUTO-IP";

        /// <summary>Since R4.0.3</summary>
        private const string IPV_4_ADDRESS_SOURCE_ENUM__AUTO_IP__DOIP =
            "AUTO-IP--DOIP";

        /// <summary>
        /// AUTO-IPDHCPV-4 runs AUTO-IP and DHCPV-4 together without a separator, and the identifier
        /// follows the text exactly, giving AUTO_IPDHCPV_4. The neighbouring AUTO-IP--DOIP has a
        /// double hyphen, which becomes a double underscore in its name, the same separator the
        /// names use between stem and literal.
        /// </summary>
        private const string IPV_4_ADDRESS_SOURCE_ENUM__AUTO_IPDHCPV_4 =
            "AUTO-IPDHCPV-4";

        private const string IPV_4_ADDRESS_SOURCE_ENUM__DHCPV_4 = "DHCPV-4";
        /// <summary>
        /// FIXED is the text of three constants: this one, IPV_6_ADDRESS_SOURCE_ENUM__FIXED and
        /// SW_IMPL_POLICY_ENUM__FIXED.
        /// </summary>
        private const string IPV_4_ADDRESS_SOURCE_ENUM__FIXED = "FIXED";

        // IPV_6_ADDRESS_SOURCE_ENUM
        private const string IPV_6_ADDRESS_SOURCE_ENUM__DHCPV_6 = "DHCPV-6";

        private const string IPV_6_ADDRESS_SOURCE_ENUM__FIXED = "FIXED";

        /// <summary>
        /// LINK-LOCAL and LINK-LOCAL--DOIP differ by the double-hyphen suffix. As with the IPv4
        /// AUTO-IP pair, the doubled separator is part of the text and shows as a doubled
        /// underscore in the name.
        /// </summary>
        private const string IPV_6_ADDRESS_SOURCE_ENUM__LINK_LOCAL =
            "LINK-LOCAL";

        /// <summary>Since R4.0.3</summary>
        private const string IPV_6_ADDRESS_SOURCE_ENUM__LINK_LOCAL__DOIP =
            "LINK-LOCAL--DOIP";

        private const string IPV_6_ADDRESS_SOURCE_ENUM__ROUTER_ADVERTISEMENT =
            "ROUTER-ADVERTISEMENT";

        // I_PDU_SIGNAL_PROCESSING
        private const string I_PDU_SIGNAL_PROCESSING__DEFERRED = "DEFERRED";

        /// <summary>
        /// DEFERRED and IMMEDIATE are the two literals under I_PDU_SIGNAL_PROCESSING.
        /// I-PDU-SIGNAL-PROCESSING is the element name declared in the first block.
        /// </summary>
        private const string I_PDU_SIGNAL_PROCESSING__IMMEDIATE = "IMMEDIATE";

        // LIN_CHECKSUM_TYPE
        private const string LIN_CHECKSUM_TYPE__CLASSIC = "CLASSIC";

        /// <summary>
        /// CLASSIC and ENHANCED are the literals under LIN_CHECKSUM_TYPE, and LIN-CHECKSUM is the
        /// element name.
        /// </summary>
        private const string LIN_CHECKSUM_TYPE__ENHANCED = "ENHANCED";

        // MAXIMUM_MESSAGE_LENGTH_TYPE
        private const string MAXIMUM_MESSAGE_LENGTH_TYPE__ISO = "ISO";

        /// <summary>Since R4.0.3</summary>
        private const string MAXIMUM_MESSAGE_LENGTH_TYPE__ISO_6 = "ISO-6";

        /// <summary>
        /// ISO, ISO-6 and I-4-G are the maximum message length literals. In I-4-G each character
        /// group is its own hyphen-separated segment, so the name ends in I_4_G.
        /// </summary>
        private const string MAXIMUM_MESSAGE_LENGTH_TYPE__I_4_G = "I-4-G";

        /// <summary>Since version 4.0.3</summary>
        private const string NETWORK_TARGET_ADDRESS_TYPE__FUNCTIONAL =
            "FUNCTIONAL";
        
        /// <summary>Since version 4.0.3</summary>
        private const string NETWORK_TARGET_ADDRESS_TYPE__FUNCTIONAL_CAN_FD = "FUNCTIONAL-CAN-FD";
        
        /// <summary>Since version 4.0.3</summary>
        private const string NETWORK_TARGET_ADDRESS_TYPE__PHYSICAL = "PHYSICAL";
        
        /// <summary>Since version 4.0.3</summary>
        private const string NETWORK_TARGET_ADDRESS_TYPE__PHYSICAL_CAN_FD = "PHYSICAL-CAN-FD";

        // PNC_GATEWAY_TYPE_ENUM
        /// <remarks>Since R4.0.3</remarks>
        private const string PNC_GATEWAY_TYPE_ENUM__NONE = "NONE";

        /// <remarks>Since R4.0.3</remarks>
        private const string PNC_GATEWAY_TYPE_ENUM__ACTIVE = "ACTIVE";

        /// <remarks>Since R4.0.3</remarks>
        private const string PNC_GATEWAY_TYPE_ENUM__PASSIVE = "PASSIVE";

        // RUN_MODE
        private const string RUN_MODE__RUN_CONTINUOUS = "RUN-CONTINUOUS";

        /// <summary>
        /// RUN-CONTINUOUS and RUN-ONCE are the literals under the RUN_MODE stem, and RUN-MODE is
        /// the element name.
        /// </summary>
        private const string RUN_MODE__RUN_ONCE = "RUN-ONCE";

        /// <summary>Since R4.0.3</summary>
        private const string RX_SECURITY_VERIFICATION = "RX-SECURITY-VERIFICATION";

        // SERVICE_INTERFACE_SUBTYPES_ENUM
        private const string SERVICE_INTERFACE_SUBTYPES_ENUM__SERVICE_INTERFACE
            = "SERVICE-INTERFACE";

        // SERVICE_INTERFACE_DEPLOYMENT_SUBTYPES_ENUM
        private const string SERVICE_INTERFACE_DEPLOYMENT_SUBTYPES_ENUM__SOMEIP_SERVICE_INTERFACE
            = "SOMEIP-SERVICE-INTERFACE";

        // SW_CALIBRATION_ACCESS_ENUM
        private const string SW_CALIBRATION_ACCESS_ENUM__NOT_ACCESSIBLE =
            "NOT-ACCESSIBLE";

        /// <summary>
        /// NOT-ACCESSIBLE, READ-ONLY and READ-WRITE are the three literals under
        /// SW_CALIBRATION_ACCESS_ENUM, and SW-CALIBRATION-ACCESS is the element name.
        /// </summary>
        private const string SW_CALIBRATION_ACCESS_ENUM__READ_ONLY =
            "READ-ONLY";

        private const string SW_CALIBRATION_ACCESS_ENUM__READ_WRITE =
            "READ-WRITE";

        // SW_IMPL_POLICY_ENUM
        private const string SW_IMPL_POLICY_ENUM__CONST = "CONST";

        private const string SW_IMPL_POLICY_ENUM__FIXED = "FIXED";

        /// <summary>
        /// CONST, FIXED, MEASUREMENT-POINT, QUEUED and STANDARD are the five literals under
        /// SW_IMPL_POLICY_ENUM. FIXED and STANDARD share their text with literals of other sets.
        /// </summary>
        private const string SW_IMPL_POLICY_ENUM__MEASUREMENT_POINT =
            "MEASUREMENT-POINT";

        private const string SW_IMPL_POLICY_ENUM__QUEUED = "QUEUED";
        private const string SW_IMPL_POLICY_ENUM__STANDARD = "STANDARD";

        // TP_ACK_TYPE
        private const string TP_ACK_TYPE__NO_ACK = "NO-ACK";

        /// <summary>
        /// TP_ACK_TYPE has two literals, both also present in the FlexRay AR TP ack set above.
        /// </summary>
        private const string TP_ACK_TYPE__ACK_WITH_RT = "ACK-WITH-RT";

        // TRANSFER_PROPERTY_ENUM
        private const string TRANSFER_PROPERTY_ENUM__PENDING = "PENDING";

        private const string TRANSFER_PROPERTY_ENUM__TRIGGERED = "TRIGGERED";

        /// <summary>
        /// Five transfer property literals are declared: PENDING, TRIGGERED,
        /// TRIGGERED-WITHOUT-REPETITION, TRIGGERED-ON-CHANGE and
        /// TRIGGERED-ON-CHANGE-WITHOUT-REPETITION. Four of them begin with TRIGGERED, so a prefix
        /// match cannot tell them apart; only equality on the full text can.
        /// </summary>
        private const string TRANSFER_PROPERTY_ENUM__TRIGGERED_WITHOUT_REPETITION
            = "TRIGGERED-WITHOUT-REPETITION";

        private const string TRANSFER_PROPERTY_ENUM__TRIGGERED_ON_CHANGE =
            "TRIGGERED-ON-CHANGE";

        private const string
            TRANSFER_PROPERTY_ENUM__TRIGGERED_ON_CHANGE_WITHOUT_REPETITION =
                "TRIGGERED-ON-CHANGE-WITHOUT-REPETITION";

        // TRANSPORT_LAYER_PROTOCOL_ENUM
        private const string TRANSPORT_LAYER_PROTOCOL_ENUM__TCP = "TCP";

        private const string TRANSPORT_LAYER_PROTOCOL_ENUM__UDP = "UDP";

        // TRIGGER_MODE
        private const string TRIGGER_MODE__NONE = "NONE";

        /// <summary>
        /// NONE, STATIC-PART-TRIGGER, DYNAMIC-PART-TRIGGER and STATIC-OR-DYNAMIC-PART-TRIGGER are
        /// the literals under TRIGGER_MODE. STATIC-PART, DYNAMIC-PART and their plurals are element
        /// names declared in the first block.
        /// </summary>
        private const string TRIGGER_MODE__STATIC_PART_TRIGGER =
            "STATIC-PART-TRIGGER";

        private const string TRIGGER_MODE__DYNAMIC_PART_TRIGGER =
            "DYNAMIC-PART-TRIGGER";

        private const string TRIGGER_MODE__STATIC_OR_DYNAMIC_PART_TRIGGER =
            "STATIC-OR-DYNAMIC-PART-TRIGGER";

        /// <summary>
        /// AR_OBJECT__S, LANGUAGE_SPECIFIC__L, SD__GID and SDG__GID also use the double underscore
        /// to join a stem to a short text. The text after it is the whole value, so AR_OBJECT__S
        /// holds just S.
        /// </summary>
        private const string AR_OBJECT__S = "S";
        /// <summary>
        /// INTERVAL-TYPE shares its stem with the CLOSED, INFINITE and OPEN constants under
        /// INTERVAL_TYPE_ENUM further down. LOWER-LIMIT and UPPER-LIMIT are element names declared
        /// in the first block.
        /// </summary>
        private const string INTERVAL_TYPE = "INTERVAL-TYPE";
        private const string LANGUAGE_SPECIFIC__L = "L";

        /// <summary>Since R4.0.3</summary>
        private const string SD__GID = "GID";

        /// <summary>
        /// SDG__GID and SD__GID both hold GID. The two names exist side by side and produce the
        /// same string.
        /// </summary>
        private const string SDG__GID = "GID";

        /// <summary>Since R4.0.3</summary>
        private const string AP_SOMEIP_TRANSFORMATION_PROPS_SUBTYPES_ENUM__AP_SOMEIP_TRANSFORMATION_PROPS
            = "AP-SOMEIP-TRANSFORMATION-PROPS";

        /// <remarks>Since R4.0.3</remarks>
        private const string ADAPTIVE_PLATFORM_SERVICE_INSTANCE_SUBTYPES_ENUM__PROVIDED_SOMEIP_SERVICE_INSTANCE
            = "PROVIDED-SOMEIP-SERVICE-INSTANCE";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            ADAPTIVE_PLATFORM_SERVICE_INSTANCE_SUBTYPES_ENUM__REQUIRED_SOMEIP_SERVICE_INSTANCE
                = "REQUIRED-SOMEIP-SERVICE-INSTANCE";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            APPLICATION_DATA_TYPE_SUBTYPES_ENUM__APPLICATION_PRIMITIVE_DATA_TYPE
                = "APPLICATION-PRIMITIVE-DATA-TYPE";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            AUTOSAR_DATA_PROTOTYPE_SUBTYPES_ENUM__VARIABLE_DATA_PROTOTYPE
                = "VARIABLE-DATA-PROTOTYPE";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            AUTOSAR_DATA_TYPE_SUBTYPES_ENUM__APPLICATION_PRIMITIVE_DATA_TYPE
                = "APPLICATION-PRIMITIVE-DATA-TYPE";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            AUTOSAR_DATA_TYPE_SUBTYPES_ENUM__IMPLEMENTATION_DATA_TYPE
                = "IMPLEMENTATION-DATA-TYPE";

        /// <remarks>Since R4.0.3</remarks>
        private const string CAN_NM_CLUSTER_SUBTYPES_ENUM__CAN_NM_CLUSTER =
            "CAN-NM-CLUSTER";

        /// <remarks>Since R4.0.3</remarks>
        private const string CAN_TP_ADDRESS_SUBTYPES_ENUM__CAN_TP_ADDRESS =
            "CAN-TP-ADDRESS";

        /// <remarks>Since R4.0.3</remarks>
        private const string CAN_TP_CHANNEL_SUBTYPES_ENUM__CAN_TP_CHANNEL =
            "CAN-TP-CHANNEL";

        /// <remarks>Since R4.0.3</remarks>
        private const string CAN_TP_NODE_SUBTYPES_ENUM__CAN_TP_NODE =
            "CAN-TP-NODE";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            CLIENT_SERVER_OPERATION_SUBTYPES_ENUM__CLIENT_SERVER_OPERATION =
                "CLIENT-SERVER-OPERATION";

        /// <remarks>Since R4.0.3</remarks>
        private const string COMMUNICATION_CLUSTER_SUBTYPES_ENUM__CAN_CLUSTER
            = "CAN-CLUSTER";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            COMMUNICATION_CLUSTER_SUBTYPES_ENUM__J_1939_CLUSTER =
                "J-1939-CLUSTER";

        /// <remarks>Since R4.0.3</remarks>
        private const string COMMUNICATION_CLUSTER_SUBTYPES_ENUM__LIN_CLUSTER =
            "LIN-CLUSTER";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            COMMUNICATION_CLUSTER_SUBTYPES_ENUM__FLEXRAY_CLUSTER =
                "FLEXRAY-CLUSTER";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            COMMUNICATION_CONNECTOR_SUBTYPES_ENUM__CAN_COMMUNICATION_CONNECTOR
                = "CAN-COMMUNICATION-CONNECTOR";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            COMMUNICATION_CONNECTOR_SUBTYPES_ENUM__LIN_COMMUNICATION_CONNECTOR =
                "LIN-COMMUNICATION-CONNECTOR";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            COMMUNICATION_CONNECTOR_SUBTYPES_ENUM__FLEXRAY_COMMUNICATION_CONNECTOR
                = "FLEXRAY-COMMUNICATION-CONNECTOR";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            COMMUNICATION_CONNECTOR_SUBTYPES_ENUM__ETHERNET_COMMUNICATION_CONNECTOR
                = "ETHERNET-COMMUNICATION-CONNECTOR";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            COMMUNICATION_CONTROLLER_SUBTYPES_ENUM__CAN_COMMUNICATION_CONTROLLER
                = "CAN-COMMUNICATION-CONTROLLER";

        /// <summary>
        /// The communication controller subtype constants cover CAN, LIN master, LIN slave and
        /// FlexRay. No Ethernet value is declared in this set, although the communication connector
        /// subtypes include ETHERNET-COMMUNICATION-CONNECTOR.
        /// </summary>
        private const string
            COMMUNICATION_CONTROLLER_SUBTYPES_ENUM__LIN_MASTER = "LIN-MASTER";

        /// <summary>
        /// LIN-SLAVE also has a copy in LIN_SLAVE_SUBTYPES_ENUM__LIN_SLAVE. LIN-MASTER appears only
        /// here and in the element constant.
        /// </summary>
        private const string
            COMMUNICATION_CONTROLLER_SUBTYPES_ENUM__LIN_SLAVE = "LIN-SLAVE";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            COMMUNICATION_CONTROLLER_SUBTYPES_ENUM__FLEXRAY_COMMUNICATION_CONTROLLER
                = "FLEXRAY-COMMUNICATION-CONTROLLER";

        /// <remarks>Since R4.0.3</remarks>
        private const string COMPU_METHOD_SUBTYPES_ENUM__COMPU_METHOD =
            "COMPU-METHOD";

        /// <remarks>Since R4.0.3</remarks>
        private const string DATA_CONSTR_SUBTYPES_ENUM__DATA_CONSTR =
            "DATA-CONSTR";

        /// <remarks>Since R4.0.3</remarks>
        private const string DATA_PROTOTYPE_SUBTYPES_ENUM__ARGUMENT_DATA_PROTOTYPE =
            "ARGUMENT-DATA-PROTOTYPE";

        /// <remarks>Since R4.0.3</remarks>
        private const string DATA_PROTOTYPE_SUBTYPES_ENUM__FIELD = "FIELD";

        /// <remarks>Since R4.0.3</remarks>
        private const string DATA_PROTOTYPE_SUBTYPES_ENUM__VARIABLE_DATA_PROTOTYPE =
            "VARIABLE-DATA-PROTOTYPE";

        /// <remarks>Since R4.0.3</remarks>
        private const string DIAGNOSTIC_CONNECTION_SUBTYPES_ENUM__DIAGNOSTIC_CONNECTION =
            "DIAGNOSTIC-CONNECTION";

        /// <remarks>Since R4.0.3</remarks>
        private const string DIAGNOSTIC_SERVICE_TABLE_SUBTYPES_ENUM__DIAGNOSTIC_SERVICE_TABLE =
            "DIAGNOSTIC-SERVICE-TABLE";

        /// <remarks>Since R4.0.3</remarks>
        private const string ECU_INSTANCE_SUBTYPES_ENUM__ECU_INSTANCE =
            "ECU-INSTANCE";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__NM_CONFIG =
            "NM-CONFIG";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__CAN_TP_CONFIG =
            "CAN-TP-CONFIG";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__J_1939_TP_CONFIG =
            "J-1939-TP-CONFIG";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__LIN_TP_CONFIG =
            "LIN-TP-CONFIG";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__FLEXRAY_AR_TP_CONFIG
            = "FLEXRAY-AR-TP-CONFIG";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__FLEXRAY_TP_CONFIG =
            "FLEXRAY-TP-CONFIG";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__CAN_CLUSTER =
            "CAN-CLUSTER";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__J_1939_CLUSTER =
            "J-1939-CLUSTER";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__LIN_CLUSTER =
            "LIN-CLUSTER";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__FLEXRAY_CLUSTER =
            "FLEXRAY-CLUSTER";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__ETHERNET_CLUSTER =
            "ETHERNET-CLUSTER";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__ECU_INSTANCE =
            "ECU-INSTANCE";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__GATEWAY = "GATEWAY";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__I_SIGNAL_I_PDU_GROUP
            = "I-SIGNAL-I-PDU-GROUP";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__PDUR_I_PDU_GROUP =
            "PDUR-I-PDU-GROUP";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__CAN_FRAME =
            "CAN-FRAME";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            FIBEX_ELEMENT_SUBTYPES_ENUM__LIN_UNCONDITIONAL_FRAME =
                "LIN-UNCONDITIONAL-FRAME";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__LIN_SPORADIC_FRAME =
            "LIN-SPORADIC-FRAME";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            FIBEX_ELEMENT_SUBTYPES_ENUM__LIN_EVENT_TRIGGERED_FRAME =
                "LIN-EVENT-TRIGGERED-FRAME";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__FLEXRAY_FRAME =
            "FLEXRAY-FRAME";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__I_SIGNAL_I_PDU =
            "I-SIGNAL-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__MULTIPLEXED_I_PDU =
            "MULTIPLEXED-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__USER_DEFINED_I_PDU =
            "USER-DEFINED-I-PDU";

        /// <remarks>These enum literals are deprecated since R4.0.3, use
        /// USER_DEFINED_I_PDU instead.</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__OVTP_I_PDU =
            "USER-DEFINED-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__USER_DEFINED_PDU =
            "USER-DEFINED-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__J_1939_DCM_I_PDU =
            "J-1939-DCM-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__DCM_I_PDU =
            "DCM-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__SECURED_I_PDU =
            "SECURED-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__XCP_PDU = "XCP-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__NM_PDU = "NM-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__N_PDU = "N-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__I_SIGNAL = "I-SIGNAL";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIBEX_ELEMENT_SUBTYPES_ENUM__I_SIGNAL_GROUP =
            "I-SIGNAL-GROUP";

        /// <remarks>Since R4.0.3</remarks>
        private const string FIELD_SUBTYPES_ENUM__FIELD = "FIELD";

        /// <remarks>Since R4.0.3</remarks>
        private const string FLEXRAY_AR_TP_NODE_SUBTYPES_ENUM__FLEXRAY_AR_TP_NODE =
            "FLEXRAY-AR-TP-NODE";

        /// <remarks>Since R4.0.3</remarks>
        private const string FLEXRAY_NM_CLUSTER_SUBTYPES_ENUM__FLEXRAY_NM_CLUSTER
            = "FLEXRAY-NM-CLUSTER";

        /// <remarks>Since R4.0.3</remarks>
        private const string FLEXRAY_TP_CONNECTION_CONTROL_SUBTYPES_ENUM__FLEXRAY_TP_CONNECTION_CONTROL
            = "FLEXRAY-TP-CONNECTION-CONTROL";

        /// <remarks>Since R4.0.3</remarks>
        private const string FLEXRAY_TP_NODE_SUBTYPES_ENUM__FLEXRAY_TP_NODE =
            "FLEXRAY-TP-NODE";

        /// <remarks>Since R4.0.3</remarks>
        private const string FLEXRAY_TP_PDU_POOL_SUBTYPES_ENUM__FLEXRAY_TP_PDU_POOL
            = "FLEXRAY-TP-PDU-POOL";

        /// <remarks>Since R4.0.3</remarks>
        private const string FRAME_PORT_SUBTYPES_ENUM__FRAME_PORT =
            "FRAME-PORT";

        /// <remarks>Since R4.0.3</remarks>
        private const string FRAME_SUBTYPES_ENUM__CAN_FRAME = "CAN-FRAME";

        /// <remarks>Since R4.0.3</remarks>
        private const string FRAME_SUBTYPES_ENUM__LIN_UNCONDITIONAL_FRAME =
            "LIN-UNCONDITIONAL-FRAME";

        /// <remarks>Since R4.0.3</remarks>
        private const string FRAME_SUBTYPES_ENUM__LIN_SPORADIC_FRAME =
            "LIN-SPORADIC-FRAME";

        /// <remarks>Since R4.0.3</remarks>
        private const string FRAME_SUBTYPES_ENUM__LIN_EVENT_TRIGGERED_FRAME =
            "LIN-EVENT-TRIGGERED-FRAME";

        /// <remarks>Since R4.0.3</remarks>
        private const string FRAME_SUBTYPES_ENUM__FLEXRAY_FRAME =
            "FLEXRAY-FRAME";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_PDU_PORT_SUBTYPES_ENUM__I_PDU_PORT =
            "I-PDU-PORT";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_PDU_SUBTYPES_ENUM__I_SIGNAL_I_PDU =
            "I-SIGNAL-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_PDU_SUBTYPES_ENUM__MULTIPLEXED_I_PDU =
            "MULTIPLEXED-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_PDU_SUBTYPES_ENUM__USER_DEFINED_I_PDU =
            "USER-DEFINED-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_PDU_SUBTYPES_ENUM__J_1939_DCM_I_PDU =
            "J-1939-DCM-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_PDU_SUBTYPES_ENUM__DCM_I_PDU = "DCM-I-PDU";

        /// <remarks>These enum literals are deprecated since R4.0.3, use
        /// USER_DEFINED_I_PDU instead.</remarks>
        private const string I_PDU_SUBTYPES_ENUM__OVTP_I_PDU =
            "USER-DEFINED-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_PDU_SUBTYPES_ENUM__SECURED_I_PDU =
            "SECURED-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_PDU_SUBTYPES_ENUM__N_PDU = "N-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_SIGNAL_GROUP_SUBTYPES_ENUM__I_SIGNAL_GROUP =
            "I-SIGNAL-GROUP";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_SIGNAL_I_PDU_GROUP_SUBTYPES_ENUM__I_SIGNAL_I_PDU_GROUP
            = "I-SIGNAL-I-PDU-GROUP";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_SIGNAL_I_PDU_SUBTYPES_ENUM__I_SIGNAL_I_PDU =
            "I-SIGNAL-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_SIGNAL_PORT_SUBTYPES_ENUM__I_SIGNAL_PORT =
            "I-SIGNAL-PORT";

        /// <remarks>Since R4.0.3</remarks>
        private const string I_SIGNAL_SUBTYPES_ENUM__I_SIGNAL = "I-SIGNAL";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            I_SIGNAL_TO_I_PDU_MAPPING_SUBTYPES_ENUM__I_SIGNAL_TO_I_PDU_MAPPING
                = "I-SIGNAL-TO-I-PDU-MAPPING";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            I_SIGNAL_TRIGGERING_SUBTYPES_ENUM__I_SIGNAL_TRIGGERING =
                "I-SIGNAL-TRIGGERING";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            IMPLEMENTATION_DATA_TYPE_SUBTYPES_ENUM__IMPLEMENTATION_DATA_TYPE
                = "IMPLEMENTATION-DATA-TYPE";

        // INTERVAL_TYPE_ENUM
        private const string INTERVAL_TYPE_ENUM__CLOSED = "CLOSED";

        /// <summary>
        /// CLOSED, INFINITE and OPEN are the three interval literals. None of them matches the text
        /// of a constant in any other set in this file.
        /// </summary>
        private const string INTERVAL_TYPE_ENUM__INFINITE = "INFINITE";
        private const string INTERVAL_TYPE_ENUM__OPEN = "OPEN";

        /// <remarks>Since R4.0.3</remarks>
        private const string J_1939_TP_NODE_SUBTYPES_ENUM__J_1939_TP_NODE =
            "J-1939-TP-NODE";

        /// <remarks>Since R4.0.3</remarks>
        private const string L_ENUM_SIMPLE__FOR_ALL = "FOR-ALL";

        /// <remarks>Since R4.0.3</remarks>
        private const string LIN_FRAME_TRIGGERING_SUBTYPES_ENUM__LIN_FRAME_TRIGGERING
            = "LIN-FRAME-TRIGGERING";

        /// <remarks>Since R4.0.3</remarks>
        private const string LIN_SCHEDULE_TABLE_SUBTYPES_ENUM__LIN_SCHEDULE_TABLE
            = "LIN-SCHEDULE-TABLE";

        /// <remarks>Since R4.0.3</remarks>
        private const string LIN_SLAVE_SUBTYPES_ENUM__LIN_SLAVE = "LIN-SLAVE";

        /// <remarks>Since R4.0.3</remarks>
        private const string LIN_TP_NODE_SUBTYPES_ENUM__LIN_TP_NODE =
            "LIN-TP-NODE";

        /// <remarks>Since R4.0.3</remarks>
        private const string LIN_UNCONDITIONAL_FRAME_SUBTYPES_ENUM__LIN_UNCONDITIONAL_FRAME
            = "LIN-UNCONDITIONAL-FRAME";

        /// <remarks>Since R4.0.3</remarks>
        private const string N_PDU_SUBTYPES_ENUM__N_PDU = "N-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string NETWORK_ENDPOINT_SUBTYPES_ENUM__NETWORK_ENDPOINT =
            "NETWORK-ENDPOINT";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_ECU_SUBTYPES_ENUM__NM_ECU = "NM-ECU";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_NODE_SUBTYPES_ENUM__CAN_NM_NODE = "CAN-NM-NODE";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_NODE_SUBTYPES_ENUM__FLEXRAY_NM_NODE =
            "FLEXRAY-NM-NODE";

        /// <remarks>Since R4.0.3</remarks>
        private const string NM_PDU_SUBTYPES_ENUM__NM_PDU = "NM-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string PDU_SUBTYPES_ENUM__I_SIGNAL_I_PDU =
            "I-SIGNAL-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string PDU_SUBTYPES_ENUM__MULTIPLEXED_I_PDU =
            "MULTIPLEXED-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string PDU_SUBTYPES_ENUM__USER_DEFINED_I_PDU =
            "USER-DEFINED-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string PDU_SUBTYPES_ENUM__OVTP_I_PDU =
            "USER-DEFINED-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string PDU_SUBTYPES_ENUM__USER_DEFINED_PDU =
            "USER-DEFINED-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string PDU_SUBTYPES_ENUM__J_1939_DCM_I_PDU =
            "J-1939-DCM-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string PDU_SUBTYPES_ENUM__DCM_I_PDU = "DCM-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string PDU_SUBTYPES_ENUM__SECURED_I_PDU = "SECURED-I-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string PDU_SUBTYPES_ENUM__XCP_PDU = "XCP-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string PDU_SUBTYPES_ENUM__NM_PDU = "NM-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string PDU_SUBTYPES_ENUM__N_PDU = "N-PDU";

        /// <remarks>Since R4.0.3</remarks>
        private const string PDU_TRIGGERING_SUBTYPES_ENUM__PDU_TRIGGERING =
            "PDU-TRIGGERING";

        /// <remarks>Since R4.0.3</remarks>
        private const string PDUR_I_PDU_GROUP_SUBTYPES_ENUM__PDUR_I_PDU_GROUP =
            "PDUR-I-PDU-GROUP";

        /// <remarks>Since R4.0.3</remarks>
        private const string PHYSICAL_DIMENSION_SUBTYPES_ENUM__PHYSICAL_DIMENSION
            = "PHYSICAL-DIMENSION";

        /// <remarks>Since R4.0.3</remarks>
        private const string PORT_INTERFACE_SUBTYPES_ENUM__SENDER_RECEIVER_INTERFACE
            = "SENDER-RECEIVER-INTERFACE";

        /// <remarks>Since R4.0.3</remarks>
        private const string PORT_PROTOTYPE_SUBTYPES_ENUM__P_PORT_PROTOTYPE =
            "P-PORT-PROTOTYPE";

        /// <remarks>Since R4.0.3</remarks>
        private const string PORT_PROTOTYPE_SUBTYPES_ENUM__R_PORT_PROTOTYPE =
            "R-PORT-PROTOTYPE";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            ROOT_SW_COMPONENT_PROTOTYPE_SUBTYPES_ENUM__ROOT_SW_COMPONENT_PROTOTYPE
                = "ROOT-SW-COMPONENT-PROTOTYPE";

        /// <remarks>Since R4.0.3</remarks>
        private const string SOMEIP_EVENT_GROUP_SUBTYPES_ENUM__SOMEIP_EVENT_GROUP
            = "SOMEIP-EVENT-GROUP";

        /// <remarks>Since R4.0.3</remarks>
        private const string SOMEIP_EVENT_SUBTYPES_ENUM__SOMEIP_EVENT =
            "SOMEIP-EVENT";

        /// <remarks>Since R4.0.3</remarks>
        private const string SW_BASE_TYPE_SUBTYPES_ENUM__SW_BASE_TYPE =
            "SW-BASE-TYPE";

        /// <remarks>Since R4.0.3</remarks>
        private const string SYSTEM_SIGNAL_SUBTYPES_ENUM__SYSTEM_SIGNAL =
            "SYSTEM-SIGNAL";

        /// <remarks>Since R4.0.3</remarks>
        private const string SYSTEM_SIGNAL_GROUP_SUBTYPES_ENUM__SYSTEM_SIGNAL_GROUP
            = "SYSTEM-SIGNAL-GROUP";

        /// <remarks>Since R4.0.3</remarks>
        private const string TP_ADDRESS_SUBTYPES_ENUM__TP_ADDRESS =
            "TP-ADDRESS";

        /// <remarks>Since R4.0.3</remarks>
        private const string TP_CONNECTION_IDENT_SUBTYPES_ENUM__TP_CONNECTION_IDENT =
            "TP-CONNECTION-IDENT";

        /// <remarks>Since R4.0.3</remarks>
        private const string
            VARIABLE_DATA_PROTOTYPE_SUBTYPES_ENUM__VARIABLE_DATA_PROTOTYPE =
                "VARIABLE-DATA-PROTOTYPE";

        /// <remarks>Since R4.0.3</remarks>
        private const string UNIT_SUBTYPES_ENUM__UNIT = "UNIT";

        /// <summary>
        /// DV: identifiers keep the colon and the mixed case in their text, while the names turn
        /// the colon into an underscore, so GID__DV_CanIfConfiguration holds DV:CanIfConfiguration.
        /// Case differs from the upper-case element texts, so no DV: value ever equals an element
        /// constant.
        /// </summary>
        private const string GID__DV_CanIfConfiguration = "DV:CanIfConfiguration";
        /// <summary>
        /// DV:CanIfRxPduCanIdMask and DV:CanIfTxPduCanIdMask differ only in Rx and Tx. The
        /// upper-case element texts RX-MASK, TX-MASK and PNC-WAKEUP-CAN-ID-MASK are unrelated
        /// strings.
        /// </summary>
        private const string GID__DV_CanIfRxPduCanIdMask = "DV:CanIfRxPduCanIdMask";
        private const string GID__DV_CanIfTxPduCanIdMask = "DV:CanIfTxPduCanIdMask";
        private const string GID__DV_CanIfPduIdDataChecksumEnable = "DV:CanIfPduIdDataChecksumEnable";
        /// <summary>
        /// The Cdd group holds DV:CddConfiguration, DV:CddMultiplexedIPdu, DV:CddSelectorFieldLevel
        /// and DV:CddSelectorFieldCode. SELECTOR-FIELD-CODE also exists as an element text, and the
        /// two spellings never coincide.
        /// </summary>
        private const string GID__DV_CddConfiguration = "DV:CddConfiguration";
        private const string GID__DV_CddMultiplexedIPdu = "DV:CddMultiplexedIPdu";
        private const string GID__DV_CddSelectorFieldLevel = "DV:CddSelectorFieldLevel";
        private const string GID__DV_CddSelectorFieldCode = "DV:CddSelectorFieldCode";
        /// <summary>
        /// DV:CompanyData and DV:CompanyName are companion identifiers by name. The values declared
        /// for the company name are the constants under the GID__DV_CompanyName__ stem further
        /// down.
        /// </summary>
        private const string GID__DV_CompanyData = "DV:CompanyData";
        private const string GID__DV_CompanyName = "DV:CompanyName";
        /// <summary>
        /// The Com identifiers cover configuration, first timeout, data timeout action and its
        /// substitution value, signal init value and gateway routing timeout. DV:ComSignalInitValue
        /// is a different string from the element texts INIT-VALUE and INIT-VALUES.
        /// </summary>
        private const string GID__DV_ComConfiguration = "DV:ComConfiguration";
        private const string GID__DV_ComFirstTimeout = "DV:ComFirstTimeout";
        /// <summary>
        /// DV:ComDataTimeoutAction has the value constants NONE and REPLACE declared further down.
        /// Their texts are upper case, although their identifiers end in mixed case.
        /// </summary>
        private const string GID__DV_ComDataTimeoutAction = "DV:ComDataTimeoutAction";
        private const string GID__DV_ComDataTimeoutSubstitutionValue = "DV:ComDataTimeoutSubstitutionValue";
        private const string GID__DV_ComSignalInitValue = "DV:ComSignalInitValue";
        private const string GID__DV_ComGwRoutingTimeout = "DV:ComGwRoutingTimeout";

        /// <summary>OSEK nm type (CAN/LIN only).</summary>
        private const string GID__DV_BusNmType = "DV:BusNmType";

        /// <summary>Indicates that a CAN NM node supports CAN NM type. It is
        /// only possible to use a single CAN NM. Also, an ECU can only
        /// communicate on one communication cluster containing CAN NM.</summary>
        private const string GID__CanNm = "CanNm";

        /// <summary>Indicates that a CAN NM node supports OSEK NM type. It
        /// is only possible to use a single OSEK NM. Also, an ECU can only
        /// communicate on one communication cluster containing OSEK NM.
        /// </summary>
        private const string GID__OsekNm = "OSEK_Nm";

        /// <summary>
        /// DV:NmStMgr shares its name with the Master, Slave and NoSleep value constants below,
        /// which have the same three texts as the DV:NmEcuType values. The CanNm and OSEK_Nm
        /// markers just above are written without the DV: prefix, whereas this and the other NM
        /// identifiers here keep it.
        /// </summary>
        private const string GID__DV_NmStMgr = "DV:NmStMgr";
        /// <summary>
        /// The two NM entries whose names end in B and C each have their own value set below. B
        /// offers kMaster, kSlave15 and kSlave30, C offers kMaster and kSlave, and kMaster is the
        /// same string in both.
        /// </summary>
        private const string GID__DV_NmRalretorB = "DV:NmRalretorB";
        private const string GID__DV_NmRalretorC = "DV:NmRalretorC";
        /// <summary>
        /// DV:NmEcuType takes Master, Slave and NoSleep, the same three strings as the DV:NmStMgr
        /// values. The constants are separate, so one set can be edited without touching the other.
        /// </summary>
        private const string GID__DV_NmEcuType = "DV:NmEcuType";
        private const string GID__DV_DcmConfiguration = "DV:DcmConfiguration";
        /// <summary>
        /// The DV:DcmConnectionCommunicationType values are FUNCTIONAL, PHYSICAL and PHYSICAL_UUDT.
        /// FUNCTIONAL and PHYSICAL are the same strings as the NETWORK_TARGET_ADDRESS_TYPE
        /// literals, but PHYSICAL_UUDT uses an underscore where the other literals in this file use
        /// hyphens.
        /// </summary>
        private const string GID__DV_DcmConnectionCommunicationType =
            "DV:DcmConnectionCommunicationType";

        /// <summary>
        /// DV:DcmConnectionProtocolType takes OBD, UDS or ROE from the value constants below.
        /// DV:DcmConnectionID is a separate identifier ending in upper-case ID.
        /// </summary>
        private const string GID__DV_DcmConnectionProtocolType =
            "DV:DcmConnectionProtocolType";

        private const string GID__DV_DcmConnectionID = "DV:DcmConnectionID";
        private const string GID__DV_EcuCConfiguration = "DV:EcuCConfiguration";
        /// <summary>
        /// The Ovtp group covers configuration, push application, application ID, source and target
        /// address, operation mode and ECU address. GID__DV_OvtpApplicationId holds
        /// DV:OvtpApplicationID; the name ends in Id but the text in ID, and the text is what gets
        /// emitted.
        /// </summary>
        private const string GID__DV_OvtpConfiguration = "DV:OvtpConfiguration";
        private const string GID__DV_OvtpPushApplication = "DV:OvtpPushApplication";
        private const string GID__DV_OvtpApplicationId = "DV:OvtpApplicationID";
        private const string GID__DV_OvtpSourceAddress = "DV:OvtpSourceAddress";
        private const string GID__DV_OvtpTargetAddress = "DV:OvtpTargetAddress";
        private const string GID__DV_OvtpOperationMode = "DV:OvtpOperationMode";
        private const string GID__DV_OvtpEcuAddress = "DV:OvtpEcuAddress";
        /// <summary>
        /// DV:EcuCPduMetaDataLength and the element text META-DATA-LENGTH are spelled differently
        /// and never match as strings. DV:EcuCPduJ1939Requestable sits in the same EcuC group.
        /// </summary>
        private const string GID__DV_EcuCPduMetaDataLength = "DV:EcuCPduMetaDataLength";
        private const string GID__DV_EcuCPduJ1939Requestable = "DV:EcuCPduJ1939Requestable";
        private const string GID__DV_FrArTpConfiguration = "DV:FrArTpConfiguration";
        /// <summary>
        /// DV:FrArTpMainFuncCycle is a mixed-case identifier, while CYCLE-TIME-MAIN-FUNCTION is a
        /// separate upper-case element text.
        /// </summary>
        private const string GID__DV_FrArTpMainFuncCycle = "DV:FrArTpMainFuncCycle";
        private const string GID__DV_IssmConfiguration = "DV:IssmConfiguration";
        private const string GID__DV_IssmSignal = "DV:IssmSignal";
        private const string GID__DV_J1939NmConfiguration = "DV:J1939NmConfiguration";
        private const string GID__DV_J1939NmAcceptsCommandedName = "DV:J1939NmAcceptsCommandedName";
        /// <summary>
        /// The J1939 NM node-name identifiers, from ArbitraryAddressCapable through
        /// VehicleSystemInstance, have same-named upper-case element texts in the first block.
        /// These include ARBITRARY-ADDRESS-CAPABLE, FUNCTION, FUNCTION-INSTANCE, IDENTITIY-NUMBER,
        /// INDUSTRY-GROUP, MANUFACTURER-CODE, VEHICLE-SYSTEM and VEHICLE-SYSTEM-INSTANCE. The two
        /// spellings never coincide as strings.
        /// </summary>
        private const string GID__DV_J1939NmNodeNameArbitraryAddressCapable =
            "DV:J1939NmNodeNameArbitraryAddressCapable";

        private const string GID__DV_J1939NmNodeNameECUInstance = "DV:J1939NmNodeNameECUInstance";
        private const string GID__DV_J1939NmNodeNameFunction = "DV:J1939NmNodeNameFunction";
        private const string GID__DV_J1939NmNodeNameFunctionInstance =
            "DV:J1939NmNodeNameFunctionInstance";

        private const string GID__DV_J1939NmNodeNameIdentityNumber =
            "DV:J1939NmNodeNameIdentityNumber";

        private const string GID__DV_J1939NmNodeNameIndustryGroup =
            "DV:J1939NmNodeNameIndustryGroup";

        private const string GID__DV_J1939NmNodeNameManufacturerCode =
            "DV:J1939NmNodeNameManufacturerCode";

        private const string GID__DV_J1939NmNodeNameVehicleSystem =
            "DV:J1939NmNodeNameVehicleSystem";

        private const string GID__DV_J1939NmNodeNameVehicleSystemInstance =
            "DV:J1939NmNodeNameVehicleSystemInstance";

        private const string GID__DV_J1939TpConfiguration = "DV:J1939TpConfiguration";
        private const string GID__DV_J1939TpPg = "DV:J1939TpPg";
        /// <summary>
        /// DV:J1939TpPgPGN ends in upper-case PGN and differs from the element text PGN, and
        /// DV:J1939TpPgDynLength likewise differs from DYNAMIC-LENGTH. The group also holds
        /// broadcast, FpTp, direct PDU and two entries ending in Sa and Da.
        /// </summary>
        private const string GID__DV_J1939TpPgPGN = "DV:J1939TpPgPGN";
        private const string GID__DV_J1939TpPgDynLength = "DV:J1939TpPgDynLength";
        private const string GID__DV_J1939TpBroadcast = "DV:J1939TpBroadcast";
        private const string GID__DV_J1939TpFpTp = "DV:J1939TpFpTp";
        private const string GID__DV_J1939TpSa = "DV:J1939TpSa";
        private const string GID__DV_J1939TpDa = "DV:J1939TpDa";

        private const string GID__DV_J1939TpDirectPdu = "DV:J1939TpDirectPdu";
        private const string GID__DV_J1939DcmConfiguration = "DV:J1939DcmConfiguration";
        /// <summary>
        /// DV:J1939DcmDmxSupport sits in the J1939 DCM group with DV:J1939DcmConfiguration.
        /// J-1939-DCM-I-PDU is a separate upper-case element text.
        /// </summary>
        private const string GID__DV_J1939DcmDmxSupport = "DV:J1939DcmDmxSupport";
        private const string GID__DV_LinConfiguration = "DV:LinConfiguration";
        private const string GID__DV_LinChannelBaudRate = "DV:LinChannelBaudRate";
        private const string GID__DV_LinIfConfiguration = "DV:LinIfConfiguration";
        /// <summary>
        /// DV:LinIfJ2602HeaderTolerance, DV:LinIfJ2602ResponseToleranceRx and
        /// DV:LinIfJ2602ResponseToleranceTx are three separate identifiers. The Rx and Tx variants
        /// differ only in their last two letters.
        /// </summary>
        private const string GID__DV_LinIfJ2602HeaderTolerance = "DV:LinIfJ2602HeaderTolerance";
        private const string GID__DV_LinIfJ2602ResponseToleranceRx =
            "DV:LinIfJ2602ResponseToleranceRx";

        private const string GID__DV_LinIfJ2602ResponseToleranceTx =
            "DV:LinIfJ2602ResponseToleranceTx";

        private const string GID__DV_NmConfiguration = "DV:NmConfiguration";
        private const string GID__DV_NmMonitoredPdu = "DV:NmMonitoredPdu";
        private const string GID__DV_NmFunction = "DV:NmFunction";
        /// <summary>
        /// DV:NmRxNodeID ends in upper-case ID, whereas the element text NM-NODE-ID is hyphenated.
        /// DV:NmMonitoredPdu and DV:NmFunction belong to the same NM group.
        /// </summary>
        private const string GID__DV_NmRxNodeID = "DV:NmRxNodeID";
        private const string GID__DV_PduRConfiguration = "DV:PduRConfiguration";
        /// <summary>
        /// DV:PduRRoutingPathIgnore belongs with DV:PduRConfiguration. The upper-case R after Pdu
        /// is part of both texts.
        /// </summary>
        private const string GID__DV_PduRRoutingPathIgnore = "DV:PduRRoutingPathIgnore";
        private const string GID__DV_PncRequesters = "DV:PncRequesters";
        /// <summary>
        /// The PNC connector identifiers exist for CAN and FlexRay only; the DV: constants have no
        /// LIN or Ethernet counterpart. DV:PncRequesters is the remaining PNC entry.
        /// </summary>
        private const string GID__DV_PncCanCommunicationConnector =
            "DV:PncCanCommunicationConnector";

        private const string GID__DV_PncFlexrayCommunicationConnector =
            "DV:PncFlexrayCommunicationConnector";

        private const string GID__DV_SecOCConfiguration = "DV:SecOCConfiguration";
        /// <summary>
        /// The SecOC group has a configuration entry, one freshness-algorithm identifier, and five
        /// more for challenge, counter, reset counter, response and trip counter.
        /// FRESHNESS-VALUE-ID, FRESHNESS-VALUE-LENGTH and the other FRESHNESS- element texts are
        /// separate upper-case strings.
        /// </summary>
        private const string GID__DV_SecOCFreshnessAlgorithm = "DV:SecOCFreshnessAlgorithm";
        private const string GID__DV_SecOCChallenge = "DV:SecOCChallenge";
        private const string GID__DV_SecOCCounter = "DV:SecOCCounter";
        private const string GID__DV_SecOCResetCounter = "DV:SecOCResetCounter";
        private const string GID__DV_SecOCResponse = "DV:SecOCResponse";
        private const string GID__DV_SecOCTripCounter = "DV:SecOCTripCounter";

        /// <summary>
        /// DV:SIGNAL-I-PDU-REF is the one DV: identifier written in upper case with hyphens after
        /// the prefix, unlike the mixed-case rest. It also differs from the element text
        /// I-SIGNAL-I-PDU-REF, which has a leading I-.
        /// </summary>
        private const string GID__DV_SIGNAL_I_PDU_REF = "DV:SIGNAL-I-PDU-REF";

        private const string GID__DV_SlaveConfiguration = "DV:SlaveConfiguration";
        /// <summary>
        /// The Slave identifiers for position in table, configured NAD, supplier ID, function ID,
        /// variant ID and message ID each have a similarly named upper-case element text in the
        /// first block, such as POSITION-IN-TABLE and CONFIGURED-NAD. The DV: forms end in ID or
        /// NAD in upper case.
        /// </summary>
        private const string GID__DV_SlavePositionInTable = "DV:SlavePositionInTable";
        private const string GID__DV_SlaveConfiguredNAD = "DV:SlaveConfiguredNAD";
        private const string GID__DV_SlaveSupplierID = "DV:SlaveSupplierID";
        private const string GID__DV_SlaveFunctionID = "DV:SlaveFunctionID";
        private const string GID__DV_SlaveVariantID = "DV:SlaveVariantID";
        private const string GID__DV_SlaveMessageID = "DV:SlaveMessageID";
        /// <summary>
        /// DV:ToolData, DV:ToolName and DV:ToolVersion form one group by name, in the same way that
        /// DV:CompanyData goes with DV:CompanyName.
        /// </summary>
        private const string GID__DV_ToolData = "DV:ToolData";
        private const string GID__DV_ToolName = "DV:ToolName";
        private const string GID__DV_ToolVersion = "DV:ToolVersion";

        /// <summary>
        /// These are the value constants for the DV: company-name entry. Each text equals the part
        /// of the identifier after the last double underscore, keeping the mixed or upper case
        /// shown. Ordinary string equality is case-sensitive, so any comparison against these
        /// values has to match that case exactly.
        /// </summary>
        private const string GID__DV_CompanyName__Ixvivan = "Ixvivan";
        private const string GID__DV_CompanyName__Pelrenia = "Pelrenia";
        private const string GID__DV_CompanyName__Daimler = "Daimler";
        private const string GID__DV_CompanyName__SYRIRO = "SYRIRO";
        private const string GID__DV_CompanyName__Ralretor = "Ralretor";
        private const string GID__DV_CompanyName__Ford = "Ford";
        private const string GID__DV_CompanyName__GM = "GM";
        private const string GID__DV_CompanyName__Lorvitra = "Lorvitra";
        private const string GID__DV_CompanyName__Selrodex = "Selrodex";
        private const string GID__DV_CompanyName__Jalberex = "Jalberex";
        private const string GID__DV_CompanyName__Calrera = "Calrera";
        private const string GID__DV_CompanyName__Telbevo = "Telbevo";
        private const string GID__DV_CompanyName__TorronixAb = "TorronixAb";

        private const string GID__DV_ComDataTimeoutAction__None = "NONE";
        private const string GID__DV_ComDataTimeoutAction__Replace = "REPLACE";

        /// <summary>
        /// Master, Slave and NoSleep are mixed-case values for DV:NmStMgr. The same three strings
        /// are declared again for DV:NmEcuType, so whichever constant is used, the emitted text is
        /// identical.
        /// </summary>
        private const string GID__DV_NmStMgr__Master = "Master";
        private const string GID__DV_NmStMgr__Slave = "Slave";
        private const string GID__DV_NmStMgr__NoSleep = "NoSleep";

        /// <summary>
        /// kMaster, kSlave15 and kSlave30 begin with a lower-case k, which is part of the text. The
        /// C set below repeats kMaster and adds a plain kSlave.
        /// </summary>
        private const string GID__DV_NmRalretorB__kMaster = "kMaster";
        private const string GID__DV_NmRalretorB__kSlave15 = "kSlave15";
        private const string GID__DV_NmRalretorB__kSlave30 = "kSlave30";

        private const string GID__DV_NmRalretorC__kMaster = "kMaster";
        private const string GID__DV_NmRalretorC__kSlave = "kSlave";

        private const string GID__DV_NmEcuType__Master = "Master";
        private const string GID__DV_NmEcuType__Slave = "Slave";
        private const string GID__DV_NmEcuType__NoSleep = "NoSleep";

        /// <summary>Physical communication type. No response is suppressed.
        /// </summary>
        private const string GID__DV_DcmConnectionCommunicationType__Functional =
            "FUNCTIONAL";

        /// <summary>Physical communication. Waiting for response messages
        /// before inactive state entered. Suppressed if response is
        /// suppressed.</summary>
        private const string GID__DV_DcmConnectionCommunicationType__Physical =
            "PHYSICAL";

        /// <summary>Physical CAN DLC=8. No response suppressed. UUDT.
        /// </summary>
        private const string GID__DV_DcmConnectionCommunicationType__PhysicalUudt =
            "PHYSICAL_UUDT";

        /// <summary>DCM on-board diagnostics.</summary>
        private const string GID__DV_DcmConnectionProtocolType__OBD = "OBD";

        /// <summary>DCM unified diagnostics services.</summary>
        private const string GID__DV_DcmConnectionProtocolType__UDS = "UDS";

        /// <summary>DCM for roe.</summary>
        private const string GID__DV_DcmConnectionProtocolType__ROE = "ROE";

        #endregion CONSTANTS

        #region FIELDS

        /// <summary>
        /// WriteSystem sets this from system.AR41 at its start, together with the other version
        /// flags, before any element is written. WriteDiagnostics assigns none of them, so in a
        /// diagnostics-only run they keep their default false or whatever the last WriteSystem call
        /// left.
        /// </summary>
        private bool ar41;

        /// <summary>true means AUTOSAR V4.0.3</summary>
        private bool ar42;

        /// <summary>true means R4.0.3</summary>
        private bool ar00042;

        /// <summary>true means R4.0.3.</summary>
        /// It is a workaround to distinguis between R4.0.3 and R4.0.4.
        private bool ar00043;

        private bool oemCALRERA;

        /// <summary>
        /// A SortedDictionary enumerator is a struct, so this field holds the iteration position by
        /// value. Calling MoveNext on the field advances it, but a copy taken into a local advances
        /// independently and leaves the field where it was. It yields entries in key order under
        /// the dictionary's comparer.
        /// </summary>
        private SortedDictionary<string, string>.Enumerator longNameEnum;
        /// <summary>
        /// The same struct-enumerator rules apply as for the long-name field. The dictionary it
        /// came from must not be modified while it is in use, because the enumerator then throws
        /// InvalidOperationException on its next MoveNext.
        /// </summary>
        private SortedDictionary<string, string>.Enumerator descEnum;

        #endregion FIELDS

        private string dest;
    }
}
