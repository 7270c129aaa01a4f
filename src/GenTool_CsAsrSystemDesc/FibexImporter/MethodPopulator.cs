/*
 * Fills a service-interface method and its parameters. The ID attribute fetches the method from
 * the service interface and caches the MethodIdentifier property. Child elements then go to a
 * long-value populator for the identifier and to input or return parameter populators; the plural
 * wrappers return this populator. The nested ParameterTypePopulator holds the shared parameter
 * handling. Its two subclasses differ only in whether the ID resolves an input or a return
 * parameter, and they must set the current parameter before passing the ID on, because the base
 * reads its type.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using System.Reflection;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class MethodPopulator : ObjectPopulator
    {
        private const string INPUT_PARAMETER = "INPUT-PARAMETER";

        private const string INPUT_PARAMETERS = "INPUT-PARAMETERS";

        private const string METHOD_IDENTIFIER = "METHOD-IDENTIFIER";

        private const string RETURN_PARAMETER = "RETURN-PARAMETER";

        private const string RETURN_PARAMETERS = "RETURN-PARAMETERS";

        /// <summary>
        /// Static and taken from the first method's runtime type. It is filled before use, because
        /// children are refused until the ID branch has run.
        /// </summary>
        private static PropertyInfo PROP_METHOD_IDENTIFIER;

        private readonly IServiceInterface currentServiceInterface;

        private IMethod currentMethod;

        private readonly SystemManager systemManager;

        #region MethodPopulator

        protected override INamedElement CurrentObject
        {
            get
            {
                return currentMethod;
            }
        }

        public MethodPopulator(IServiceInterface currentServiceInterface, SystemManager systemManager)
        {
            this.currentServiceInterface = currentServiceInterface;
            this.systemManager = systemManager;
        }

        /// <summary>
        /// Returns null until a method is current, so any child element in a method whose ID was
        /// never read is refused.
        /// </summary>
        public override DataPopulator GetDataPopulator(string element)
        {
            if (currentMethod == null)
            {
                return null;
            }
            else if (element == METHOD_IDENTIFIER)
            {
                return new LongValuePopulator(currentMethod, PROP_METHOD_IDENTIFIER);
            }
            else if (element == INPUT_PARAMETERS)
            {
                return this;
            }
            else if (element == INPUT_PARAMETER)
            {
                return new InputParameterPopulator(currentMethod, systemManager);
            }
            else if (element == RETURN_PARAMETERS)
            {
                return this;
            }
            else if (element == RETURN_PARAMETER)
            {
                return new ReturnParameterPopulator(currentMethod, systemManager);
            }
            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                // OID is dropped even before a method exists.
                if (attribute == OID)
                {
                    return;
                }
                else if (attribute == ID)
                {
                    // Example: ID "M1" fetches method M1 from this populator's service interface
                    // and marks it resolved; on the first method only, MethodIdentifier is also
                    // looked up.
                    currentMethod = currentServiceInterface.GetMethod(value);
                    currentMethod.SetResolved();
                    if (PROP_METHOD_IDENTIFIER == null)
                    {
                        PROP_METHOD_IDENTIFIER = currentMethod.GetType().GetProperty("MethodIdentifier");
                    }
                }
                else
                {
                    if (currentMethod == null)
                    {
                        return;
                    }
                    base.AttributeValue = value;
                }
            }
        }

        #endregion

        #region InputParameterPopulator

        /// <summary>
        /// Resolves its parameter as an input parameter of the method; everything else is
        /// inherited.
        /// </summary>
        private class InputParameterPopulator : ParameterTypePopulator
        {
            #region InputParameterPopulator

            public InputParameterPopulator(IMethod currentMethod, SystemManager systemManager) : base(currentMethod, systemManager)
            {
            }

            public override string AttributeValue
            {
                set
                {
                    if (attribute == OID)
                    {
                        return;
                    }
                    else if (attribute == ID)
                    {
                        // This must be assigned before base.AttributeValue runs, because the base
                        // setter calls GetType on it to cache the property handles.
                        currentParameterType = currentMethod.GetInputParameter(value);
                        currentParameterType.SetResolved();
                        // Passes the ID to ParameterTypePopulator, which fills the static property
                        // cache on the first parameter and then returns without forwarding the ID
                        // further.
                        base.AttributeValue = value;
                    }
                    else
                    {
                        if (currentParameterType == null)
                        {
                            return;
                        }
                        base.AttributeValue = value;
                    }
                }
            }

            #endregion
        }

        #endregion

        #region ParameterTypePopulator

        /// <summary>
        /// Shared handling of one parameter. It routes the datatype reference, byte order, the
        /// three field sizes, bit alignment and position to populators bound to the current
        /// parameter. The UTILIZATION and SERIALIZATION-ATTRIBUTES wrappers return this populator,
        /// so their children are dispatched here too.
        /// </summary>
        private class ParameterTypePopulator : ObjectPopulator
        {
            private const string ARRAY_LENGTH_FIELD_SIZE = "ARRAY-LENGTH-FIELD-SIZE";

            private const string BIT_ALIGNMENT = "BIT-ALIGNMENT";

            private const string DATATYPE_REF = "DATATYPE-REF";

            private const string IS_HIGH_LOW_BYTE_ORDER = "IS-HIGH-LOW-BYTE-ORDER";

            private const string LENGTH_FIELD_SIZE = "LENGTH-FIELD-SIZE";

            private const string POSITION = "POSITION";

            private const string SERIALIZATION_ATTRIBUTES = "SERIALIZATION-ATTRIBUTES";

            private const string TYPE_FIELD_SIZE = "TYPE-FIELD-SIZE";

            private const string UTILIZATION = "UTILIZATION";

            /// <summary>
            /// The six property handles are static, so input and return parameters share them. They
            /// are looked up from whichever parameter type is resolved first.
            /// </summary>
            private static PropertyInfo PROP_ARRAY_LENGTH_FIELD_SIZE;

            private static PropertyInfo PROP_BIT_ALIGNMENT;

            private static PropertyInfo PROP_IS_HIGH_LOW_BYTE_ORDER;

            private static PropertyInfo PROP_LENGTH_FIELD_SIZE;

            private static PropertyInfo PROP_TYPE_FIELD_SIZE;

            private static PropertyInfo PROP_POSITION;

            protected readonly IMethod currentMethod;

            /// <summary>
            /// Protected so the subclasses can assign it in their ID branch; null means no ID has
            /// been read.
            /// </summary>
            protected IParameterType currentParameterType;

            private readonly SystemManager systemManager;

            #region ParameterTypePopulator

            protected override INamedElement CurrentObject
            {
                get
                {
                    return currentParameterType;
                }
            }

            public ParameterTypePopulator(IMethod currentMethod, SystemManager systemManager)
            {
                this.currentMethod = currentMethod;
                this.systemManager = systemManager;
            }

            /// <summary>
            /// Returns null until a parameter is current, so the static handles below have been
            /// looked up before any value populator is built.
            /// </summary>
            public override DataPopulator GetDataPopulator(string element)
            {
                if (currentParameterType == null)
                {
                    return null;
                }
                else if (element == DATATYPE_REF)
                {
                    return new DatatypeRefPopulator(currentParameterType, systemManager);
                }
                else if (element == UTILIZATION)
                {
                    return this;
                }
                else if (element == IS_HIGH_LOW_BYTE_ORDER)
                {
                    return new BoolValuePopulator(currentParameterType, PROP_IS_HIGH_LOW_BYTE_ORDER);
                }
                else if (element == SERIALIZATION_ATTRIBUTES)
                {
                    return this;
                }
                else if (element == LENGTH_FIELD_SIZE)
                {
                    return new LongValuePopulator(currentParameterType, PROP_LENGTH_FIELD_SIZE);
                }
                else if (element == TYPE_FIELD_SIZE)
                {
                    return new LongValuePopulator(currentParameterType, PROP_TYPE_FIELD_SIZE);
                }
                else if (element == ARRAY_LENGTH_FIELD_SIZE)
                {
                    return new LongValuePopulator(currentParameterType, PROP_ARRAY_LENGTH_FIELD_SIZE);
                }
                else if (element == BIT_ALIGNMENT)
                {
                    return new LongValuePopulator(currentParameterType, PROP_BIT_ALIGNMENT);
                }
                else if (element == POSITION)
                {
                    return new LongValuePopulator(currentParameterType, PROP_POSITION);
                }
                return base.GetDataPopulator(element);
            }

            public override string AttributeValue
            {
                set
                {
                    if (attribute == ID)
                    {
                        // Only the first handle is tested. Once it is found, all six stay as first
                        // looked up, even any that came back null. If it is missing, all six are
                        // looked up again on the next ID.
                        if (PROP_IS_HIGH_LOW_BYTE_ORDER == null)
                        {
                            PROP_IS_HIGH_LOW_BYTE_ORDER = currentParameterType.GetType().GetProperty("IsHighLowByteOrder");
                            PROP_LENGTH_FIELD_SIZE = currentParameterType.GetType().GetProperty("LengthFieldSize");
                            PROP_TYPE_FIELD_SIZE = currentParameterType.GetType().GetProperty("TypeFieldSize");
                            PROP_ARRAY_LENGTH_FIELD_SIZE = currentParameterType.GetType().GetProperty("ArrayLengthFieldSize");
                            PROP_BIT_ALIGNMENT = currentParameterType.GetType().GetProperty("BitAlignment");
                            PROP_POSITION = currentParameterType.GetType().GetProperty("Position");
                        }
                        // The ID is consumed here and never reaches ObjectPopulator.
                        return;
                    }
                    else
                    {
                        // Attributes read before the ID, or in a subclass that never set the
                        // parameter, are dropped.
                        if (currentParameterType == null)
                        {
                            return;
                        }
                        base.AttributeValue = value;
                    }
                }
            }

            #endregion
        }

        #endregion

        #region ReturnParameterPopulator

        /// <summary>
        /// Same as the input populator, except that the ID resolves a return parameter.
        /// </summary>
        private class ReturnParameterPopulator : ParameterTypePopulator
        {
            #region ReturnParameterPopulator

            public ReturnParameterPopulator(IMethod currentMethod, SystemManager systemManager) : base(currentMethod, systemManager)
            {
            }

            public override string AttributeValue
            {
                set
                {
                    if (attribute == OID)
                    {
                        return;
                    }
                    else if (attribute == ID)
                    {
                        // Same order as the input case: assign first, then let the base cache the
                        // property handles.
                        currentParameterType = currentMethod.GetReturnParameter(value);
                        currentParameterType.SetResolved();
                        base.AttributeValue = value;
                    }
                    else
                    {
                        if (currentParameterType == null)
                        {
                            return;
                        }
                        base.AttributeValue = value;
                    }
                }
            }

            #endregion
        }

        #endregion
    }
}
