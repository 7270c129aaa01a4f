/*
 * Builds the element for a package while parsing. The package itself is an identifiable element,
 * and its ELEMENTS child gets a populator that turns UNIT children into unit objects that later
 * steps can find by type. Other child names fall through to the identifiable and generic handling.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;

    internal class ArPackagePopulator : IdentifiablePopulator
    {
        #region Private Constants

        private const String ELEMENTS = "ELEMENTS";

        #endregion

        #region Public Constructors

        public ArPackagePopulator(IXmlElement parentXmlElement, String type) : base(parentXmlElement, type)
        {
        }

        #endregion

        #region Public Methods

        public override IDataPopulator GetDataPopulator(string type)
        {
            switch (type)
            {
                case ELEMENTS: return new ElementsPopulator(this.currentXmlElement, type);
                default: return base.GetDataPopulator(type);
            }
        }

        #endregion

        #region Private Classes

        /// <summary>
        /// Populator for the ELEMENTS child; it only routes UNIT children to UnitPopulator and
        /// leaves every other child to the generic element handling.
        /// </summary>
        private class ElementsPopulator : XmlElementPopulator
        {
            #region Private Constants

            private const String UNIT = "UNIT";

            #endregion

            #region Public Constructors

            public ElementsPopulator(IXmlElement parentXmlElement, String type) : base(parentXmlElement, type)
            {
            }

            #endregion

            public override IDataPopulator GetDataPopulator(String type)
            {
                switch (type)
                {
                    case UNIT: return new UnitPopulator(this.currentXmlElement, type);
                    default: return base.GetDataPopulator(type);
                }
            }
        }

        #endregion

    }
}
