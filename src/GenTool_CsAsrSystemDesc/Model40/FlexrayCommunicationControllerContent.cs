/*
 * Holds the FlexRay communication controller parameters as an immutable value object. The
 * constructor takes thirty-one optional values in a fixed order and copies each into the read-only
 * field of the same name, and each property only returns its field. A null argument stays null in
 * its property, so an unset value can be told apart from 0 or false.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
   internal class FlexrayCommunicationControllerContent : ArObject, IFlexrayCommunicationControllerContent
   {
	   /// <summary>
	   /// All fields are readonly and nullable. They are written once in the constructor, and no
	   /// other member changes them.
	   /// </summary>
	   private readonly long? acceptedStartupRange;
	   private readonly bool? allowHaltDueToClock;
	   private readonly long? allowPassiveToActive;
	   private readonly long? clusterDriftDamping;
	   private readonly long? decodingCorrection;
	   private readonly long? delayCompensationA;
	   private readonly long? delayCompensationB;
	   private readonly long? externOffsetCorrection;
	   private readonly long? externRateCorrection;
	   private readonly bool? externalSync;
	   private readonly bool? fallBackInternal;
	   /// <summary>
	   /// keySlotID, secondKeySlotID and twoKeySlotMode are stored independently. The class does
	   /// not check any of them against the others, so any combination passed in is kept as given.
	   /// </summary>
	   private readonly long? keySlotID;
	   private readonly bool? keySlotOnlyEnabled;
	   private readonly bool? keySlotUsedForStartUp;
	   private readonly bool? keySlotUsedForSync;
	   private readonly long? latestTx;
	   private readonly long? listenTimeout;
	   private readonly long? macroInitialOffsetA;
	   private readonly long? macroInitialOffsetB;
	   private readonly long? maximumDynamicPayloadLength;
	   private readonly long? microInitialOffsetA;
	   private readonly long? microInitialOffsetB;
	   private readonly long? microPerCycle;
	   /// <summary>
	   /// microtickDuration is the only double among the fields; every other field is a long? or a
	   /// bool?.
	   /// </summary>
	   private readonly double? microtickDuration;
	   private readonly bool? nmVectorEarlyUpdate;
	   private readonly long? offsetCorrectionOut;
	   private readonly long? rateCorrectionOut;
	   private readonly long? samplesPerMicrotick;
	   private readonly long? secondKeySlotID;
	   private readonly bool? twoKeySlotMode;
	   private readonly long? wakeUpPattern;
	   

        /// <summary>
        /// Getter-only properties with no setters, so an instance never changes after construction.
        /// </summary>
        public long? AcceptedStartupRange => acceptedStartupRange;
        public bool? AllowHaltDueToClock => allowHaltDueToClock;
        public long? AllowPassiveToActive => allowPassiveToActive;
        public long? ClusterDriftDamping => clusterDriftDamping;
        public long? DecodingCorrection => decodingCorrection;
        public long? DelayCompensationA => delayCompensationA;
        public long? DelayCompensationB => delayCompensationB;
        public long? ExternOffsetCorrection => externOffsetCorrection;
        public long? ExternRateCorrection => externRateCorrection;
        public bool? ExternalSync => externalSync;
        public bool? FallBackInternal => fallBackInternal;
        public long? KeySlotID => keySlotID;
        public bool? KeySlotOnlyEnabled => keySlotOnlyEnabled;
        public bool? KeySlotUsedForStartUp => keySlotUsedForStartUp;
        public bool? KeySlotUsedForSync => keySlotUsedForSync;
        public long? LatestTx => latestTx;
        public long? ListenTimeout => listenTimeout;
        public long? MacroInitialOffsetA => macroInitialOffsetA;
        public long? MacroInitialOffsetB => macroInitialOffsetB;
        public long? MaximumDynamicPayloadLength => maximumDynamicPayloadLength;
        public long? MicroInitialOffsetA => microInitialOffsetA;
        public long? MicroInitialOffsetB => microInitialOffsetB;
        public long? MicroPerCycle => microPerCycle;
        public double? MicrotickDuration => microtickDuration;
        public bool? NmVectorEarlyUpdate => nmVectorEarlyUpdate;
        public long? OffsetCorrectionOut => offsetCorrectionOut;
        public long? RateCorrectionOut => rateCorrectionOut;
        public long? SamplesPerMicrotick => samplesPerMicrotick;
        public long? SecondKeySlotID => secondKeySlotID;
        public bool? TwoKeySlotMode => twoKeySlotMode;
        public long? WakeUpPattern => wakeUpPattern;

		/// <summary>
		/// The parameters are positional and many share a type. Swapping two neighbours, for
		/// example delayCompensationA and delayCompensationB, or macroInitialOffsetA and
		/// microInitialOffsetA, still compiles but stores the values under the wrong names. Callers
		/// must keep exactly this order.
		/// </summary>
		public FlexrayCommunicationControllerContent(long? acceptedStartupRange,
			bool? allowHaltDueToClock,
			long? allowPassiveToActive,
			long? clusterDriftDamping,
			long? decodingCorrection,
			long? delayCompensationA,
			long? delayCompensationB,
			long? externOffsetCorrection,
			long? externRateCorrection,
			bool? externalSync,
			bool? fallBackInternal,
			long? keySlotID,
			bool? keySlotOnlyEnabled,
			bool? keySlotUsedForStartUp,
			bool? keySlotUsedForSync,
			long? latestTx,
			long? listenTimeout,
			long? macroInitialOffsetA,
			long? macroInitialOffsetB,
			long? maximumDynamicPayloadLength,
			long? microInitialOffsetA,
			long? microInitialOffsetB,
			long? microPerCycle,
			double? microtickDuration,
			bool? nmVectorEarlyUpdate,
			long? offsetCorrectionOut,
			long? rateCorrectionOut,
			long? samplesPerMicrotick,
			long? secondKeySlotID,
			bool? twoKeySlotMode,
			long? wakeUpPattern)
		{
		// Each argument goes into the field of the same name. A new parameter needs its own field,
		// its own assignment here and its own getter, or its value never reaches a property.
		this.acceptedStartupRange = acceptedStartupRange;
		this.allowHaltDueToClock = allowHaltDueToClock;
		this.allowPassiveToActive = allowPassiveToActive;
		this.clusterDriftDamping = clusterDriftDamping;
		this.decodingCorrection = decodingCorrection;
		this.delayCompensationA = delayCompensationA;
		this.delayCompensationB = delayCompensationB;
		this.externOffsetCorrection = externOffsetCorrection;
		this.externRateCorrection = externRateCorrection;
		this.externalSync = externalSync;
		this.fallBackInternal = fallBackInternal;
		this.keySlotID = keySlotID;
		this.keySlotOnlyEnabled = keySlotOnlyEnabled;
		this.keySlotUsedForStartUp = keySlotUsedForStartUp;
		this.keySlotUsedForSync = keySlotUsedForSync;
		this.latestTx = latestTx;
		this.listenTimeout = listenTimeout;
		this.macroInitialOffsetA = macroInitialOffsetA;
		this.macroInitialOffsetB = macroInitialOffsetB;
		this.maximumDynamicPayloadLength = maximumDynamicPayloadLength;
		this.microInitialOffsetA = microInitialOffsetA;
		this.microInitialOffsetB = microInitialOffsetB;
		this.microPerCycle = microPerCycle;
		this.microtickDuration = microtickDuration;
		this.nmVectorEarlyUpdate = nmVectorEarlyUpdate;
		this.offsetCorrectionOut = offsetCorrectionOut;
		this.rateCorrectionOut = rateCorrectionOut;
		this.samplesPerMicrotick = samplesPerMicrotick;
		this.secondKeySlotID = secondKeySlotID;
		this.twoKeySlotMode = twoKeySlotMode;
		this.wakeUpPattern = wakeUpPattern;

		}
	}
}
