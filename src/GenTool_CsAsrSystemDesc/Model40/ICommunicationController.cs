/*
 * Base controller contract: an identifiable element whose read-only parent is an ECU instance.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICommunicationController : IIdentifiable
    {
        #region Properties

        IEcuInstance Parent { get; }

        #endregion
    }
}
