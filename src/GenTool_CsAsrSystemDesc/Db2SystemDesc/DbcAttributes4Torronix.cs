/*
 * Refines the base CAN message classification for Torronix. It takes the base type and remaps
 * three cases; each check needs a different base result, so at most one remap applies. Any other
 * type is returned unchanged.
 */
using System;
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal class DbcAttributes4Torronix : DbcAttributes
    {
        public DbcAttributes4Torronix(IAttributeDefinitionSet attributeDefinitions, string release)
            : base(attributeDefinitions, release)
        {
        }

        protected override MessageType getCanMessageType(ICANFrame dbCanFrame, DbcAttrCanFrame values)
        {
            MessageType ret = base.getCanMessageType(dbCanFrame, values);

            // Undefined frames longer than the frame limit become SigPhysReq when a positive
            // flow-control id is set. The limit is 64 for FD frames and 8 for others. Example: a
            // non-FD frame with DLC 12 and a positive CanTpFcFrameId.
            if ((ret == MessageType.Undefined) &&
                ((values.IsCanFDMessage && (dbCanFrame.DLC > 64)) || (!values.IsCanFDMessage && (dbCanFrame.DLC > 8))))
            {
                if (values.CanTpFcFrameId.HasValue && (values.CanTpFcFrameId > 0))
                {
                    return MessageType.SigPhysReq;
                }
            }

            // Application frames named with an "_FCM" ending are reclassified as transport
            // protocol frames.
            if ((ret == MessageType.Appl) && dbCanFrame.Name.EndsWith("_FCM"))
            {
                return MessageType.Tp;
            }

            // XCP-Messages trotzdem in den ASR übernehmen
            if (ret == MessageType.Xcp)
            {
                return MessageType.Appl;
            }

            return ret;
        }
    }
}
