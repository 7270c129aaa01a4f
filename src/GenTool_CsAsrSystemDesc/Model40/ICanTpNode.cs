/*
 * A CAN Tp node in an ICanTpConfig. Its connector and Tp address are given to CreateCanTpNode and
 * are read-only here, while the wait count and timing values are optional and settable.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICanTpNode : IIdentifiable, IExtractable
    {

        #region Properties

        ICanTpConfig Parent { get; }
        ICommunicationConnector Connector { get; }
        ICanTpAddress TpAddress { get; }
        long? MaxFcWait { get; set; }
        double? StMin { get; set; }
        double? TimeoutAr { get; set; }
        double? TimeoutAs { get; set; }

        #endregion
    }
}
