/*
 * Describes a FlexRay frame triggering on top of the general frame triggering contract. It adds
 * three protocol properties, a factory for absolutely scheduled timings, and a list of objects of
 * the type that factory returns.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FlexrayFrameTriggering
     * 
     * Specializations of:
     *   FrameTriggering
     * 
     * Super Classes:
     *   FrameTriggering
     */
    public interface IFlexrayFrameTriggering: IFrameTriggering, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        bool? AllowDynamicLSduLength { get; }
        long? MessageID { get; }
        bool PayloadPreambleIndicator { get; }
        /// <summary>
        /// All three arguments are non-nullable, so every timing gets a base cycle, a repetition
        /// and a slot ID. PayloadPreambleIndicator above is likewise a plain bool with no unset
        /// state.
        /// </summary>
        IFlexrayAbsolutelyScheduledTiming CreateAbsolutelyScheduledTiming(
            long baseCycle,
            CycleRepetitionType cycleRepetition,
            long slotID);
        List<IFlexrayAbsolutelyScheduledTiming> AbsolutelyScheduledTimings
        {
            get;
        }
    }
}
