/*
 * Conditional reference wrapper that exposes one read-only diagnostic connection.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IDiagnosticConnectionRefConditional : IArObject
    {
        #region Properties

        IDiagnosticConnection DiagnosticConnection { get; }

        #endregion
    }
}
