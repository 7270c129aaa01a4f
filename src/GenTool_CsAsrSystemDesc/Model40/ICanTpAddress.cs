/*
 * A CAN Tp address owned by an ICanTpConfig, with a read-only numeric address.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICanTpAddress : IIdentifiable, IExtractable
    {
        #region Properties

        ICanTpConfig Parent { get; }
        long TpAddress { get; }

        #endregion
    }
}
