/*
 * Immutable holder for the text of one XML processing instruction. It is created at document level
 * by the system manager or inside an element.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;

    internal class XmlProcessingInstruction : IXmlProcessingInstruction
    {
        #region Private Fields

        private readonly String value_;

        #endregion

        #region Public Constructors

        public XmlProcessingInstruction(String value)
        {
            this.value_ = value;
        }

        #endregion

        #region Implementation of IXmlProcessingInstruction

        public String Value
        {
            get
            {
                return this.value_;
            }
        }

        #endregion Implementation of IXmlProcessingInstruction
    }
}
