/*
 * Holds the configuration of one FlexRay cluster. The general cluster data goes to the
 * communication-cluster base, while thirty-nine FlexRay timing, startup and wake-up parameters are
 * taken once by the constructor and exposed through get-only properties. Only the two
 * network-management cycle values are left out of the constructor and have setters, so they are
 * filled in afterwards. Every parameter is nullable, and null means the value was not supplied.
 * Nothing in this class derives, defaults or range-checks a value, so the ranges in the field
 * comments are documentation only.
 */
namespace GenTool_CsAsrSystemDesc.Model {
    /// <summary>
    /// Implements IFlexRayCluster purely by returning stored values; no member reads two parameters
    /// together.
    /// </summary>
    internal class FlexRayCluster : CommunicationCluster, IFlexRayCluster {
        /// <summary>
        /// Every readonly field here is assigned in the constructor, so its null initializer never
        /// survives construction; a null seen later came from the caller.
        /// </summary>
        private readonly long? actionPointOffset =
            null; // GlobalTimeFibexElement/METHODS/SUPPORTED-FUNCTIONS/TIMING/ACTION-POINT-OFFSET: DecimalType64, range 1..63
        /// <summary>
        /// One of six double-typed parameters; the rest are long, so a fractional value passed for
        /// a long parameter fails to compile rather than being rounded.
        /// </summary>
        private readonly double? bit =
            null; // unit independent decimal number
        /// <summary>
        /// CasRxLowMin and CasRxLowMax are independent fields; no code here checks that the minimum
        /// does not exceed the maximum.
        /// </summary>
        private readonly long? casRxLowMin =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/CAS-RX-LOW-MIN: unit independent time range 1021..3012
        private readonly long? casRxLowMax =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/CAS-RX-LOW-MAX: unit independent time range 1021..3012
        private readonly long? coldStartAttempts =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/COLD-STARTS-ATTEMPTS: DecimalType64, range 2..31
        /// <summary>
        /// A double holding the cycle timing, not a count; the cycle counter maximum is kept
        /// separately in numberOfCycles.
        /// </summary>
        private readonly double? cycle =
            null; // GlobalTimeFibexElement/METHODS/SUPPORTED-FUNCTIONS/TIMING/CYCLE: unit independent time range 0.00016..0.016
        private readonly long? dynamicSlotIdlePhase =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/DYNAMIC-SLOT-IDLE-PHASE: DecimalType64, range 1..20
        private readonly long? listenNoise =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/LISTEN-NOISE: DecimalType64, range 2..16
        /// <summary>
        /// This class never combines macroPerCycle, macrotickDuration and cycle, so any consistency
        /// among them is left to whoever builds the cluster.
        /// </summary>
        private readonly long? macroPerCycle =
            null; // DecimalType64, range 8..16383
        private readonly double? macrotickDuration =
            null; // GlobalTimeFibexElement/METHODS/SUPPORTED-FUNCTIONS/TIMING/MACRO-PER-CYCLE/MACROTICK-DURATION: unit independent decimal number
        private readonly double? maxInitialisationError =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/MAX-INITIALIZATION-ERROR: unit independent decimal number
        /// <summary>
        /// The fatal and passive limits are separate fields, with no ordering enforced between
        /// them.
        /// </summary>
        private readonly long? maxWithoutClockCorrectionFatal =
            null; // GlobalTimeFibexElement/METHODS/SUPPORTED-FUNCTIONS/TIMING/MAX-WITHOUT-CLOCK-CORRECTION-FATAL: DecimalType64, range 1..15
        private readonly long? maxWithoutClockCorrectionPassive =
            null; // GlobalTimeFibexElement/METHODS/SUPPORTED-FUNCTIONS/TIMING/MAX-WITHOUT-CLOCK-CORRECTION-PASSIVE: DecimalType64, range 1..15
        private readonly long? minislotActionPointOffset =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/MINISLOT-ACTION-POINT-OFFSET: DecimalType64, range 1..31
        private readonly long? minislotDuration =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/MINISLOT-DURATION: DecimalType64, range 2..63
        private readonly long? networkIdleTime =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/NETWORK-IDLE-TIME: unit independent time range 5*0.00002..799*0.00002
        /// <summary>
        /// The last readonly field before the two settable network-management fields; the
        /// constructor parameters skip those two and continue with numberOfCycles.
        /// </summary>
        private readonly long? networkManagementVectorLength =
            null; // FRAME-TRIGGERING/GENERAL-FRAME-TRIGGERING/FLEXRAY-COMMUNICATION-CONTROLLER-CONFIGURATION/NETWORK-MANAGEMENT-VECTOR-LENGTH: DecimalType64, range 0..12
        /// <summary>
        /// Neither readonly nor a constructor parameter, so it stays null until NmDataCycle is
        /// assigned; the default named in the comment is not applied by this class.
        /// </summary>
        private long? nmDataCycle =
            null; // type [0, ..., 15], default = 1, GlobalTimeFibexElement/NM-CONFIGURATION/NM-COEFFICIENTS/NM-DATA-CYCLE
        /// <summary>
        /// Behaves like nmDataCycle: null until NmVotingCycle is set, and any long is accepted.
        /// </summary>
        private long? nmVotingCycle =
            null; // type [0, ..., 15], default = 2, GlobalTimeFibexElement/NM-CONFIGURATION/NM-COEFFICIENTS/NM-VOTING-CYCLE
        private readonly long? numberOfCycles =
            null; // GlobalTimeFibexElement/METHODS/SUPPORTED-FUNCTIONS/TIMING/CYCLE/CYCLE-COUNTER-MAX: DecimalType64, range 0..63
        private readonly long? numberOfMinislots =
            null; // GlobalTimeFibexElement/METHODS/SUPPORTED-FUNCTIONS/TIMING/NUMBER-OF-MINISLOTS: DecimalType64, range 0..7986
        private readonly long? numberOfStaticSlots =
            null; // GlobalTimeFibexElement/METHODS/SUPPORTED-FUNCTIONS/TIMING/NUMBER-OF-STATIC-SLOTS: DecimalType64, range 2..1023
        private readonly double? offsetCorrectionMax =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/OFFSET-CORRECTION-MAX: unit independent decimal number
        /// <summary>
        /// A long, while offsetCorrectionMax above is a double; the two are never compared here.
        /// </summary>
        private readonly long? offsetCorrectionStart =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/OFFSET-CORRECTION-START: DecimalType64, range 3..15266
        private readonly long? payloadLengthStatic =
            null; // GlobalTimeFibexElement/METHODS/SUPPORTED-FUNCTIONS/TIMING/PAYLOAD-LENGTH-STATIC: DecimalType64, range 0..127
        private readonly double? sampleClockPeriod =
            null; // GlobalTimeFibexElement/METHODS/SUPPORTED-FUNCTIONS/TIMING/SAMPLE-CLOCK-PERIOD: unit independent decimal number
        private readonly long? staticSlotDuration =
            null; // GlobalTimeFibexElement/METHODS/SUPPORTED-FUNCTIONS/TIMING/STATIC-SLOT-DURATION: DecimalType64, range 2..661
        private readonly long? symbolWindow =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/SYMBOL-WINDOW: DecimalType64, range 0..162
        /// <summary>
        /// syncNodeMax and syncFrameIDCountMax are separate limits with no check between them.
        /// </summary>
        private readonly long? syncNodeMax =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/SYNC-NODE-MAX: DecimalType64, range 2..16
        private readonly long? syncFrameIDCountMax =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/SYNC-FRAME-ID-COUNT-MAX: DecimalType64, range 2..15
        private readonly long? transmissionStartSequenceDuration =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/TRANSMISSION-START-SEQUENCE-DURATION: DecimalType64, range 1..15
        /// <summary>
        /// Two families of wake-up fields follow with near-identical names, the wakeUpSymbol group
        /// and the wakeup group. Each constructor argument goes to the field spelled exactly like
        /// it, so confusing the two would swap values without any error.
        /// </summary>
        private readonly long? wakeUpSymbolRxIdle =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/WAKE-UP-SYMBOL-RX-IDEL: DecimalType64, range 14..59
        private readonly long? wakeUpSymbolRxLow =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/WAKE-UP-SYMBOL-RX-LOW: DecimalType64, range 14..59
        private readonly long? wakeUpSymbolRxWindow =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/WAKE-UP-SYMBOL-RX-WINDOW: DecimalType64, range 76..301
        private readonly long? wakeUpSymbolTxIdle =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/WAKE-UP-SYMBOL-TX-IDEL: DecimalType64, range 45..180
        private readonly long? wakeUpSymbolTxLow =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/WAKE-UP-SYMBOL-TX-LOW: DecimalType64, range 15..60
        /// <summary>
        /// Start of the wakeup group, distinct from the wakeUpSymbol fields above.
        /// </summary>
        private readonly long? wakeupRxIdle =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/WAKEUP-RX-IDEL: DecimalType64, range 33..120
        private readonly long? wakeupRxLow =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/WAKEUP-RX-LOW: DecimalType64, range 33..120
        private readonly long? wakeupRxWindow =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/WAKEUP-RX-WINDOW: DecimalType64, range 76..301
        private readonly long? wakeupTxActive =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/WAKEUP-TX-ACTIVE: DecimalType64, range 15..60
        private readonly long? wakeupTxIdle =
            null; // FLEXRAY-TP-CONNECTION-CONTROL/WAKEUP-TX-IDLE: DecimalType64, range 45..180

