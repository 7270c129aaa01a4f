/*
 * Declares a network endpoint on an Ethernet channel with separately settable IPv4 and IPv6 data.
 * Addresses and the mask are strings, while the address sources and prefix length are nullable and
 * stay null when unset.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region INetworkEndpoint

    public interface INetworkEndpoint : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IEthernetPhysicalChannel Parent { get; }

        String Ipv4Address { get; set; }
        Ipv4AddressSource? Ipv4AddressSource { get; set; }
        String NetworkMask { get; set; }
        Int64? IpAddressPrefixLength { get; set; }
        String Ipv6Address { get; set; }
        Ipv6AddressSource? Ipv6AddressSource { get; set; }
    }

    #endregion INetworkEndpoint
}
