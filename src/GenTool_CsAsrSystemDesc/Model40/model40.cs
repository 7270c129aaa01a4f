namespace GenTool_CsAsrSystemDesc.Model40 {
    using global::System.Collections.Generic;


    /// <summary>
    /// Internal implementation of the Flexray communication cluster content.
    /// </summary>
    internal class FlexrayClusterContent : CommunicationClusterContent, IFlexrayClusterContent {
        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? ActionPointOffset { get { return this.actionPointOffset; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public double? Bit { get { return this.bit; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? CasRxLowMax { get { return this.casRxLowMax; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? ColdStartAttempts { get { return this.coldStartAttempts; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public double? Cycle { get { return this.cycle; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? CycleCountMax { get { return this.cycleCountMax; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public bool? DetectNitError { get { return this.detectNitError; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? DynamicSlotIdlePhase { get { return this.dynamicSlotIdlePhase; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? IgnoreAfterTx { get { return this.ignoreAfterTx; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? ListenNoise { get { return this.listenNoise; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? MacroPerCycle { get { return this.macroPerCycle; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public double? MacrotickDuration { get { return this.macrotickDuration; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? MaxWithoutClockCorrectionFatal { get { return this.maxWithoutClockCorrectionFatal; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? MaxWithoutClockCorrectionPassive { get { return this.maxWithoutClockCorrectionPassive; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? MinislotActionPointOffset { get { return this.minislotActionPointOffset; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? MinislotDuration { get { return this.minislotDuration; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? NetworkIdleTime { get { return this.networkIdleTime; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? NetworkManagementVectorLength { get { return this.networkManagementVectorLength; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? NumberOfMinislots { get { return this.numberOfMinislots; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? NumberOfStaticSlots { get { return this.numberOfStaticSlots; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? OffsetCorrectionStart { get { return this.offsetCorrectionStart; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? PayloadLengthStatic { get { return this.payloadLengthStatic; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? SafetyMargin { get { return this.safetyMargin; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public double? SampleClockPeriod { get { return this.sampleClockPeriod; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? StaticSlotDuration { get { return this.staticSlotDuration; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? SymbolWindow { get { return this.symbolWindow; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? SymbolWindowActionPointOffset { get { return this.symbolWindowActionPointOffset; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? SyncFrameIDCountMax { get { return this.syncFrameIDCountMax; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? TransmissionStartSequenceDuration { get { return this.transmissionStartSequenceDuration; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? WakeupRxIdle { get { return this.wakeupRxIdle; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? WakeupRxLow { get { return this.wakeupRxLow; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? WakeupRxWindow { get { return this.wakeupRxWindow; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? WakeupTxActive { get { return this.wakeupTxActive; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long? WakeupTxIdle { get { return this.wakeupTxIdle; } }


        /// <summary>
        /// Internal ctor.
        /// </summary>
        public FlexrayClusterContent(
            CommunicationCluster parent,
            string protocolName, string protocolVersion, long? actionPointOffset, double? bit, long? casRxLowMax,
            long? coldStartAttempts, double? cycle, long? cycleCountMax, bool? detectNitError, long? dynamicSlotIdlePhase,
            long? ignoreAfterTx, long? listenNoise, long? macroPerCycle, double? macrotickDuration, long? maxWithoutClockCorrectionFatal,
            long? maxWithoutClockCorrectionPassive, long? minislotActionPointOffset, long? minislotDuration, long? networkIdleTime, long? networkManagementVectorLength,
            long? numberOfMinislots, long? numberOfStaticSlots, long? offsetCorrectionStart, long? payloadLengthStatic, long? safetyMargin,
            double? sampleClockPeriod, long? staticSlotDuration, long? symbolWindow, long? symbolWindowActionPointOffset, long? syncFrameIDCountMax,
            long? transmissionStartSequenceDuration, long? wakeupRxIdle, long? wakeupRxLow, long? wakeupRxWindow, long? wakeupTxActive, long? wakeupTxIdle
        )
            : base(parent, protocolName, protocolVersion) {
            // FlexrayClusterConditional forwards these same arguments by position. Many
            // neighbouring parameters share the type long?, so reordering or inserting a parameter
            // in one list still compiles but shifts values into the wrong fields. Keep both
            // parameter lists and this assignment list in the same order.
            this.actionPointOffset=actionPointOffset;
            this.bit=bit;
            this.casRxLowMax=casRxLowMax;
            this.coldStartAttempts=coldStartAttempts;
            this.cycle=cycle;
            this.cycleCountMax=cycleCountMax;
            this.detectNitError=detectNitError;
            this.dynamicSlotIdlePhase=dynamicSlotIdlePhase;
            this.ignoreAfterTx=ignoreAfterTx;
            this.listenNoise=listenNoise;
            this.macroPerCycle=macroPerCycle;
            this.macrotickDuration=macrotickDuration;
            this.maxWithoutClockCorrectionFatal=maxWithoutClockCorrectionFatal;
            this.maxWithoutClockCorrectionPassive=maxWithoutClockCorrectionPassive;
            this.minislotActionPointOffset=minislotActionPointOffset;
            this.minislotDuration=minislotDuration;
            this.networkIdleTime=networkIdleTime;
            this.networkManagementVectorLength=networkManagementVectorLength;
            this.numberOfMinislots=numberOfMinislots;
            this.numberOfStaticSlots=numberOfStaticSlots;
            this.offsetCorrectionStart=offsetCorrectionStart;
            this.payloadLengthStatic=payloadLengthStatic;
            this.safetyMargin=safetyMargin;
            this.sampleClockPeriod=sampleClockPeriod;
            this.staticSlotDuration=staticSlotDuration;
            this.symbolWindow=symbolWindow;
            this.symbolWindowActionPointOffset=symbolWindowActionPointOffset;
            this.syncFrameIDCountMax=syncFrameIDCountMax;
            this.transmissionStartSequenceDuration=transmissionStartSequenceDuration;
            this.wakeupRxIdle=wakeupRxIdle;
            this.wakeupRxLow=wakeupRxLow;
            this.wakeupRxWindow=wakeupRxWindow;
            this.wakeupTxActive=wakeupTxActive;
            this.wakeupTxIdle=wakeupTxIdle;
        }

        /// <summary>
        /// The null initializers add nothing: a nullable field is null by default, and the
        /// constructor body assigns every field afterwards. The double? fields without an
        /// initializer behave the same. All fields are readonly, so values never change after
        /// construction.
        /// </summary>
        readonly long? actionPointOffset = null;
        readonly double? bit;

        readonly long? casRxLowMax = null;
        readonly long? coldStartAttempts = null;
        readonly double? cycle;
        readonly long? cycleCountMax = null;

        readonly bool? detectNitError = null;
        readonly long? dynamicSlotIdlePhase = null;

        readonly long? ignoreAfterTx = null;
        readonly long? listenNoise = null;
        readonly long? macroPerCycle = null;
        readonly double? macrotickDuration;
        readonly long? maxWithoutClockCorrectionFatal = null;
        readonly long? maxWithoutClockCorrectionPassive = null;
        readonly long? minislotActionPointOffset = null;
        readonly long? minislotDuration = null;
        readonly long? networkIdleTime = null;
        readonly long? networkManagementVectorLength = null;
        readonly long? numberOfMinislots = null;
        readonly long? numberOfStaticSlots = null;
        readonly long? offsetCorrectionStart = null;
        readonly long? payloadLengthStatic = null;
        readonly long? safetyMargin = null;
        readonly double? sampleClockPeriod = null;
        readonly long? staticSlotDuration = null;
        readonly long? symbolWindow = null;
        readonly long? symbolWindowActionPointOffset = null;
        readonly long? syncFrameIDCountMax = null;
        readonly long? transmissionStartSequenceDuration = null;
        readonly long? wakeupRxIdle = null;
        readonly long? wakeupRxLow = null;
        readonly long? wakeupRxWindow = null;
        readonly long? wakeupTxActive = null;
        readonly long? wakeupTxIdle = null;
    } // FlexrayClusterContent


    /// <summary>
    /// Flexray protocol configuration.
    /// </summary>
    internal class FlexrayClusterConditional : FlexrayClusterContent, IFlexrayClusterConditional {
        /// <summary>
        /// Internal ctor.
        /// </summary>
        public FlexrayClusterConditional(
            CommunicationCluster parent,
            string protocolName, string protocolVersion, long? actionPointOffset, double? bit, long? casRxLowMax,
            long? coldStartAttempts, double? cycle, long? cycleCountMax, bool? detectNitError, long? dynamicSlotIdlePhase,
            long? ignoreAfterTx, long? listenNoise, long? macroPerCycle, double? macrotickDuration, long? maxWithoutClockCorrectionFatal,
            long? maxWithoutClockCorrectionPassive, long? minislotActionPointOffset, long? minislotDuration, long? networkIdleTime, long? networkManagementVectorLength,
            long? numberOfMinislots, long? numberOfStaticSlots, long? offsetCorrectionStart, long? payloadLengthStatic, long? safetyMargin,
            double? sampleClockPeriod, long? staticSlotDuration, long? symbolWindow, long? symbolWindowActionPointOffset, long? syncFrameIDCountMax,
            long? transmissionStartSequenceDuration, long? wakeupRxIdle, long? wakeupRxLow, long? wakeupRxWindow, long? wakeupTxActive, long? wakeupTxIdle
        )
            : base(parent, protocolName, protocolVersion,
                   actionPointOffset, bit, casRxLowMax, coldStartAttempts, cycle,
                   cycleCountMax, detectNitError, dynamicSlotIdlePhase, ignoreAfterTx, listenNoise, macroPerCycle,
                   macrotickDuration, maxWithoutClockCorrectionFatal, maxWithoutClockCorrectionPassive, minislotActionPointOffset, minislotDuration, networkIdleTime,
                   networkManagementVectorLength, numberOfMinislots, numberOfStaticSlots, offsetCorrectionStart, payloadLengthStatic, safetyMargin, sampleClockPeriod,
                   staticSlotDuration, symbolWindow, symbolWindowActionPointOffset, syncFrameIDCountMax, transmissionStartSequenceDuration, wakeupRxIdle, wakeupRxLow,
                   wakeupRxWindow, wakeupTxActive, wakeupTxIdle
            ) {
        }
    } // FlexrayClusterConditional


    /// <summary>
    /// ConditionalChangeNAD.
    /// </summary>
    internal class ConditionalChangeNAD : LinConfigurationEntry, IConditionalChangeNAD {
        /// <summary>
        /// The trailing underscore is needed because byte is a C# keyword. The property exposes the
        /// value as Byte.
        /// </summary>
        readonly long byte_;
        readonly long id;
        readonly long invert;
        readonly long mask;
        readonly long newNAD;

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long Byte { get { return byte_; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long ID { get { return id; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long Invert { get { return invert; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long Mask { get { return mask; } }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public long NewNAD { get { return newNAD; } }


        /// <summary>
        /// Internal ctor.
        /// </summary>
        public ConditionalChangeNAD(double delay, long positionInTable, ILinSlave assignedController,
            long byte_, long id, long invert, long mask, long newNAD
        )
            : base(delay, positionInTable, assignedController) {
            // All five values are plain long, so none of them is optional. Each is stored as
            // passed, with no range check.
            this.byte_ =byte_;
            this.id=id;
            this.invert=invert;
            this.mask=mask;
            this.newNAD=newNAD;
        }
    }

    /// <summary>
    /// Internal implementation of a can physical channel.
    /// </summary>
    internal class CanPhysicalChannel : PhysicalChannel, ICanPhysicalChannel {
        /// <summary>
        /// Internal ctor.
        /// </summary>
        public CanPhysicalChannel(
            CommunicationClusterContent parent, string package, string shortName, string desc
        )
            : base(parent, package, shortName, desc) {
        }
    } // CanPhysicalChannel


    /// <summary>
    /// Internal IPduTiming implementation.
    /// </summary>
    internal class IPduTiming : ArObject, IIPduTiming {
        /// <summary>
        /// Internal ctor.
        /// </summary>
        public IPduTiming(ISignalIPdu parent) {
            // The field is typed ISignalIPdu, while Parent returns it as IISignalIPdu.
            this.parent=parent;
        }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public IISignalIPdu Parent {
            get {
                return this.parent;
            }
        }

        /// <summary>
        /// Read/write accesser, cf. AUTOSAR standard.
        /// </summary>
        public double? MinimumDelay {
            get {
                return this.minimumDelay;
            }
            set {
                // Null clears the delay. No range check is applied.
                this.minimumDelay=value;
            }
        }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public TransmissionModeTiming TransmissionModeTrueTiming {
            // There is no setter. The same instance, created together with this timing, is
            // returned on every read, so callers work on that object directly. The same holds for
            // TransmissionModeFalseTiming.
            get {
                return this.transmissionModeTrueTiming;
            }
        }

        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public TransmissionModeTiming TransmissionModeFalseTiming {
            get {
                return this.transmissionModeFalseTiming;
            }
        }

        /// <summary>
        /// Create a new ITransmissionModeCondition.
        /// </summary>
        public ITransmissionModeCondition CreateTransmissionModeCondition(
            DataFilterType dataFilterType, long? mask, long? x, IISignalToIPduMapping iSignalInIPdu
        ) {
            // Without a mapping, or without a start position on it, there is no key. In that case
            // no condition is created and null is returned.
            if (iSignalInIPdu==null) { return null; }
            long? iSignalInIPduStartPosition = iSignalInIPdu.StartPosition;
            if (!iSignalInIPduStartPosition.HasValue) { return null; }

            // The signal's start position is the dictionary key, so there is at most one condition
            // per position.
            long iSignalInIPduStartPositionValue = iSignalInIPdu.StartPosition.Value;

            TransmissionModeCondition transmissionModeCondition;
            // A second condition for the same start position is rejected with null, even when it
            // comes from a different mapping object. For example, with two mappings both at
            // position 8, the first call succeeds and the second returns null.
            if (this.allTransmissionModeConditions.TryGetValue(iSignalInIPduStartPositionValue, out transmissionModeCondition)) {
                // Condition on this signal already exists.
                return null;
            }
            transmissionModeCondition=new TransmissionModeCondition(dataFilterType, mask, x, iSignalInIPdu);
            this.allTransmissionModeConditions.Add(iSignalInIPduStartPositionValue, transmissionModeCondition);
            return transmissionModeCondition;
        }


        /// <summary>
        /// Get a TransmissionModeCondition.
        /// </summary>
        public ITransmissionModeCondition GetTransmissionModeCondition(IISignalToIPduMapping iSignalInIPdu) {
            // Same guards and same key as CreateTransmissionModeCondition, so a lookup finds
            // exactly what creation stored.
            if (iSignalInIPdu==null) { return null; }
            long? iSignalInIPduStartPosition = iSignalInIPdu.StartPosition;
            if (!iSignalInIPduStartPosition.HasValue) { return null; }

            long iSignalInIPduStartPositionValue = iSignalInIPdu.StartPosition.Value;

            TransmissionModeCondition transmissionModeCondition;
            // Returns whatever condition holds this start position. It may have been created for
            // another mapping at the same position. Returns null on a miss.
            this.allTransmissionModeConditions.TryGetValue(iSignalInIPduStartPositionValue, out transmissionModeCondition);
            return transmissionModeCondition;
        }


        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public List<ITransmissionModeCondition> TransmissionModeConditions {
            get {
                // Conditions come back in ascending start position. For example, conditions added
                // at 16, 0 and 8 are returned as 0, 8, 16. The list is a new copy on each read.
                List<ITransmissionModeCondition> conditions = new List<ITransmissionModeCondition>();
                foreach (KeyValuePair<long, TransmissionModeCondition> pair in this.allTransmissionModeConditions) {
                    conditions.Add(pair.Value);
                }
                return conditions;
            }
        }


        readonly ISignalIPdu parent;
        /// <summary>
        /// Null until MinimumDelay is set.
        /// </summary>
        double? minimumDelay = null;
        readonly TransmissionModeTiming transmissionModeTrueTiming =new TransmissionModeTiming();
        readonly TransmissionModeTiming transmissionModeFalseTiming = new TransmissionModeTiming();
        readonly SortedDictionary<long, TransmissionModeCondition> allTransmissionModeConditions
                                                      = new SortedDictionary<long, TransmissionModeCondition>(); // sorted by signal position.
    }

    /// <summary>
    /// Internal implementation of a sporadic frame.
    /// </summary>
    internal class LinSporadicFrame : Frame, ILinSporadicFrame {
        /// <summary>
        /// Internal ctor.
        /// </summary>
        public LinSporadicFrame(string package, string shortName, string suffix, string desc, long frameLength)
            : base(package, shortName, suffix, desc, frameLength) {
        }

        /// <summary>
        /// Add a substituted frame.
        /// </summary>
        public void AddSubstitutedFrame(ILinUnconditionalFrame substitutedFrame) {
            // Null is ignored, but duplicates are not checked: adding the same frame twice lists
            // it twice. Frames keep the order in which they were added.
            if (substitutedFrame==null) { return; }
            this.allSubstitutedFrames.Add(substitutedFrame);
        }


        /// <summary>
        /// Read-only accesser, cf. AUTOSAR standard.
        /// </summary>
        public List<ILinUnconditionalFrame> SubstitutedFrames {
            get {
                // Returns the internal list itself, not a copy. Anything a caller adds or removes
                // changes this frame's content, and such additions skip the null check in
                // AddSubstitutedFrame.
                return this.allSubstitutedFrames;
            }
        }

        /// <summary>
        /// readonly fixes only the list reference. Its contents still change through
        /// AddSubstitutedFrame and through SubstitutedFrames.
        /// </summary>
        readonly List<ILinUnconditionalFrame> allSubstitutedFrames = new List<ILinUnconditionalFrame>(); // list of substituted frames.
    }
} // GenTool_CsAsrSystemDesc.Model40