        /// <summary>
        ///     The constructor of class FlexRayCluster.
        /// </summary>
        public FlexRayCluster(string package, string shortName, string desc, long? maxFrameLength, string protocolName,
            string protocolVersion, string toolName, string toolVersion, long? speed, long? actionPointOffset, double? bit,
            long? casRxLowMin, long? casRxLowMax, long? coldStartAttempts, double? cycle, long? dynamicSlotIdlePhase,
            long? listenNoise, long? macroPerCycle, double? macrotickDuration, double? maxInitialisationError,
            long? maxWithoutClockCorrectionFatal, long? maxWithoutClockCorrectionPassive, long? minislotActionPointOffset,
            long? minislotDuration, long? networkIdleTime, long? networkManagementVectorLength, long? numberOfCycles,
            long? numberOfMinislots, long? numberOfStaticSlots, double? offsetCorrectionMax, long? offsetCorrectionStart,
            long? payloadLengthStatic, double? sampleClockPeriod, long? staticSlotDuration, long? symbolWindow,
            long? syncNodeMax, long? syncFrameIDCountMax, long? transmissionStartSequenceDuration, long? wakeUpSymbolRxIdle,
            long? wakeUpSymbolRxLow, long? wakeUpSymbolRxWindow, long? wakeUpSymbolTxIdle, long? wakeUpSymbolTxLow,
            long? wakeupRxIdle, long? wakeupRxLow, long? wakeupRxWindow, long? wakeupTxActive, long? wakeupTxIdle)
            : base(package, shortName, desc, maxFrameLength, protocolName, protocolVersion, toolName, toolVersion, speed) {
            // Each line copies one parameter into the field of the same name. The parameters are
            // positional and most share the type long?, so an argument shifted by one place at a
            // call site still compiles and lands in the wrong field; named arguments at the call
            // site avoid that.
            this.actionPointOffset = actionPointOffset;
            this.bit = bit;
            this.casRxLowMin = casRxLowMin;
            this.casRxLowMax = casRxLowMax;
            this.coldStartAttempts = coldStartAttempts;
            this.cycle = cycle;
            this.dynamicSlotIdlePhase = dynamicSlotIdlePhase;
            this.listenNoise = listenNoise;
            this.macroPerCycle = macroPerCycle;
            this.macrotickDuration = macrotickDuration;
            this.maxInitialisationError = maxInitialisationError;
            this.maxWithoutClockCorrectionFatal = maxWithoutClockCorrectionFatal;
            this.maxWithoutClockCorrectionPassive = maxWithoutClockCorrectionPassive;
            this.minislotActionPointOffset = minislotActionPointOffset;
            this.minislotDuration = minislotDuration;
            this.networkIdleTime = networkIdleTime;
            // nmDataCycle and nmVotingCycle sit between these two fields in declaration order but
            // have no parameter, which is why the sequence jumps straight to numberOfCycles.
            this.networkManagementVectorLength = networkManagementVectorLength;
            this.numberOfCycles = numberOfCycles;
            this.numberOfMinislots = numberOfMinislots;
            this.numberOfStaticSlots = numberOfStaticSlots;
            this.offsetCorrectionMax = offsetCorrectionMax;
            this.offsetCorrectionStart = offsetCorrectionStart;
            this.payloadLengthStatic = payloadLengthStatic;
            this.sampleClockPeriod = sampleClockPeriod;
            this.staticSlotDuration = staticSlotDuration;
            this.symbolWindow = symbolWindow;
            this.syncNodeMax = syncNodeMax;
            this.syncFrameIDCountMax = syncFrameIDCountMax;
            this.transmissionStartSequenceDuration = transmissionStartSequenceDuration;
            this.wakeUpSymbolRxIdle = wakeUpSymbolRxIdle;
            this.wakeUpSymbolRxLow = wakeUpSymbolRxLow;
            this.wakeUpSymbolRxWindow = wakeUpSymbolRxWindow;
            this.wakeUpSymbolTxIdle = wakeUpSymbolTxIdle;
            this.wakeUpSymbolTxLow = wakeUpSymbolTxLow;
            this.wakeupRxIdle = wakeupRxIdle;
            this.wakeupRxLow = wakeupRxLow;
            this.wakeupRxWindow = wakeupRxWindow;
            this.wakeupTxActive = wakeupTxActive;
            // Nothing after the assignments validates or normalises the values, so the object
            // holds exactly what the caller passed.
            this.wakeupTxIdle = wakeupTxIdle;
        }

