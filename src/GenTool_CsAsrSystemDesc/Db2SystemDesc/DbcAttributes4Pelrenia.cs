/*
 * Attribute reader for Pelrenia DBC files that keeps the base behaviour unchanged.
 */
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal class DbcAttributes4Pelrenia : DbcAttributes
    {
        public DbcAttributes4Pelrenia(IAttributeDefinitionSet attributeDefinitions, string release) : base(attributeDefinitions, release)
        {
        }
    }
}
