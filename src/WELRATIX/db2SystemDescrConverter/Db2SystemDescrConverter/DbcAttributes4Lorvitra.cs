using Vector.COMdbLib;

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    internal class DbcAttributes4Lorvitra : DbcAttributes
    {
        public DbcAttributes4Lorvitra(IAttributeDefinitionSet attributeDefinitions, string release)
            : base(attributeDefinitions, release)
        {
        }

        protected override Model.MsgSendType getMsgSendType(IAttributeDefinition definition)
        {
            switch (this.getDefaultEnum(definition))
            {
            case "":
                return Model.MsgSendType.NoMsgSendType;
            case "FixedPeriodic":
                return Model.MsgSendType.Cyclic;
            case "Event":
                return Model.MsgSendType.NoMsgSendType;
            case "EventPeriodic":
                return Model.MsgSendType.Cyclic;
            case "NoMsgSendType":
                return Model.MsgSendType.NoMsgSendType;
            case "NotUsed":
                return Model.MsgSendType.NoMsgSendType;
            default:
                writeErrorUnknownDefaultValue(definition.Name, getDefaultEnum(definition));
                return Model.MsgSendType.NoMsgSendType;
            }
        }

        protected override Model.MsgSendType getMsgSendType(long msgSendTypeIndex)
        {
            switch (msgSendTypeIndex)
            {
            case 0:
                return Model.MsgSendType.Cyclic;
            case 1:
                return Model.MsgSendType.NoMsgSendType;
            case 5:
                return Model.MsgSendType.Cyclic;
            case 8:
                return Model.MsgSendType.NoMsgSendType;
            default:
                return Model.MsgSendType.NoMsgSendType;
            }
        }
    }
}
