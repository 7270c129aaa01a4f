/*
 * Multicast settings of an event handler, plus the consumed event groups it serves. IPv4 and IPv6
 * each get their own address, mask or prefix length, and address source, all optional.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IEventHandler
	{
		System.Nullable<Int64> MulticastThreshold
		{
			get;
			set;
		}

		/// <summary>
		/// IPv4 address and mask are plain strings, so the type enforces no address format.
		/// </summary>
		string MulticastIpAddress
		{
			get;
			set;
		}

		System.Nullable<Ipv4AddressSourceType> MulticastIpv4AddressSource
		{
			get;
			set;
		}

		string MulticastNetworkmask
		{
			get;
			set;
		}

		string MulticastIpv6Address
		{
			get;
			set;
		}

		/// <summary>
		/// The IPv6 side uses a numeric prefix length where IPv4 uses a mask string.
		/// </summary>
		System.Nullable<Int64> MulticastIpAddressPrefixLength
		{
			get;
			set;
		}

		System.Nullable<Ipv6AddressSourceType> MulticastIpv6AddressSource
		{
			get;
			set;
		}

		void AddConsumedEventGroup(IConsumedEventGroup consumedEventGroup);

		List<IConsumedEventGroup> ConsumedEventGroups
		{
			get;
		}

	}
}
