/*
 * Base for populators of named FIBEX objects. A subclass exposes its target through CurrentObject,
 * and this class routes the SHORT-NAME, LONG-NAME and DESC children to populators that write into
 * that object. It returns null for ELEMENT-REVISIONS and ignores the OID attribute before
 * deferring to the DataPopulator handling.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal abstract class ObjectPopulator : DataPopulator
    {
        #region Constants

        private const string DESC = "DESC";

        private const string ELEMENT_REVISIONS = "ELEMENT-REVISIONS";

        private const string LONG_NAME = "LONG-NAME";

        private const string SHORT_NAME = "SHORT-NAME";

        #endregion

        #region Fields

        /// <summary>
        /// The constant for the "OID"-Element.
        /// </summary>
        protected const string OID = "OID";

        #endregion

        #region Properties

        /// <summary>
        /// Read each time a name or description element arrives, so it must already be set by then;
        /// TpNodePopulator ensures this by returning null for all children until its ID attribute
        /// is processed.
        /// </summary>
        protected abstract GenTool_CsAsrSystemDesc.FibexModel.INamedElement CurrentObject
        {
            get;
        }


        #endregion

        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == SHORT_NAME)
            {
                return new ShortNamePopulator(
                    CurrentObject);
            }

            if (element == LONG_NAME)
            {
                return new LongNamePopulator(
                    CurrentObject);
            }

            /***
            * maps the description text provided by the "DESC" element.
            */
            if (element == DESC)
            {
                return new DescPopulator(
                    CurrentObject);
            }

            /***
            * ignore the "ELEMENT-REVISIONS" element.
            * The element don't need to be handled.
            */
            if (element == ELEMENT_REVISIONS)
            {
                // Returns null rather than the unknown-element populator that other unlisted names
                // get.
                return null;
            }

            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                /**
                 * ignore "OID" attributes.
                 * these occur typically on "TP-CHANNEL" elements.
                 */
                if (attribute == OID)
                {
                    return;
                }

                // Every attribute other than OID continues to the DataPopulator checks.
                base.AttributeValue = value;
            }
        }
    }
}
