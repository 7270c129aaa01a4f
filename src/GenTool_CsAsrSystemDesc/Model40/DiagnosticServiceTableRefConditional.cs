/*
 * Wraps a reference to a diagnostic service table together with the set of ECUs it is registered
 * for. It derives from ArObject rather than Identifiable, so it carries no package, short name or
 * description, and RegisterEcu and RegisteredEcus simply forward to a private Extractable helper.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>A diagnostic service table with reference-conditional applicability.</summary>
	internal class DiagnosticServiceTableRefConditional : ArObject, IExtractable, IDiagnosticServiceTableRefConditional
	{
		private readonly Extractable extractable;
		private readonly IDiagnosticServiceTable diagnosticServiceTable;
		public DiagnosticServiceTableRefConditional(IDiagnosticServiceTable diagnosticServiceTable)
		{
			this.extractable = new Extractable();
			this.diagnosticServiceTable = diagnosticServiceTable;
		}
		public void RegisterEcu(IEcuInstance ecuInstance)
		{
			this.extractable.RegisterEcu(ecuInstance);
		}

		public List<IEcuInstance> RegisteredEcus { get { return extractable.RegisteredEcus; } }
		public IDiagnosticServiceTable DiagnosticServiceTable { get { return diagnosticServiceTable; } }

	}
#pragma warning restore 1591
}
