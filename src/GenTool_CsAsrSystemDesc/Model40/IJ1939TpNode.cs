/*
 * Declares a named J1939 TP node that belongs to a J1939 TP configuration and ties a communication
 * connector to a TP address.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IJ1939TpNode

    public interface IJ1939TpNode : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IJ1939TpConfig Parent { get; }

        ICommunicationConnector Connector { get; }

        ITpAddress TpAddress { get; }
    }

    #endregion IJ1939TpNode
}
