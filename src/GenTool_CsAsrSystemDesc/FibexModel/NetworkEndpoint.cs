/*
 * Holds the IP settings of one network endpoint: IPv4 address, netmask and address source, and
 * IPv6 address, prefix length and address source, plus the connector that owns it. String settings
 * default to empty and nullable ones to null, so an unset value can be told from a set one.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class NetworkEndpoint : Element, INetworkEndpoint
    {
        private readonly SystemManager systemManager;

        /// <summary>
        /// Set by Connector.GetNetworkEndpoint when the endpoint is first requested through a
        /// connector.
        /// </summary>
        IConnector parent                          = null;
        string ipAddress                           = "";
        Ipv4AddressSourceType? ipv4AddressSource   = null;
        string networkmask                         = "";
        string ipv6Address                         = "";
        long? ipAddressPrefixLength                = null;
        Ipv6AddressSourceType? ipv6AddressSource   = null;

        public NetworkEndpoint(SystemManager systemManager, string id) : base(id)
        {
            this.systemManager = systemManager;
        }

        public IConnector Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public string IpAddress
        {
            get { return ipAddress; }
            set { ipAddress = value; }
        }

        public Ipv4AddressSourceType? Ipv4AddressSource
        {
            get { return ipv4AddressSource; }
            set { ipv4AddressSource = value; }
        }

        public string Networkmask
        {
            get { return networkmask; }
            set { networkmask = value; }
        }

        public string Ipv6Address
        {
            get { return ipv6Address; }
            set { ipv6Address = value; }
        }

        public long? IpAddressPrefixLength
        {
            get { return ipAddressPrefixLength; }
            set { ipAddressPrefixLength = value; }
        }

        public Ipv6AddressSourceType? Ipv6AddressSource
        {
            get { return ipv6AddressSource; }
            set { ipv6AddressSource = value; }
        }
    }
}
