/*
 * Wraps a reference to one diagnostic connection so it can be held as a model object; the
 * referenced connection is fixed at construction and exposed read-only.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class DiagnosticConnectionRefConditional : ArObject, IDiagnosticConnectionRefConditional
    {
        private readonly IDiagnosticConnection diagnosticConnection;

        public DiagnosticConnectionRefConditional(IDiagnosticConnection diagnosticConnection)
        {
            this.diagnosticConnection = diagnosticConnection;
        }

        public IDiagnosticConnection DiagnosticConnection
        {
            get
            {
                return diagnosticConnection;
            }
        }
    }
}
