using System;

namespace GenTool_CsAsrSystemDesc.Model40
{

	/// <summary>
	/// J1939NodeName specifies a J1939 specific parameter set, which define the unique name of a J1939 node.
	///
	/// Version 2.2 network configuration model for padding
	/// </summary>

	internal class
	J1939NodeName : ArObject, IJ1939NodeName
	{
		/// <summary>J1939 node, which specifies if the node is arbitrary address capable.</summary>
		private bool? arbitraryAddressCapable = null;

		/// <summary>J1939 node, which specifies the instance, of the ECU node.</summary>
		private long? ecuInstance = null;

		/// <summary>J1939 node, which specifies the function which is provided by the ECU node.</summary>
		private long? function = null;

		/// <summary>J1939 node, which specifies the instance, of the function of the ECU node.</summary>
		private long? functionInstance = null;

		/// <summary>J1939 node, which specifies the unique identity number for the node.</summary>
		private long? identityNumber = null;

		/// <summary>J1939 node, which specifies the industry group, where this ECU node is grouped.</summary>
		private long? industryGroup = null;

		/// <summary>J1939 node, which specifies the defined manufacturer code for the ECU node.</summary>
		private long? manufacturerCode = null;

		/// <summary>J1939 node, which specifies the vehicle system, where this ECU node is assigned to.</summary>
		private long? vehicleSystem = null;

		/// <summary>J1939 node, which specifies the instance of the vehicle system, where this ECU node is assigned to.</summary>
		private long? vehicleSystemInstance = null;


		/// <summary>Create a J1939NodeName.</summary>
		public
		J1939NodeName() : base()
		{
		} // ctor


		/// <summary>
		/// Get/set the J1939 node, which specifies if the node is arbitrary address capable.
		/// </summary>
		public bool? ArbitraryAddressCapable
		{
			// Null means the parameter was not given. No default is substituted and no range is
			// checked by any of these setters.
			get { return this.arbitraryAddressCapable; }
			// Any value is stored as given, including null, which resets the parameter to unset.
			set { this.arbitraryAddressCapable = value; }
		} // ArbitraryAddressCapable


		/// <summary>
		/// Get/set the J1939 node, which specifies the instance, of the ECU node.
		/// </summary>
		public long? ECUInstance
		{
			// All numeric name fields are nullable longs. A caller must test HasValue before
			// reading Value.
			get { return this.ecuInstance; }
			set { this.ecuInstance = value; }
		} // ECUInstance


		/// <summary>
		/// Get/set the J1939 node, which specifies the function which is provided by the ECU node.
		/// </summary>
		public long? Function
		{
			get { return this.function; }
			set { this.function = value; }
		} // Function


		/// <summary>
		/// Get/set the J1939 node, which specifies the instance, of the function of the ECU node.
		/// </summary>
		public long? FunctionInstance
		{
			get { return this.functionInstance; }
			set { this.functionInstance = value; }
		} // FunctionInstance


		/// <summary>
		/// Get/set the J1939 node, which specifies the unique identity number for the node.
		/// </summary>
		public long? IdentityNumber
		{
			// The identity number is kept as given. Uniqueness across nodes is not enforced here.
			get { return this.identityNumber; }
			set { this.identityNumber = value; }
		} // IdentityNumber


		/// <summary>
		/// Get/set the J1939 node, which specifies the industry group, where this ECU node is grouped.
		/// </summary>
		public long? IndustryGroup
		{
			get { return this.industryGroup; }
			set { this.industryGroup = value; }
		} // IndustryGroup


		/// <summary>
		/// Get/set the J1939 node, which specifies the defined manufacturer code for the ECU node.
		/// </summary>
		public long? ManufacturerCode
		{
			get { return this.manufacturerCode; }
			set { this.manufacturerCode = value; }
		} // ManufacturerCode


		/// <summary>
		/// Get/set the J1939 node, which specifies the vehicle system, where this ECU node is assigned to.
		/// </summary>
		public long? VehicleSystem
		{
			get { return this.vehicleSystem; }
			set { this.vehicleSystem = value; }
		} // VehicleSystem


		/// <summary>
		/// Get/set the J1939 node, which specifies the instance of the vehicle system, where this ECU node is assigned to.
		/// </summary>
		public long? VehicleSystemInstance
		{
			get { return this.vehicleSystemInstance; }
			set { this.vehicleSystemInstance = value; }
		} // VehicleSystemInstance
	} // J1939NodeName
} // namespace
