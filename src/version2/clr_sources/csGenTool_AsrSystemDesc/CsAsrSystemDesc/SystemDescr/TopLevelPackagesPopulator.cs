/*
 * Handles the TOP-LEVEL-PACKAGES element. Each AR-PACKAGE child gets a package populator, so it is
 * built as an identifiable element whose ELEMENTS can hold units; any other child becomes a
 * generic element.
 */
namespace GenTool_CsAsrSystemDesc.SystemDescr
{
    using System;

    internal class TopLevelPackagesPopulator : XmlElementPopulator
    {
        #region Private Constants

        private const String AR_PACKAGE = "AR-PACKAGE";

        #endregion

        #region Public Constructors

        public TopLevelPackagesPopulator(IXmlElement parentXmlElement, String type) : base(parentXmlElement, type)
        {
        }
        #endregion

		#region Public Methods

		public override IDataPopulator GetDataPopulator(String type)
        {
            switch (type)
            {
                case AR_PACKAGE: return new ArPackagePopulator(this.currentXmlElement, type);
                default: return base.GetDataPopulator(type);
            }
        }

        #endregion
    }
}
