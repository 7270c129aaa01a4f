/*
 * Builds UNIT elements. The constructor creates a Unit child of the parent and stores it in all
 * three current-element fields, so LONG-NAME, DESC and SHORT-NAME handling from the base classes
 * acts on the same object. DISPLAY-NAME children are linked as the unit's display name.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;

    internal class UnitPopulator : IdentifiablePopulator
    {
        #region Private Constants

        private const String DISPLAY_NAME = "DISPLAY-NAME";

        #endregion

        #region Private Fields

        private readonly IUnit currentUnit;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Relies on the protected base constructors, which create nothing, so only the Unit is
        /// added to the parent. Calling the public base constructor would add a second, plain
        /// element.
        /// </summary>
        public UnitPopulator(IXmlElement parentXmlElement, String type)
        {
            this.currentUnit = parentXmlElement.CreateUnit(type);
            this.currentIdentifiable = this.currentUnit;
            this.currentXmlElement = this.currentUnit;
        }

        #endregion

        #region Public Methods

        public override IDataPopulator GetDataPopulator(String type)
        {
            switch (type)
            {
                case DISPLAY_NAME: return new DisplayNamePopulator(this.currentUnit, type);
                default: return base.GetDataPopulator(type);
            }
        }

        #endregion

        #region Private Classes

        private class DisplayNamePopulator : XmlElementPopulator
        {
            #region Public Constructors

            public DisplayNamePopulator(IUnit parentUnit, String type) : base(parentUnit, type)
            {
                // Only the first DISPLAY-NAME is linked; later ones are still added as children.
                if (parentUnit.DisplayName != null)
                {
                    return;
                }
                parentUnit.DisplayName = this.currentXmlElement;
            }

            #endregion
        }

        #endregion
    }
}
