/*
 * Names a group of events and fields within a service interface and carries an optional service
 * identifier. Events and fields are referenced, not owned: AddEvent and AddField append whatever
 * they are given. The Events and Fields getters return the live lists, so changes made through
 * them affect the group.
 */
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class EventGroup : NamedElement, IEventGroup
    {
        /// <summary>
        /// ServiceInterface.GetEventGroup assigns this when it first caches the group.
        /// </summary>
        private IServiceInterface parent = null;
        private long? serviceIdentifier = null;
        private List<IEvent> refEvents = new List<IEvent>();
        private List<IField> refFields = new List<IField>();

        public EventGroup(string id)
            : base(id)
        {
        }

        public IServiceInterface Parent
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

        public long? ServiceIdentifier
        {
            get
            {
                return serviceIdentifier;
            }
            set
            {
                serviceIdentifier = value;
            }
        }

        /// <summary>
        /// There is no duplicate check, so the same event can be added twice.
        /// </summary>
        public void AddEvent(IEvent event_)
        {
            refEvents.Add(event_);
        }

        public List<IEvent> Events
        {
            get
            {
                return refEvents;
            }
        }

        public void AddField(IField field)
        {
            refFields.Add(field);
        }

        public List<IField> Fields
        {
            get
            {
                return refFields;
            }
        }
    }
}
