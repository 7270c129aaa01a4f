/*
 * Holds the settings of a FlexRay communication controller that belongs to an ECU instance, built
 * on the shared CommunicationController base. Every setting except one is passed once to the
 * constructor, kept in a readonly field and returned unchanged by a getter, so those values cannot
 * change after creation. All settings are nullable, so a caller can leave any of them unset
 * without choosing a default. The exception is NmUserDataEnabled, which is not a constructor
 * argument and can only be given a value afterwards through its setter.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    #pragma warning disable 0693

    /// <summary>
    /// Class which represents a FlexRay CommunicationController element.
    /// </summary>
    internal class FlexRayCommunicationController : CommunicationController, IFlexRayCommunicationController
    {
        #region Private Data

        /// <summary>
        /// The null initializers on the readonly fields never survive construction, because the
        /// constructor assigns every one of them from its arguments. A null in any of them
        /// therefore always means the caller passed null.
        /// </summary>
        private readonly long? acceptedStartupRange = null;
        /// <summary>
        /// Like the other bool? fields, this is three-state: true, false, or null when no value was
        /// given.
        /// </summary>
        private readonly bool? allowHaltDueToClock = null;
        private readonly long? allowPassiveToActive = null;
        private readonly long? clusterDriftDamping = null;
        private readonly long? decodingCorrection = null;
        /// <summary>
        /// The A and B variants here, and in the macro and micro initial offsets, are stored as
        /// independent values. The class does not require that both members of a pair are given,
        /// nor does it compare them.
        /// </summary>
        private readonly long? delayCompensationA = null;
        private readonly long? delayCompensationB = null;
        private readonly long? externOffsetCorrection = null;
        private readonly long? externRateCorrection = null;
        /// <summary>
        /// keySlotID and the two keySlotUsedFor flags are stored independently, so a flag may be
        /// true while keySlotID is null; nothing here ties them together.
        /// </summary>
        private readonly long? keySlotID = null;
        private readonly bool? keySlotUsedForStartUp = null;
        private readonly bool? keySlotUsedForSync = null;
        private readonly long? latestTx = null;
        private readonly long? listenTimeout = null;
        private readonly long? macroInitialOffsetA = null;
        private readonly long? macroInitialOffsetB = null;
        private readonly long? maxDrift = null;
        private readonly long? maxDynamicPayloadLength = null;
        private readonly long? microInitialOffsetA = null;
        private readonly long? microInitialOffsetB = null;
        private readonly long? microPerCycle = null;
        /// <summary>
        /// Only this field and microtickDuration are double?, and every other numeric setting is
        /// long?. Fractional values can therefore be kept only in these two.
        /// </summary>
        private readonly double? microPerMacroNom = null;
        private readonly double? microtickDuration = null;
        /// <summary>
        /// Not readonly and not a constructor argument. It starts as null and changes only through
        /// the NmUserDataEnabled setter, so callers that never set it read null.
        /// </summary>
        private bool? nmUserDataEnabled = null;
        private readonly long? offsetCorrectionOut = null;
        private readonly long? rateCorrectionOut = null;
        private readonly long? samplesPerMicrotick = null;
        private readonly bool? singleSlotEnabled = null;
        private readonly long? wakeUpPattern = null;
        #endregion
        #region Constructors

        /// <summary>
        /// Takes every FlexRay setting by position. Many neighbouring parameters share the type
        /// long?, so two swapped arguments still compile and the values land in the wrong fields.
        /// Parent, package, short name and description go to the CommunicationController base; this
        /// class adds only the FlexRay-specific values.
        /// </summary>
        public FlexRayCommunicationController(
            EcuInstance parent,
            string package, string shortName, string desc,
            long? acceptedStartupRange,
            bool? allowHaltDueToClock,
            long? allowPassiveToActive,
            long? clusterDriftDamping,
            long? decodingCorrection,
            long? delayCompensationA,
            long? delayCompensationB,
            long? externOffsetCorrection,
            long? externRateCorrection,
            long? keySlotID,
            bool? keySlotUsedForStartUp,
            bool? keySlotUsedForSync,
            long? latestTx,
            long? listenTimeout,
            long? macroInitialOffsetA,
            long? macroInitialOffsetB,
            long? maxDrift,
            long? maxDynamicPayloadLength,
            long? microInitialOffsetA,
            long? microInitialOffsetB,
            long? microPerCycle,
            double? microPerMacroNom,
            double? microtickDuration,
            long? offsetCorrectionOut,
            long? rateCorrectionOut,
            long? samplesPerMicrotick,
            bool? singleSlotEnabled,
            long? wakeUpPattern)
            : base(parent, package, shortName, desc)
        {
            // Each argument is assigned as given, with no range check and no default. Any value,
            // including a negative number, is stored and later returned unchanged by its getter.
            this.acceptedStartupRange = acceptedStartupRange;
            this.allowHaltDueToClock = allowHaltDueToClock;
            this.allowPassiveToActive = allowPassiveToActive;
            this.clusterDriftDamping = clusterDriftDamping;
            this.decodingCorrection = decodingCorrection;
            this.delayCompensationA = delayCompensationA;
            this.delayCompensationB = delayCompensationB;
            this.externOffsetCorrection = externOffsetCorrection;
            this.externRateCorrection = externRateCorrection;
            this.keySlotID = keySlotID;
            this.keySlotUsedForStartUp = keySlotUsedForStartUp;
            this.keySlotUsedForSync = keySlotUsedForSync;
            this.latestTx = latestTx;
            this.listenTimeout = listenTimeout;
            this.macroInitialOffsetA = macroInitialOffsetA;
            this.macroInitialOffsetB = macroInitialOffsetB;
            this.maxDrift = maxDrift;
            this.maxDynamicPayloadLength = maxDynamicPayloadLength;
            this.microInitialOffsetA = microInitialOffsetA;
            this.microInitialOffsetB = microInitialOffsetB;
            this.microPerCycle = microPerCycle;
            this.microPerMacroNom = microPerMacroNom;
            this.microtickDuration = microtickDuration;
            this.offsetCorrectionOut = offsetCorrectionOut;
            this.rateCorrectionOut = rateCorrectionOut;
            this.samplesPerMicrotick = samplesPerMicrotick;
            this.singleSlotEnabled = singleSlotEnabled;
            this.wakeUpPattern = wakeUpPattern;
        }

        #endregion

        #region IFlexRayCommunicationController Interface Members

        /// <summary>
        /// Gets acceptedStartupRange.
        /// </summary>
        public long? AcceptedStartupRange
        {
            // Returns the stored value unchanged. Like the other getters below, it does no
            // computation and never puts a default in place of null.
            get
            {
                return acceptedStartupRange;
            }
        }

        /// <summary>
        /// Gets allowHaltDueToClock.
        /// </summary>
        public bool? AllowHaltDueToClock
        {
            get
            {
                return allowHaltDueToClock;
            }
        }

        /// <summary>
        /// Gets allowPassiveToActive.
        /// </summary>
        public long? AllowPassiveToActive
        {
            get
            {
                return allowPassiveToActive;
            }
        }

        /// <summary>
        /// Gets clusterDriftDamping.
        /// </summary>
        public long? ClusterDriftDamping
        {
            get
            {
                return clusterDriftDamping;
            }
        }

        /// <summary>
        /// Gets decodingCorrection.
        /// </summary>
        public long? DecodingCorrection
        {
            get
            {
                return decodingCorrection;
            }
        }

        /// <summary>
        /// Gets delayCompensationA.
        /// </summary>
        public long? DelayCompensationA
        {
            get
            {
                return delayCompensationA;
            }
        }

        /// <summary>
        /// Gets delayCompensationB.
        /// </summary>
        public long? DelayCompensationB
        {
            get
            {
                return delayCompensationB;
            }
        }

        /// <summary>
        /// Gets externOffsetCorrection.
        /// </summary>
        public long? ExternOffsetCorrection
        {
            get
            {
                return externOffsetCorrection;
            }
        }

        /// <summary>
        /// Gets externRateCorrection.
        /// </summary>
        public long? ExternRateCorrection
        {
            get
            {
                return externRateCorrection;
            }
        }

        /// <summary>
        /// Gets keySlotID.
        /// </summary>
        public long? KeySlotID
        {
            get
            {
                return keySlotID;
            }
        }

        /// <summary>
        /// Gets keySlotUsedForStartUp.
        /// </summary>
        public bool? KeySlotUsedForStartUp
        {
            get
            {
                return keySlotUsedForStartUp;
            }
        }

        /// <summary>
        /// Gets keySlotUsedForSync.
        /// </summary>
        public bool? KeySlotUsedForSync
        {
            get
            {
                return keySlotUsedForSync;
            }
        }

        /// <summary>
        /// Gets latestTx.
        /// </summary>
        public long? LatestTx
        {
            get
            {
                return latestTx;
            }
        }

        /// <summary>
        /// Gets listenTimeout.
        /// </summary>
        public long? ListenTimeout
        {
            get
            {
                return listenTimeout;
            }
        }

        /// <summary>
        /// Gets macroInitialOffsetA.
        /// </summary>
        public long? MacroInitialOffsetA
        {
            get
            {
                return macroInitialOffsetA;
            }
        }

        /// <summary>
        /// Gets macroInitialOffsetB.
        /// </summary>
        public long? MacroInitialOffsetB
        {
            get
            {
                return macroInitialOffsetB;
            }
        }

        /// <summary>
        /// Gets maxDrift.
        /// </summary>
        public long? MaxDrift
        {
            get
            {
                return maxDrift;
            }
        }

        /// <summary>
        /// Gets maxDynamicPayloadLength.
        /// </summary>
        public long? MaxDynamicPayloadLength
        {
            get
            {
                return maxDynamicPayloadLength;
            }
        }

        /// <summary>
        /// Gets microInitialOffsetA.
        /// </summary>
        public long? MicroInitialOffsetA
        {
            get
            {
                return microInitialOffsetA;
            }
        }

        /// <summary>
        /// Gets microInitialOffsetB.
        /// </summary>
        public long? MicroInitialOffsetB
        {
            get
            {
                return microInitialOffsetB;
            }
        }

        /// <summary>
        /// Gets microPerCycle.
        /// </summary>
        public long? MicroPerCycle
        {
            get
            {
                return microPerCycle;
            }
        }

        /// <summary>
        /// Gets microPerMacroNom.
        /// </summary>
        public double? MicroPerMacroNom
        {
            get
            {
                return microPerMacroNom;
            }
        }

        /// <summary>
        /// Gets microtickDuration.
        /// </summary>
        public double? MicrotickDuration
        {
            get
            {
                return microtickDuration;
            }
        }

        /// <summary>
        /// Gets/Sets nmUserDataEnabled.
        /// </summary>
        public bool? NmUserDataEnabled
        {
            // Returns the last value set through the setter, or null if the setter has never been
            // called.
            get
            {
                return nmUserDataEnabled;
            }
            // Accepts null, which puts the setting back to unset. Nothing else in this class reads
            // the field, so changing it has no other effect here.
            set
            {
                nmUserDataEnabled = value;
            }
        }

        /// <summary>
        /// Gets offsetCorrectionOut.
        /// </summary>
        public long? OffsetCorrectionOut
        {
            get
            {
                return offsetCorrectionOut;
            }
        }

        /// <summary>
        /// Gets rateCorrectionOut.
        /// </summary>
        public long? RateCorrectionOut
        {
            get
            {
                return rateCorrectionOut;
            }
        }

        /// <summary>
        /// Gets samplesPerMicrotick.
        /// </summary>
        public long? SamplesPerMicrotick
        {
            get
            {
                return samplesPerMicrotick;
            }
        }

        /// <summary>
        /// Gets singleSlotEnabled.
        /// </summary>
        public bool? SingleSlotEnabled
        {
            get
            {
                return singleSlotEnabled;
            }
        }

        /// <summary>
        /// Gets wakeUpPattern.
        /// </summary>
        public long? WakeUpPattern
        {
            get
            {
                return wakeUpPattern;
            }
        }

        #endregion
    }
}
