/*
 * Models a service interface with an identifier, a package, an API version and keyed collections
 * of methods, events, fields and event groups. Each Get method works as get-or-create: it returns
 * the entry cached under the id, or makes one, caches it and returns it, so repeated calls with
 * one id yield the same object. Methods, events and fields are built here with this interface as
 * parent. Event groups instead come from the system manager and are given this interface as
 * parent. The list properties copy the dictionary values on each read.
 */
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class ServiceInterface : NamedElement, IServiceInterface
    {
        private long? serviceIdentifier = null;
        private IPackage package = null;
        private long? apiVersionMajor = null;
        private long? apiVersionMinor = null;
        /// <summary>
        /// Keyed by id, so each id appears at most once per collection.
        /// </summary>
        private readonly Dictionary<string, Method> allMethods = new Dictionary<string, Method>();
        private readonly Dictionary<string, Event> allEvents = new Dictionary<string, Event>();
        private readonly Dictionary<string, Field> allFields = new Dictionary<string, Field>();
        private readonly Dictionary<string, IEventGroup> allEventGroups = new Dictionary<string, IEventGroup>();

        /// <summary>
        /// Used only by GetEventGroup, to obtain groups instead of constructing them.
        /// </summary>
        readonly SystemManager systemManager;

        public ServiceInterface(SystemManager systemManager, string id)
            : base(id)
        {
            this.systemManager = systemManager;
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

        public IPackage Package
        {
            get
            {
                return package;
            }
            set
            {
                package = value;
            }
        }

        public long? ApiVersionMajor
        {
            get
            {
                return apiVersionMajor;
            }
            set
            {
                apiVersionMajor = value;
            }
        }

        public long? ApiVersionMinor
        {
            get
            {
                return apiVersionMinor;
            }
            set
            {
                apiVersionMinor = value;
            }
        }

        public IMethod GetMethod(string id)
        {
            Method method;
            // TryGetValue before Add avoids Add's duplicate-key exception: a second call for "m1"
            // returns the first Method instead of throwing. A null id throws from the dictionary.
            if (allMethods.TryGetValue(id, out method))
            {
                return method;
            }
            method = new Method(this, id);
            allMethods.Add(id, method);
            return method;
        }

        public List<IMethod> Methods
        {
            get
            {
                // Dictionary enumeration order is not specified, so callers should not rely on the
                // order of this list.
                List<IMethod> methods = new List<IMethod>();
                foreach (KeyValuePair<string, Method> keyValuePair in allMethods)
                {
                    methods.Add(keyValuePair.Value);
                }
                return methods;
            }
        }

        public IEvent GetEvent(string id)
        {
            Event event_;
            if (allEvents.TryGetValue(id, out event_))
            {
                return event_;
            }
            event_ = new Event(this, id);
            allEvents.Add(id, event_);
            return event_;
        }

        public List<IEvent> Events
        {
            get
            {
                List<IEvent> events = new List<IEvent>();
                foreach (KeyValuePair<string, Event> keyValuePair in allEvents)
                {
                    events.Add(keyValuePair.Value);
                }
                return events;
            }
        }

        public IField GetField(string id)
        {
            Field field;
            if (allFields.TryGetValue(id, out field))
            {
                return field;
            }
            field = new Field(this, id);
            allFields.Add(id, field);
            return field;
        }

        public List<IField> Fields
        {
            get
            {
                List<IField> fields = new List<IField>();
                foreach (KeyValuePair<string, Field> keyValuePair in allFields)
                {
                    fields.Add(keyValuePair.Value);
                }
                return fields;
            }
        }

        public IEventGroup GetEventGroup(string id)
        {
            IEventGroup eventGroup;
            if (allEventGroups.TryGetValue(id, out eventGroup))
            {
                return eventGroup;
            }
            // The group is obtained from the system manager rather than constructed, and its
            // Parent is set to this interface before caching.
            eventGroup = systemManager.GetEventGroup(id);
            // This runs only on the first request for an id here; later cache hits leave Parent
            // untouched.
            eventGroup.Parent = this;
            allEventGroups.Add(id, eventGroup);
            return eventGroup;
        }

        public List<IEventGroup> EventGroups
        {
            get
            {
                List<IEventGroup> serviceGroups = new List<IEventGroup>();
                foreach (KeyValuePair<string, IEventGroup> keyValuePair in allEventGroups)
                {
                    serviceGroups.Add(keyValuePair.Value);
                }
                return serviceGroups;
            }
        }
    }
}
