/*
 * Receives the parser's events for one open element and returns the populator that handles each
 * child element opened inside it.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;

    internal interface IDataPopulator
    {
        #region Methods

        void SetAttribute(String attribute, String value);

        void SetDest(String value);

        void SetElement(String value);

        void AddComment(String value);

        void AddProcessingInstruction(String value);

        IDataPopulator GetDataPopulator(String type);

        #endregion Methods
    }
}
