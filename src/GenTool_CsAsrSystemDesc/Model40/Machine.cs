/*
 * Models a machine that owns Ethernet communication connectors and SOME/IP service-discovery
 * settings, each kept in a sorted dictionary so the list properties return them in key order.
 * Connectors are keyed by short name and receive the machine's package and the machine itself as
 * parent. Service discoveries are keyed by the identity of their multicast network endpoint. Both
 * Create methods return null instead of replacing an existing entry, and ECU registration is
 * forwarded to a private Extractable.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>A machine within an ECU. Doesn't host applications - just a concpet for layered communication stack.</summary>
	internal class Machine : Identifiable, IExtractable, IMachine
	{
		private readonly Extractable extractable;
		private readonly SortedDictionary<string, EthernetCommunicationConnector> allEthernetCommunicationConnectors = new SortedDictionary<string, EthernetCommunicationConnector>();
		private readonly SortedDictionary<string, SomeipServiceDiscovery> allSomeipServiceDiscoverys = new SortedDictionary<string, SomeipServiceDiscovery>();

		public Machine(string package, string shortName, string desc) : base(package, shortName, desc)
		{
			this.extractable = new Extractable();
		}
		public void RegisterEcu(IEcuInstance ecuInstance)
		{
			this.extractable.RegisterEcu(ecuInstance);			
		}

		public List<IEcuInstance> RegisteredEcus { get { return extractable.RegisteredEcus; } }

		public IEthernetCommunicationConnector CreateEthernetCommunicationConnector(string shortName, string desc)
		{
			EthernetCommunicationConnector eth;
			// A repeated short name yields null, and the existing connector stays reachable
			// through GetEthernetCommunicationConnector.
			if (allEthernetCommunicationConnectors.TryGetValue(shortName, out eth))
				return null;
			eth = new EthernetCommunicationConnector(this, Package, shortName, desc);
			allEthernetCommunicationConnectors.Add(shortName, eth);
			return eth;
		}

		public IEthernetCommunicationConnector GetEthernetCommunicationConnector(string shortName)
		{
			EthernetCommunicationConnector eth;
			allEthernetCommunicationConnectors.TryGetValue(shortName, out eth);
			return eth;
		}

		public List<IEthernetCommunicationConnector> EthernetCommunicationConnectors
		{
			get
			{
				var ec =  new List<IEthernetCommunicationConnector>();
				foreach(var pair in allEthernetCommunicationConnectors)
					ec.Add(pair.Value);

				return ec;
			}
		}

		public ISomeipServiceDiscovery CreateSomeipServiceDiscovery(INetworkEndpoint multicastSdIpAddress, long? someipServiceDiscoveryPort)
		{
			// Without a multicast endpoint there is no key to build, so nothing is created.
			if (multicastSdIpAddress == null)
				return null;

			// The key is built from three short names: the endpoint's great-grandparent, its
			// parent and the endpoint itself. The port takes no part, so a second call for the
			// same endpoint with a different port still returns null.
			string key = ArObject.makeKey(multicastSdIpAddress.Parent.Parent.Parent.ShortName,
			                             multicastSdIpAddress.Parent.ShortName,
			                             multicastSdIpAddress.ShortName);

			SomeipServiceDiscovery sd;
			if (allSomeipServiceDiscoverys.TryGetValue(key, out sd))
				   return null;

			sd = new SomeipServiceDiscovery(multicastSdIpAddress, someipServiceDiscoveryPort);
			this.allSomeipServiceDiscoverys.Add(key, sd);
			return sd;
		}

		public List<ISomeipServiceDiscovery> SomeipServiceDiscoverys
		{
			get
			{
				var ec = new List<ISomeipServiceDiscovery>();
				foreach(var pair in allSomeipServiceDiscoverys)
					ec.Add(pair.Value);
				return ec;
			}
		}
	}
#pragma warning restore 1591
}
