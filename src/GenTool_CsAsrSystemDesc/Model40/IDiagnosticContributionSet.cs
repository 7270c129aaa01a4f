/*
 * Links ECU instances and diagnostic service tables. ECU instances are added singly and can be
 * checked with ContainsEcuInstance. Service tables are wrapped in conditional references, which
 * are created and looked up by the table object itself, not by name.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IDiagnosticContributionSet : IIdentifiable, IExtractable
    {

        #region Operations

        void AddEcuInstance(IEcuInstance ecuInstance);
        bool ContainsEcuInstance(IEcuInstance ecuInstance);
        IDiagnosticServiceTableRefConditional CreateDiagnosticServiceTableRefConditional(
            IDiagnosticServiceTable diagnosticServiceTable);
        IDiagnosticServiceTableRefConditional GetDiagnosticServiceTableRefConditional(
            IDiagnosticServiceTable diagnosticServiceTable);

        #endregion
        #region Properties

        List<IEcuInstance> EcuInstances { get; }
        List<IDiagnosticServiceTableRefConditional> DiagnosticServiceTableRefConditionals { get; }

        #endregion
    }
}
