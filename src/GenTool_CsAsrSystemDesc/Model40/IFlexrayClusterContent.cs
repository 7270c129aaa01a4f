/*
 * Read-only set of FlexRay cluster settings made of thirty-four nullable getters. They line up
 * one-to-one, in the same order, with the settings parameters of
 * IFlexrayCluster.CreateFlexrayClusterVariant, and null in any getter means that value was not
 * given.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FlexrayClusterConditional
     * 
     * Specializations of:
     *   CommunicationClusterContent
     */
    public interface IFlexrayClusterContent: ICommunicationClusterContent, IArObject
    {
        /// <summary>
        /// Whole-number settings use long?, so zero is a real setting and only null marks an absent
        /// one.
        /// </summary>
        long? ActionPointOffset { get; }
        /// <summary>
        /// Bit, Cycle, MacrotickDuration and SampleClockPeriod are the only double? members and can
        /// hold fractional values. Every other member is long? except DetectNitError.
        /// </summary>
        double? Bit { get; }
        long? CasRxLowMax { get; }
        long? ColdStartAttempts { get; }
        double? Cycle { get; }
        long? CycleCountMax { get; }
        /// <summary>
        /// The only bool? member, so null, false and true are three distinct states.
        /// </summary>
        bool? DetectNitError { get; }
        long? DynamicSlotIdlePhase { get; }
        long? IgnoreAfterTx { get; }
        long? ListenNoise { get; }
        long? MacroPerCycle { get; }
        double? MacrotickDuration { get; }
        long? MaxWithoutClockCorrectionFatal { get; }
        long? MaxWithoutClockCorrectionPassive { get; }
        long? MinislotActionPointOffset { get; }
        long? MinislotDuration { get; }
        long? NetworkIdleTime { get; }
        long? NetworkManagementVectorLength { get; }
        long? NumberOfMinislots { get; }
        long? NumberOfStaticSlots { get; }
        long? OffsetCorrectionStart { get; }
        long? PayloadLengthStatic { get; }
        long? SafetyMargin { get; }
        double? SampleClockPeriod { get; }
        long? StaticSlotDuration { get; }
        long? SymbolWindow { get; }
        long? SymbolWindowActionPointOffset { get; }
        long? SyncFrameIDCountMax { get; }
        long? TransmissionStartSequenceDuration { get; }
        long? WakeupRxIdle { get; }
        long? WakeupRxLow { get; }
        long? WakeupRxWindow { get; }
        long? WakeupTxActive { get; }
        long? WakeupTxIdle { get; }
    }
}
