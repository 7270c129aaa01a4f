/*
 * Fills a connector's network endpoint from its element subtree. The ID attribute looks the
 * endpoint up on the connector, marks it resolved and, on the first run, caches reflection handles
 * for four properties in static fields. Child elements are then dispatched by name: wrapper
 * elements return this same populator so their children arrive here too, leaf elements get a
 * string, long or address-source populator bound to the endpoint, and anything else goes to the
 * base. Before the ID, no child populator is returned and other attributes are dropped.
 */
using System.Reflection;

using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
  /// <summary>
  /// Populator that represents NETWORK-ENDPOINT.
  /// </summary>
  internal class NetworkEndpointPopulator : ElementPopulator
  {
    #region Constants
    /// <summary>
    /// Element names are compared exactly. The wrapper names (addresses, address, IPV4, IPV6) carry
    /// no value of their own.
    /// </summary>
    const string IP_ADDRESS                 = "IP-ADDRESS";
    const string IP_ADDRESS_PREFIX_LENGTH   = "IP-ADDRESS-PREFIX-LENGTH";
    const string IPV4                       = "IPV4";
    const string IPV4_ADDRESS_SOURCE        = "IPV4-ADDRESS-SOURCE";
    const string IPV6                       = "IPV6";
    const string IPV6_ADDRESS               = "IPV6-ADDRESS";
    const string IPV6_ADDRESS_SOURCE        = "IPV6-ADDRESS-SOURCE";
    const string NETWORK_ENDPOINT_ADDRESS   = "NETWORK-ENDPOINT-ADDRESS";
    const string NETWORK_ENDPOINT_ADDRESSES = "NETWORK-ENDPOINT-ADDRESSES";
    const string NETWORKMASK                = "NETWORKMASK";
    #endregion
    
    #region Members
    /// <summary>
    /// These fields are static and shared by all instances. They are filled from the runtime type
    /// of the first endpoint seen, so later endpoints are written through the properties found on
    /// that first type.
    /// </summary>
    static PropertyInfo PROP_IP_ADDRESS;
    static PropertyInfo PROP_IP_ADDRESS_PREFIX_LENGTH;
    static PropertyInfo PROP_IPV6_ADDRESS;
    static PropertyInfo PROP_NETWORKMASK;

    /// <summary>
    /// The connector that owns the endpoints; the ID is resolved through it.
    /// </summary>
    readonly IConnector currentConnector;
    /// <summary>
    /// Stays null until the ID attribute is read and is replaced if another ID arrives.
    /// </summary>
    INetworkEndpoint currentNetworkEndpoint;
    #endregion
  
    #region Constructors
    public NetworkEndpointPopulator(IConnector currentConnector)
    {
      this.currentConnector = currentConnector;
    }
    #endregion
    
    public override DataPopulator GetDataPopulator(string element)
    {
      if(currentNetworkEndpoint == null)
      {
        return null;
      }
      // Returning this for the wrapper elements flattens the nesting, so that, for example,
      // IP-ADDRESS under IPV4 under NETWORK-ENDPOINT-ADDRESS reaches the IP_ADDRESS branch below
      // on this same object.
      if(element == NETWORK_ENDPOINT_ADDRESSES)
      {
        return this;
      }
      if(element == NETWORK_ENDPOINT_ADDRESS)
      {
        return this;
      }
      // IPV4 and IPV6 both return this populator, so the leaf element name alone decides which
      // property is written; the enclosing IPV4 or IPV6 does not.
      if(element == IPV4)
      {
        return this;
      }
      if(element == IP_ADDRESS)
      {
        // The cached handle has been looked up by this point, because a non-null endpoint means
        // the ID branch has run at least once.
        return new StringValuePopulator(currentNetworkEndpoint, PROP_IP_ADDRESS);
      }
      if(element == IPV4_ADDRESS_SOURCE)
      {
        return new Ipv4AddressSourceTypePopulator(currentNetworkEndpoint);
      }
      if(element == NETWORKMASK)
      {
        return new StringValuePopulator(currentNetworkEndpoint, PROP_NETWORKMASK);
      }
      if(element == IPV6)
      {
        return this;
      }
      if(element == IPV6_ADDRESS)
      {
        return new StringValuePopulator(currentNetworkEndpoint, PROP_IPV6_ADDRESS);
      }
      if(element == IP_ADDRESS_PREFIX_LENGTH)
      {
        // The prefix length goes through LongValuePopulator, so non-numeric text leaves it
        // unchanged.
        return new LongValuePopulator(currentNetworkEndpoint, PROP_IP_ADDRESS_PREFIX_LENGTH);
      }
      if(element == IPV6_ADDRESS_SOURCE)
      {
        return new Ipv6AddressSourceTypePopulator(currentNetworkEndpoint);
      }
      return base.GetDataPopulator(element);
    }
    
    public override string AttributeValue
    {
      set
      {
        if(attribute == ID)
        {
          currentNetworkEndpoint = currentConnector.GetNetworkEndpoint(value);
          currentNetworkEndpoint.SetResolved();
          // PROP_IP_ADDRESS serves as the flag for all four cached handles.
          if(PROP_IP_ADDRESS != null)
          {
            return;
          }
          PROP_IP_ADDRESS = currentNetworkEndpoint.GetType().GetProperty("IpAddress");
          PROP_NETWORKMASK = currentNetworkEndpoint.GetType().GetProperty("Networkmask");
          PROP_IPV6_ADDRESS = currentNetworkEndpoint.GetType().GetProperty("Ipv6Address");
          PROP_IP_ADDRESS_PREFIX_LENGTH = currentNetworkEndpoint.GetType().GetProperty("IpAddressPrefixLength");
          return;
        }
        if(currentNetworkEndpoint == null)
        {
          return;
        }
        base.AttributeValue = value;
      }
    }
    
    /// <summary>
    /// Translates IPV4-ADDRESS-SOURCE text into Ipv4AddressSourceType on the endpoint. The first
    /// exact match wins, and unknown text changes nothing and is not passed to the base.
    /// </summary>
    class Ipv4AddressSourceTypePopulator : PropertyPopulator
    {
      #region Constants
      const string IPV4_ADDRESS_SOURCE_TYPE__DHCPV4     = "DHCPV4";
      const string IPV4_ADDRESS_SOURCE_TYPE__AUTOIP     = "AUTOIP";
      const string IPV4_ADDRESS_SOURCE_TYPE__FIXED      = "FIXED";
      /// <summary>
      /// The combined value contains a slash, which is compared literally.
      /// </summary>
      const string IPV4_ADDRESS_SOURCE_TYPE__AUTOIP_DHCPV4 = "AUTOIP/DHCPV4";
      #endregion
      
      #region Members
      readonly INetworkEndpoint currentNetworkEndpoint;
      #endregion
      
      #region Constructors
      public Ipv4AddressSourceTypePopulator(INetworkEndpoint currentNetworkEndpoint)
      {
        this.currentNetworkEndpoint = currentNetworkEndpoint;
      }
      #endregion
      
      public override string ElementValue
      {
        set
        {
          if(value == IPV4_ADDRESS_SOURCE_TYPE__DHCPV4)
          {
            currentNetworkEndpoint.Ipv4AddressSource = Ipv4AddressSourceType.Dhcpv4;
            return;
          }
          if(value == IPV4_ADDRESS_SOURCE_TYPE__AUTOIP)
          {
            currentNetworkEndpoint.Ipv4AddressSource = Ipv4AddressSourceType.AutoIp;
            return;
          }
          if(value == IPV4_ADDRESS_SOURCE_TYPE__FIXED)
          {
            currentNetworkEndpoint.Ipv4AddressSource = Ipv4AddressSourceType.Fixed;
            return;
          }
          if(value == IPV4_ADDRESS_SOURCE_TYPE__AUTOIP_DHCPV4)
          {
            currentNetworkEndpoint.Ipv4AddressSource = Ipv4AddressSourceType.AutoIpDhcpv4;
            return;
          }
        }
      }
    }
    
    /// <summary>
    /// Uses the same scheme for IPv6. "FIXED" appears in both nested classes and is told apart by
    /// the element that created the populator; for example, FIXED under IPV6-ADDRESS-SOURCE sets
    /// Ipv6AddressSourceType.Fixed.
    /// </summary>
    class Ipv6AddressSourceTypePopulator : PropertyPopulator
    {
      #region Constants
      const string IPV6_ADDRESS_SOURCE_TYPE__DHCPV6     = "DHCPV6";
      const string IPV6_ADDRESS_SOURCE_TYPE__LINKLOCAL  = "LINKLOCAL";
      const string IPV6_ADDRESS_SOURCE_TYPE__FIXED      = "FIXED";
      const string IPV6_ADDRESS_SOURCE_TYPE__ROUTERADVERTISEMENT = "ROUTERADVERTISEMENT";
      #endregion
      
      #region Members
      readonly INetworkEndpoint currentNetworkEndpoint;
      #endregion
      
      #region Constructors
      public Ipv6AddressSourceTypePopulator(INetworkEndpoint currentNetworkEndpoint)
      {
        this.currentNetworkEndpoint = currentNetworkEndpoint;
      }
      #endregion
      
      public override string ElementValue
      {
        set
        {
          // Comparisons are ordinal and case-sensitive, so "LinkLocal" matches nothing and leaves
          // Ipv6AddressSource as it was.
          if(value == IPV6_ADDRESS_SOURCE_TYPE__DHCPV6)
          {
            currentNetworkEndpoint.Ipv6AddressSource = Ipv6AddressSourceType.Dhcpv6;
            return;
          }
          if(value == IPV6_ADDRESS_SOURCE_TYPE__LINKLOCAL)
          {
            currentNetworkEndpoint.Ipv6AddressSource = Ipv6AddressSourceType.LinkLocal;
            return;
          }
          if(value == IPV6_ADDRESS_SOURCE_TYPE__FIXED)
          {
            currentNetworkEndpoint.Ipv6AddressSource = Ipv6AddressSourceType.Fixed;
            return;
          }
          if(value == IPV6_ADDRESS_SOURCE_TYPE__ROUTERADVERTISEMENT)
          {
            currentNetworkEndpoint.Ipv6AddressSource = Ipv6AddressSourceType.RouterAdvertisement;
            return;
          }
        }
      }
    }
  }
}
