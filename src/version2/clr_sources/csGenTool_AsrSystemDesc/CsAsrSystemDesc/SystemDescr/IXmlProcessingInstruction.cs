/*
 * Read-only text of an XML processing instruction kept in the element tree.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;

    public interface IXmlProcessingInstruction : IXmlItem
    {
        #region Properties

        String Value
        {
            get;
        }
        #endregion
    }
}
