/*
 * Read-only set of FlexRay controller settings made of thirty-one nullable getters. They mirror,
 * in order and type, the parameters of
 * IFlexrayCommunicationController.CreateFlexrayCommunicationControllerVariant, with null for any
 * setting that was not given.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FlexrayCommunicationControllerConditional
     * 
     * Specializations of:
     *   CommunicationControllerContent
     */
    public interface IFlexrayCommunicationControllerContent: ICommunicationControllerContent, IArObject
    {
        /// <summary>
        /// Eight members are bool?: AllowHaltDueToClock, ExternalSync, FallBackInternal, the three
        /// KeySlot flags, NmVectorEarlyUpdate and TwoKeySlotMode. AllowPassiveToActive is typed
        /// long?, not bool?.
        /// </summary>
        long? AcceptedStartupRange { get; }
        bool? AllowHaltDueToClock { get; }
        long? AllowPassiveToActive { get; }
        long? ClusterDriftDamping { get; }
        long? DecodingCorrection { get; }
        /// <summary>
        /// DelayCompensation, MacroInitialOffset and MicroInitialOffset each come as an A member
        /// and a B member of the same type.
        /// </summary>
        long? DelayCompensationA { get; }
        long? DelayCompensationB { get; }
        long? ExternOffsetCorrection { get; }
        long? ExternRateCorrection { get; }
        bool? ExternalSync { get; }
        bool? FallBackInternal { get; }
        long? KeySlotID { get; }
        bool? KeySlotOnlyEnabled { get; }
        bool? KeySlotUsedForStartUp { get; }
        bool? KeySlotUsedForSync { get; }
        long? LatestTx { get; }
        long? ListenTimeout { get; }
        long? MacroInitialOffsetA { get; }
        long? MacroInitialOffsetB { get; }
        long? MaximumDynamicPayloadLength { get; }
        long? MicroInitialOffsetA { get; }
        long? MicroInitialOffsetB { get; }
        long? MicroPerCycle { get; }
        /// <summary>
        /// MicrotickDuration is the only double? member.
        /// </summary>
        double? MicrotickDuration { get; }
        bool? NmVectorEarlyUpdate { get; }
        long? OffsetCorrectionOut { get; }
        long? RateCorrectionOut { get; }
        long? SamplesPerMicrotick { get; }
        long? SecondKeySlotID { get; }
        bool? TwoKeySlotMode { get; }
        long? WakeUpPattern { get; }
    }
}
