/*
 * Populates identifiable elements. The constructor creates an Identifiable child of the parent.
 * Child requests for LONG-NAME and DESC return populators that add the child element and link the
 * first of each kind on the identifiable. Any other name, including SHORT-NAME, falls back to the
 * generic element handling.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;

    internal class IdentifiablePopulator : XmlElementPopulator
    {
        #region Protected Fields

        protected IIdentifiable currentIdentifiable;

        #endregion

        #region Private Fields

        private const String LONG_NAME = "LONG-NAME";

        private const String DESC = "DESC";

        #endregion

        #region Public Constructors

        public IdentifiablePopulator(IXmlElement parentXmlElement, String type)
        {
            this.currentIdentifiable = parentXmlElement.CreateIdentifiable(type);
            this.currentXmlElement = this.currentIdentifiable;
        }

        /// <summary>
        /// Lets subclasses such as UnitPopulator create a more specific element instead of a plain
        /// Identifiable; they must then set both currentIdentifiable and currentXmlElement
        /// themselves.
        /// </summary>
        protected IdentifiablePopulator(){}

        #endregion

        #region Public Methods

        public override IDataPopulator GetDataPopulator(String type)
        {
            switch (type)
            {
                case LONG_NAME: return new LongNamePopulator(this.currentIdentifiable, type);
                case DESC: return new DescPopulator(this.currentIdentifiable, type);
                default: return base.GetDataPopulator(type);
            }
        }

        #endregion

        #region Private Classes

        private class LongNamePopulator : XmlElementPopulator
        {
            #region Public Constructors

            public LongNamePopulator(IIdentifiable parentIdentifiable, String type) : base(parentIdentifiable, type)
            {
                // A repeated LONG-NAME is still added as a child, but the link keeps the first
                // one.
                if (parentIdentifiable.LongName != null)
                {
                    return;
                }
                parentIdentifiable.LongName = this.currentXmlElement;
            }

            #endregion
        }

        private class DescPopulator : XmlElementPopulator
        {
            #region Public Constructors

            /// <summary>
            /// DESC follows the same rule: every occurrence becomes a child, and only the first is
            /// linked.
            /// </summary>
            public DescPopulator(IIdentifiable parentIdentifiable, String type) : base(parentIdentifiable, type)
            {
                if (parentIdentifiable.Desc != null)
                {
                    return;
                }
                parentIdentifiable.Desc = this.currentXmlElement;
            }
            #endregion
        }

        #endregion
    }
}
