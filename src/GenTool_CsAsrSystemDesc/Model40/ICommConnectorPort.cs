/*
 * A port owned by a connector, whose communication direction is read-only.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICommConnectorPort : IIdentifiable, IExtractable
    {
        #region Properties

        ICommunicationConnector Parent { get; }
        CommunicationDirection Direction { get; }

        #endregion
    }
}
