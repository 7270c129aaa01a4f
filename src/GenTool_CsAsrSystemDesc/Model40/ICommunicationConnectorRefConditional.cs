/*
 * Conditional reference wrapper that exposes one read-only communication connector.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICommunicationConnectorRefConditional : IArObject, IExtractable
    {
        #region Properties

        ICommunicationConnector CommunicationConnector { get; }

        #endregion
    }
}
