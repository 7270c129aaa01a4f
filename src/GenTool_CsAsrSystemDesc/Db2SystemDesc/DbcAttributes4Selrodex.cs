/*
 * Attribute reader for Selrodex DBC files that keeps the base behaviour unchanged.
 */
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal class DbcAttributes4Selrodex : DbcAttributes
    {
        public DbcAttributes4Selrodex(IAttributeDefinitionSet attributeDefinitions, string release) : base(attributeDefinitions, release)
        {
        }
    }
}
