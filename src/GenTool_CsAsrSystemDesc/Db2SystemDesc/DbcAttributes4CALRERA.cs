/*
 * Interprets DBC attributes for one configuration. The constructor runs two base checks and
 * records whether the platform string is exactly "19PF", and that flag picks one of two
 * classification paths in getCanMessageType. The send-type and function-type overrides map certain
 * attribute indices to "no type" and pass every other index to the base class.
 */
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal class DbcAttributes4CALRERA : DbcAttributes
    {
        /// <summary>
        /// Set once in the constructor. The comparison is case-sensitive, so "19pf" or a null
        /// platform gives false.
        /// </summary>
        private readonly bool is19PF;

        public DbcAttributes4CALRERA(IAttributeDefinitionSet attributeDefinitions, string release, string platform)
            : base(attributeDefinitions, release)
        {
            checkGenMsgILSupport();
            checkGenMsgCycleTime();

            is19PF = (platform == "19PF");
        }

        public bool Is19PF
        {
            get { return is19PF; }
        }

        protected override MessageType getCanMessageType(ICANFrame dbCanFrame, DbcAttrCanFrame values)
        {
            // Masking clears bit 31 so a frame-format flag cannot affect the range tests; for
            // example, 0x80000450 becomes 0x450.
            long id = dbCanFrame.ID & (uint)0x7FFFFFFF;

            if (is19PF == true)
            {
                // On 19PF, the NM flags come from the configured ranges, which include the base
                // but not base plus count. With base 0x500 and count 0x40, IDs 0x500 to 0x53F are
                // flagged. The base class then chooses the type.
                if (nmAsrBaseAddress != null && nmAsrMessageCount != null)
                    if (id >= nmAsrBaseAddress && id < nmAsrBaseAddress + nmAsrMessageCount)
                        values.NmAsrMessage = true;

                if (nmBaseAddress != null && nmMessageCount != null)
                    if (id >= nmBaseAddress && id < nmBaseAddress + nmMessageCount)
                        values.NmMessage = true;

                return base.getCanMessageType(dbCanFrame, values);
            }

            // Off 19PF, fixed ID ranges override the base class: 0x700 to 0x7FF is application and
            // 0x440 to 0x47F is NM.
            if (id >= 0x700 && id <= 0x7EF)
                return MessageType.Appl;

            if (id >= 0x7F0 && id <= 0x7FF)
                return MessageType.Appl;

            if (id >= 0x440 && id <= 0x47F)
                return MessageType.Nm;

            MessageType messageType = base.getCanMessageType(dbCanFrame, values);
            // On this path the base result Xcp is reported as application.
            if (messageType == MessageType.Xcp)
                return MessageType.Appl;
            return messageType;
        }

        protected override MsgSendType getMsgSendType(long msgSendTypeIndex)
        {
            if (msgSendTypeIndex >= 1 && msgSendTypeIndex <= 7)
                return MsgSendType.NoMsgSendType;
            return base.getMsgSendType(msgSendTypeIndex);
        }

        protected override SigSendType getSigSendType(long sigSendTypeIndex)
        {
            if (sigSendTypeIndex == 2 || sigSendTypeIndex == 4 || sigSendTypeIndex == 6)
                return SigSendType.NoSigSendType;
            return base.getSigSendType(sigSendTypeIndex);
        }

        protected override SigFuncType getSigFuncType(long sigFuncTypeIndex)
        {
            if (sigFuncTypeIndex >= 1 && sigFuncTypeIndex <= 6)
                return SigFuncType.NoFunction;
            if (sigFuncTypeIndex >= 8 && sigFuncTypeIndex <= 10)
                return SigFuncType.NoFunction;
            return base.getSigFuncType(sigFuncTypeIndex);
        }
    }
}
