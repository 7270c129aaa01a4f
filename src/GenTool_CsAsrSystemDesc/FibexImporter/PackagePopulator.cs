/*
 * Populates a package taken from the system manager by its ID attribute. That attribute has to
 * come first: before it, child elements get null and other attributes are dropped. OID is ignored.
 * PACKAGE-REF children get a populator that receives both the package and the system manager.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using System;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    class PackagePopulator : RootObjectPopulator
    {
        private const String PACKAGE_REF = "PACKAGE-REF";

        private IPackage currentPackage;

        public PackagePopulator(SystemManager systemManager) : base(systemManager)
        {
        }

        protected override INamedElement CurrentObject
        {
            get
            {
                return currentPackage;
            }
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            if (currentPackage == null) return null;
            if (element == PACKAGE_REF) return new PackageRefPopulator(currentPackage, systemManager);
            return base.GetDataPopulator(element);
        }

        public override String AttributeValue
        {
            set
            {
                if (attribute == OID)
                {
                    // nothing to do
                }
                else if (attribute == ID)
                {
                    // The package is fetched by id from the system manager and marked resolved
                    // before any child data is written to it.
                    currentPackage = systemManager.GetPackage(value);
                    currentPackage.SetResolved();
                }
                else
                {
                    if (currentPackage == null) return;
                    base.AttributeValue = value;
                }
            }
        }
    }
}
