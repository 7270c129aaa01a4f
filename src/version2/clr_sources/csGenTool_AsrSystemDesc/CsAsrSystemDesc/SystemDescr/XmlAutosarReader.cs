/*
 * Streams an XML file with XmlTextReader and turns each node into a call on the current populator
 * of the DataPopulatorManager, which grows the element tree. Start tags request a child populator,
 * and end tags or self-closing tags release it, so the populator stack follows the nesting. A DEST
 * attribute goes to SetDest and every other attribute to SetAttribute. Declaration attributes
 * reach the system-level populator because no element is open yet when the declaration is read.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;
    using System.Xml;

    internal sealed class XmlAutosarReader
    {
        #region Private Constants

        private const String REF_DEST = "DEST";

        #endregion

        #region Private Static Fields

        private static readonly XmlAutosarReader instance = new XmlAutosarReader();

        #endregion

        #region Private Constructors

        private XmlAutosarReader()
        {
        }

        #endregion

        #region Public Methods

        public void ReadElements(String sourceFile, DataPopulatorManager dataPopulatorManager)
        {
            XmlTextReader xmlTextReader = new XmlTextReader(sourceFile);
            // With no resolver set, external resources named in the file, such as a DTD, are not
            // fetched.
            xmlTextReader.XmlResolver = null;

            // A loop index shared by both attribute loops; its value is not carried from one node
            // to the next.
            int i = 0;
            while (xmlTextReader.Read())
            {
                String attributeName;

                switch (xmlTextReader.NodeType)
                {
                    case XmlNodeType.XmlDeclaration:
                        {
                            if (xmlTextReader.HasAttributes)
                            {
                                // Each attribute's value is read in pieces by ReadAttributeValue,
                                // and only Text pieces are passed on.
                                for (i = 0; i < xmlTextReader.AttributeCount; i++)
                                {
                                    xmlTextReader.MoveToAttribute(i);

                                    attributeName = xmlTextReader.Name;
                                    while (xmlTextReader.ReadAttributeValue())
                                    {
                                        switch (xmlTextReader.NodeType)
                                        {
                                            case XmlNodeType.Text:
                                                {
                                                    dataPopulatorManager.CurrentDataPopulator.SetAttribute(attributeName, xmlTextReader.Value);
                                                }
                                                break;
                                        }
                                    }
                                }
                                // Moves the reader back from the attributes to the declaration
                                // node before the next Read.
                                xmlTextReader.MoveToElement();
                            }
                        }

                        break;

                    case XmlNodeType.Element:
                        {
                            // The child populator is pushed before the attributes are read, so
                            // SetAttribute and SetDest act on the new element rather than its
                            // parent.
                            dataPopulatorManager.RequestDataPopulator(xmlTextReader.Name);

                            if (xmlTextReader.HasAttributes)
                            {
                                for (i = 0; i < xmlTextReader.AttributeCount; i++)
                                {
                                    xmlTextReader.MoveToAttribute(i);

                                    // DEST is stored as the element's Dest, not in its attribute
                                    // list; Scan treats childless elements that have a Dest as
                                    // references.
                                    if (xmlTextReader.Name == REF_DEST)
                                    {
                                        while (xmlTextReader.ReadAttributeValue())
                                        {
                                            switch (xmlTextReader.NodeType)
                                            {
                                                case XmlNodeType.Text:
                                                    {
                                                        dataPopulatorManager.CurrentDataPopulator.SetDest(xmlTextReader.Value);
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        attributeName = xmlTextReader.Name;
                                        while (xmlTextReader.ReadAttributeValue())
                                        {
                                            switch (xmlTextReader.NodeType)
                                            {
                                                case XmlNodeType.Text:
                                                    {
                                                        dataPopulatorManager.CurrentDataPopulator.SetAttribute(attributeName, xmlTextReader.Value);
                                                    }
                                                    break;
                                            }
                                        }
                                    }
                                }
                                // Moves back to the element so that IsEmptyElement below tests the
                                // element and not its last attribute.
                                xmlTextReader.MoveToElement();
                            }

                            // A self-closing tag produces no EndElement node, so the populator is
                            // released here to keep the stack balanced. For example, <A/> pushes
                            // and then pops at once.
                            if (xmlTextReader.IsEmptyElement)
                            {
                                dataPopulatorManager.ReleaseDataPopulator();
                            }
                        }
                        break;

                    // Pops back to the parent's populator; the end tag of the document element
                    // leaves the system-level populator on top.
                    case XmlNodeType.EndElement:
                        {
                            dataPopulatorManager.ReleaseDataPopulator();
                        }
                        break;

                    case XmlNodeType.ProcessingInstruction:
                        {
                            dataPopulatorManager.CurrentDataPopulator.AddProcessingInstruction(xmlTextReader.Value);
                        }
                        break;

                    // Text becomes the current element's value; if one element has several text
                    // nodes, such as text split by a comment, the last one wins.
                    case XmlNodeType.Text:
                        {
                            dataPopulatorManager.CurrentDataPopulator.SetElement(xmlTextReader.Value);
                        }
                        break;

                    case XmlNodeType.Comment:
                        {
                            dataPopulatorManager.CurrentDataPopulator.AddComment(xmlTextReader.Value);
                        }
                        break;

                    // Attribute and EndEntity nodes need no action, and node kinds not listed
                    // here, such as whitespace, are skipped.
                    case XmlNodeType.Attribute:
                        break;

                    case XmlNodeType.EndEntity:
                        break;
                }
            }
            xmlTextReader.Close();
        }

        #endregion Public Methods

        #region Singleton

        /// <summary>
        /// Singleton
        /// </summary>
        public static XmlAutosarReader Instance
        {
            get
            {
                return XmlAutosarReader.instance;
            }
        }

		#endregion Singleton
    }
}
