namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class SomeipProvidedEventGroup
	/// <summary>
	/// Implementation of interface <see cref="ISomeipProvidedEventGroup"/>
	/// </summary>
	internal class SomeipProvidedEventGroup : Referrable, ISomeipProvidedEventGroup
	{
		#region variables

		/// <summary>
		/// This is fixed at construction and not checked for null, unlike MulticastThreshold, which
		/// stays writable.
		/// </summary>
		private readonly ISomeipEventGroup eventGroup;
		/// <summary>
		/// Null means no threshold is configured.
		/// </summary>
		private long? multicastThreshold = null;
		#endregion variables

		#region constructor
		/// <summary>
		/// Constructor of class <see cref="SomeipProvidedEventGroup"/>.
		/// </summary>
		public SomeipProvidedEventGroup(string package, string shortName, ISomeipEventGroup eventGroup)
		: base(package, shortName)
		{
			// The base receives no description, only a package and a short name.
			this.eventGroup = eventGroup;
		}
		#endregion constructor

		#region ISomeipProvidedEventGroup implementation

		#region ISomeipProvidedEventGroup readonly

		/// <summary>
		/// SomeIP event group reference of the ProvidedEventGroup.
		/// </summary>
		public ISomeipEventGroup EventGroup
		{
			get { return this.eventGroup; }
		}

		#endregion readonly

		#region ISomeipProvidedEventGroup writable 
		/// <summary> 
		/// Multicast threshold of the ProvidedEventGroup.
		/// </summary>
		public long? MulticastThreshold
		{
			get	{ return this.multicastThreshold; }
			set	{ this.multicastThreshold = value; }
		}

		#endregion writable

		#endregion ISomeipProvidedEventGroup implementation
	}
	#endregion class SomeipProvidedEventGroup
}
