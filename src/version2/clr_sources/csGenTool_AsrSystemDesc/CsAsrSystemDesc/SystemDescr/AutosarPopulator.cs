/*
 * Handles the document's top-level element. It creates that element through the system manager and
 * routes TOP-LEVEL-PACKAGES children to their own populator.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;

    internal class AutosarPopulator : XmlElementPopulator
    {
        #region Private Constants

        private const String TOP_LEVEL_PACKAGES = "TOP-LEVEL-PACKAGES";

        #endregion

        #region Public Constructors

        public AutosarPopulator(ISystemManager systemManager, String type)
        {
            this.currentXmlElement = systemManager.CreateXmlElement(type);
            // Only the first top-level element read becomes the root. If a root already exists,
            // for example after a second Load without Clear, the new element goes into the item
            // list and the root stays the same.
            if (systemManager.RootXmlElement != null)
            {
                return;
            }
            systemManager.RootXmlElement = this.currentXmlElement;
        }

        #endregion

        #region Public Methods

        public override IDataPopulator GetDataPopulator(String type)
        {
            switch (type)
            {
                case TOP_LEVEL_PACKAGES: return new TopLevelPackagesPopulator(this.currentXmlElement, type);
                default: return base.GetDataPopulator(type);
            }
        }

        #endregion
    }
}
