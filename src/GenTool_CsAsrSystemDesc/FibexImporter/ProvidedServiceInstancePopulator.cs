/*
 * Reads one provided service instance of an application endpoint, including its service discovery
 * server settings and its event handlers. The ID attribute selects the instance from the endpoint
 * and marks it resolved; until then GetDataPopulator returns null and other attributes are
 * dropped. Leaf values are written through static PropertyInfo fields that are looked up once.
 * Wrapper elements such as SD-SERVER-PARAMETER return this populator, so their children come back
 * through the same dispatch. The nested EventHandlerPopulator creates one event handler per
 * EVENT-HANDLER element and fills its consumed event group links and multicast address in the same
 * way.
 */
#region
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;
#endregion

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class ProvidedServiceInstancePopulator : ElementPopulator
	{
		#region Constants

		private const string ANNOUNCE_CYCLIC_DELAY = "ANNOUNCE-CYCLIC-DELAY";

		private const string CONSUMED_EVENT_GROUP_REF = "CONSUMED-EVENT-GROUP-REF";

		private const string CONSUMED_EVENT_GROUP_REFS = "CONSUMED-EVENT-GROUP-REFS";

		private const string EVENT_HANDLER = "EVENT-HANDLER";

		private const string EVENT_HANDLERS = "EVENT-HANDLERS";

		private const string INITIAL_ANNOUNCE_BEHAVIOR = "INITIAL-ANNOUNCE-BEHAVIOR";

		private const string INITIAL_DELAY = "INITIAL-DELAY";

		private const string INITIAL_REPETITIONS_BASE_DELAY = "INITIAL-REPETITIONS-BASE-DELAY";

		private const string INITIAL_REPETITIONS_MAX = "INITIAL-REPETITIONS-MAX";

		private const string INSTANCE_IDENTIFIER = "INSTANCE-IDENTIFIER";

		private const string MAX_VALUE = "MAX-VALUE";

		private const string MIN_VALUE = "MIN-VALUE";

		private const string QUERY_RESPONSE_DELAY = "QUERY-RESPONSE-DELAY";

		private const string SD_SERVER_PARAMETER = "SD-SERVER-PARAMETER";

		private const string SERVICE_INTERFACE_REF = "SERVICE-INTERFACE-REF";

		private const string TTL = "TTL";

		#endregion

		/// <summary>
		/// Shared by all instances; filled in the ID branch of AttributeValue from the runtime type
		/// of the first resolved service instance.
		/// </summary>
		private static PropertyInfo PROP_ANNOUNCE_CYCLIC_DELAY;

		private static PropertyInfo PROP_INITIAL_DELAY_MAX_VALUE;

		private static PropertyInfo PROP_INITIAL_DELAY_MIN_VALUE;

		private static PropertyInfo PROP_INITIAL_REPETITIONS_BASE_DELAY;

		private static PropertyInfo PROP_INITIAL_REPETITIONS_MAX;

		private static PropertyInfo PROP_INSTANCE_IDENTIFIER;

		private static PropertyInfo PROP_QUERY_RESPONSE_DELAY_MAX_VALUE;

		private static PropertyInfo PROP_QUERY_RESPONSE_DELAY_MIN_VALUE;

		private static PropertyInfo PROP_TTL;

		private readonly IApplicationEndpoint currentApplicationEndpoint;

		private IProvidedServiceInstance currentProvidedServiceInstance;

		/// <summary>
		/// Chooses the target of MIN-VALUE and MAX-VALUE. INITIAL-DELAY sets it true and
		/// QUERY-RESPONSE-DELAY sets it false. It starts false and is not reset when an element
		/// ends. A MIN-VALUE seen before either wrapper therefore goes to the query response delay,
		/// and otherwise the last wrapper seen decides.
		/// </summary>
		private bool initialDelay;

		private readonly SystemManager systemManager;

		public ProvidedServiceInstancePopulator(IApplicationEndpoint currentApplicationEndpoint, SystemManager systemManager)
		{
			this.currentApplicationEndpoint = currentApplicationEndpoint;
			this.systemManager = systemManager;
		}

		#region Properties

		public override string AttributeValue
		{
			set
			{
				// The ID attribute must come first, because it selects the service instance that
				// all later attributes and child elements write to.
				if ( attribute == ID )
				{
					currentProvidedServiceInstance = currentApplicationEndpoint.GetProvidedServiceInstance(value);
					currentProvidedServiceInstance.SetResolved();
					// PROP_INSTANCE_IDENTIFIER stands for the whole group of lookups below, which
					// run only for the first instance resolved.
					if ( PROP_INSTANCE_IDENTIFIER != null )
					{
						return;
					}

					PROP_INSTANCE_IDENTIFIER = currentProvidedServiceInstance.GetType()
						.GetProperty("InstanceIdentifier");
					PROP_TTL = currentProvidedServiceInstance.GetType()
						.GetProperty("TTL");
					PROP_INITIAL_DELAY_MIN_VALUE = currentProvidedServiceInstance.GetType()
						.GetProperty("InitialDelayMinValue");
					PROP_INITIAL_DELAY_MAX_VALUE = currentProvidedServiceInstance.GetType()
						.GetProperty("InitialDelayMaxValue");
					PROP_INITIAL_REPETITIONS_MAX = currentProvidedServiceInstance.GetType()
						.GetProperty("InitialDelayRepetitionsMax");
					PROP_INITIAL_REPETITIONS_BASE_DELAY = currentProvidedServiceInstance.GetType()
						.GetProperty("InitialDelayRepetitionsBaseDelay");
					PROP_ANNOUNCE_CYCLIC_DELAY = currentProvidedServiceInstance.GetType()
						.GetProperty("AnnounceCyclicDelay");
					PROP_QUERY_RESPONSE_DELAY_MIN_VALUE = currentProvidedServiceInstance.GetType()
						.GetProperty("QueryResponseDelayMinValue");
					PROP_QUERY_RESPONSE_DELAY_MAX_VALUE = currentProvidedServiceInstance.GetType()
						.GetProperty("QueryResponseDelayMaxValue");
				}
				else if ( currentProvidedServiceInstance != null )
				{
					// Attributes that arrive before the ID have no instance to target and are not
					// forwarded.
					base.AttributeValue = value;
				}
			}
		}

                #endregion

		#region Methods

		public override DataPopulator GetDataPopulator(string element)
		{
			if ( currentProvidedServiceInstance == null )
			{
				return null;
			}

			if ( element == INSTANCE_IDENTIFIER )
			{
				return new LongValuePopulator(currentProvidedServiceInstance, PROP_INSTANCE_IDENTIFIER);
			}

			if ( element == SERVICE_INTERFACE_REF )
			{
				return new ServiceInterfaceRefPopulator(currentProvidedServiceInstance, systemManager);
			}

			// Container elements return this populator so their children are dispatched by this
			// same method. EVENT-HANDLERS, SD-SERVER-PARAMETER and INITIAL-ANNOUNCE-BEHAVIOR carry
			// no value of their own here.
			if ( element == EVENT_HANDLERS )
			{
				return this;
			}

			if ( element == EVENT_HANDLER )
			{
				// Each EVENT-HANDLER element gets a fresh populator, and constructing it creates a
				// new event handler on the instance.
				return new EventHandlerPopulator(currentProvidedServiceInstance, systemManager);
			}

			if ( element == SD_SERVER_PARAMETER )
			{
				return this;
			}

			if ( element == TTL )
			{
				return new LongValuePopulator(currentProvidedServiceInstance, PROP_TTL);
			}

			if ( element == INITIAL_ANNOUNCE_BEHAVIOR )
			{
				return this;
			}

			if ( element == INITIAL_DELAY )
			{
				// Besides returning this populator, INITIAL-DELAY switches MIN-VALUE and MAX-VALUE
				// to the initial delay properties.
				initialDelay = true;
				return this;
			}

			if ( element == INITIAL_REPETITIONS_MAX )
			{
				return new LongValuePopulator(currentProvidedServiceInstance, PROP_INITIAL_REPETITIONS_MAX);
			}

			if ( element == INITIAL_REPETITIONS_BASE_DELAY )
			{
				// The base delay and the cyclic delay are stored as text through
				// StringValuePopulator. The counters above are stored through LongValuePopulator.
				return new StringValuePopulator(currentProvidedServiceInstance, PROP_INITIAL_REPETITIONS_BASE_DELAY);
			}

			if ( element == ANNOUNCE_CYCLIC_DELAY )
			{
				return new StringValuePopulator(currentProvidedServiceInstance, PROP_ANNOUNCE_CYCLIC_DELAY);
			}

			if ( element == QUERY_RESPONSE_DELAY )
			{
				// Switches MIN-VALUE and MAX-VALUE back to the query response delay properties.
				initialDelay = false;

				return this;
			}

			if ( element == MIN_VALUE )
			{
				// Example: INITIAL-DELAY then MIN-VALUE writes InitialDelayMinValue. A later
				// QUERY-RESPONSE-DELAY then MIN-VALUE writes QueryResponseDelayMinValue.
				return new StringValuePopulator(currentProvidedServiceInstance, initialDelay ? PROP_INITIAL_DELAY_MIN_VALUE : PROP_QUERY_RESPONSE_DELAY_MIN_VALUE);
			}

			if ( element == MAX_VALUE )
			{
				return new StringValuePopulator(currentProvidedServiceInstance, initialDelay ? PROP_INITIAL_DELAY_MAX_VALUE : PROP_QUERY_RESPONSE_DELAY_MAX_VALUE);
			}

			return base.GetDataPopulator(element);
		}

		#endregion

		#region Nested type: EventHandlerPopulator

		/// <summary>
		/// Fills one event handler, which is created on the provided service instance when this
		/// populator is built.
		/// </summary>
		private class EventHandlerPopulator : PropertyPopulator
		{
			#region Constants

			private const string CONSUMED_EVENT_GROUP_REF = "CONSUMED-EVENT-GROUP-REF";

			private const string CONSUMED_EVENT_GROUP_REFS = "CONSUMED-EVENT-GROUP-REFS";

			private const string IP_ADDRESS = "IP-ADDRESS";

			private const string IP_ADDRESS_PREFIX_LENGTH = "IP-ADDRESS-PREFIX-LENGTH";

			private const string IPV4 = "IPV4";

			private const string IPV4_ADDRESS_SOURCE = "IPV4-ADDRESS-SOURCE";

			private const string IPV6 = "IPV6";

			private const string IPV6_ADDRESS = "IPV6-ADDRESS";

			private const string IPV6_ADDRESS_SOURCE = "IPV6-ADDRESS-SOURCE";

			private const string MULTICAST_ADDRESS = "MULTICAST-ADDRESS";

			private const string MULTICAST_THRESHOLD = "MULTICAST-THRESHOLD";

			private const string NETWORKMASK = "NETWORKMASK";

			#endregion

                        #region Static Fields

			/// <summary>
			/// Static like the outer fields. Looked up once from the first event handler's runtime
			/// type; the PROP_MULTICAST_THRESHOLD check guards the whole group.
			/// </summary>
			private static PropertyInfo PROP_MULTICAST_THRESHOLD;

			private static PropertyInfo PROP_MULTICAST_IP_ADDRESS;

			private static PropertyInfo PROP_MULTICAST_IP_ADDRESS_PREFIX_LENGTH;

			private static PropertyInfo PROP_MULTICAST_IPV6_ADDRESS;

			private static PropertyInfo PROP_MULTICAST_NETWORKMASK;

			#endregion

			private readonly IEventHandler currentEventHandler;

			private readonly SystemManager systemManager;

			public EventHandlerPopulator(IProvidedServiceInstance currentProvidedServiceInstance, SystemManager systemManager)
			{
				// The handler is created here, so constructing this populator is what adds a
				// handler to the service instance.
				currentEventHandler = currentProvidedServiceInstance.CreateEventHandler();
				this.systemManager = systemManager;
				if ( PROP_MULTICAST_THRESHOLD != null )
				{
					return;
				}

				PROP_MULTICAST_THRESHOLD = currentEventHandler.GetType()
					.GetProperty("MulticastThreshold");
				PROP_MULTICAST_IP_ADDRESS = currentEventHandler.GetType()
					.GetProperty("MulticastIpAddress");
				PROP_MULTICAST_IP_ADDRESS_PREFIX_LENGTH = currentEventHandler.GetType()
					.GetProperty("MulticastIpAddressPrefixLength");
				PROP_MULTICAST_IPV6_ADDRESS = currentEventHandler.GetType()
					.GetProperty("MulticastIpv6Address");
				PROP_MULTICAST_NETWORKMASK = currentEventHandler.GetType()
					.GetProperty("MulticastNetworkmask");
			}

			#region Properties

			public override string AttributeValue
			{
				set
				{
					// Every ID-REF reaching this populator adds one consumed event group found
					// through the SystemManager, so several references add several groups.
					if ( attribute == ID_REF )
					{
						currentEventHandler.AddConsumedEventGroup(systemManager.GetConsumedEventGroup(value));
						return;
					}

					base.AttributeValue = value;
				}
			}

                        #endregion

			#region Methods

			public override DataPopulator GetDataPopulator(string element)
			{
				if ( currentEventHandler == null )
				{
					return null;
				}

				// Both the REFS wrapper and each REF element return this, so the ID-REF attribute
				// on each REF lands in AttributeValue above.
				if ( element == CONSUMED_EVENT_GROUP_REFS )
				{
					return this;
				}

				if ( element == CONSUMED_EVENT_GROUP_REF )
				{
					return this;
				}

				if ( element == MULTICAST_THRESHOLD )
				{
					return new LongValuePopulator(currentEventHandler, PROP_MULTICAST_THRESHOLD);
				}

				// MULTICAST-ADDRESS, IPV4 and IPV6 are wrappers. Their leaf children are handled
				// in this same method, and all of those leaves write the handler's multicast
				// properties.
				if ( element == MULTICAST_ADDRESS )
				{
					return this;
				}

				if ( element == IPV4 )
				{
					return this;
				}

				// IPv4 and IPv6 addresses go to separate properties: IP-ADDRESS here and
				// IPV6-ADDRESS below.
				if ( element == IP_ADDRESS )
				{
					return new StringValuePopulator(currentEventHandler, PROP_MULTICAST_IP_ADDRESS);
				}

				if ( element == IPV4_ADDRESS_SOURCE )
				{
					return new Ipv4AddressSourceTypePopulator(currentEventHandler);
				}

				if ( element == NETWORKMASK )
				{
					return new StringValuePopulator(currentEventHandler, PROP_MULTICAST_NETWORKMASK);
				}

				if ( element == IPV6 )
				{
					return this;
				}

				if ( element == IPV6_ADDRESS )
				{
					return new StringValuePopulator(currentEventHandler, PROP_MULTICAST_IPV6_ADDRESS);
				}

				if ( element == IP_ADDRESS_PREFIX_LENGTH )
				{
					return new LongValuePopulator(currentEventHandler, PROP_MULTICAST_IP_ADDRESS_PREFIX_LENGTH);
				}

				if ( element == IPV6_ADDRESS_SOURCE )
				{
					return new Ipv6AddressSourceTypePopulator(currentEventHandler);
				}

				return base.GetDataPopulator(element);
			}

                        #endregion

			#region Nested type: Ipv4AddressSourceTypePopulator

			/// <summary>
			/// Maps the element text onto the handler's IPv4 address source enum.
			/// </summary>
			private class Ipv4AddressSourceTypePopulator : PropertyPopulator
			{
				#region Constants

				private const string IPV4_ADDRESS_SOURCE_TYPE__DHCPV4 = "DHCPV4";

				private const string IPV4_ADDRESS_SOURCE_TYPE__AUTOIP = "AUTOIP";

				private const string IPV4_ADDRESS_SOURCE_TYPE__FIXED = "FIXED";

				private const string IPV4_ADDRESS_SOURCE_TYPE__AUTOIP_DHCPV4 = "AUTOIP/DHCPV4";

				#endregion

				private readonly IEventHandler currentEventHandler;

				public Ipv4AddressSourceTypePopulator(IEventHandler currentEventHandler)
				{
					this.currentEventHandler = currentEventHandler;
				}

				#region Properties

				public override string ElementValue
				{
					set
					{
						// The comparison is exact and case sensitive. Text matching none of the
						// four constants leaves MulticastIpv4AddressSource unchanged.
						if ( value == IPV4_ADDRESS_SOURCE_TYPE__DHCPV4 )
						{
							currentEventHandler.MulticastIpv4AddressSource = Ipv4AddressSourceType.Dhcpv4;
						}
						else if ( value == IPV4_ADDRESS_SOURCE_TYPE__AUTOIP )
						{
							currentEventHandler.MulticastIpv4AddressSource = Ipv4AddressSourceType.AutoIp;
						}
						else if ( value == IPV4_ADDRESS_SOURCE_TYPE__FIXED )
						{
							currentEventHandler.MulticastIpv4AddressSource = Ipv4AddressSourceType.Fixed;
						}
						else if ( value == IPV4_ADDRESS_SOURCE_TYPE__AUTOIP_DHCPV4 )
						{
							currentEventHandler.MulticastIpv4AddressSource = Ipv4AddressSourceType.AutoIpDhcpv4;
						}
					}
				}

                                #endregion
			}

			#endregion

			#region Nested type: Ipv6AddressSourceTypePopulator

			/// <summary>
			/// Maps the element text onto the handler's IPv6 address source enum.
			/// </summary>
			private class Ipv6AddressSourceTypePopulator : PropertyPopulator
			{
				#region Constants

				private const string IPV6_ADDRESS_SOURCE_TYPE__DHCPV6 = "DHCPV6";

				private const string IPV6_ADDRESS_SOURCE_TYPE__LINKLOCAL = "LINKLOCAL";

				private const string IPV6_ADDRESS_SOURCE_TYPE__FIXED = "FIXED";

				private const string IPV6_ADDRESS_SOURCE_TYPE__ROUTERADVERTISEMENT = "ROUTERADVERTISEMENT";

				#endregion

				private readonly IEventHandler currentEventHandler;

				public Ipv6AddressSourceTypePopulator(IEventHandler currentEventHandler)
				{
					this.currentEventHandler = currentEventHandler;
				}

				#region Properties

				public override string ElementValue
				{
					set
					{
						// As for IPv4, only exact matches count, and any other text leaves
						// MulticastIpv6AddressSource unchanged.
						if ( value == IPV6_ADDRESS_SOURCE_TYPE__DHCPV6 )
						{
							currentEventHandler.MulticastIpv6AddressSource = Ipv6AddressSourceType.Dhcpv6;
						}
						else if ( value == IPV6_ADDRESS_SOURCE_TYPE__LINKLOCAL )
						{
							currentEventHandler.MulticastIpv6AddressSource = Ipv6AddressSourceType.LinkLocal;
						}
						else if ( value == IPV6_ADDRESS_SOURCE_TYPE__FIXED )
						{
							currentEventHandler.MulticastIpv6AddressSource = Ipv6AddressSourceType.Fixed;
						}
						else if ( value == IPV6_ADDRESS_SOURCE_TYPE__ROUTERADVERTISEMENT )
						{
							currentEventHandler.MulticastIpv6AddressSource = Ipv6AddressSourceType.RouterAdvertisement;
						}
					}
				}

                                #endregion
			}

                        #endregion
		}

		#endregion

		#region Nested type: ServiceInterfaceRefPopulator

		/// <summary>
		/// Links the service instance to the service interface named by the ID-REF attribute,
		/// looked up through the SystemManager.
		/// </summary>
		private class ServiceInterfaceRefPopulator : PropertyPopulator
		{
			private readonly IProvidedServiceInstance currentProvidedServiceInstance;

			private readonly SystemManager systemManager;

			public ServiceInterfaceRefPopulator(IProvidedServiceInstance currentProvidedServiceInstance, SystemManager systemManager)
			{
				this.currentProvidedServiceInstance = currentProvidedServiceInstance;
				this.systemManager = systemManager;
			}

			#region Properties

			public override string AttributeValue
			{
				set
				{
					if ( attribute == ID_REF )
					{
						currentProvidedServiceInstance.ServiceInterface = systemManager.GetServiceInterface(value);
						return;
					}

					base.AttributeValue = value;
				}
			}

                        #endregion
		}

		#endregion
	}
}
