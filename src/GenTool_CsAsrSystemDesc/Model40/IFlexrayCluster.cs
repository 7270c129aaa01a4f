/*
 * Describes a FlexRay communication cluster on top of the general cluster contract it inherits. It
 * adds one factory that builds a variant from a protocol name, a protocol version and a long list
 * of nullable timing and protocol settings. It also adds one getter whose list holds objects of
 * the same type that factory returns. Callers pass null for any setting they do not want to give.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FlexrayClusterVariant
     *   FlexrayCluster
     * 
     * Indirect Sub-classes:
     *   FlexrayClusterConditional
     * 
     * Specializations of:
     *   CommunicationCluster
     * 
     * Super Classes:
     *   CommunicationCluster
     */
    public interface IFlexrayCluster: ICommunicationCluster, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        /// <summary>
        /// Apart from protocolName and protocolVersion, each parameter has a property of the same
        /// name, type and order in IFlexrayClusterContent. A setting added here therefore has no
        /// matching getter until it is added there too.
        /// </summary>
        IFlexrayClusterConditional CreateFlexrayClusterVariant(
            string protocolName,
            string protocolVersion,
            long? actionPointOffset,
            double? bit,
            long? casRxLowMax,
            long? coldStartAttempts,
            double? cycle,
            long? cycleCountMax,
            bool? detectNitError,
            long? dynamicSlotIdlePhase,
            long? ignoreAfterTx,
            long? listenNoise,
            long? macroPerCycle,
            double? macrotickDuration,
            long? maxWithoutClockCorrectionFatal,
            long? maxWithoutClockCorrectionPassive,
            long? minislotActionPointOffset,
            long? minislotDuration,
            long? networkIdleTime,
            long? networkManagementVectorLength,
            long? numberOfMinislots,
            long? numberOfStaticSlots,
            long? offsetCorrectionStart,
            long? payloadLengthStatic,
            long? safetyMargin,
            double? sampleClockPeriod,
            long? staticSlotDuration,
            long? symbolWindow,
            long? symbolWindowActionPointOffset,
            long? syncFrameIDCountMax,
            long? transmissionStartSequenceDuration,
            long? wakeupRxIdle,
            long? wakeupRxLow,
            long? wakeupRxWindow,
            long? wakeupTxActive,
            long? wakeupTxIdle);
        List<IFlexrayClusterConditional> FlexrayClusterVariants
        {
            get;
        }
    }
}
