using System;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    /// <summary>
    /// The main common class for all different data populators.
    /// It's also the default populator for unknown elements.
    /// </summary>
    internal abstract class DataPopulator : IDataPopulator
    {

        #region Constants

        /// <summary>
        /// The reference for the exslt schema reference.
        /// </summary>
        protected const string EXSLT = "exslt";

        /// <summary>
        /// The constant identifies the attribute "type".
        /// </summary>
        protected const string FINAL_TYPE = "type";
        /// <summary>
        /// The constant identifies the attribute "Type".
        /// </summary>
        protected const string FINAL_TYPE2 = "Type";

        /// <summary>
        /// The constant for the "ID"-Element.
        /// </summary>
        protected const string ID = "ID";

        /// <summary>
        /// The constant for the "ID-REF"-Element.
        /// </summary>
        protected const string ID_REF = "ID-REF";

        /// <summary>
        /// The reference for the xml scheme reference.
        /// </summary>
        protected const string XMLNS = "xmlns";

        #endregion

        #region Fields

        /// <summary>
        /// Contains the name of the attribute.
        /// </summary>
        protected string attribute="";

        #endregion

        #region General public methods

        /// <summary>
        /// Unknown data populators are identified with an empty (unknown element populator)<br/> 
        /// instance of a DataPopulator.<br/>
        /// This method instantiates the data populator for supplied name element.
        /// </summary>
        /// <param name="element">The supplied element name.</param>
        /// <returns>
        /// The associated data populator for the supplied element name.<br/>
        /// Returns an empty DataPopulator instance for unknown elements.
        /// </returns>
        public virtual DataPopulator GetDataPopulator(string element)
        {
            // The default for unmatched names is a fresh populator that accepts and discards all
            // content, unlike the null that subclasses return when they have no target object.
            return new UnknownElementPopulator();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Stores the name of the attribute.
        /// </summary>
        public string Attribute
        {
            // Must be set before AttributeValue, which reads this name to decide what to do with
            // the value. It starts as an empty string.
            set { attribute = value; }
        }

        /// <summary>
        /// Stores the value of the attribute.
        /// </summary>
        public virtual string AttributeValue
        {
            // The base setter stores nothing, so any attribute a subclass does not handle ends
            // here and is dropped, whichever branch it takes.
            set
            {

                /**
                * ignore "xmlns" attributes.
                * these occur on every parent node of the document.
                */
                if (attribute==XMLNS)
                {
                    return;
                }

                /**
                * ignore "type" attributes.
                * these occur on every "LOCK-REQUIREMENT-AND-RESPONSE" element.
                */
                if (attribute == FINAL_TYPE)
                {
                    return;
                }

                /**
                * ignore "Type" attributes.
                * these occur on every "RESPONSE-TIME-RANGE" element.
                */
                if (attribute == FINAL_TYPE2)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Not implemented!
        /// </summary>
        public virtual string Comment
        {
            set { }
        }

        /// <summary>
        /// Stores the value of a node.
        /// </summary>
        public virtual string ElementValue
        {
            // Ignored by default; text content is kept only by populators that override this
            // setter.
            set { }
        }

        #endregion

    }
}
