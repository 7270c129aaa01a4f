/*
 * Holds a signal group's layout (bit length, bit position, byte order and frame type), its safety,
 * hidden and replicated flags, and an owned list of ordered signals. Layout values are nullable
 * and start null. The flags are plain bools: Hidden starts true, while IsSafetyGroup and
 * Replicated start false. CreateOrderedSignal builds each entry with this group as its owner,
 * stores it and returns it, and OrderedSignals returns a copy in creation order.
 */
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class SignalGroup : NamedElement, ISignalGroup
    {
        private long? bitLength = null;
        private long? bitPosition = null;
        /// <summary>
        /// Three states: null when unset, otherwise true or false as given.
        /// </summary>
        private bool? isHighLowByteOrder = null;
        private bool isSafetyGroup = false;
        private FrameType? frameType = null;
        /// <summary>
        /// Defaults to true, unlike ECUPort.Hidden, so a group stays hidden until a caller clears
        /// this.
        /// </summary>
        private bool hidden = true;
        private bool replicated = false;
        private readonly List<OrderedSignal> allOrderedSignals = new List<OrderedSignal>();

        public SignalGroup(string id)
            : base(id)
        {
        }

        public long? BitLength
        {
            get
            {
                return bitLength;
            }
            set
            {
                bitLength = value;
            }
        }

        public long? BitPosition
        {
            get
            {
                return bitPosition;
            }
            set
            {
                bitPosition = value;
            }
        }

        public bool? IsHighLowByteOrder
        {
            get
            {
                return isHighLowByteOrder;
            }
            set
            {
                isHighLowByteOrder = value;
            }
        }

        public bool IsSafetyGroup
        {
            get
            {
                return isSafetyGroup;
            }
            set
            {
                isSafetyGroup = value;
            }
        }

        public FrameType? FrameType
        {
            get
            {
                return frameType;
            }
            set
            {
                frameType = value;
            }
        }

        public bool Hidden
        {
            get
            {
                return hidden;
            }
            set
            {
                hidden = value;
            }
        }

        public bool Replicated
        {
            get
            {
                return replicated;
            }
            set
            {
                replicated = value;
            }
        }

        public IOrderedSignal CreateOrderedSignal()
        {
            // Passing this gives each ordered signal a reference to its group.
            OrderedSignal orderedSignal = new OrderedSignal(this);
            allOrderedSignals.Add(orderedSignal);
            return orderedSignal;
        }

        /// <summary>
        /// Returns a new list on each read, in creation order, so changes to the list itself do not
        /// reach the group.
        /// </summary>
        public List<IOrderedSignal> OrderedSignals
        {
            get
            {
                List<IOrderedSignal> orderedSignals = new List<IOrderedSignal>();
                foreach (OrderedSignal orderedSignal in allOrderedSignals)
                {
                    orderedSignals.Add(orderedSignal);
                }
                return orderedSignals;
            }
        }
    }
}
