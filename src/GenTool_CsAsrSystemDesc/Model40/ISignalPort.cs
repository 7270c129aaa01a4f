/*
 * Describes the port of an I-SIGNAL inside a communication connector. The parent connector,
 * package, name, description and direction go to the CommConnectorPort base, while the optional
 * timeout, timeout action, substitution value and init value are kept here.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>The port of an I-SIGNAL within a communication connector.</summary>
	internal class ISignalPort : CommConnectorPort, IISignalPort
	{
		/// <summary>
		/// All five settings start as null, meaning not configured, and the setters accept null to
		/// clear a value again.
		/// </summary>
		private double? firstTimeout = null;
		private double? timeout = null;
		private TimeoutAction? timeoutAction = null;
		private double? timeoutSubstitutionValue = null;
		private double? initValue = null;
		public ISignalPort(CommunicationConnector parent, string package, string shortName, 
		                   string desc, CommunicationDirection direction) : 
		                   base(parent, package, shortName, desc, direction)
		{}
		public double? FirstTimeout { get { return this.firstTimeout; } set { this.firstTimeout = value; } }
		public double? Timeout {get { return this.timeout; } set { this.timeout = value; } }
		public TimeoutAction? TimeoutAction {get { return this.timeoutAction; } set { this.timeoutAction = value; } }
		public double? TimeoutSubstitutionValue {get { return this.timeoutSubstitutionValue; } set { this.timeoutSubstitutionValue = value; } }
		public double? InitValue {get { return this.initValue; } set { this.initValue = value; } }
#pragma warning restore 1591
	}
}
