/*
 * A CAN Tp channel belonging to an ICanTpConfig. Its optional ID and mode are read-only through
 * this interface.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICanTpChannel : IIdentifiable, IExtractable
    {

        #region Properties

        ICanTpConfig Parent { get; }
        long? ChannelID { get; }
        CanTpChannelMode? ChannelMode { get; }

        #endregion
    }
}
