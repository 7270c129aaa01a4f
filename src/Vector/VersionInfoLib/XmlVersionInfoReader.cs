/*
 * Streams the file with XmlTextReader and drives the populator manager. Each element start
 * requests a populator, each element end or empty element releases it, and attribute and text
 * content goes to the populator on top of the stack. A null manager makes ReadElements return
 * without opening the file.
 */
using System.Xml;

namespace Vector.VersionInfoLib
{
  class XmlVersionInfoReader
  {
    private readonly string versionInfoFile;

    #region (Ctor)

    public XmlVersionInfoReader(string versionInfoFile)
    {
      this.versionInfoFile = versionInfoFile;
    }

    #endregion

    public void ReadElements(DataPopulatorManager dataPopulatorManager)
    {
      if (null == dataPopulatorManager)
      {
        return;
      }

      XmlTextReader textReader = new XmlTextReader(this.versionInfoFile);
      // With no resolver set, external DTDs and entities are not fetched.
      textReader.XmlResolver = null;
      while (textReader.Read())
      {
        XmlNodeType nType = textReader.NodeType;

        switch (nType)
        {
          // The node is an element (e.g. <item>)
          case XmlNodeType.Element:
            dataPopulatorManager.RequestDataPopulator(textReader.LocalName);
            if (textReader.HasAttributes)
            {
              for (int i = 0; i < textReader.AttributeCount; i++)
              {
                textReader.MoveToAttribute(i);
                if (null != dataPopulatorManager.CurrentDataPopulator)
                {
                  dataPopulatorManager.CurrentDataPopulator.Attribute = textReader.LocalName;
                }
                // An attribute value is split into text and entity reference nodes; only the text
                // parts are passed on.
                while (textReader.ReadAttributeValue())
                {
                  switch (textReader.NodeType)
                  {
                    case XmlNodeType.Text:
                      if (null != dataPopulatorManager.CurrentDataPopulator)
                      {
                        dataPopulatorManager.CurrentDataPopulator.AttributeValue = textReader.Value;
                      }
                      break;
                    case XmlNodeType.EntityReference:
                      break;
                  }
                }
              }
              // IsEmptyElement only applies on the element node, so the reader must be moved back
              // there before the check below.
              textReader.MoveToElement(); //Moves the reader back to the element node.
            }
            if (textReader.IsEmptyElement)
            {
              // An empty element such as <SLP/> produces no end element node, so its stack entry
              // is released here to keep pushes and pops balanced.
              dataPopulatorManager.ReleaseDataPopulator();
            }
            break;
          // The node is an end element (e.g. </item>)
          case XmlNodeType.EndElement:
            dataPopulatorManager.ReleaseDataPopulator();
            break;
          // Returns the text content at the current position.
          case XmlNodeType.Text:
            // Only Text nodes carry values; CDATA and whitespace-only content arrive as other node
            // types and are not passed on.
            if (null != dataPopulatorManager.CurrentDataPopulator)
            {
              dataPopulatorManager.CurrentDataPopulator.ElementValue = textReader.Value;
            }
            break;
        }
      }

      textReader.Close();
    }
  }
}
