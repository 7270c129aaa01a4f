/*
 * Describes a FlexRay communication controller on top of the general controller contract. It adds
 * a factory that builds a controller variant from thirty-one nullable settings, and a getter
 * listing objects of the returned variant type. Unlike the cluster factory, this one takes no
 * protocol name or version.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FlexrayCommunicationController
     *   FlexrayCommunicationControllerVariant
     * 
     * Indirect Sub-classes:
     *   FlexrayCommunicationControllerConditional
     * 
     * Specializations of:
     *   CommunicationController
     * 
     * Super Classes:
     *   CommunicationController
     */
    public interface IFlexrayCommunicationController: ICommunicationController, IIdentifiable, IReferrable, IArObject
    {
        /// <summary>
        /// Each parameter has a property of the same name, order and type in
        /// IFlexrayCommunicationControllerContent. Null leaves that setting unspecified, but none
        /// of the parameters has a default, so every argument must still be passed.
        /// </summary>
        IFlexrayCommunicationControllerConditional CreateFlexrayCommunicationControllerVariant(
            long? acceptedStartupRange,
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
            long? wakeUpPattern);
        List<IFlexrayCommunicationControllerConditional> FlexrayCommunicationControllerVariants
        {
            get;
        }
    }
}
