/*
 * Fills an event group of a service interface. The ID attribute looks the group up on the service
 * interface and marks it resolved; after that, child elements and other attributes apply to it.
 * Before an ID arrives, GetDataPopulator returns null and other attributes are dropped.
 * SERVICE-IDENTIFIER is written through a reflected property that is cached statically on the
 * first ID. EVENT-REF and FIELD-REF children are resolved through the group's Parent and added to
 * the group, while their -REFS containers return this populator.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using System;
using System.Reflection;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    class EventGroupPopulator : ObjectPopulator
    {
        /// <summary>
        /// Handles one EVENT-REF: the ID-REF attribute names an event, which is looked up on the
        /// group's parent and added to the group.
        /// </summary>
        private class EventRefPopulator : PropertyPopulator
        {
            private readonly IEventGroup currentEventGroup;

            public EventRefPopulator(IEventGroup currentEventGroup)
            {
                this.currentEventGroup = currentEventGroup;
            }

            public override String AttributeValue
            {
                set
                {
                    if (attribute == ID_REF)
                    {
                        // The lookup goes through currentEventGroup.Parent, not through the outer
                        // class's service interface field.
                        currentEventGroup.AddEvent(currentEventGroup.Parent.GetEvent(value));
                    }
                    else
                    {
                        base.AttributeValue = value;
                    }
                }
            }
        }

        /// <summary>
        /// Same as EventRefPopulator, but resolves ID-REF to a field and adds it with AddField.
        /// </summary>
        private class FieldRefPopulator : PropertyPopulator
        {
            private readonly IEventGroup currentEventGroup;

            public FieldRefPopulator(IEventGroup currentEventGroup)
            {
                this.currentEventGroup = currentEventGroup;
            }

            public override String AttributeValue
            {
                set
                {
                    if (attribute == ID_REF)
                    {
                        currentEventGroup.AddField(currentEventGroup.Parent.GetField(value));
                    }
                    else
                    {
                        base.AttributeValue = value;
                    }
                }
            }
        }

        private const string EVENT_REF = "EVENT-REF";
        private const string EVENT_REFS = "EVENT-REFS";
        private const string FIELD_REF = "FIELD-REF";
        private const string FIELD_REFS = "FIELD-REFS";
        private const string SERVICE_IDENTIFIER = "SERVICE-IDENTIFIER";

        /// <summary>
        /// Shared by all instances and assigned on the first ID attribute. The first group's
        /// runtime type therefore decides the handle used for every instance.
        /// </summary>
        private static PropertyInfo PROP_SERVICE_IDENTIFIER;

        private readonly IServiceInterface currentServiceInterface;

        /// <summary>
        /// Null until the ID attribute selects a group.
        /// </summary>
        private IEventGroup currentEventGroup;

        public EventGroupPopulator(IServiceInterface currentServiceInterface)
        {
            this.currentServiceInterface = currentServiceInterface;
        }

        protected override INamedElement CurrentObject
        {
            get
            {
                return currentEventGroup;
            }
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            // Child elements that appear before an ID are not populated.
            if (currentEventGroup == null) return null;
            if (element == SERVICE_IDENTIFIER) return new LongValuePopulator(currentEventGroup, PROP_SERVICE_IDENTIFIER);
            // The REFS containers return this populator, so each contained REF element is
            // dispatched here.
            if (element == EVENT_REFS) return this;
            if (element == EVENT_REF) return new EventRefPopulator(currentEventGroup);
            if (element == FIELD_REFS) return this;
            if (element == FIELD_REF) return new FieldRefPopulator(currentEventGroup);
            return base.GetDataPopulator(element);
        }

        public override String AttributeValue
        {
            set
            {
                // OID is accepted and ignored, so it is not passed to the base class.
                if (attribute == OID)
                {
                    // nothing to do
                }
                else if (attribute == ID)
                {
                    // The group is taken from the service interface by its id value and marked
                    // resolved before anything is written to it.
                    currentEventGroup = currentServiceInterface.GetEventGroup(value);
                    currentEventGroup.SetResolved();
                    // Reflection runs only for the first group; later groups reuse the cached
                    // handle.
                    if (PROP_SERVICE_IDENTIFIER != null) return;
                    PROP_SERVICE_IDENTIFIER = currentEventGroup.GetType().GetProperty("ServiceIdentifier");
                }
                else
                {
                    // Attributes other than OID and ID that arrive before an ID are dropped.
                    if (currentEventGroup == null) return;
                    base.AttributeValue = value;
                }
            }
        }
    }
}
