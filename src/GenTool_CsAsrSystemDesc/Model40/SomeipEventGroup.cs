/*
 * Groups Someip events under a SomeipServiceInterface with an optional event group id fixed at
 * construction, collecting events under keys that include their owners' names.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class SomeipEventGroup : Identifiable, ISomeipEventGroup
    {
        private readonly SomeipServiceInterface parent;
        private readonly Nullable<long> eventGroupId = null;
        private readonly SortedDictionary<string, ISomeipEvent> allEvents = new SortedDictionary<string, ISomeipEvent>();
        public SomeipEventGroup(SomeipServiceInterface parent, string package, string shortName, string desc, Nullable<long> eventGroupId)
            : base(package, shortName, desc)
        {
            this.parent = parent;
            this.eventGroupId = eventGroupId;
        }
        public ISomeipServiceInterface Parent
        {
            get { return this.parent; }
        }
        public Nullable<long> EventGroupId
        {
            get { return this.eventGroupId; }
        }
        public void AddEvent(ISomeipEvent event_)
        {
            if (event_ == null)
            {
                return;
            }
            // An event owned by an ISomeipField is keyed from the field's parent, the field and
            // the event; any other event from its parent and itself. So event Speed under field
            // Vehicle of interface Car uses Car, Vehicle, Speed, while a direct event Speed of Car
            // uses Car, Speed, and the two do not clash.
            string key = (event_.Parent is ISomeipField)
                ? ArObject.makeKey(((ISomeipField)event_.Parent).Parent.ShortName, event_.Parent.ShortName, event_.ShortName)
                : ArObject.makeKey(event_.Parent.ShortName, event_.ShortName);
            // A repeated key is ignored, keeping the first event added.
            if (allEvents.ContainsKey(key))
            {
                return;
            }
            allEvents.Add(key, event_);
        }
        public List<ISomeipEvent> Events
        {
            get
            {
                List<ISomeipEvent> all = new List<ISomeipEvent>();
                foreach(KeyValuePair<string, ISomeipEvent> kvp in this.allEvents)
                {
                    all.Add(kvp.Value);
                }
                return all;
            }
        }
    }
}
