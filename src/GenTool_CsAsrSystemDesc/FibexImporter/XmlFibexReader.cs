/*
 * Streams an XML file node by node and forwards what it finds to a DataPopulatorManager. Each
 * start tag requests a populator by local name, and its attributes are then passed to the current
 * populator as a name followed by its value. Each end tag, or the start tag of an empty element,
 * releases the populator. Text and comment nodes go to whichever populator is current at that
 * point.
 */
using System.Xml;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class XmlFibexReader
    {
        private readonly string sourceFile;

        public XmlFibexReader(string sourceFile)
        {
            this.sourceFile = sourceFile;
        }

        public void ReadElements(DataPopulatorManager dataPopulatorManager)
        {
            // With no manager the method returns before the file is opened. Otherwise request and
            // release are each called once per element, including empty ones.
            if (dataPopulatorManager == null)
            {
                return;
            }

            var xmlReader = new XmlTextReader(sourceFile);
            // With no resolver set, the reader does not fetch external DTDs or entities referenced
            // by the document.
            xmlReader.XmlResolver = null;

            while (xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                        case XmlNodeType.Element:
                        {
                            // LocalName drops any namespace prefix, so prefixed and unprefixed
                            // tags with the same local name reach the same populator.
                            dataPopulatorManager.RequestDataPopulator(xmlReader.LocalName);

                            if (xmlReader.HasAttributes)
                            {
                                for (var i = 0; i < xmlReader.AttributeCount; i++)
                                {
                                    xmlReader.MoveToAttribute(i);
                                    if (dataPopulatorManager.CurrentDataPopulator != null)
                                    {
                                        // The attribute name is set before its value so that the
                                        // populator's AttributeValue setter can branch on it.
                                        dataPopulatorManager.CurrentDataPopulator.Attribute = xmlReader.LocalName;
                                    }

                                    // ReadAttributeValue splits a value into text and
                                    // entity-reference nodes. A value containing an entity
                                    // reference can therefore reach AttributeValue as several
                                    // separate text pieces, with the reference itself skipped.
                                    while (xmlReader.ReadAttributeValue())
                                    {
                                        switch (xmlReader.NodeType)
                                        {
                                            case XmlNodeType.Text:
                                                if (dataPopulatorManager.CurrentDataPopulator != null)
                                                {
                                                    dataPopulatorManager.CurrentDataPopulator.AttributeValue =
                                                        xmlReader.Value;
                                                }
                                                break;
                                            case XmlNodeType.EntityReference:
                                                break;
                                            case XmlNodeType.CDATA:
                                                break;
                                        }
                                    }
                                }

                                // MoveToElement takes the reader from the last attribute back to
                                // the element node, which the IsEmptyElement check below needs.
                                xmlReader.MoveToElement();
                            }

                            // An empty element such as <X/> produces no EndElement node, so its
                            // populator is released here to keep requests and releases paired.
                            if (xmlReader.IsEmptyElement)
                            {
                                dataPopulatorManager.ReleaseDataPopulator();
                            }
                            break;
                        }
                        case XmlNodeType.EndElement:
                            dataPopulatorManager.ReleaseDataPopulator();
                            break;
                        case XmlNodeType.Text:
                            if (dataPopulatorManager.CurrentDataPopulator != null)
                            {
                                // Each text node becomes one ElementValue assignment. An element
                                // whose text is broken up by a comment therefore delivers its text
                                // in several pieces.
                                dataPopulatorManager.CurrentDataPopulator.ElementValue = xmlReader.Value;
                            }
                            break;
                        case XmlNodeType.Comment:
                            if (dataPopulatorManager.CurrentDataPopulator != null)
                            {
                                dataPopulatorManager.CurrentDataPopulator.Comment = xmlReader.Value;
                            }
                            break;
                        case XmlNodeType.XmlDeclaration:
                            break;
                        case XmlNodeType.EndEntity:
                            break;
                }
            }

            xmlReader.Close();
        }
    }     
}