        /// <summary>
        /// Every get-only property below returns its field unchanged, with no fallback, so it
        /// yields null whenever the constructor received null.
        /// </summary>
        public long? ActionPointOffset {
            get { return actionPointOffset; }
        }

        /// <summary>
        /// Bit returns the stored double with no unit conversion applied.
        /// </summary>
        public double? Bit {
            get { return bit; }
        }

        public long? CasRxLowMin {
            get { return casRxLowMin; }
        }

        public long? CasRxLowMax {
            get { return casRxLowMax; }
        }

        public long? ColdStartAttempts {
            get { return coldStartAttempts; }
        }

        /// <summary>
        /// Cycle returns the double timing value; it is distinct from NumberOfCycles, which returns
        /// a long.
        /// </summary>
        public double? Cycle {
            get { return cycle; }
        }

        public long? DynamicSlotIdlePhase {
            get { return dynamicSlotIdlePhase; }
        }

        public long? ListenNoise {
            get { return listenNoise; }
        }

        /// <summary>
        /// Returned as stored; it is not derived from Cycle and MacrotickDuration even when both
        /// are present.
        /// </summary>
        public long? MacroPerCycle {
            get { return macroPerCycle; }
        }

        public double? MacrotickDuration {
            get { return macrotickDuration; }
        }

