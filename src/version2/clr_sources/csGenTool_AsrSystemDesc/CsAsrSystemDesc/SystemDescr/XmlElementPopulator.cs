/*
 * Generic populator that forwards attribute, DEST, text, comment and processing-instruction events
 * to the element it created under its parent. For a SHORT-NAME child it returns a
 * ShortNamePopulator, which also links that child as the parent's short name. For any other child
 * it returns one child populator per instance, re-targeted at a freshly created element on each
 * request. Subclasses override GetDataPopulator to route specific tag names and fall back here for
 * the rest.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;

    internal class XmlElementPopulator : IDataPopulator
    {
        #region Protected Fields

        protected IXmlElement currentXmlElement;

        #endregion

        #region Private Fields

        private const String SHORT_NAME = "SHORT-NAME";

        /// <summary>
        /// The reusable child populator: it is created on the first generic child request and
        /// re-targeted on every later one.
        /// </summary>
        private XmlElementPopulator lastXmlElementPopulator;

        #endregion

        #region Public Constructors

        public XmlElementPopulator(IXmlElement parentXmlElement, String type)
        {
            this.currentXmlElement = parentXmlElement.CreateXmlElement(type);
        }

        /// <summary>
        /// For subclasses that create their own element and assign currentXmlElement themselves.
        /// </summary>
        protected XmlElementPopulator(){}

        #endregion

        #region Private Methods

        /// <summary>
        /// Points this populator at a new child element of the given parent; the element it pointed
        /// at before stays in its parent's children.
        /// </summary>
        private void SetXmlElement(IXmlElement parentXmlElement, String type)
        {
            this.currentXmlElement = parentXmlElement.CreateXmlElement(type);
        }

        #endregion

        #region Implementation of IDataPopulator

        public void SetAttribute(String attribute, String value)
        {
            this.currentXmlElement.SetAttribute(attribute, value);
        }

        public void SetDest(String value)
        {
            this.currentXmlElement.Dest = value;
        }

        public void SetElement(String value)
        {
            this.currentXmlElement.Value = value;
        }

        public void AddComment(String value)
        {
            this.currentXmlElement.CreateXmlComment(value);
        }

        public void AddProcessingInstruction(String value)
        {
            this.currentXmlElement.CreateXmlProcessingInstruction(value);
        }

        public virtual IDataPopulator GetDataPopulator(String type)
        {
            switch (type)
            {
                case SHORT_NAME: return new ShortNamePopulator(this.currentXmlElement, type);

                default:
                    {
                        // Example: for children X and then Y, the request for X creates the child
                        // populator with an X element. The request for Y calls SetXmlElement, so
                        // the same populator now writes to a new Y element.
                        if (this.lastXmlElementPopulator == null)
                        {
                            this.lastXmlElementPopulator = new XmlElementPopulator(this.currentXmlElement, type);
                        }
                        else
                        {
                            this.lastXmlElementPopulator.SetXmlElement(this.currentXmlElement, type);
                        }

                        return this.lastXmlElementPopulator;
                    }
            }
        }

        #endregion

        #region Private Classes

        private class ShortNamePopulator : XmlElementPopulator
        {
            #region Public Constructors

            public ShortNamePopulator(IXmlElement parentXmlElement, String type) : base(parentXmlElement, type)
            {
                // Only the first SHORT-NAME is linked; later ones are still added as children.
                if (parentXmlElement.ShortName != null)
                {
                    return;
                }
                parentXmlElement.ShortName = this.currentXmlElement;
            }

            #endregion
        }

        #endregion
    }
}
