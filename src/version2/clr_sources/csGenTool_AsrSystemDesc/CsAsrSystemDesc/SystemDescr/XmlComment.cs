/*
 * Immutable holder for the text of one XML comment. The system manager creates it at document
 * level, and an element creates it for comments inside that element.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;

    internal class XmlComment : IXmlComment
    {
        #region Private Fields

        private readonly String value_;

        #endregion

        #region Public Constructors

        public XmlComment(String value)
        {
            this.value_ = value;
        }
        #endregion

		#region Implementation of IXmlComment

        public String Value
        {
            get
            {
                return this.value_;
            }
        }

        #endregion Implementation of IXmlComment
    }
}
