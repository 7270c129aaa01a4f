/*
 * Adjusts the base attribute reader's CAN message classification for IXVIVAN by remapping two of
 * the message types it returns.
 */
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal class DbcAttributes4IXVIVAN
        : DbcAttributes
    {
        public DbcAttributes4IXVIVAN(IAttributeDefinitionSet attributeDefinitions, string release)
            : base(attributeDefinitions, release)
        { }

        protected override MessageType getCanMessageType(ICANFrame dbCanFrame, DbcAttrCanFrame values)
        {
            MessageType type = base.getCanMessageType(dbCanFrame, values);
            switch (type)
            {
                // Xcp frames become ordinary application frames, and physical requests become
                // DcmBothReq, which the IXVIVAN converter turns into both functional and physical
                // diagnostic PDUs.
                case MessageType.Xcp:
                    return MessageType.Appl;
                case MessageType.DcmPhysReq:
                    return MessageType.DcmBothReq;
                default:
                    return type;
            }
        }
    }
}
