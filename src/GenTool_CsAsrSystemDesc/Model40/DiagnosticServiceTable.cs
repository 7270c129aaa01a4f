/*
 * Keeps a diagnostic service table tied to one ECU instance and protocol kind, plus a set of
 * conditional references to diagnostic connections. CreateDiagnosticConnectionRefConditional wraps
 * a connection and stores it under a key built from the connection's short name.
 * GetDiagnosticConnectionRefConditional looks it up by the same key, and
 * DiagnosticConnectionRefConditionals lists the references in sorted key order. ECU registration
 * goes to a private Extractable.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	internal class DiagnosticServiceTable : Identifiable, IDiagnosticServiceTable
	{
		private readonly Extractable extractable;
		private readonly IEcuInstance ecuInstance;
		private readonly string         protocolKind;
		/// <summary>
		/// Keyed by makeKey of the connection's short name alone, so two connections with equal
		/// short names share one entry. SortedDictionary keeps the listing ordered by that key.
		/// </summary>
		private readonly SortedDictionary<string,DiagnosticConnectionRefConditional>	allDiagnosticConnectionRefConditionals = new SortedDictionary<string,DiagnosticConnectionRefConditional>();
		

		public DiagnosticServiceTable( string  package,
			string  shortName,
			string  desc,
			IEcuInstance  ecuInstance,
			string protocolKind )
			: base( package, 
				shortName,
				desc)
		{
			extractable = new Extractable();
			this.ecuInstance = ecuInstance;
			this.protocolKind = protocolKind;
		}

        public void RegisterEcu(IEcuInstance ecuInstance) => extractable.RegisterEcu(ecuInstance);
        public List<IEcuInstance> RegisteredEcus => extractable.RegisteredEcus;

        public IEcuInstance EcuInstance => ecuInstance;
        public string ProtocolKind => protocolKind;
        /// <summary>
        /// Returns null for a null connection and also when a reference with the same key already
        /// exists, so the first reference for a key stays. A caller that needs the stored object
        /// after a duplicate must call GetDiagnosticConnectionRefConditional.
        /// </summary>
        public IDiagnosticConnectionRefConditional CreateDiagnosticConnectionRefConditional(IDiagnosticConnection diagnosticConnection)
		{
			if (diagnosticConnection == null) return null;

			var key= makeKey(diagnosticConnection.ShortName);
			if (allDiagnosticConnectionRefConditionals.TryGetValue(key, out DiagnosticConnectionRefConditional diagnosticConnectionRefConditional)) return null;
			diagnosticConnectionRefConditional = new DiagnosticConnectionRefConditional(diagnosticConnection);
			allDiagnosticConnectionRefConditionals.Add(key, diagnosticConnectionRefConditional);
			return diagnosticConnectionRefConditional;
		}

		public IDiagnosticConnectionRefConditional GetDiagnosticConnectionRefConditional(IDiagnosticConnection diagnosticConnection)
        {
			if (diagnosticConnection == null) return null;

			var key = makeKey(diagnosticConnection.ShortName);
			// TryGetValue leaves the out variable null when the key is absent, so an unknown
			// connection yields null rather than an exception.
			allDiagnosticConnectionRefConditionals.TryGetValue(key, out DiagnosticConnectionRefConditional diagnosticConnectionRefConditional);
			return diagnosticConnectionRefConditional;
		}

		/// <summary>
		/// Builds a new list on every read, so changing the returned list does not change the
		/// table.
		/// </summary>
		public List<IDiagnosticConnectionRefConditional> DiagnosticConnectionRefConditionals { get{
				var allI = new List<IDiagnosticConnectionRefConditional>();
				foreach (var item in allDiagnosticConnectionRefConditionals)
				{
					allI.Add(item.Value);
				}
				return allI;
		}}
	}
}
