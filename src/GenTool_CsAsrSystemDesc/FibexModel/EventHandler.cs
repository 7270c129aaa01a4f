/*
 * Stores the multicast settings of an event handler, plus references to the consumed event groups
 * it serves. The settings cover an IPv4 address with network mask and address source, an IPv6
 * address with prefix length and address source, and a threshold. The properties are plain storage
 * with no checks between them. Consumed event groups are appended through AddConsumedEventGroup
 * and read back from the same list.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel {

  internal class EventHandler : IEventHandler {
    private long? multicastThreshold = null;
    /// <summary>
    /// The string settings start as empty strings rather than null, while the numeric and source
    /// settings start as null to mean unset.
    /// </summary>
    private string multicastIpAddress = "";
    private Ipv4AddressSourceType? multicastIpv4AddressSource = null;
    private string multicastNetworkmask = "";
    private string multicastIpv6Address = "";
    private long? multicastIpAddressPrefixLength = null;
    private Ipv6AddressSourceType? multicastIpv6AddressSource = null;
    private readonly List<IConsumedEventGroup> refConsumedEventGroups = new List<IConsumedEventGroup>();

    public EventHandler() {}

    // BEGIN IEventHandler
    public long? MulticastThreshold {
      get {
        return multicastThreshold;
      }

      set {
        multicastThreshold = value;
      }
    }

    public string MulticastIpAddress {
      get {
        return multicastIpAddress;
      }

      set {
        multicastIpAddress = value;
      }
    }

    public Ipv4AddressSourceType? MulticastIpv4AddressSource {
      get {
        return multicastIpv4AddressSource;
      }

      set {
        multicastIpv4AddressSource = value;
      }
    }

    public string MulticastNetworkmask {
      get {
        return multicastNetworkmask;
      }

      set {
        multicastNetworkmask = value;
      }
    }

    public string MulticastIpv6Address {
      get {
        return multicastIpv6Address;
      }

      set {
        multicastIpv6Address = value;
      }
    }

    public long? MulticastIpAddressPrefixLength {
      get {
        return multicastIpAddressPrefixLength;
      }

      set {
        multicastIpAddressPrefixLength = value;
      }
    }

    public Ipv6AddressSourceType? MulticastIpv6AddressSource {
      get {
        return multicastIpv6AddressSource;
      }

      set {
        multicastIpv6AddressSource = value;
      }
    }

    /// <summary>
    /// Appends without checking for duplicates or null, so adding one group twice lists it twice.
    /// </summary>
    public void AddConsumedEventGroup(IConsumedEventGroup consumedEventGroup) {
      refConsumedEventGroups.Add(consumedEventGroup);
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so changes made by callers alter this handler's
    /// references.
    /// </summary>
    public List<IConsumedEventGroup> ConsumedEventGroups {
      get {
        return refConsumedEventGroups;
      }
    }
    // END IEventHandler
  }
}
