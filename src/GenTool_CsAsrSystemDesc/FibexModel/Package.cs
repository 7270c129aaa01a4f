/*
 * A named element that points to an optional parent package, which stays null until set, so
 * packages can be nested into a tree.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class Package : NamedElement, IPackage
    {
        private IPackage package;

        public Package(string id)
            : base(id)
        {
        }

        public IPackage ParentPackage
        {
            get
            {
                return this.package;
            }

            set
            {
                this.package = value;
            }
        }
    }
}
