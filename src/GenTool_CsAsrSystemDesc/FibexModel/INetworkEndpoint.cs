/*
 * An IP endpoint of a connector, with IPv4 address, mask and address source and IPv6 address,
 * prefix length and address source, all optional.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface INetworkEndpoint : IElement
	{
		IConnector Parent
		{
			get;
			set;
		}

		/// <summary>
		/// Addresses and mask are strings, so their format is not checked by the type.
		/// </summary>
		string IpAddress
		{
			get;
			set;
		}

		System.Nullable<Ipv4AddressSourceType> Ipv4AddressSource
		{
			get;
			set;
		}

		string Networkmask
		{
			get;
			set;
		}

		string Ipv6Address
		{
			get;
			set;
		}

		System.Nullable<Int64> IpAddressPrefixLength
		{
			get;
			set;
		}

		System.Nullable<Ipv6AddressSourceType> Ipv6AddressSource
		{
			get;
			set;
		}
	}
}
