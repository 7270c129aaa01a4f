/*
 * Models adaptive-platform service instances. An abstract base pairs a service interface
 * deployment with a set of registered ECUs. A SOME/IP provider-side instance adds an optional
 * instance id, optional service-discovery timing values and a set of provided event groups keyed
 * by short name. ECU registration is forwarded to a private Extractable helper, so RegisteredEcus
 * reflects whatever that helper has recorded. Event groups are made only through
 * CreateProvidedEventGroup, which gives them the instance's package, and the lookup and list
 * members read the same sorted dictionary.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>A general lass for Adaptive platform services.</summary>
	internal abstract class AdaptivePlatformServiceInstance : Identifiable, IExtractable, IAdaptivePlatformServiceInstance
	{
		/// <summary>
		/// Each instance owns its own Extractable, and RegisterEcu and RegisteredEcus only forward
		/// to it.
		/// </summary>
		private readonly Extractable extractable;
		private readonly IServiceInterfaceDeployment serviceInterface;

		protected AdaptivePlatformServiceInstance(string package, string shortName, 
		                                          string desc, IServiceInterfaceDeployment serviceInterface) : 
		                                          base(package, shortName, desc)
		{
			this.extractable       = new Extractable();
			this.serviceInterface = serviceInterface;
		}
		public void RegisterEcu(IEcuInstance ecuInstance)
		{
			this.extractable.RegisterEcu(ecuInstance);
		}

		public List<IEcuInstance> RegisteredEcus { get { return extractable.RegisteredEcus; } }
		public IServiceInterfaceDeployment ServiceInterface { get { return serviceInterface; } }
	}

	/// <summary>A class for provider-side instance of SOME/IP services</summary>
	internal class ProvidedSomeipServiceInstance : AdaptivePlatformServiceInstance, IProvidedSomeipServiceInstance
	{
		/// <summary>
		/// Nullable and fixed at construction. The timing fields below start as null, meaning not
		/// configured, and are set later through their properties.
		/// </summary>
		private readonly long? serviceInstanceId;

		private double? initialDelayMaxValue = null;
		private double? initialDelayMinValue = null;

		private double? initialRepetitionsBaseDelay = null;
		private long?   initialRepetitionsMax = null;

		private double? offerCyclicDelay = null;

		private double? requestResponseDelayMaxValue = null;
		private double? requestResponseDelayMinValue = null;

		private long? serviceOfferTimeToLive = null;


		/// <summary>
		/// Keyed by event-group short name, so ProvidedEventGroups comes out in key order, not in
		/// creation order.
		/// </summary>
		private readonly SortedDictionary<string, SomeipProvidedEventGroup> allProvidedEventGroups = new SortedDictionary<string, SomeipProvidedEventGroup>();

		public ProvidedSomeipServiceInstance(string package, string shortName, string desc, IServiceInterfaceDeployment serviceInteface, long? serviceInstanceId) : 
		                                    base(package, shortName, desc, serviceInteface)
		{
			this.serviceInstanceId = serviceInstanceId;
		}

		public long? ServiceInstanceId { get { return serviceInstanceId; } }

		public double? InitialDelayMaxValue { get { return initialDelayMaxValue; } set { initialDelayMaxValue = value; } }
		public double? InitialDelayMinValue { get { return initialDelayMinValue; } set { initialDelayMinValue = value; } }

		public double? InitialRepetitionsBaseDelay { get { return initialRepetitionsBaseDelay; } set { initialRepetitionsBaseDelay = value; } }
		public long?   InitialRepetitionsMax { get { return initialRepetitionsMax; } set { initialRepetitionsMax = value; } }

		public double? OfferCyclicDelay { get { return offerCyclicDelay; } set { offerCyclicDelay = value; } }

		public double? RequestResponseDelayMaxValue { get { return requestResponseDelayMaxValue; } set { requestResponseDelayMaxValue = value; } }
		public double? RequestResponseDelayMinValue { get { return requestResponseDelayMinValue; } set { requestResponseDelayMinValue = value; } }

		public long? ServiceOfferTimeToLive { get { return serviceOfferTimeToLive; } set { serviceOfferTimeToLive = value; } }


		public ISomeipProvidedEventGroup CreateProvidedEventGroup(string shortName, ISomeipEventGroup eventGroup)
		{
			SomeipProvidedEventGroup ipg;
			// A short name that already exists yields null and leaves the stored group untouched,
			// so callers must use GetProvidedEventGroup to reach an existing one.
			if (allProvidedEventGroups.TryGetValue(shortName, out ipg))
			   return null;

			// The new group takes this instance's package, not a package of its own.
			ipg = new SomeipProvidedEventGroup(this.Package, shortName, eventGroup);
			allProvidedEventGroups.Add(shortName, ipg);
			return ipg;
		}

		public ISomeipProvidedEventGroup GetProvidedEventGroup(string shortName)
		{
			SomeipProvidedEventGroup ipg;
			// An unknown name leaves ipg at its default, so the method returns null rather than
			// throwing.
			allProvidedEventGroups.TryGetValue(shortName, out ipg);
			return ipg;
		}

		public List<ISomeipProvidedEventGroup> ProvidedEventGroups
		{
			get
			{
				// A new list is built on each read, and changing it does not change the stored
				// groups.
				var list = new List<ISomeipProvidedEventGroup>();

				foreach(var pair in allProvidedEventGroups)
					list.Add(pair.Value);

				return list;
			}
		}
	}
#pragma warning restore 1591
}
