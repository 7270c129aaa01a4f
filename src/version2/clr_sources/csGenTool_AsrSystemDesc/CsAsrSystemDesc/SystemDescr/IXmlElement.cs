/*
 * Describes one node of the parsed tree: its tag type, text value, DEST value and short-name
 * child, plus attribute and child lists. Each Create method appends a new child to this element's
 * items and returns it. Populators use these methods to build the tree as the parser descends.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Xml Element.
    /// </summary>
    public interface IXmlElement : IXmlItem
    {
        #region Properties

        IXmlElement Parent
        {
            get;
        }

        String Type
        {
            get;
        }

        String Value
        {
            get;
            set;
        }

        String Dest
        {
            get;
            set;
        }

        IXmlElement ShortName
        {
            get;
            set;
        }

        #endregion Properties

        #region Methods

        void SetAttribute(String attribute, String value);

        Boolean HasAttributes
        {
            get;
        }

        /// <summary>
        /// In XmlElement this is null until the first attribute is set, so check HasAttributes
        /// before using it.
        /// </summary>
        Dictionary<String, String> Attributes
        {
            get;
        }

        IXmlElement CreateXmlElement(String type);

        IXmlComment CreateXmlComment(String value);

        IXmlProcessingInstruction CreateXmlProcessingInstruction(String value);

        /// <summary>
        /// In XmlElement this becomes true once any child item exists, including comments and
        /// processing instructions.
        /// </summary>
        Boolean HasXmlItems
        {
            get;
        }

        List<IXmlItem> XmlItems
        {
            get;
        }

        /// <summary>
        /// Create Identifiable elements.
        /// </summary>
        /// <param name="type">Xml type</param>
        /// <returns>Created Identifiable elements</returns>
        IIdentifiable CreateIdentifiable(String type);

        /// <summary>
        /// Create Unit elements.
        /// </summary>
        /// <param name="type">Xml type</param>
        /// <returns>Created Unit elements</returns>
        IUnit CreateUnit(String type);

        #endregion Methods
    }
}
