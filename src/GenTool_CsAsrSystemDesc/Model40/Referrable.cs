
/*
 * Abstract base giving each referrable model object a package and a short name. Both are set once
 * by the derived constructor, never changed, and not checked, so null or empty values pass through
 * as given.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    abstract class Referrable : ArObject, IReferrable
    {
        private readonly string package;
        private readonly string shortName;

        protected Referrable(string package, string shortName)
        {
            this.package = package;
            this.shortName = shortName;
        }

        public string Package
        {
            get { return this.package; }
        }
        public string ShortName
        {
            get { return this.shortName; }
        }
    }
}
