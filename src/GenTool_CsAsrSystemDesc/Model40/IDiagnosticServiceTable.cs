/*
 * A diagnostic service table bound to one ECU instance and protocol kind, both read-only.
 * Diagnostic connections enter it through conditional references that Create and Get identify by
 * the connection object, in the same way IDiagnosticContributionSet handles service tables.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IDiagnosticServiceTable : IIdentifiable, IExtractable
    {
        #region Operations

        IDiagnosticConnectionRefConditional CreateDiagnosticConnectionRefConditional(
            IDiagnosticConnection diagnosticConnection);
        IDiagnosticConnectionRefConditional GetDiagnosticConnectionRefConditional(
            IDiagnosticConnection diagnosticConnection);

        #endregion
        #region Properties

        IEcuInstance EcuInstance { get; }
        string ProtocolKind { get; }
        List<IDiagnosticConnectionRefConditional> DiagnosticConnectionRefConditionals { get; }

        #endregion
    }
}
