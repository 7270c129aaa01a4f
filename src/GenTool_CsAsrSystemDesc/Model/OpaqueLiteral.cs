/*
 * Holds one string value fixed at construction and stored as given with no check, and passes the
 * opaque type to the base value specification.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    class OpaqueLiteral : ValueSpecification, IOpaqueLiteral
    {
        private readonly string value;

        public OpaqueLiteral(string package, string shortName, string desc,
            IOpaqueType opaqueType, string value) : 
            base(package, shortName, desc, opaqueType)
        {
            this.value = value;
        }

        //IOpaqueLiteral
        public string Value => value;
    }
}
