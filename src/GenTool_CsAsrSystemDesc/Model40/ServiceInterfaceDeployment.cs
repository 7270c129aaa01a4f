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

	internal abstract class
	ServiceInterfaceDeployment : Identifiable, IServiceInterfaceDeployment
	{
		/// <summary>Holds all extractable characteristics</summary>
		private readonly Extractable extractable;

		/// <summary>Holds the service interface this service interface deployment refers to </summary>
		private readonly IServiceInterface serviceInterface;

		/// <summary>Holds the event deployments, key = ShortName, value = someip event</summary>
		private readonly SortedDictionary<string, SomeipEvent>
		allEventDeployments = new SortedDictionary<string, SomeipEvent>();

		/// <summary>Holds the field deployments, key = ShortName, value = someip field</summary>
		private readonly SortedDictionary<string, SomeipField>
		allFieldDeployments = new SortedDictionary<string, SomeipField>();

		/// <summary>Holds the method deployments, key = ShortName, value = someip method</summary>
		private readonly SortedDictionary<string, SomeipMethod>
		allMethodDeployments = new SortedDictionary<string, SomeipMethod>();


		/// <summary>
		/// Only called by derived classes, i.e. CIP Service Instance or Adapt Service Instance.
		/// </summary>
		///
		/// <param name="serviceInterface">
		/// The service interface this service interface deployment refers to
		/// </param>
		protected ServiceInterfaceDeployment(
			string package, string shortName, string desc, IServiceInterface serviceInterface
		) : base(package, shortName, desc)
		{
			// A new deployment starts with no event, field or method deployments.
			this.extractable = new Extractable();
			this.serviceInterface = serviceInterface;
		} // ctor


		/// <summary>
		/// Register an EcuInstance this object is assigned to.
		/// </summary>
		public void RegisterEcu
		(IEcuInstance ecuInstance)
		{
			this.extractable.RegisterEcu(ecuInstance);
		} // RegisterEcu


		/// <summary>Returns all registered ECU names, sorted by name.</summary>
		public List<IEcuInstance> RegisteredEcus
		{
			get { return this.extractable.RegisteredEcus; }
		} // RegisteredEcus


		/// <summary>
		/// Returns the service interface this service interface deployment refers to
		/// </summary>
		public IServiceInterface ServiceInterface
		{
			get { return this.serviceInterface; }
		} // ServiceInterface


		/// <summary>Creates an event deployment for this service interface, if one with the same name does not already exist.</summary>
		///
		///<param name="shortName">The name of the event (deployment).</param>
		///<param name="desc">An optional description of the event (deployment).</param>
		///<param name="event_">The event this event deployment refers to.</param>
		///<param name="eventId">Optional: The numeric identifier for the event deployment.</param>
		///<param name="transportProtocol">
		/// The type of transport protocol to use for this event deployment
		/// or null if the event deployment is a FireForget event deployment.
		/// </param>
		///
		/// <returns>The created/requested event deployment, null if one with the same name exists.</returns>
		public ISomeipEvent CreateEventDeployment(
			string shortName, string desc, IVariableDataPrototype event_,
			long? eventId, TransportLayerProtocol? transportProtocol
		)
		{
			SomeipEvent sipEvent;

			// A duplicate shortName returns null and leaves the existing deployment untouched, so
			// callers must use GetEventDeployment to reach it. A null shortName makes
			// SortedDictionary throw ArgumentNullException.
			if (this.allEventDeployments.TryGetValue(shortName, out sipEvent))
			{
				return null;
			}
			else
			{
				// The event takes this deployment as parent and this deployment's Package, not a
				// package of its own. Events, fields and methods use separate dictionaries, so one
				// shortName may appear in each.
				sipEvent = new SomeipEvent(this, this.Package, shortName, desc, event_, eventId, transportProtocol);
				this.allEventDeployments.Add(shortName, sipEvent);
				return sipEvent;
			}
		} // CreateEventDeployment


		/// <summary>Returns an event deployment of this service interface, null if one with that name does not exist.</summary>
		///
		///<param name="shortName">The name of the event (deployment).</param>
		public ISomeipEvent GetEventDeployment(string shortName)
		{
			SomeipEvent sipEvent;
			// On a miss TryGetValue sets sipEvent to null, which is what is returned.
			this.allEventDeployments.TryGetValue(shortName, out sipEvent);
			return sipEvent;
		} // GetEventDeployment


		/// <summary>Returns all event deployments of this service interface, sorted by shortname.</summary>
		public List<ISomeipEvent> EventDeployments
		{
			get
			{
				// A new list is built on every call, ordered by the dictionary's key comparer.
				// Changing it does not add or remove deployments.
				List<ISomeipEvent> tmp = new List<ISomeipEvent>();

				foreach (KeyValuePair<string, SomeipEvent> nameSomeipEventPair in this.allEventDeployments)
				{
					tmp.Add(nameSomeipEventPair.Value);
				}

				return tmp;
			}
		} // EventDeployments


		/// <summary>Creates a field deployment for this service interface, if one with the same name does not already exist.</summary>
		///
		///<param name="shortName">The name of the field (deployment).</param>
		///<param name="desc">An optional description of the field (deployment).</param>
		///<param name="field">The field this field deployment refers to.</param>
		///
		/// <returns>The created/requested field deployment, null if one with the same name exists.</returns>
		public ISomeipField CreateFieldDeployment(string shortName, string desc, IField field)
		{
			SomeipField sipField;

			// Same rule as events: a duplicate name returns null, and a null name throws.
			if (this.allFieldDeployments.TryGetValue(shortName, out sipField))
			{
				return null;
			}
			else
			{
				// No identifier or transport protocol is given here. Those belong to the getter,
				// setter and notifier created on the field itself.
				sipField = new SomeipField(this, this.Package, shortName, desc, field);
				this.allFieldDeployments.Add(shortName, sipField);
				return sipField;
			}
		} // CreateFieldDeployment


		/// <summary>Returns a field deployment of this service interface, null if one with that name does not exist.</summary>
		///
		///<param name="shortName">The name of the field (deployment).</param>
		public ISomeipField GetFieldDeployment(string shortName)
		{
			SomeipField sipField;
			this.allFieldDeployments.TryGetValue(shortName, out sipField);
			return sipField;
		} // GetFieldDeployment


		/// <summary>Returns all field deployments of this service interface, sorted by shortname.</summary>
		public List<ISomeipField> FieldDeployments
		{
			get
			{
				List<ISomeipField> tmp = new List<ISomeipField>();

				foreach (KeyValuePair<string, SomeipField> nameSomeipFieldPair in this.allFieldDeployments)
				{
					tmp.Add(nameSomeipFieldPair.Value);
				}

				return tmp;
			}
		} // FieldDeployments


		/// <summary>Creates a method deployment for this service interface, if one with the same name does not already exist.</summary>
		///
		///<param name="shortName">The name of the method (deployment).</param>
		///<param name="desc">An optional description of the method (deployment).</param>
		///<param name="method">The method this method deployment refers to.</param>
		///<param name="methodId">Optional: The numeric identifier for the method deployment.</param>
		///<param name="transportProtocol">
		/// The type of transport protocol to use for this method deployment.
		/// </param>
		///
		/// <returns>The created/requested method deployment, null if one with the same name exists.</returns>
		public ISomeipMethod CreateMethodDeployment(
			string shortName, string desc, IClientServerOperation method,
			long? methodId, TransportLayerProtocol? transportProtocol
		)
		{
			SomeipMethod sipMethod;

			// Same rule as events: a duplicate name returns null, and a null name throws.
			if (this.allMethodDeployments.TryGetValue(shortName, out sipMethod))
			{
				return null;
			}
			else
			{
				// Receives this deployment's Package, as events and fields do.
				sipMethod = new SomeipMethod(this, this.Package, shortName, desc, method, methodId, transportProtocol);
				this.allMethodDeployments.Add(shortName, sipMethod);
				return sipMethod;
			}
		} // CreateMethodDeployment


		/// <summary>Returns a method deployment of this service interface, null if one with that name does not exist.</summary>
		///
		///<param name="shortName">The name of the method (deployment).</param>
		public ISomeipMethod GetMethodDeployment(string shortName)
		{
			SomeipMethod sipMethod;
			// On a miss TryGetValue sets sipMethod to null, which is what is returned.
			this.allMethodDeployments.TryGetValue(shortName, out sipMethod);
			return sipMethod;
		} // GetMethodDeployment


		/// <summary>Returns all method deployments of this service interface, sorted by shortname.</summary>
		public List<ISomeipMethod> MethodDeployments
		{
			get
			{
				List<ISomeipMethod> tmp = new List<ISomeipMethod>();

				foreach (KeyValuePair<string, SomeipMethod> nameSomeipMethodPair in this.allMethodDeployments)
				{
					tmp.Add(nameSomeipMethodPair.Value);
				}

				return tmp;
			}
		} // MethodDeployments
	} // ServiceInterfaceDeployment
} // namespace
