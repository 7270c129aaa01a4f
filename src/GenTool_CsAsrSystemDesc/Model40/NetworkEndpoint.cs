/*
 * Describes a network endpoint on an Ethernet physical channel: a parent fixed at construction
 * plus settable IPv4 and IPv6 address data. ECU registration is forwarded to a private
 * Extractable. The setters store values as given, without checks.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>A network endpoint.</summary>
	internal class NetworkEndpoint : Identifiable, IExtractable, INetworkEndpoint
	{
		private readonly Extractable extractable;
		private readonly EthernetPhysicalChannel parent;

		/// <summary>
		/// Address and mask strings start empty rather than null, while the address sources and the
		/// prefix length start as null, meaning not configured.
		/// </summary>
		private string ipv4Address = "";
		private Ipv4AddressSource? ipv4AddressSource = null;
		private string networkMask = "";
		private long? ipAddressPrefixLength = null;

		private string ipv6Address            = "";
		private Ipv6AddressSource? ipv6AddressSource  = null;

		public NetworkEndpoint(EthernetPhysicalChannel parent, string package, string shortName, string desc) : 
			base(package, shortName, desc)
		{
			this.extractable = new Extractable();
			this.parent       = parent;
		}

		public void RegisterEcu(IEcuInstance ecuInstance)
		{
			this.extractable.RegisterEcu(ecuInstance);
		}

		public List<IEcuInstance> RegisteredEcus { get { return extractable.RegisteredEcus; } }

		public IEthernetPhysicalChannel Parent { get { return this.parent; } }


		public string Ipv4Address { get { return ipv4Address; } set { ipv4Address = value; } }
		public Ipv4AddressSource? Ipv4AddressSource { get { return ipv4AddressSource; } set { ipv4AddressSource = value; } }

		public string NetworkMask { get { return networkMask; } set { networkMask = value; } }
		public long? IpAddressPrefixLength { get { return ipAddressPrefixLength; } set { ipAddressPrefixLength = value; } }

		public string Ipv6Address { get { return ipv6Address; } set { ipv6Address = value; } }
		public Ipv6AddressSource? Ipv6AddressSource { get { return ipv6AddressSource; } set { ipv6AddressSource = value; } }
	}
}
