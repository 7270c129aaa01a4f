/*
 * Populates a datatype definition from its FIBEX element. The ID attribute looks the datatype up
 * through the system manager and marks it resolved; before that, attributes are dropped and no
 * child element is populated. Children are dispatched by name: the coding reference, enumeration
 * elements and members get their own populators, and the list wrappers return this populator so
 * their entries reach it. The complex-datatype class text is mapped to an enum. The two nested
 * classes build one enumeration element and set that enum.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System.Reflection;

    using GenTool_CsAsrSystemDesc.FibexModel;

    internal class DatatypePopulator : RootObjectPopulator
    {
        private const string CODING_REF = "CODING-REF";
        private const string COMPLEX_DATATYPE_CLASS = "COMPLEX-DATATYPE-CLASS";
        private const string ENUM_ELEMENT = "ENUM-ELEMENT";
        private const string ENUMERATION_ELEMENTS = "ENUMERATION-ELEMENTS";
        private const string MEMBER = "MEMBER";
        private const string MEMBERS = "MEMBERS";

        /// <summary>
        /// Set only by the ID attribute, and null until then.
        /// </summary>
        private IDatatype currentDatatype;

        public DatatypePopulator(SystemManager systemManager)
            : base(systemManager)
        {
        }

        /// <summary>
        /// Gives the base class the datatype selected by ID, or null before ID arrives.
        /// </summary>
        protected override INamedElement CurrentObject
        {
            get
            {
                return currentDatatype;
            }
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (currentDatatype == null)
            {
                return null;
            }

            if (element == CODING_REF)
            {
                return new CodingRefPopulator(currentDatatype, systemManager);
            }
            else if (element == ENUMERATION_ELEMENTS)
            {
                // ENUMERATION-ELEMENTS and MEMBERS only wrap their entries, so returning this
                // routes each ENUM-ELEMENT or MEMBER back through this method.
                return this;
            }
            else if (element == ENUM_ELEMENT)
            {
                // Each ENUM-ELEMENT gets a fresh populator, and therefore a fresh enumeration
                // element on the datatype.
                return new EnumElementPopulator(currentDatatype);
            }
            else if (element == COMPLEX_DATATYPE_CLASS)
            {
                return new ComplexDatatypeClassPopulator(currentDatatype);
            }
            else if (element == MEMBERS)
            {
                return this;
            }
            else if (element == MEMBER)
            {
                return new MemberPopulator(currentDatatype, systemManager);
            }

            return base.GetDataPopulator(element);
        }

        /**
         * Handle the rest of the attributes that are not consumed by base.AttributeValue.
         */
        public override string AttributeValue
        {
            set
            {
                // The attributes named by FINAL_TYPE, FINAL_TYPE2 and OID are discarded here and
                // never reach the base class.
                if (attribute == FINAL_TYPE)
                {
                    return;
                }

                if (attribute == FINAL_TYPE2)
                {
                    return;
                }

                if (attribute == OID)
                {
                    return;
                }

                // ID selects the datatype and is consumed here; it is not forwarded.
                if (attribute == ID)
                {
                    this.currentDatatype = this.systemManager.GetDatatype(value);
                    this.currentDatatype.SetResolved();
                }
                else
                {
                    // Any other attribute that arrives before ID has no datatype to apply to and
                    // is dropped.
                    if (this.currentDatatype == null)
                    {
                        return;
                    }

                    base.AttributeValue = value;
                }
            }
        }

        /// <summary>
        /// Creates one enumeration element on the datatype at construction, then fills its Value as
        /// a long and its Synonym as a string.
        /// </summary>
        private class EnumElementPopulator : ElementPopulator
        {
            private const string VALUE = "VALUE";
            private const string SYNONYM = "SYNONYM";

            /// <summary>
            /// Reflection handles resolved from the runtime type of the first enumeration element
            /// created and shared by all later ones.
            /// </summary>
            private static PropertyInfo PROP_VALUE;
            private static PropertyInfo PROP_SYNONYM;

            private readonly IEnumElement currentEnumElement;

            public EnumElementPopulator(IDatatype currentDatatype)
            {
                currentEnumElement = currentDatatype.CreateEnumerationElement();
                // Both handles are assigned together, so testing PROP_VALUE also covers
                // PROP_SYNONYM.
                if (PROP_VALUE == null)
                {
                    PROP_VALUE = this.currentEnumElement.GetType().GetProperty("Value");
                    PROP_SYNONYM = this.currentEnumElement.GetType().GetProperty("Synonym");
                }
            }

            public override DataPopulator GetDataPopulator(string element)
            {
                if (currentEnumElement == null)
                {
                    return null;
                }

                if (element == VALUE)
                {
                    return new LongValuePopulator(currentEnumElement, PROP_VALUE);
                }
                else if (element == SYNONYM)
                {
                    return new StringValuePopulator(currentEnumElement, PROP_SYNONYM);
                }

                return base.GetDataPopulator(element);
            }
        }

        /// <summary>
        /// Maps the element text TYPEDEF, STRUCTURE or UNION to ComplexDatatypeClass on the
        /// datatype by exact match. Any other text leaves the property as it was.
        /// </summary>
        private class ComplexDatatypeClassPopulator : PropertyPopulator
        {
            private const string COMPLEX_DATATYPE_CLASS__TYPEDEF = "TYPEDEF";
            private const string COMPLEX_DATATYPE_CLASS__STRUCTURE = "STRUCTURE";
            private const string COMPLEX_DATATYPE_CLASS__UNION = "UNION";

            private readonly IDatatype currentDatatype;

            public ComplexDatatypeClassPopulator(IDatatype currentDatatype)
            {
                this.currentDatatype = currentDatatype;
            }

            public override string ElementValue
            {
                set
                {
                    if (value == COMPLEX_DATATYPE_CLASS__TYPEDEF)
                    {
                        this.currentDatatype.ComplexDatatypeClass = ComplexDatatypeClass.Typedef;
                    }
                    else if (value == COMPLEX_DATATYPE_CLASS__STRUCTURE)
                    {
                        this.currentDatatype.ComplexDatatypeClass = ComplexDatatypeClass.Structure;
                    }
                    else if (value == COMPLEX_DATATYPE_CLASS__UNION)
                    {
                        this.currentDatatype.ComplexDatatypeClass = ComplexDatatypeClass.Union;
                    }
                }
            }
        }
    }
}
