/*
 * A FlexRay communication controller belonging to an EcuInstance that creates and keeps
 * conditional variants, each carrying a long list of optional controller parameters. Variants are
 * appended in creation order with no duplicate check, and the variant list getter returns a fresh
 * copy so callers cannot alter what is stored.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class FlexrayCommunicationController : CommunicationController, IFlexrayCommunicationController
    {
        /// <summary>
        /// Filled only by CreateFlexrayCommunicationControllerVariant, in call order.
        /// </summary>
        private List<FlexrayCommunicationControllerConditional> allFlexrayCommunicationControllerVariants = new List<FlexrayCommunicationControllerConditional>();
        public FlexrayCommunicationController(EcuInstance parent, string package, string shortName, string desc) :
            base(parent, package, shortName, desc)
        {
        }
        /// <summary>
        /// Every parameter is nullable, so a caller can leave any one unset by passing null; no
        /// checks or defaults are applied here before the variant receives the values.
        /// </summary>
        public IFlexrayCommunicationControllerConditional CreateFlexrayCommunicationControllerVariant(Nullable<long> acceptedStartupRange, Nullable<bool> allowHaltDueToClock, Nullable<long> allowPassiveToActive, Nullable<long> clusterDriftDamping, Nullable<long> decodingCorrection, Nullable<long> delayCompensationA, Nullable<long> delayCompensationB, Nullable<long> externOffsetCorrection, Nullable<long> externRateCorrection, Nullable<bool> externalSync, Nullable<bool> fallBackInternal, Nullable<long> keySlotID, Nullable<bool> keySlotOnlyEnabled, Nullable<bool> keySlotUsedForStartUp, Nullable<bool> keySlotUsedForSync, Nullable<long> latestTx, Nullable<long> listenTimeout, Nullable<long> macroInitialOffsetA, Nullable<long> macroInitialOffsetB, Nullable<long> maximumDynamicPayloadLength, Nullable<long> microInitialOffsetA, Nullable<long> microInitialOffsetB, Nullable<long> microPerCycle, Nullable<double> microtickDuration, Nullable<bool> nmVectorEarlyUpdate, Nullable<long> offsetCorrectionOut, Nullable<long> rateCorrectionOut, Nullable<long> samplesPerMicrotick, Nullable<long> secondKeySlotID, Nullable<bool> twoKeySlotMode, Nullable<long> wakeUpPattern)
        {
            // Arguments go positionally in the same order as the parameters; since most are
            // Nullable<long>, swapping two would still compile, so keep both lists aligned when
            // adding or reordering one.
            FlexrayCommunicationControllerConditional cc = new FlexrayCommunicationControllerConditional(acceptedStartupRange, allowHaltDueToClock, allowPassiveToActive, clusterDriftDamping, decodingCorrection, delayCompensationA, delayCompensationB, externOffsetCorrection, externRateCorrection, externalSync, fallBackInternal, keySlotID, keySlotOnlyEnabled, keySlotUsedForStartUp, keySlotUsedForSync, latestTx, listenTimeout, macroInitialOffsetA, macroInitialOffsetB, maximumDynamicPayloadLength, microInitialOffsetA, microInitialOffsetB, microPerCycle, microtickDuration, nmVectorEarlyUpdate, offsetCorrectionOut, rateCorrectionOut, samplesPerMicrotick, secondKeySlotID, twoKeySlotMode, wakeUpPattern);
            this.allFlexrayCommunicationControllerVariants.Add(cc);
            return cc;
        }
        public List<IFlexrayCommunicationControllerConditional> FlexrayCommunicationControllerVariants
        {
            get
            {
                List<IFlexrayCommunicationControllerConditional> all = new List<IFlexrayCommunicationControllerConditional>();
                foreach (FlexrayCommunicationControllerConditional cc in this.allFlexrayCommunicationControllerVariants)
                {
                    all.Add(cc);
                }
                return all;
            }
        }
    }
}
