/*
 * Streams an XML extension file and turns each node into calls on a DataPopulatorManager. A start
 * element requests a populator by local name, each attribute sets Attribute and then
 * AttributeValue, text sets ElementValue, and an end element releases. Example: <A><B
 * x="1">v</B></A> yields Request A, Request B, Attribute x, AttributeValue 1, ElementValue v,
 * Release, Release.
 */
using System;
using System.Xml;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    /// <summary>
    /// Manages the reading of a XML extension file.
    /// </summary>
    internal class XmlExtensionReader
    {
        private readonly String extensionFile;

        public XmlExtensionReader(String extensionFile)
        {
            this.extensionFile = extensionFile;
        }

        public void ReadElements(DataPopulatorManager dataPopulatorManager)
        {
            if (dataPopulatorManager == null)
            {
                return;
            }

            XmlTextReader textReader = new XmlTextReader(this.extensionFile);
            // With no resolver, external resources such as a referenced DTD are not fetched.
            textReader.XmlResolver = null;

            while (textReader.Read())
            {
                switch (textReader.NodeType)
                {
                    case XmlNodeType.Element:
                        // Local names are used, so a namespace prefix does not affect which
                        // populator is chosen.
                        dataPopulatorManager.RequestDataPopulator(textReader.LocalName);

                        if (textReader.HasAttributes)
                        {
                            for (Int32 i = 0; i < textReader.AttributeCount; i++)
                            {
                                textReader.MoveToAttribute(i);
                                if (dataPopulatorManager.CurrentDataPopulator != null)
                                {
                                    dataPopulatorManager.CurrentDataPopulator.Attribute = textReader.LocalName;
                                }

                                // Only Text parts of an attribute value reach AttributeValue.
                                // Other part kinds are dropped.
                                while (textReader.ReadAttributeValue())
                                {
                                    switch (textReader.NodeType)
                                    {
                                        case XmlNodeType.Text:
                                            if (dataPopulatorManager.CurrentDataPopulator != null)
                                            {
                                                dataPopulatorManager.CurrentDataPopulator.AttributeValue = textReader.Value;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            // Returns from the last attribute to the element node, where
                            // IsEmptyElement below gives the element's answer.
                            textReader.MoveToElement();
                        }

                        // A self-closing element produces no EndElement node, so its populator is
                        // released here to keep requests and releases paired.
                        if (textReader.IsEmptyElement)
                        {
                            dataPopulatorManager.ReleaseDataPopulator();
                        }
                        break;

                    case XmlNodeType.EndElement:
                        dataPopulatorManager.ReleaseDataPopulator();
                        break;

                    // CDATA and whitespace nodes fall to the default case and are ignored.
                    case XmlNodeType.Text:
                        if (dataPopulatorManager.CurrentDataPopulator != null)
                        {
                            dataPopulatorManager.CurrentDataPopulator.ElementValue = textReader.Value;
                        }
                        break;
                    default:
                        break;
                }
            }

            textReader.Close();
        }
    }
}
