namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class OvTpIPdu
	/// <summary>
	/// Implementation of interface <see cref="IOvTpIPdu"/>
	/// </summary>
	internal class OvTpIPdu : UserDefinedIPdu, IOvTpIPdu 
	{
		#region fields

		/// <summary>
		/// This is null until assigned through TransmitPdu.
		/// </summary>
		private INPdu transmitPdu;
		/// <summary>
		/// There is no setter. Only the second constructor sets this, otherwise it keeps the
		/// default value of DiagPduType.
		/// </summary>
		private DiagPduType pduType;
		/// <summary>
		/// This is false until set.
		/// </summary>
		private bool isInternal;

		/// <summary>
		/// The OvTp values stay null until set, and null means not configured.
		/// </summary>
		private bool? ovtpPushApplication = null;
		private long? ovtpApplicationId = null;
		private long? ovtpSourceAddress = null;
		/// <summary>
		/// The short and full addresses are stored separately. Setting one never updates the other.
		/// </summary>
		private long? ovtpSourceAddressShort = null;
		private long? ovtpTargetAddress = null;
		private long? ovtpTargetAddressShort = null;
		/// <summary>
		/// This is readonly and defaults to Physical. Only the second constructor can choose
		/// another value.
		/// </summary>
		private readonly TpCommunicationType communicationType = TpCommunicationType.Physical;
		private long? connectionId = null;
		private DcmProtocolType? protocolType = null;

		#endregion

		#region constructor

		/// <summary>
		/// Constructor of class <see cref="OvTpIPdu"/>.
		/// </summary>
		public OvTpIPdu(string package, string shortName, string suffix, string desc, long length)
			: base(package, shortName,  suffix, desc, length)
		{
		}

		/// <summary>
		/// Constructor of class <see cref="OvTpIPdu"/>.
		/// </summary>
		public OvTpIPdu(string package, string shortName, string suffix, string desc,
			            long length, DiagPduType pduType, TpCommunicationType communicationType)
			: base(package, shortName,  suffix, desc, length)
		{
			// Only this constructor sets the PDU type and the communication type.
			this.pduType = pduType;
			this.communicationType = communicationType;
		}

		#endregion

		#region IOvTpIPdu implementation

		#region IOvTpIPdu writeable

		/// <summary>
		/// Defines if the Pdu is internal or not (used in diagnostic communication).
		/// </summary>
		public bool IsInternal
		{
			get	{ return this.isInternal; }
			set { this.isInternal = value; }
		}
		#region OvTp 

		/// <summary>
		/// PushApplication.
		/// </summary>
		public bool? OvtpPushApplication
		{
			get { return ovtpPushApplication; }
			set { ovtpPushApplication = value; }
		}

		/// <summary>
		/// Application ID.		/// </summary>
		public long? OvtpApplicationId
		{
			get { return ovtpApplicationId; }
			set { ovtpApplicationId = value; }
		}

		/// <summary>
		/// Physical source address.		/// </summary>
		public long? OvtpSourceAddress
		{
			get { return ovtpSourceAddress; }
			set { ovtpSourceAddress = value; }
		}

		/// <summary>
		/// Physical source address (deprecated).		/// </summary>
		public long? OvtpSourceAddressShort
		{
			get { return ovtpSourceAddressShort; }
			set { ovtpSourceAddressShort = value; }
		}

		/// <summary>
		/// Physical target address.		/// </summary>
		public long? OvtpTargetAddress
		{
			get { return ovtpTargetAddress; }
			set { ovtpTargetAddress = value; }
		}

		/// <summary>
		/// Physical target address (deprecated).		/// </summary>
		public long? OvtpTargetAddressShort
		{
			get { return ovtpTargetAddressShort; }
			set { ovtpTargetAddressShort = value; }
		}

		#endregion OvTp 
		#endregion IOvTpIPdu writeable

		#region IOvTpIPdu readonly

		/// <summary>
		/// Response on event which is transmitted with this PDU.
		/// </summary>
		public INPdu TransmitPdu
		{
			// This is null until assigned. The value is stored without any check.
			get	{ return this.transmitPdu; }
			set { this.transmitPdu = value; }
		}

		/// <summary>
		/// DiagPduType related with the first byte of PDU
		/// </summary>
		public DiagPduType PduType
		{
			get { return this.pduType; }
		}

		/// <summary>
		/// Defines if message is addressed to specific node or all nodes in cluster.
		/// </summary>
		public TpCommunicationType CommunicationType
		{
			get { return communicationType; }
		}

		/// <summary>
		/// The publicly visible ID of the connection.
		/// </summary>
		public long? ConnectionID
		{
			// Null means no connection ID was given.
			get { return connectionId; }
			set { connectionId = value; }
		}

		/// <summary>
		/// Corresponding protocol is DCM application class dependent and can differ in different AUTOSAR version.
		/// </summary>
		public DcmProtocolType? ProtocolType
		{
			get { return this.protocolType; }
			set { this.protocolType = value; }
		}

		#endregion IOvTpIPdu readonly

		#endregion IOvTpIPdu implementation
	}
	#endregion class OvTpIPdu
}
