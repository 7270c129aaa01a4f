/*
 * Maps send-type settings of the Lorvitra database variant onto the two values the converter uses,
 * Cyclic or NoMsgSendType. It reads them either from an attribute definition's default enum text
 * or from a numeric index. The base DbcAttributes is built from the same definitions and release.
 */
using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal class DbcAttributes4Lorvitra : DbcAttributes
    {
        public DbcAttributes4Lorvitra(IAttributeDefinitionSet attributeDefinitions, string release)
            : base(attributeDefinitions, release)
        {
        }

        /// <summary>
        /// The periodic texts FixedPeriodic and EventPeriodic become Cyclic, and the other listed
        /// texts become NoMsgSendType. An unknown text is reported through
        /// writeErrorUnknownDefaultValue and still yields NoMsgSendType, so conversion goes on.
        /// </summary>
        protected override MsgSendType getMsgSendType(IAttributeDefinition definition)
        {
            switch (this.getDefaultEnum(definition))
            {
            case "":
                return MsgSendType.NoMsgSendType;
            case "FixedPeriodic":
                return MsgSendType.Cyclic;
            case "Event":
                return MsgSendType.NoMsgSendType;
            case "EventPeriodic":
                return MsgSendType.Cyclic;
            case "NoMsgSendType":
                return MsgSendType.NoMsgSendType;
            case "NotUsed":
                return MsgSendType.NoMsgSendType;
            default:
                writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
                return MsgSendType.NoMsgSendType;
            }
        }

        /// <summary>
        /// Indices 0 and 5 give Cyclic; 1, 8 and every unlisted index give NoMsgSendType.
        /// </summary>
        protected override MsgSendType getMsgSendType(long msgSendTypeIndex)
        {
            switch (msgSendTypeIndex)
            {
            case 0:
                return MsgSendType.Cyclic;
            case 1:
                return MsgSendType.NoMsgSendType;
            case 5:
                return MsgSendType.Cyclic;
            case 8:
                return MsgSendType.NoMsgSendType;
            default:
                return MsgSendType.NoMsgSendType;
            }
        }
    }
}
