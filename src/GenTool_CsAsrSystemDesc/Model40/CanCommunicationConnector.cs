namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class CanCommunicationConnector
	/// <summary>
	/// Implementation of interface <see cref="ICanCommunicationConnector"/>
	/// </summary>
	internal class CanCommunicationConnector : CommunicationConnector, ICanCommunicationConnector
	{
		#region fields

		// AR4.2
		private long? pncWakeupCanID = null;
		/// <summary>
		/// Null on any of these fields means the attribute is not set. An explicit false or 0 is a
		/// real value.
		/// </summary>
		private bool? pncWakeupCanIDExtended = null;
		/// <summary>
		/// The masks are unsigned 64-bit values, while the CAN ID itself is a signed long.
		/// </summary>
		private ulong? pncWakeupCanIDMask = null;
		/// <summary>
		/// The data mask is stored as a full ulong. Nothing here narrows it to the first data byte
		/// that its summary mentions.
		/// </summary>
		private ulong? pncWakeupDataMask = null;
		private long? pncWakeupDlc = null;
		#endregion fields

		#region constructor
		/// <summary>
		/// Constructor of class <see cref="CanCommunicationConnector"/>.
		/// </summary>
		public CanCommunicationConnector(EcuInstance parent, string package, string shortName, string desc, ICommunicationController commController)
			: base(parent, package, shortName, desc, commController) 
		{
		}
		#endregion constructor

		#region ICanCommunicationConnector implementation
		#region AR4.2
		/// <summary> 
		/// Defines the Can Id of the Partial Network Wake up Frame
		/// </summary>
		public long? PncWakeupCanID
		{
			// This is a plain pass-through with no range check on the ID or its extended flag.
			get { return this.pncWakeupCanID; }
			set { this.pncWakeupCanID = value; }
		}
		/// <summary> 
		/// Defines if the Can Id of the Partial Network Wake up Frame is an extended Id 
		/// </summary>
		public bool? PncWakeupCanIDExtended
		{
			get { return this.pncWakeupCanIDExtended; }
			set { this.pncWakeupCanIDExtended = value; }
		}
		/// <summary> 
		/// Defines a bit mask for filtering the actual Id, all Id's with same filter result are compatible, identical Ids ('000' and '100') are not compatible.
		/// </summary>
		public ulong? PncWakeupCanIDMask
		{
			get { return this.pncWakeupCanIDMask; }
			set { this.pncWakeupCanIDMask = value; }
		}
		/// <summary> 
		/// Defines a bit mask for filtering the first byte of the data in the CAN frame, all Id's with same filter result are compatible, identical Ids ('000' and '100') are not compatible.
		/// </summary>
		public ulong? PncWakeupDataMask
		{
			get { return this.pncWakeupDataMask; }
			set { this.pncWakeupDataMask = value; }
		}
		/// <summary> 
		/// Defines the DLC of the Partial Network Wake up Frame
		/// </summary>
		public long? PncWakeupDlc
		{
			// The DLC is stored without any range check.
			get { return this.pncWakeupDlc; }
			set { this.pncWakeupDlc = value; }
		}
		#endregion AR4.2
		#region terminology handling 

		#endregion terminology handling 
		#endregion ICanCommunicationConnector implementation
	}
	#endregion class CanCommunicationConnector
}
