/*
 * Enumerations for extension settings: signal and PDU send types, signal processing mode and PNC
 * gateway role. The first member of each is value 0, the default.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    public enum SignalSendType
    {
        None,
        Cyclic,
        OnWrite,
        OnWriteWithRepetition,
        OnChange,
        OnChangeWithRepetition,
        IfActive,
        IfActiveWithRepetition
    }

    public enum PduSendType
    {
        None,
        Cyclic,
        IfActive
    }

    public enum SignalProcessing
    {
        Defered,
        Immediate
    }

    public enum PncGatewayType
    {
        None,
        Active,
        Passive
    }
}
