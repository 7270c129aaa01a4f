/*
 * Describes one service instance offered at an application endpoint: its service interface and
 * instance id, a TTL, delay settings kept as strings, and a list of event handlers. Event handlers
 * are created here on request and appended. EventHandlers returns a copy of that list in creation
 * order.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class ProvidedServiceInstance : Element, IProvidedServiceInstance
    {
        /// <summary>
        /// The string delay settings default to null, not empty as in the sibling classes, so
        /// checks for unset values must test for null.
        /// </summary>
        IApplicationEndpoint parent              = null;
        IServiceInterface serviceInterface       = null;
        long? instanceIdentifier                 = null;
        long? ttl                                = null;
        string initialDelayMinValue              = null;
        string initialDelayMaxValue              = null;
        long? initialDelayRepetitionsMax         = null;
        string initialDelayRepetitionsBaseDelay  = null;
        string announceCyclicDelay               = null;
        string queryResponseDelayMinValue        = null;
        string queryResponseDelayMaxValue        = null;
        /// <summary>
        /// EventHandler resolves to the type in this namespace, which takes precedence over
        /// System.EventHandler from the using directive.
        /// </summary>
        List<EventHandler> allEventHandlers      = new List<EventHandler>();

        public ProvidedServiceInstance(string id) : base(id) { }

        public IApplicationEndpoint Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public long? InstanceIdentifier
        {
            get { return instanceIdentifier; }
            set { instanceIdentifier = value; }
        }

        public IServiceInterface ServiceInterface
        {
            get { return serviceInterface; }
            set { serviceInterface = value; }
        }

        public long? TTL
        {
            get { return ttl; }
            set { ttl = value; }
        }

        public string InitialDelayMinValue
        {
            get { return initialDelayMinValue; }
            set { initialDelayMinValue = value; }
        }

        public string InitialDelayMaxValue
        {
            get { return initialDelayMaxValue; }
            set { initialDelayMaxValue = value; }
        }

        public long? InitialDelayRepetitionsMax
        {
            get { return initialDelayRepetitionsMax; }
            set { initialDelayRepetitionsMax = value; }
        }

        public string InitialDelayRepetitionsBaseDelay
        {
            get { return initialDelayRepetitionsBaseDelay; }
            set { initialDelayRepetitionsBaseDelay = value; }
        }

        public string AnnounceCyclicDelay
        {
            get { return announceCyclicDelay; }
            set { announceCyclicDelay = value; }
        }

        public string QueryResponseDelayMinValue
        {
            get { return queryResponseDelayMinValue; }
            set { queryResponseDelayMinValue = value; }
        }

        public string QueryResponseDelayMaxValue
        {
            get { return queryResponseDelayMaxValue; }
            set { queryResponseDelayMaxValue = value; }
        }

        /// <summary>
        /// Each call appends a new handler, so calling twice gives two separate entries; there is
        /// no lookup by id.
        /// </summary>
        public IEventHandler CreateEventHandler()
        {
            EventHandler eventHandler = new EventHandler();
            allEventHandlers.Add(eventHandler);
            return eventHandler;
        }

        public List<IEventHandler> EventHandlers
        {
            get
            {
                List<IEventHandler> theList = new List<IEventHandler>();
                foreach (EventHandler eventHandler in allEventHandlers)
                {
                    theList.Add(eventHandler);
                }
                return theList;
            }
        }
    }
}
