namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class IPduPort
	/// <summary>
	/// Implementation of interface <see cref="IIPduPort"/>
	/// </summary>
	internal class IPduPort : CommConnectorPort, IIPduPort
	{
		#region fields


		// AR4.2
		private IPduSignalProcessing? iPduSignalProcessing = null;


		#region AR4.2
		/// <summary> 
		/// Defines whether security verification is performed for received PDUs.
		/// </summary>
		private bool? rxSecurityVerification = null;
		#endregion AR4.2
		#endregion fields

		#region constructor
		/// <summary>
		/// Constructor of class <see cref="IPduPort"/>.
		/// </summary>
		public IPduPort(CommunicationConnector parent, string package, string shortName, string desc, CommunicationDirection direction)
			: base(parent, package, shortName, desc, direction) 
		{
		}
		#endregion constructor

		#region IIPduPort implementation
		/// <summary>
		/// IPduSignalProcessing can be set to IMMEDIATE or DEFERRED and allows the specification if the signal in a received IPDU shall be processed immediately or after a csIntegrity/csCertificate is available. The setting has be realized by DeferredIPduSender. This attribute defines the indication whether signal processing of this PduPort is IMMEDIATE or DEFERRED.
		/// </summary>
		public IPduSignalProcessing? IPduSignalProcessing
		{
			// Null means signal processing is not configured. Any enum value is stored as is.
			get { return iPduSignalProcessing; }
			set { iPduSignalProcessing = value; }
		}
		#region AR4.2
		/// <summary> 
		/// Defines whether security verification is performed for received PDUs.
		/// </summary>
		public bool? RxSecurityVerification
		{
			// Null separates "not configured" from an explicit false.
			get { return this.rxSecurityVerification; }
			set { this.rxSecurityVerification = value; }
		}
		#endregion AR4.2
		#endregion IIPduPort implementation
	}
	#endregion class IPduPort
}
