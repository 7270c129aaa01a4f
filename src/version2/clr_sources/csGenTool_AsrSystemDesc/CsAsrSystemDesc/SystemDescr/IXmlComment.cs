/*
 * Read-only text of an XML comment kept in the element tree.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;

    public interface IXmlComment : IXmlItem
    {
        #region Properties

        String Value
        {
            get;
        }

        #endregion Properties
    }
}
