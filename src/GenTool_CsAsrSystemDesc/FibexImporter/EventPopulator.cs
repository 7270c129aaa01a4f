/*
 * Populates one event of a service interface from its FIBEX element, with a nested populator for
 * the event's input parameters. In both classes the ID attribute must come first: it looks the
 * object up on its parent (the service interface or the event), marks it resolved and caches a
 * reflection handle on first use. Before ID arrives, other attributes are dropped and children get
 * no populator. After it, children are dispatched by name, and wrapper elements return the same
 * populator so their contents reach it.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System.Reflection;

    using GenTool_CsAsrSystemDesc.FibexModel;

    internal class EventPopulator : ObjectPopulator
    {
        private const string INPUT_PARAMETER = "INPUT-PARAMETER";
        private const string INPUT_PARAMETERS = "INPUT-PARAMETERS";
        private const string METHOD_IDENTIFIER = "METHOD-IDENTIFIER";

        /// <summary>
        /// Resolved from the runtime type of the first event seen and shared by every later
        /// EventPopulator. It is only read after ID has set it, because GetDataPopulator returns
        /// null before then.
        /// </summary>
        private static PropertyInfo PROP_METHOD_IDENTIFIER;

        private readonly IServiceInterface currentServiceInterface;
        /// <summary>
        /// Selected by the ID attribute and exposed to the base class through CurrentObject.
        /// </summary>
        private IEvent currentEvent;
        private readonly SystemManager systemManager;

        public EventPopulator(IServiceInterface currentServiceInterface, SystemManager systemManager)
        {
            this.currentServiceInterface = currentServiceInterface;
            this.systemManager = systemManager;
        }

        protected override INamedElement CurrentObject
        {
            get
            {
                return currentEvent;
            }
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (currentEvent == null)
            {
                return null;
            }

            if (element == METHOD_IDENTIFIER)
            {
                return new LongValuePopulator(currentEvent, PROP_METHOD_IDENTIFIER);
            }
            else if (element == INPUT_PARAMETERS)
            {
                return this;
            }
            else if (element == INPUT_PARAMETER)
            {
                return new InputParameterPopulator(currentEvent, systemManager);
            }

            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                // OID is discarded before the ID check, so it is never forwarded to the base
                // class.
                if (attribute == OID)
                {
                    return;
                }
                if (attribute == ID)
                {
                    this.currentEvent = this.currentServiceInterface.GetEvent(value);
                    this.currentEvent.SetResolved();

                    if (PROP_METHOD_IDENTIFIER == null)
                    {
                        PROP_METHOD_IDENTIFIER = this.currentEvent.GetType().GetProperty("MethodIdentifier");
                    }
                }
                else
                {
                    // Attributes other than OID and ID that arrive before ID are dropped.
                    if (this.currentEvent == null)
                    {
                        return;
                    }
                    base.AttributeValue = value;
                }
            }
        }

        /// <summary>
        /// Looks up one input parameter on the event by its ID, then fills its datatype reference
        /// and byte-order flag.
        /// </summary>
        private class InputParameterPopulator : ObjectPopulator
        {
            private const string DATATYPE_REF = "DATATYPE-REF";
            private const string IS_HIGH_LOW_BYTE_ORDER = "IS-HIGH-LOW-BYTE-ORDER";
            private const string UTILIZATION = "UTILIZATION";

            /// <summary>
            /// Cached from the runtime type of the first input parameter and reused by all later
            /// instances.
            /// </summary>
            private static PropertyInfo PROP_IS_HIGH_LOW_BYTE_ORDER;

            private readonly IEvent currentEvent;
            private IInputParameter currentInputParameter;
            private readonly SystemManager systemManager;

            public InputParameterPopulator(IEvent currentEvent, SystemManager systemManager)
            {
                this.currentEvent = currentEvent;
                this.systemManager = systemManager;
            }

            protected override INamedElement CurrentObject
            {
                get
                {
                    return currentInputParameter;
                }
            }

            public override DataPopulator GetDataPopulator(string element)
            {
                if (currentInputParameter == null)
                {
                    return null;
                }

                if (element == DATATYPE_REF)
                {
                    return new DatatypeRefPopulator(currentInputParameter, systemManager);
                }
                else if (element == UTILIZATION)
                {
                    return this;
                }
                else if (element == IS_HIGH_LOW_BYTE_ORDER)
                {
                    return new BoolValuePopulator(currentInputParameter, PROP_IS_HIGH_LOW_BYTE_ORDER);
                }

                return base.GetDataPopulator(element);
            }

            public override string AttributeValue
            {
                set
                {
                    // OID is ignored here as in the outer populator, and ID selects the parameter.
                    // Any other attribute is forwarded only after a parameter has been selected.
                    if (attribute == OID)
                    {
                        return;
                    }

                    if (attribute == ID)
                    {
                        this.currentInputParameter = this.currentEvent.GetInputParameter(value);
                        this.currentInputParameter.SetResolved();

                        if (PROP_IS_HIGH_LOW_BYTE_ORDER == null)
                        {
                            PROP_IS_HIGH_LOW_BYTE_ORDER = this.currentInputParameter.GetType().GetProperty("IsHighLowByteOrder");
                        }
                    }
                    else
                    {
                        if (this.currentInputParameter == null)
                        {
                            return;
                        }
                        base.AttributeValue = value;
                    }
                }
            }
        }
    }
}
