/*
 * Configures the generic DBC converter for one OEM value with NM user-data handling switched off.
 * No frame counts as an NM user-data message, no signal counts as an NM signal, and setNmUserData
 * leaves the NM PDU as it is.
 */
using GenTool_CsAsrSystemDesc.DbExtension;
using GenTool_CsAsrSystemDesc.Model;
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal class DbcConverter4Ford : DbcConverter
    {
        public DbcConverter4Ford(DbcAttributes4Ford attributes)
            : base(Oem.Ford, attributes)
        {
        }

        protected override bool isNmUserDataMessage(IFrameOrPDU dbFrameOrPDU)
        {
            return false;
        }

        protected override bool isNmSignal(IFrameOrPDU dbFrameOrPDU, long bitPosition)
        {
            return false;
        }

        protected override void setNmUserData(DbcAttrCanBus attrCanBus, ICANFrame dbCanFrame, string clSuffix, string frSuffix, INmPdu arNmPdu, SystemManager arSystemManager)
        {
        }
    }
}
