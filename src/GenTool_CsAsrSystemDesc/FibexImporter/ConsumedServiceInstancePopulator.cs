/*
 * Fills one consumed service instance of an application endpoint as element and attribute names
 * arrive. The ID attribute has to come first. It fetches the instance from the endpoint, marks it
 * resolved and makes it current. Until then, other attributes are dropped and every child element
 * gets a null populator. Wrapper elements return this populator, so their children are routed back
 * here. Leaf elements get value populators bound to reflected properties. The provided-instance
 * reference and the event groups get nested populators that share the system manager.
 */
#region
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;
#endregion

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
	internal class ConsumedServiceInstancePopulator : ElementPopulator
	{
		#region Constants

		private const string CONSUMED_EVENT_GROUP = "CONSUMED-EVENT-GROUP";

		private const string CONSUMED_EVENT_GROUPS = "CONSUMED-EVENT-GROUPS";

		private const string INITIAL_DELAY = "INITIAL-DELAY";

		private const string INITIAL_FIND_BEHAVIOR = "INITIAL-FIND-BEHAVIOR";

		private const string INITIAL_REPETITIONS_BASE_DELAY = "INITIAL-REPETITIONS-BASE-DELAY";

		private const string INITIAL_REPETITIONS_MAX = "INITIAL-REPETITIONS-MAX";

		private const string MAX_VALUE = "MAX-VALUE";

		private const string MIN_VALUE = "MIN-VALUE";

		private const string PROVIDED_SERVICE_INSTANCE_REF = "PROVIDED-SERVICE-INSTANCE-REF";

		private const string SD_CLIENT_PARAMETER = "SD-CLIENT-PARAMETER";

		private const string TTL = "TTL";

		#endregion

		/// <summary>
		/// These property handles are static, so every populator shares them. They are looked up
		/// once, from the runtime type of the first instance whose ID is read.
		/// </summary>
		private static PropertyInfo PROP_INITIAL_DELAY_MAX_VALUE;

		private static PropertyInfo PROP_INITIAL_DELAY_MIN_VALUE;

		private static PropertyInfo PROP_INITIAL_REPETITIONS_BASE_DELAY;

		private static PropertyInfo PROP_INITIAL_REPETITIONS_MAX;

		private static PropertyInfo PROP_TTL;

		private readonly IApplicationEndpoint currentApplicationEndpoint;

		private IConsumedServiceInstance currentConsumedServiceInstance;

		private readonly SystemManager systemManager;

		public ConsumedServiceInstancePopulator(IApplicationEndpoint currentApplicationEndpoint, SystemManager systemManager)
		{
			this.currentApplicationEndpoint = currentApplicationEndpoint;
			this.systemManager = systemManager;
		}

		#region Properties

		public override string AttributeValue
		{
			set
			{
				if ( attribute == ID )
				{
					// The ID value selects the instance through the endpoint, and a later ID on
					// this populator replaces it.
					currentConsumedServiceInstance = currentApplicationEndpoint.GetConsumedServiceInstance(value);
					currentConsumedServiceInstance.SetResolved();
					// A non-null PROP_TTL means the lookups below have already been done, so each
					// later ID skips them.
					if ( PROP_TTL != null )
					{
						return;
					}

					PROP_TTL = currentConsumedServiceInstance.GetType()
						.GetProperty("TTL");
					PROP_INITIAL_DELAY_MIN_VALUE = currentConsumedServiceInstance.GetType()
						.GetProperty("InitialDelayMinValue");
					PROP_INITIAL_DELAY_MAX_VALUE = currentConsumedServiceInstance.GetType()
						.GetProperty("InitialDelayMaxValue");
					PROP_INITIAL_REPETITIONS_MAX = currentConsumedServiceInstance.GetType()
						.GetProperty("InitialDelayRepetitionsMax");
					PROP_INITIAL_REPETITIONS_BASE_DELAY = currentConsumedServiceInstance.GetType()
						.GetProperty("InitialDelayRepetitionsBaseDelay");
				}
				else if ( currentConsumedServiceInstance != null )
				{
					base.AttributeValue = value;
				}
			}
		}

		#endregion

		#region Methods

		public override DataPopulator GetDataPopulator(string element)
		{
			if ( currentConsumedServiceInstance == null )
			{
				return null;
			}

			if ( element == PROVIDED_SERVICE_INSTANCE_REF )
			{
				return new ProvidedServiceInstanceRefPopulator(currentConsumedServiceInstance, systemManager);
			}

			// Wrapper elements like this one return the populator itself, so their nested elements
			// come back through this method.
			if ( element == SD_CLIENT_PARAMETER )
			{
				return this;
			}

			if ( element == TTL )
			{
				return new LongValuePopulator(currentConsumedServiceInstance, PROP_TTL);
			}

			if ( element == INITIAL_FIND_BEHAVIOR )
			{
				return this;
			}

			if ( element == INITIAL_DELAY )
			{
				return this;
			}

			// MIN-VALUE and MAX-VALUE are taken as the initial delay bounds wherever they appear
			// below this populator.
			if ( element == MIN_VALUE )
			{
				return new StringValuePopulator(currentConsumedServiceInstance, PROP_INITIAL_DELAY_MIN_VALUE);
			}

			if ( element == MAX_VALUE )
			{
				return new StringValuePopulator(currentConsumedServiceInstance, PROP_INITIAL_DELAY_MAX_VALUE);
			}

			if ( element == INITIAL_REPETITIONS_MAX )
			{
				return new LongValuePopulator(currentConsumedServiceInstance, PROP_INITIAL_REPETITIONS_MAX);
			}

			if ( element == INITIAL_REPETITIONS_BASE_DELAY )
			{
				return new StringValuePopulator(currentConsumedServiceInstance, PROP_INITIAL_REPETITIONS_BASE_DELAY);
			}

			if ( element == CONSUMED_EVENT_GROUPS )
			{
				return this;
			}

			if ( element == CONSUMED_EVENT_GROUP )
			{
				return new ConsumedEventGroupPopulator(currentConsumedServiceInstance, systemManager);
			}

			// Names not listed here are left to the base populator.
			return base.GetDataPopulator(element);
		}

		#endregion

		#region Nested type: ProvidedServiceInstanceRefPopulator

		/// <summary>
		/// Sets the consumed instance's ProvidedServiceInstance from the ID-REF attribute, looked
		/// up by that value in the system manager.
		/// </summary>
		private class ProvidedServiceInstanceRefPopulator : PropertyPopulator
		{
			private readonly IConsumedServiceInstance currentConsumedServiceInstance;

			private readonly SystemManager systemManager;

			public ProvidedServiceInstanceRefPopulator(IConsumedServiceInstance currentConsumedServiceInstance, SystemManager systemManager)
			{
				this.currentConsumedServiceInstance = currentConsumedServiceInstance;
				this.systemManager = systemManager;
			}

			#region Properties

			public override string AttributeValue
			{
				set
				{
					if ( attribute == ID_REF )
					{
						currentConsumedServiceInstance.ProvidedServiceInstance = systemManager.GetProvidedServiceInstance(value);
						return;
					}

					// Any other attribute goes to the base populator unchanged.
					base.AttributeValue = value;
				}
			}

			#endregion
		}

		#endregion
	}
}
