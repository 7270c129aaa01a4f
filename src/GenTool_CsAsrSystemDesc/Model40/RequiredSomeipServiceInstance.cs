using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// The instance of the SOME/IP service that will be accepted (required) by the
	/// ECU (or rather the SW C partitions deployed to it via its service
	/// discovery), e.g. in the form of a defined TCP port for incoming connections
	/// or a UDP multicast group on which the ECU would like to receive on a certain
	/// (UDP) port.
	/// 
	/// The optional instance ID allows to differentiate between multiple
	/// instantiations of a provided service. From the provider's and the service
	/// discovery's point of view, each instance ID is a different instantiation of
	/// a service, even if these instances are provided by the same ECU or SW-C.
	/// 
	/// Definition of different service provider requirements the client might have
	/// for connecting to the service provider. Examples include timing parameters
	/// for SD Find Service and initial delay for eventgroup subscriptions.
	/// </summary>
	internal class RequiredSomeipServiceInstance : AdaptivePlatformServiceInstance, IRequiredSomeipServiceInstance
	{
		/// <summary>
		/// The instance id is fixed at construction and may be null. The version, delay, repetition
		/// and time-to-live settings below are optional and stay null until set.
		/// </summary>
		private readonly Nullable<long> requiredServiceInstanceId = null;

		private Nullable<long> requiredServiceVersionMajor = null;

		private Nullable<long> requiredServiceVersionMinor = null;

		/// <summary>
		/// Minimum and maximum delay are stored independently; their order is not enforced here.
		/// </summary>
		private Nullable<Double> initialDelayMaxValue = null;

		private Nullable<Double> initialDelayMinValue = null;

		private Nullable<Double> initialRepetitionsBaseDelay = null;

		private Nullable<long> initialRepetitionsMax = null;

		private Nullable<long> serviceFindTimeToLive = null;

		private readonly SortedDictionary<string, SomeipRequiredEventGroup> allRequiredEventGroups = new SortedDictionary<string, SomeipRequiredEventGroup>();

		/// <summary>
		/// The interface deployment goes to the base unchanged; only the instance id is kept in
		/// this class.
		/// </summary>
		public RequiredSomeipServiceInstance(string package, string shortName, string desc, IServiceInterfaceDeployment serviceInteface, Nullable<long> requiredServiceInstanceId) : base(package, shortName, desc, serviceInteface)
		{
			this.requiredServiceInstanceId = requiredServiceInstanceId;
		}

		/// <!-- method implementation IRequiredSomeipServiceInstance -->
		public Nullable<long> RequiredServiceInstanceId
		{
			get
			{
				return requiredServiceInstanceId;
			}
		}

		/// <!-- method implementation IRequiredSomeipServiceInstance -->
		public Nullable<long> RequiredServiceVersionMajor
		{
			get
			{
				return requiredServiceVersionMajor;
			}
			set
			{
				requiredServiceVersionMajor = value;
			}
		}

		/// <!-- method implementation IRequiredSomeipServiceInstance -->
		public Nullable<long> RequiredServiceVersionMinor
		{
			get
			{
				return requiredServiceVersionMinor;
			}
			set
			{
				requiredServiceVersionMinor = value;
			}
		}

		/// <!-- method implementation IRequiredSomeipServiceInstance -->
		public Nullable<Double> InitialDelayMaxValue
		{
			get
			{
				return initialDelayMaxValue;
			}
			set
			{
				initialDelayMaxValue = value;
			}
		}

		/// <!-- method implementation IRequiredSomeipServiceInstance -->
		public Nullable<Double> InitialDelayMinValue
		{
			get
			{
				return initialDelayMinValue;
			}
			set
			{
				initialDelayMinValue = value;
			}
		}

		/// <!-- method implementation IRequiredSomeipServiceInstance -->
		public Nullable<Double> InitialRepetitionsBaseDelay
		{
			get
			{
				return initialRepetitionsBaseDelay;
			}
			set
			{
				initialRepetitionsBaseDelay = value;
			}
		}

		/// <!-- method implementation IRequiredSomeipServiceInstance -->
		public Nullable<long> InitialRepetitionsMax
		{
			get
			{
				return initialRepetitionsMax;
			}
			set
			{
				initialRepetitionsMax = value;
			}
		}

		/// <!-- method implementation IRequiredSomeipServiceInstance -->
		public Nullable<long> ServiceFindTimeToLive
		{
			get
			{
				return serviceFindTimeToLive;
			}
			set
			{
				serviceFindTimeToLive = value;
			}
		}

		/// <!-- method implementation IRequiredSomeipServiceInstance -->
		public ISomeipRequiredEventGroup CreateRequiredEventGroup(string shortName, ISomeipEventGroup eventGroup)
		{
			SomeipRequiredEventGroup server;
			// Required event groups are unique by short name. A second request with the same name
			// returns null and does not replace the first, even if it names a different event
			// group.
			if (allRequiredEventGroups.TryGetValue(shortName, out server))
			{
				return null;
			}

			server = new SomeipRequiredEventGroup(Package, shortName, eventGroup);
			allRequiredEventGroups.Add(shortName, server);
			return server;
		}

		/// <!-- method implementation IRequiredSomeipServiceInstance -->
		public ISomeipRequiredEventGroup GetRequiredEventGroup(string shortName)
		{
			SomeipRequiredEventGroup server;
			// Returns null for an unknown name.
			allRequiredEventGroups.TryGetValue(shortName, out server);
			return server;
		}

		/// <!-- method implementation IRequiredSomeipServiceInstance -->
		public List<ISomeipRequiredEventGroup> RequiredEventGroups
		{
			get
			{
				// Fresh list ordered by short name, since the dictionary is sorted.
				List<ISomeipRequiredEventGroup> result = new List<ISomeipRequiredEventGroup>();
				foreach (KeyValuePair<string, SomeipRequiredEventGroup> assoc in allRequiredEventGroups)
				{
					result.Add(assoc.Value);
				}

				return result;
			}
		}
	}
}
