/*
 * Records how one frame is sent on a channel: the frame or sub-frame, an optional numeric
 * identifier with an addressing flag, and four owned lists of timing kinds (cyclic, event
 * controlled, request controlled and absolutely scheduled). Each timing is added through its
 * Create method, which stores a new empty timing and returns it to be filled in. The matching list
 * property returns a fresh copy on each read. FrameInstID derives an ID from the identifier when
 * one is present and otherwise from the absolutely scheduled timings, so its result follows
 * changes to either.
 */
using System;
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class FrameTriggering : Element, IFrameTriggering
    {
        /// <summary>
        /// Set once in the constructor and exposed as IChannel.
        /// </summary>
        private readonly Channel parent;
        private IFrame frame = null;
        /// <summary>
        /// When this is non-null, ECUPort.UpdateSignalInstances uses the sub-frame's parent frame
        /// instead of Frame.
        /// </summary>
        private ISubFrame subFrame = null;
        /// <summary>
        /// Null means no identifier, and FrameInstID then falls back to the scheduled timings.
        /// </summary>
        private long? identifier = null;
        private bool? extendedAddressing = null;
        private readonly List<CyclicTiming> allCyclicTimings = new List<CyclicTiming>();
        private readonly List<EventControlledTiming> allEventControlledTimings = new List<EventControlledTiming>();
        private readonly List<RequestControlledTiming> allRequestControlledTimings = new List<RequestControlledTiming>();
        private readonly List<AbsolutelyScheduledTiming> allAbsolutelyScheduledTimings = new List<AbsolutelyScheduledTiming>();

        public FrameTriggering(Channel parent, string id)
            : base(id)
        {
            this.parent = parent;
        }

        public IChannel Parent
        {
            get
            {
                return parent;
            }
        }

        public long? Identifier
        {
            get
            {
                return identifier;
            }
            set
            {
                identifier = value;
            }
        }

        public bool? ExtendedAddressing
        {
            get
            {
                return extendedAddressing;
            }
            set
            {
                extendedAddressing = value;
            }
        }

        public IFrame Frame
        {
            get
            {
                return frame;
            }
            set
            {
                frame = value;
            }
        }

        public ISubFrame SubFrame
        {
            get
            {
                return subFrame;
            }
            set
            {
                subFrame = value;
            }
        }

        public string FrameInstID
        {
            get
            {
                // X4 gives at least four uppercase hex digits but does not truncate: 291 gives
                // "0123", 10 gives "000A" and 70000 gives "11170".
                if (identifier != null)
                {
                    return ((long)identifier).ToString("X4");
                }
                // Without an identifier, this picks the smallest FlexRay ID among the absolutely
                // scheduled timings by string comparison, and returns an empty string if there are
                // none.
                string flexRayID = "";
                foreach (AbsolutelyScheduledTiming asti in allAbsolutelyScheduledTimings)
                {
                    // The empty start value counts as nothing chosen yet, so the first timing is
                    // taken and later ones replace it only if they compare lower. CompareTo orders
                    // text, not numbers, so "10" sorts before "9".
                    if ((flexRayID == "") || (flexRayID.CompareTo(asti.FlexRayID) > 0))
                    {
                        flexRayID = asti.FlexRayID;
                    }
                }
                return flexRayID;
            }
        }

        /// <summary>
        /// Each call adds a separate timing, so a triggering can carry several timings of the same
        /// kind.
        /// </summary>
        public ICyclicTiming CreateCyclicTiming()
        {
            CyclicTiming cyclicTiming = new CyclicTiming();
            allCyclicTimings.Add(cyclicTiming);
            return cyclicTiming;
        }

        /// <summary>
        /// A copy in creation order; removing items from it does not remove timings.
        /// </summary>
        public List<ICyclicTiming> CyclicTimings
        {
            get
            {
                List<ICyclicTiming> cyclicTimings = new List<ICyclicTiming>();
                foreach (CyclicTiming cyclicTiming in allCyclicTimings)
                {
                    cyclicTimings.Add(cyclicTiming);
                }
                return cyclicTimings;
            }
        }

        public IEventControlledTiming CreateEventControlledTiming()
        {
            EventControlledTiming eventControlledTiming = new EventControlledTiming();
            allEventControlledTimings.Add(eventControlledTiming);
            return eventControlledTiming;
        }

        public List<IEventControlledTiming> EventControlledTimings
        {
            get
            {
                List<IEventControlledTiming> eventControlledTimings = new List<IEventControlledTiming>();
                foreach (EventControlledTiming eventControlledTiming in allEventControlledTimings)
                {
                    eventControlledTimings.Add(eventControlledTiming);
                }
                return eventControlledTimings;
            }
        }

        public IRequestControlledTiming CreateRequestControlledTiming()
        {
            RequestControlledTiming requestControlledTiming = new RequestControlledTiming();
            allRequestControlledTimings.Add(requestControlledTiming);
            return requestControlledTiming;
        }

        public List<IRequestControlledTiming> RequestControlledTimings
        {
            get
            {
                List<IRequestControlledTiming> requestControlledTimings = new List<IRequestControlledTiming>();
                foreach (RequestControlledTiming requestControlledTiming in allRequestControlledTimings)
                {
                    requestControlledTimings.Add(requestControlledTiming);
                }
                return requestControlledTimings;
            }
        }

        /// <summary>
        /// Timings added here feed FrameInstID whenever no identifier is set.
        /// </summary>
        public IAbsolutelyScheduledTiming CreateAbsolutelyScheduledTiming()
        {
            AbsolutelyScheduledTiming absolutelyScheduledTiming = new AbsolutelyScheduledTiming();
            allAbsolutelyScheduledTimings.Add(absolutelyScheduledTiming);
            return absolutelyScheduledTiming;
        }

        public List<IAbsolutelyScheduledTiming> AbsolutelyScheduledTimings
        {
            get
            {
                List<IAbsolutelyScheduledTiming> absolutelyScheduledTimings = new List<IAbsolutelyScheduledTiming>();
                foreach (AbsolutelyScheduledTiming absolutelyScheduledTiming in allAbsolutelyScheduledTimings)
                {
                    absolutelyScheduledTimings.Add(absolutelyScheduledTiming);
                }
                return absolutelyScheduledTimings;
            }
        }
    }
}
