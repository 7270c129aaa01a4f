/*
 * Defines a get-only contract for objects that reference one diagnostic service table.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IDiagnosticServiceTableRefConditional : IArObject, IExtractable
    {
        #region Properties

        IDiagnosticServiceTable DiagnosticServiceTable { get; }

        #endregion
    }
}
