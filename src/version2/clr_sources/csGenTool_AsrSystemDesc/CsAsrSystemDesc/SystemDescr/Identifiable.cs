/*
 * An element that also keeps links to its LONG-NAME and DESC children. These links point at
 * entries already in its own item list and are set by the identifiable populators.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;

    internal class Identifiable : XmlElement, IIdentifiable
    {
        #region Private Fields

        /// <summary>
        /// Stays null until a LONG-NAME child is parsed, and keeps only the first one.
        /// </summary>
        private IXmlElement longName;
        private IXmlElement desc;

        #endregion

        #region Public Constructors

        public Identifiable(XmlElement parent, String type) : base(parent, type)
        {
        }

        #endregion

        #region Implementation of IIdentifiable

        public IXmlElement LongName
        {
            get
            {
                return this.longName;
            }

            set
            {
                this.longName = value;
            }
        }

        public IXmlElement Desc
        {
            get
            {
                return this.desc;
            }

            set
            {
                this.desc = value;
            }
        }

        #endregion Implementation of IIdentifiable
    }
}
