/*
 * Attribute reader for SYRIRO that adds nothing to the base class and only forwards its
 * constructor arguments.
 */
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal class DbcAttributes4SYRIRO
        :DbcAttributes
    {
        public DbcAttributes4SYRIRO(IAttributeDefinitionSet attributeDefinitions, string release)
            : base(attributeDefinitions, release)
        {
        }
    }
}
