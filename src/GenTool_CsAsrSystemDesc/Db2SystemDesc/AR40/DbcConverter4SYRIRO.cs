/*
 * Configures the shared DBC conversion for the SYRIRO OEM with its attribute reader, without
 * overriding any behaviour.
 */
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Model40;
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    class DbcConverter4SYRIRO : DbcConverter
    {
        public DbcConverter4SYRIRO(DbcAttributes4SYRIRO attributes)
            : base(Oem.SYRIRO, attributes)
        {
        }
    }
}
