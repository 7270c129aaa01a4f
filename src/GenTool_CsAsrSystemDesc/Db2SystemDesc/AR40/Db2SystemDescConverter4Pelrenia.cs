/*
 * Derived DBC converter that passes the Pelrenia OEM value and its matching attribute reader to
 * the shared base converter.
 */
using GenTool_CsAsrSystemDesc.Db2SystemDesc;

using arM40 = GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    internal class DbcConverter4Pelrenia : DbcConverter
    {
        public DbcConverter4Pelrenia(DbcAttributes4Pelrenia attributes) : base(arM40.Oem.Pelrenia, attributes)
        {
        }
    }
}