        public double? MaxInitialisationError {
            get { return maxInitialisationError; }
        }

        public long? MaxWithoutClockCorrectionFatal {
            get { return maxWithoutClockCorrectionFatal; }
        }

        public long? MaxWithoutClockCorrectionPassive {
            get { return maxWithoutClockCorrectionPassive; }
        }

        public long? MinislotActionPointOffset {
            get { return minislotActionPointOffset; }
        }

        public long? MinislotDuration {
            get { return minislotDuration; }
        }

        public long? NetworkIdleTime {
            get { return networkIdleTime; }
        }

        public long? NetworkManagementVectorLength {
            get { return networkManagementVectorLength; }
        }

        /// <summary>
        /// One of only two setters in the class: a set replaces the value immediately, accepts null
        /// to clear it, and applies no range check.
        /// </summary>
        public long? NmDataCycle {
            get { return nmDataCycle; }
            set { nmDataCycle = value; }
        }

        /// <summary>
        /// Same behaviour as NmDataCycle, but for the voting cycle.
        /// </summary>
        public long? NmVotingCycle {
            get { return nmVotingCycle; }
            set { nmVotingCycle = value; }
        }

        /// <summary>
        /// The cycle counter maximum as a long; this class does not relate it to the Cycle
        /// property.
        /// </summary>
        public long? NumberOfCycles {
            get { return numberOfCycles; }
        }

        public long? NumberOfMinislots {
            get { return numberOfMinislots; }
        }

        /// <summary>
        /// NumberOfStaticSlots and StaticSlotDuration are returned separately; no product or total
        /// is computed here.
        /// </summary>
        public long? NumberOfStaticSlots {
            get { return numberOfStaticSlots; }
        }

        public double? OffsetCorrectionMax {
            get { return offsetCorrectionMax; }
        }

        public long? OffsetCorrectionStart {
            get { return offsetCorrectionStart; }
        }

        public long? PayloadLengthStatic {
            get { return payloadLengthStatic; }
        }

        public double? SampleClockPeriod {
            get { return sampleClockPeriod; }
        }

        public long? StaticSlotDuration {
            get { return staticSlotDuration; }
        }

        public long? SymbolWindow {
            get { return symbolWindow; }
        }

        public long? SyncNodeMax {
            get { return syncNodeMax; }
        }

        public long? SyncFrameIDCountMax {
            get { return syncFrameIDCountMax; }
        }

        public long? TransmissionStartSequenceDuration {
            get { return transmissionStartSequenceDuration; }
        }

        /// <summary>
        /// The WakeUpSymbol properties return the wakeUpSymbol fields, and the Wakeup properties
        /// below return the wakeup fields; check the spelling when wiring a new consumer.
        /// </summary>
        public long? WakeUpSymbolRxIdle {
            get { return wakeUpSymbolRxIdle; }
        }

        public long? WakeUpSymbolRxLow {
            get { return wakeUpSymbolRxLow; }
        }

        public long? WakeUpSymbolRxWindow {
            get { return wakeUpSymbolRxWindow; }
        }

        public long? WakeUpSymbolTxIdle {
            get { return wakeUpSymbolTxIdle; }
        }

        public long? WakeUpSymbolTxLow {
            get { return wakeUpSymbolTxLow; }
        }

        /// <summary>
        /// First of the Wakeup group; these do not fall back to the WakeUpSymbol values when null.
        /// </summary>
        public long? WakeupRxIdle {
            get { return wakeupRxIdle; }
        }

        public long? WakeupRxLow {
            get { return wakeupRxLow; }
        }

        public long? WakeupRxWindow {
            get { return wakeupRxWindow; }
        }

        public long? WakeupTxActive {
            get { return wakeupTxActive; }
        }

        /// <summary>
        /// Last parameter in the constructor as well as the last property, matching the declaration
        /// order.
        /// </summary>
        public long? WakeupTxIdle {
            get { return wakeupTxIdle; }
        }
    }
}
