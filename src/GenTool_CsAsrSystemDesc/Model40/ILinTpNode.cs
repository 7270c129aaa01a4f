/*
 * Declares a named LIN TP node in a LIN TP configuration, tying a communication connector to a TP
 * address.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinTpNode

    public interface ILinTpNode : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        ILinTpConfig Parent { get; }

        ICommunicationConnector Connector { get; }

        ITpAddress TpAddress { get; }
    }

    #endregion ILinTpNode
}
