/*
 * Links a consumed service instance, held as Parent, to the event group it consumes; both
 * references start null and are stored as given by their setters.
 */
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class ConsumedEventGroup : Element, IConsumedEventGroup
    {
        private IConsumedServiceInstance parent = null;
        private IEventGroup eventGroup = null;

        public ConsumedEventGroup(string id)
            : base(id)
        {
        }

        public IConsumedServiceInstance Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        public IEventGroup EventGroup
        {
            get
            {
                return eventGroup;
            }
            set
            {
                eventGroup = value;
            }
        }
    }
}
