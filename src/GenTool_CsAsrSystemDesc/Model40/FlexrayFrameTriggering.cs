/*
 * Models a FlexRay frame triggering. It adds three values fixed at construction to the shared
 * FrameTriggering base: the dynamic-length flag, the message ID and the payload-preamble flag. It
 * also keeps a set of absolute scheduling timings that can only be added, never removed. Each
 * timing gets a string key built from its slot ID, base cycle and cycle repetition. This key both
 * rejects duplicates and gives the order in which AbsolutelyScheduledTimings lists the timings.
 */
using System;
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Represents FLEXRAY-FRAME-TRIGGERING
    /// </summary>
    internal class FlexrayFrameTriggering : FrameTriggering, IFlexrayFrameTriggering
    {
        /// <summary>
        /// The constructor always overwrites this initializer, so the value is whatever the caller
        /// passed, including null.
        /// </summary>
        private readonly Boolean? allowDynamicLSduLength = false; // optional attribute    
        private readonly Int64? messageID = null; // optional attribute 
        private readonly Boolean payloadPreambleIndicator;

        /// <summary>
        /// Keys are the strings built in CreateAbsolutelyScheduledTiming. Iterating this dictionary
        /// in key order sorts the timings by slot, then by base cycle, then by repetition, as long
        /// as each part fills its fixed hex width.
        /// </summary>
        private readonly SortedDictionary<string, FlexrayAbsolutelyScheduledTiming> allAbsolutelyScheduledTimings = new SortedDictionary<string, FlexrayAbsolutelyScheduledTiming>(); // organized by key=hex(slotID)+hex(baseCycle)+hex(crx)

        //
        // constructors
        //
        public FlexrayFrameTriggering(PhysicalChannel parent, string package, string shortName, string desc, IFrame frame, Boolean? allowDynamicLSduLength, Int64? messageID, Boolean payloadPreambleIndicator)
            : base(parent, package, shortName, desc, frame)
        {
            this.allowDynamicLSduLength = allowDynamicLSduLength;
            this.messageID = messageID;
            this.payloadPreambleIndicator = payloadPreambleIndicator;
        }
        //
        // properties
        //
        /// <summary>
        /// Optional.
        /// </summary>
        public Nullable<bool> AllowDynamicLSduLength
        {
            get { return allowDynamicLSduLength; }
        }

        /// <summary>
        /// Optional.
        /// </summary>
        public Nullable<Int64> MessageID
        {
            get { return messageID; }
        }

        /// <summary>
        /// Mandatory.
        /// </summary>
        public Boolean PayloadPreambleIndicator
        {
            get { return payloadPreambleIndicator; }
        }

        /// <summary>
        /// One frame triggering can have multiple "absolutely-scheduled-timing" children.
        /// </summary>
        public IFlexrayAbsolutelyScheduledTiming CreateAbsolutelyScheduledTiming(Int64 baseCycle, CycleRepetitionType cycleRepetition, Int64 slotID)
        {
            // The slot ID is written as at least four uppercase hex digits and the base cycle as
            // at least two. For example, slotID 5 and baseCycle 3 give "000503".
            string key = slotID.ToString("X4");
            key += baseCycle.ToString("X2");

            // The suffix is the repetition count in two-digit hex, so CycleRepetition50 adds "32"
            // and CycleRepetition4 adds "04". Continuing the example, slot 5, base cycle 3 and
            // CycleRepetition4 produce the key "00050304".
            switch (cycleRepetition)
            {
                case CycleRepetitionType.CycleRepetition50:
                    key += "32";
                    break;
                case CycleRepetitionType.CycleRepetition40:
                    key += "28";
                    break;
                case CycleRepetitionType.CycleRepetition32:
                    key += "20";
                    break;
                case CycleRepetitionType.CycleRepetition20:
                    key += "14";
                    break;
                case CycleRepetitionType.CycleRepetition16:
                    key += "10";
                    break;
                case CycleRepetitionType.CycleRepetition10:
                    key += "0A";
                    break;
                case CycleRepetitionType.CycleRepetition8:
                    key += "08";
                    break;
                case CycleRepetitionType.CycleRepetition5:
                    key += "05";
                    break;
                case CycleRepetitionType.CycleRepetition4:
                    key += "04";
                    break;
                case CycleRepetitionType.CycleRepetition2:
                    key += "02";
                    break;
                case CycleRepetitionType.CycleRepetition1:
                    key += "01";
                    break;
                // Any enum value not listed above falls through to this branch and is keyed the
                // same as CycleRepetition64.
                case CycleRepetitionType.CycleRepetition64:
                default:
                    key += "40";
                    break;
            }

            FlexrayAbsolutelyScheduledTiming absolutelyScheduledTiming;
            // A timing whose slot, base cycle and repetition are already present returns null
            // instead of the existing object, so callers must check for null.
            if (allAbsolutelyScheduledTimings.TryGetValue(key, out absolutelyScheduledTiming))
            {
                return null;
            }
            absolutelyScheduledTiming = new FlexrayAbsolutelyScheduledTiming(baseCycle, cycleRepetition, slotID);
            allAbsolutelyScheduledTimings.Add(key, absolutelyScheduledTiming);
            return absolutelyScheduledTiming;
        }

        public List<IFlexrayAbsolutelyScheduledTiming> AbsolutelyScheduledTimings
        {
            get
            {
                List<IFlexrayAbsolutelyScheduledTiming> absolutelyScheduledTimings = new List<IFlexrayAbsolutelyScheduledTiming>();
                // A new list is returned on each call, filled in key order.
                foreach (KeyValuePair<string, FlexrayAbsolutelyScheduledTiming> keyValue in allAbsolutelyScheduledTimings)
                {
                    absolutelyScheduledTimings.Add(keyValue.Value);
                }
                return absolutelyScheduledTimings;
            }
        }
    }
}
