/*
 * Selrodex DBC converter built on the non-AR40 model. It only changes functional addressing, which
 * it sets to the Extended CAN TP format every time.
 */
using arM = GenTool_CsAsrSystemDesc.Model;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal class DbcConverter4Selrodex : DbcConverter
    {
        public DbcConverter4Selrodex(DbcAttributes4Selrodex attributes) : base(arM.Oem.Selrodex, attributes)
        {
        }

        protected override arM.CanTpAddressingFormat getFunctionalAddressingFormat()
        {
            return arM.CanTpAddressingFormat.Extended;
        }
    }
}
