using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{

	/// <summary>
	/// A service describes common characteristics of services which
	/// are shared by multiple ServiceInterfaceDeployments.
	/// In particular, it specifies the functional interface of service.
	///
	/// A Adapte Service Instance describes the technical interface of a service,
	/// e.g. method- and event-IDs, major- and minor versions.
	/// An ASI is bound to a CommunicationConnector at the latest.
	/// If an ASI is bound to a CommunicationConnector, any other
	/// service interface bound to this CommunicationConnector is
	/// incompatible, regardless of its version.
	///
	/// Network3.0 Model
	/// </summary>

	internal class
	SomeipServiceInterface : ServiceInterfaceDeployment, ISomeipServiceInterface
	{
		/// <summary>Holds the service id of this service interface</summary>
		private readonly long? serviceInterfaceId = null;

		/// <summary>Holds the service major version of this service interface</summary>
		private readonly long? serviceInterfaceMajorVersion = null;

		/// <summary>Holds the service minor version of this service interface</summary>
		private readonly long? serviceInterfaceMinorVersion = null;

		/// <summary>Holds the event groups, key = ShortName, value = Event Group</summary>
		private readonly SortedDictionary<string, SomeipEventGroup>
		allEventGroups = new SortedDictionary<string, SomeipEventGroup>();


		/// <summary>Create a Service Interface Deployment.</summary>
		/// <param name="serviceInterface">The serviceInterface this service interface deployment refers to</param>
		/// <param name="serviceInterfaceId">Optional: The numeric identifier for the service interface.</param>
		/// <param name="serviceInterfaceMajorVersion">Optional: The service interface version major.</param>
		/// <param name="serviceInterfaceMinorVersion">Optional: The service interface version minor.</param>
		public
		SomeipServiceInterface
		(
			string package, string shortName, string desc, IServiceInterface serviceInterface,
			long? serviceInterfaceId, long? serviceInterfaceMajorVersion,
			long? serviceInterfaceMinorVersion
		) : base(package, shortName, desc, serviceInterface)
		{
			// Any of the three values may be null. They are fixed here, since the properties have
			// no setters.
			this.serviceInterfaceId = serviceInterfaceId;
			this.serviceInterfaceMajorVersion = serviceInterfaceMajorVersion;
			this.serviceInterfaceMinorVersion = serviceInterfaceMinorVersion;
		} // ctor


		/// <summary>Returns the service id of this service interface</summary>
		public long? ServiceInterfaceId
		{
			get { return this.serviceInterfaceId; }
		} // ServiceInterfaceId


		/// <summary>Returns the service major version of this service interface</summary>
		public long? ServiceInterfaceMajorVersion
		{
			get { return this.serviceInterfaceMajorVersion; }
		} // ServiceInterfaceMajorVersion


		/// <summary>Returns the service minor version of this service interface</summary>
		public long? ServiceInterfaceMinorVersion
		{
			get { return this.serviceInterfaceMinorVersion; }
		} // ServiceInterfaceMinorVersion


		/// <summary>Creates an event group for this service interface, if one with the same name does not already exist.</summary>
		///
		///<param name="shortName">The name of the event group.</param>
		///<param name="desc">An optional description of  the event group.</param>
		///<param name="eventGroupId">The identifier of the event group.</param>
		///
		/// <returns>The created/requested event group, null if one with the same name exists.</returns>
		public ISomeipEventGroup CreateEventGroup(string shortName, string desc, long? eventGroupId)
		{
			SomeipEventGroup eventGroup;

			// A duplicate short name yields null, not the existing group. A caller that gets null
			// must fetch the existing one with GetEventGroup.
			if (this.allEventGroups.TryGetValue(shortName, out eventGroup))
			{
				return null;
			}
			else
			{
				// The group gets this interface's Package and a reference back to this interface,
				// so all its event groups share one package.
				eventGroup = new SomeipEventGroup(this, this.Package, shortName, desc, eventGroupId);
				// Keys are ordered by the default string comparer of SortedDictionary, and
				// EventGroups returns groups in that order. A null shortName throws already in
				// TryGetValue above.
				this.allEventGroups.Add(shortName, eventGroup);
				return eventGroup;
			}
		} // CreateEventGroup


		/// <summary>Returns an event group of this service interface, null if one with that name does not exist.</summary>
		///
		///<param name="shortName">The name of the event group.</param>
		public ISomeipEventGroup GetEventGroup(string shortName)
		{
			SomeipEventGroup eventGroup;
			// On a miss TryGetValue sets eventGroup to null, and that null is what the caller
			// receives.
			this.allEventGroups.TryGetValue(shortName, out eventGroup);
			return eventGroup;
		} // GetEventGroup


		/// <summary>Returns all event groups of this service interface, sorted by shortname.</summary>
		public List<ISomeipEventGroup> EventGroups
		{
			get
			{
				// A new list is built on each read, in key order. Adding to it or removing from it
				// does not change this interface's event groups.
				List<ISomeipEventGroup> tmp = new List<ISomeipEventGroup>();

				foreach (KeyValuePair<string, SomeipEventGroup> nameEventGroupPair in this.allEventGroups)
				{
					tmp.Add(nameEventGroupPair.Value);
				}

				return tmp;
			}
		} // EventGroups
	} // SomeipServiceInterface
} // namespace
