using System;

namespace GenTool_CsAsrSystemDesc.Model40
{

	/// <summary>
	/// NmEcu spezifiziert die Netzwerk-Management (NM) spezifische Konfiguration eines Knotens.
	/// Es wird eine eigene Klasse eingeführt um Vereinbarungen, die für Gateways zusätzlich zu den Knotenindividuellen Operationen gelten, von der Modellierung der Cluster-Management Algorithmen zu trennen.
	///
	/// Version 3.0 network configuration model for padding
	/// </summary>

	internal class
	NmEcu : Identifiable, INmEcu
	{
		/// <summary>Holds the parent instance.</summary>
		private readonly NmConfig parent;

		/// <summary>Holds the bus specific ECU</summary>
		private readonly IBusSpecificNmEcu busSpecificNmEcu;

		/// <summary>Holds the ECUInstance this NmEcu is assigned to.</summary>
		private readonly IEcuInstance ecuInstance;

		/// <summary>Holds the NmCoordinator.</summary>
		private NmCoordinator nmCoordinator = null;

		/// <summary>specifies, if the Bus Synchronization is enabled.</summary>
		private bool? nmBusSynchronizationEnabled = null;

		/// <summary>specifies, if the NM is able to handle more than one channel.</summary>
		private bool? nmMultipleChannelsEnabled = null;

		/// <summary>specifies, if the NM detects other nodes on the network.</summary>
		private bool? nmNodeDetectionEnabled = null;

		/// <summary>specifies, if the NM evaluates an added NmNodeIdentifier in the NmPdu.</summary>
		private bool? nmNodeIdEnabled = null;

		/// <summary>specifies, if the ECU uses the passive mode for NM.</summary>
		private bool? nmPassiveModeEnabled = null;

		/// <summary>specifies, if the Bus Synchronization is enabled.</summary>
		private bool? nmPduRxIndicationEnabled = null;

		/// <summary>specifies, if the NM indicates repeated messages.</summary>
		private bool? nmRepeatMsgIndEnabled = null;

		/// <summary>specifies, if the NM is able to handle user data.</summary>
		private bool? nmUserDataEnabled = null;


		/// <summary>
		/// Create a NmEcu.
		/// </summary>
		public
		NmEcu
		(
			NmConfig parent, string package, string shortName, string desc,
			bool canNm, bool j1939Nm, bool frNm,
			IEcuInstance ecuInstance
		) :
		base(package, shortName, desc)
		{
			// Parent and ECU instance are stored before the bus checks, because each branch below
			// may return early.
			this.parent = parent;
			this.ecuInstance = ecuInstance;

			// Only one bus-specific part is kept. CAN wins over J1939, and J1939 wins over
			// FlexRay, when more than one flag is set. With all three flags false,
			// BusSpecificNmEcu stays null.
			if (canNm)
			{
				this.busSpecificNmEcu = new CanNmEcu();
				return;
			}

			if (j1939Nm)
			{
				this.busSpecificNmEcu = new J1939NmEcu();
				return;
			}

			if (frNm)
			{
				this.busSpecificNmEcu = new FlexrayNmEcu();
			}
		} // ctor


		/// <summary>Returns the parent instance.</summary>
		public INmConfig Parent
		{
			get { return this.parent; }
		} // Parent


		/// <summary>Returns the bus specific Ecu.</summary>
		public IBusSpecificNmEcu BusSpecificNmEcu
		{
			get { return this.busSpecificNmEcu; }
		} // BusSpecificNmEcu


		/// <summary>Returns the ECUInstance this NmEcu is assigned to.</summary>
		public IEcuInstance EcuInstance
		{
			get { return this.ecuInstance; }
		} // EcuInstance


		/// <summary>
		/// Get/set the flag if the Bus Synchronization is enabled
		/// </summary>
		public bool? NmBusSynchronizationEnabled
		{
			// Like the other flags, null means the value was never set, which differs from an
			// explicit false.
			get { return this.nmBusSynchronizationEnabled; }
			set { this.nmBusSynchronizationEnabled = value; }
		} // NmBusSynchronizationEnabled


		/// <summary>
		/// Get/set the flag if the NM is able to handle more than one channel
		/// </summary>
		public bool? NmMultipleChannelsEnabled
		{
			get { return this.nmMultipleChannelsEnabled; }
			set { this.nmMultipleChannelsEnabled = value; }
		} // NmMultipleChannelsEnabled


		/// <summary>
		/// Get/set the flag if the NM detects other nodes on the network
		/// </summary>
		public bool? NmNodeDetectionEnabled
		{
			get { return this.nmNodeDetectionEnabled; }
			set { this.nmNodeDetectionEnabled = value; }
		} // NmNodeDetectionEnabled


		/// <summary>
		/// Get/set the flag, if the NM evaluates an added NmNodeIdentifier in the NmPdu.
		/// </summary>
		public bool? NmNodeIdEnabled
		{
			get { return this.nmNodeIdEnabled; }
			set { this.nmNodeIdEnabled = value; }
		} // NmNodeIdEnabled


		/// <summary>
		/// Get/set the flag if the NM ECU uses the passive mode. Values: True or False
		/// </summary>
		public bool? NmPassiveModeEnabled
		{
			get { return this.nmPassiveModeEnabled; }
			set { this.nmPassiveModeEnabled = value; }
		} // NmPassiveModeEnabled


		/// <summary>
		/// Get/set the flag if the Bus Synchronization is enabled
		/// </summary>
		public bool? NmPduRxIndicationEnabled
		{
			get { return this.nmPduRxIndicationEnabled; }
			set { this.nmPduRxIndicationEnabled = value; }
		} // NmPduRxIndicationEnabled


		/// <summary>
		/// Get/set the flag if the NM indicates repeated messages
		/// </summary>
		public bool? NmRepeatMsgIndEnabled
		{
			get { return this.nmRepeatMsgIndEnabled; }
			set { this.nmRepeatMsgIndEnabled = value; }
		} // NmRepeatMsgIndEnabled


		/// <summary>
		/// Get/set the flag if the NM is able to handle user data. Values: True or False
		/// </summary>
		public bool? NmUserDataEnabled
		{
			get { return this.nmUserDataEnabled; }
			set { this.nmUserDataEnabled = value; }
		} // NmUserDataEnabled


		/// <summary>
		/// Creates a NmCoordinator for this NmEcu instance, if one does not already exist.
		/// </summary>
		///
		/// <returns>The created NmCoordinator, null if already existing.</returns>
		public INmCoordinator
		CreateNmCoordinator()
		{
			// A second call returns null instead of the existing coordinator. Use the
			// NmCoordinator property to reach the one already created.
			if (this.nmCoordinator != null)
				return null;
			this.nmCoordinator = new NmCoordinator();
			return this.nmCoordinator;
		}  // CreateNmCoordinator


		/// <summary>
		/// the NM Coordinator.
		/// </summary>
		public INmCoordinator NmCoordinator
		{
			// Null until CreateNmCoordinator has been called once.
			get { return nmCoordinator; }
		} // NmCoordinator
	} // NmEcu
} // namespace
