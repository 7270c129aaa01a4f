/*
 * Fills one member of a datatype from its element. The ID attribute fetches the member from the
 * owning datatype and marks it resolved; children then set its datatype reference and its array
 * dimension and size limits. The limits go through reflection handles cached statically from the
 * first member's runtime type. Until an ID arrives, child elements get null and the remaining
 * attributes are dropped.
 */
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class MemberPopulator : ObjectPopulator
    {
        private readonly IDatatype currentDatatype;
        private const string ARRAY_DECLARATION = "ARRAY-DECLARATION";
        private const string ARRAY_DIMENSION = "ARRAY-DIMENSION";
        private const string DATATYPE_REF = "DATATYPE-REF";
        private const string DIMENSION = "DIMENSION";
        private const string MAXIMUM_SIZE = "MAXIMUM-SIZE";
        private const string MINIMUM_SIZE = "MINIMUM-SIZE";
        /// <summary>
        /// Shared by every instance and null until the first member ID is processed; later members
        /// are expected to expose the same ArrayDimension, ArrayMaximumSize and ArrayMinimumSize
        /// properties.
        /// </summary>
        private static PropertyInfo PROP_ARRAY_DIMENSION;
        private static PropertyInfo PROP_ARRAY_MAXIMUM_SIZE;
        private static PropertyInfo PROP_ARRAY_MINIMUM_SIZE;
        /// <summary>
        /// Member chosen by the ID attribute; null until then.
        /// </summary>
        private IMember currentMember;
        private readonly SystemManager systemManager;

        public MemberPopulator(IDatatype currentDatatype, SystemManager systemManager)
        {
            this.currentDatatype = currentDatatype;
            this.systemManager = systemManager;
        }

        protected override INamedElement CurrentObject
        {
            get { return currentMember; }
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            // A member that has not been identified yet gets no child handlers at all.
            if (currentMember == null)
            {
                return null;
            }

            if (element == DATATYPE_REF)
            {
                return new DatatypeRefPopulator(currentMember, systemManager);
            }
            // ARRAY-DECLARATION and ARRAY-DIMENSION are nested wrappers; returning this lets
            // DIMENSION, MINIMUM-SIZE and MAXIMUM-SIZE inside them reach the branches below.
            if (element == ARRAY_DECLARATION)
            {
                return this;
            }
            if (element == ARRAY_DIMENSION)
            {
                return this;
            }
            if (element == DIMENSION)
            {
                // Each limit child gets a LongValuePopulator bound to this member and the matching
                // cached property handle.
                return new LongValuePopulator(currentMember, PROP_ARRAY_DIMENSION);
            }
            if (element == MINIMUM_SIZE)
            {
                return new LongValuePopulator(currentMember, PROP_ARRAY_MINIMUM_SIZE);
            }
            if (element == MAXIMUM_SIZE)
            {
                return new LongValuePopulator(currentMember, PROP_ARRAY_MAXIMUM_SIZE);
            }

            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                // OID is discarded even before a member exists.
                if (attribute == OID)
                {
                    return;
                }

                if (attribute == ID)
                {
                    // The member is looked up on the datatype given to the constructor, not
                    // through the system manager.
                    currentMember = currentDatatype.GetMember(value);
                    currentMember.SetResolved();

                    // Only the first ID across all instances fills the handles, and
                    // PROP_ARRAY_DIMENSION being non-null stands for all three.
                    if (PROP_ARRAY_DIMENSION != null)
                    {
                        return;
                    }

                    PROP_ARRAY_DIMENSION = currentMember.GetType().GetProperty("ArrayDimension");
                    PROP_ARRAY_MAXIMUM_SIZE = currentMember.GetType().GetProperty("ArrayMaximumSize");
                    PROP_ARRAY_MINIMUM_SIZE = currentMember.GetType().GetProperty("ArrayMinimumSize");
                    return;
                }

                // Other attributes reach the base class only after a member is selected.
                if (currentMember == null)
                {
                    return;
                }

                base.AttributeValue = value;
            }
        }
    }
}
