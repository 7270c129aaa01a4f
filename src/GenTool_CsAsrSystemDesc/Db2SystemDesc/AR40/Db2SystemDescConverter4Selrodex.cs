/*
 * Derived DBC converter for Selrodex that keeps the base conversion and changes only which CAN TP
 * addressing format functional addressing uses.
 */
using GenTool_CsAsrSystemDesc.Db2SystemDesc;

using arM40 = GenTool_CsAsrSystemDesc.Model40;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc.AR40
{
    internal class DbcConverter4Selrodex : DbcConverter
    {
        public DbcConverter4Selrodex(DbcAttributes4Selrodex attributes) : base(arM40.Oem.Selrodex, attributes)
        {
        }

        /// <summary>
        /// Always reports Extended, so this result is never null.
        /// </summary>
        protected override arM40.CanTpAddressingFormat? getFunctionalAddressingFormat()
        {
            return arM40.CanTpAddressingFormat.Extended;
        }
    }
}
