/*
 * Fills an ECU's connector from a CONNECTOR element and its children. The ID attribute must arrive
 * first: it fetches the connector from the ECU, marks it resolved and caches reflected property
 * handles that all instances share; until then every child element yields null. Wrapper elements
 * return this populator, so their children are matched here as if they were direct children. Leaf
 * elements get value populators that write into the connector. Three nested classes handle the
 * service-discovery endpoint reference and the IPv4 and IPv6 address source enumerations.
 */
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    /// <summary>
    /// The populator is activated for a CONNECTOR tag.<br/>
    /// </summary>
    internal class ConnectorPopulator : ElementPopulator
    {
        #region Constants

        /// <summary>
        /// Several of these names (INPUTS, OUTPUTS, NETWORK-ENDPOINTS, APPLICATION-ENDPOINTS and
        /// the service-discovery containers, IPV4 and IPV6 included) only group children and carry
        /// no value of their own.
        /// </summary>
        private const string APPLICATION_ENDPOINT = "APPLICATION-ENDPOINT";

        private const string APPLICATION_ENDPOINT_REF = "APPLICATION-ENDPOINT-REF";

        private const string APPLICATION_ENDPOINTS = "APPLICATION-ENDPOINTS";

        private const string CHANNEL_REF = "CHANNEL-REF";

        private const string CONTROLLER_REF = "CONTROLLER-REF";

        private const string INPUT_PORT = "INPUT-PORT";

        private const string INPUTS = "INPUTS";

        private const string IP_ADDRESS = "IP-ADDRESS";

        private const string IP_ADDRESS_PREFIX_LENGTH = "IP-ADDRESS-PREFIX-LENGTH";

        private const string IPV4 = "IPV4";

        private const string IPV4_ADDRESS_SOURCE = "IPV4-ADDRESS-SOURCE";

        private const string IPV6 = "IPV6";

        private const string IPV6_ADDRESS = "IPV6-ADDRESS";

        private const string IPV6_ADDRESS_SOURCE = "IPV6-ADDRESS-SOURCE";

        private const string LOCAL_ADDRESS = "LOCAL-ADDRESS";

        private const string NETWORK_ENDPOINT = "NETWORK-ENDPOINT";

        private const string NETWORK_ENDPOINTS = "NETWORK-ENDPOINTS";

        private const string NETWORKMASK = "NETWORKMASK";

        private const string OUTPUT_PORT = "OUTPUT-PORT";

        private const string OUTPUTS = "OUTPUTS";

        private const string SD_MULTICAST_ADDRESS = "SD-MULTICAST-ADDRESS";

        private const string SD_MULTICAST_APPLICATION_ENDPOINT = "SD-MULTICAST-APPLICATION-ENDPOINT";

        private const string SERVICE_DISCOVERY_CONFIGURATION = "SERVICE-DISCOVERY-CONFIGURATION";

        private const string WAKE_UP_CHANNEL = "WAKE-UP-CHANNEL";

        #endregion

        #region PropertyInfo

        /// <summary>
        /// These handles are static, so every ConnectorPopulator shares them; each stays null until
        /// the first connector is resolved through the ID attribute, and afterwards all instances
        /// reuse the handles taken from that first connector's runtime type.
        /// </summary>
        private static PropertyInfo PROP_LOCAL_ADDRESS = null;

        private static PropertyInfo PROP_SD_MULTICAST_IP_ADDRESS = null;

        private static PropertyInfo PROP_SD_MULTICAST_IP_ADDRESS_PREFIX_LENGTH = null;

        private static PropertyInfo PROP_SD_MULTICAST_IPV6_ADDRESS = null;

        private static PropertyInfo PROP_SD_MULTICAST_NETWORKMASK = null;

        private static PropertyInfo PROP_WAKE_UP_CHANNEL = null;

        #endregion

        #region Fields

        /// <summary>
        /// Source of connectors; the ECU is fixed for the lifetime of the populator, while the
        /// connector below is set later from the ID attribute.
        /// </summary>
        private readonly IECU currentECU;

        /// <summary>
        /// Null until the ID attribute is processed; GetDataPopulator and the non-ID attribute
        /// handling check it before doing anything.
        /// </summary>
        private IConnector currentConnector;

        private readonly SystemManager systemManager;

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores the context; no connector exists yet, so child elements seen before the ID
        /// attribute are not mapped.
        /// </summary>
        public ConnectorPopulator(IECU currentECU,
            SystemManager systemManager)
        {
            this.currentECU = currentECU;
            this.systemManager = systemManager;
        }

        #endregion

        /// <summary>
        /// Returns the populator for a child element of the connector through a chain of exact,
        /// case-sensitive name comparisons; names not listed fall through to the DataPopulator
        /// default, which returns a new UnknownElementPopulator.
        /// </summary>
        public override DataPopulator GetDataPopulator(string element)
        {
            // Every child element that arrives before the ID attribute has resolved a connector
            // gets null here, not the default unknown populator.
            if (currentConnector == null)
            {
                return null;
            }

            /***
             * maps the ID-REF of channel
             */
            if(element==CHANNEL_REF)
            {
                return new ChannelRefPopulator(currentConnector,
                    systemManager);
            }


            if (element == CONTROLLER_REF)
            {
                return new ControllerRefPopulator(currentConnector);
            }


            // Returning this makes the INPUTS wrapper transparent, so its INPUT-PORT children
            // reach the check below on this same populator; the other container elements further
            // down use the same pattern.
            if (element==INPUTS)
            {
                return this;
            }

            if (element==INPUT_PORT)
            {
                // The boolean gives the port direction: true for INPUT-PORT, false for the
                // OUTPUT-PORT case below; both share the connector and system manager.
                return new ECUPortPopulator(currentConnector,
                    true,
                    systemManager);
            }


            if (element==OUTPUTS)
            {
                return this;
            }

            if (element==OUTPUT_PORT)
            {
                return new ECUPortPopulator(currentConnector,
                    false,
                    systemManager);
            }


            if (element==LOCAL_ADDRESS)
            {
                return new LongValuePopulator(currentConnector,
                    ConnectorPopulator.PROP_LOCAL_ADDRESS);
            }

            if (element==WAKE_UP_CHANNEL)
            {
                return new BoolValuePopulator(currentConnector,
                    ConnectorPopulator.PROP_WAKE_UP_CHANNEL);
            }


            if (element==NETWORK_ENDPOINTS)
            {
                return this;
            }

            if (element==NETWORK_ENDPOINT)
            {
                return new NetworkEndpointPopulator(currentConnector);
            }


            if (element==APPLICATION_ENDPOINTS)
            {
                return this;
            }

            if (element==APPLICATION_ENDPOINT)
            {
                return new ApplicationEndpointPopulator(currentConnector,
                    systemManager);
            }


            // The service-discovery subtree is flattened: SERVICE-DISCOVERY-CONFIGURATION,
            // SD-MULTICAST-APPLICATION-ENDPOINT, SD-MULTICAST-ADDRESS, IPV4 and IPV6 all return
            // this, so for example SD-MULTICAST-ADDRESS/IPV4/IP-ADDRESS ends in the IP-ADDRESS
            // branch and sets SdMulticastIpAddress.
            if (element == SERVICE_DISCOVERY_CONFIGURATION)
            {
                return this;
            }

            if (element == SD_MULTICAST_APPLICATION_ENDPOINT)
            {
                return this;
            }

            // The reference inside the multicast endpoint container is resolved against this
            // connector's own application endpoints by the nested class below.
            if (element == APPLICATION_ENDPOINT_REF)
            {
                return new ConnectorPopulator.ApplicationEndpointRefPopulator(
                    currentConnector);
            }

            if (element == SD_MULTICAST_ADDRESS)
            {
                return this;
            }

            if (element == IPV4)
            {
                return this;
            }

            // Any IP-ADDRESS, NETWORKMASK, IPV6-ADDRESS or IP-ADDRESS-PREFIX-LENGTH that reaches
            // this populator is written to the SdMulticast properties, no matter which container
            // it sat in, because the containers above return this; NETWORK-ENDPOINT content goes
            // to its own populator instead.
            if (element == IP_ADDRESS)
            {
                return new StringValuePopulator(currentConnector,
                    ConnectorPopulator.PROP_SD_MULTICAST_IP_ADDRESS);
            }

            if (element == IPV4_ADDRESS_SOURCE)
            {
                return new ConnectorPopulator.Ipv4AddressSourceTypePopulator(
                    currentConnector);
            }

            if (element == NETWORKMASK)
            {
                return new StringValuePopulator(currentConnector,
                    ConnectorPopulator.PROP_SD_MULTICAST_NETWORKMASK);
            }


            if (element == IPV6)
            {
                return this;
            }

            if (element == IPV6_ADDRESS)
            {
                return new StringValuePopulator(currentConnector,
                    ConnectorPopulator.PROP_SD_MULTICAST_IPV6_ADDRESS);
            }

            // The prefix length is parsed as a long, while the addresses and the mask above are
            // stored as strings.
            if (element == IP_ADDRESS_PREFIX_LENGTH)
            {
                return new LongValuePopulator(currentConnector,
                    ConnectorPopulator.PROP_SD_MULTICAST_IP_ADDRESS_PREFIX_LENGTH);
            }

            if (element == IPV6_ADDRESS_SOURCE)
            {
                return new ConnectorPopulator.Ipv6AddressSourceTypePopulator(
                    currentConnector);
            }

            return base.GetDataPopulator(element);
        }

        /// <summary>
        /// Receives each attribute value after its name was stored through Attribute, so the name
        /// must be set first; the ID attribute selects the connector, and every other attribute is
        /// passed on only once a connector exists.
        /// </summary>
        public override string AttributeValue
        {
            set
            {

                // The "type" and "Type" attributes are dropped before the ID check, even when no
                // connector has been resolved yet.
                if (attribute == FINAL_TYPE)
                {
                    return;
                }

                if (attribute == FINAL_TYPE2)
                {
                    return;
                }

                /**
                 * Map the ID only to the CONNECTOR
                 */
                if (this.attribute == ID)
                {
                    // The connector is looked up by the ID text and flagged through SetResolved
                    // before any child element can be routed to it.
                    this.currentConnector = this.currentECU.GetConnector(value);
                    this.currentConnector.SetResolved();

                    // PROP_LOCAL_ADDRESS serves as the "cache filled" marker, so the six lookups
                    // below run once; if LocalAddress is not found, GetProperty returns null and
                    // the whole set is looked up again at the next ID.
                    if (ConnectorPopulator.PROP_LOCAL_ADDRESS != null)
                    {
                        return;
                    }

                    ConnectorPopulator.PROP_LOCAL_ADDRESS = this.currentConnector
                        .GetType()
                        .GetProperty("LocalAddress");

                    ConnectorPopulator.PROP_SD_MULTICAST_IP_ADDRESS = this.currentConnector
                        .GetType()
                        .GetProperty("SdMulticastIpAddress");

                    ConnectorPopulator.PROP_SD_MULTICAST_IP_ADDRESS_PREFIX_LENGTH = this.currentConnector
                        .GetType()
                        .GetProperty("SdMulticastIpAddressPrefixLength");

                    ConnectorPopulator.PROP_SD_MULTICAST_IPV6_ADDRESS = this.currentConnector
                        .GetType()
                        .GetProperty("SdMulticastIpv6Address");

                    ConnectorPopulator.PROP_SD_MULTICAST_NETWORKMASK = this.currentConnector
                        .GetType()
                        .GetProperty("SdMulticastNetworkmask");

                    ConnectorPopulator.PROP_WAKE_UP_CHANNEL = this.currentConnector
                        .GetType()
                        .GetProperty("WakeUpChannel");
                }

                else
                {
                    /**
                    * if there is no connector, then it makes no sense to
                    * store any data.
                     */
                    if (currentConnector == null)
                    { }
                    else
                    {
                        // Reached only with a resolved connector; the DataPopulator handling
                        // ignores xmlns, type and Type and stores nothing for other attributes.
                        base.AttributeValue = value;
                    }
                }
            }
        }

        /// <summary>
        /// Handles APPLICATION-ENDPOINT-REF: only its ID-REF attribute has an effect, and the
        /// referenced endpoint is looked up on the connector passed in, not through the system
        /// manager.
        /// </summary>
        private class ApplicationEndpointRefPopulator : PropertyPopulator
        {
            #region Fields

            private readonly IConnector currentConnector;

            #endregion

            #region Constructor

            public ApplicationEndpointRefPopulator(IConnector currentConnector)
            {
                this.currentConnector = currentConnector;
            }

            #endregion

            public override string AttributeValue
            {
                set
                {
                    if (this.attribute == ID_REF)
                    {
                        // GetApplicationEndpoint resolves the ID text, and its result is assigned
                        // directly as SdMulticastApplicationEndpoint.
                        this.currentConnector.SdMulticastApplicationEndpoint =
                            this.currentConnector.GetApplicationEndpoint(value);
                    }
                    else
                    {
                        // Other attributes, such as xmlns, go to the DataPopulator handling.
                        base.AttributeValue = value;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the text of an IPV4-ADDRESS-SOURCE element onto the connector's
        /// SdMulticastIpv4AddressSource enumeration.
        /// </summary>
        private class Ipv4AddressSourceTypePopulator : PropertyPopulator
        {
            #region Constants

            /// <summary>
            /// Available option for an arbitration of an ip address.
            /// </summary>
            /// <remarks>
            /// STATIC-IP-ADDRESS, DYNAMIC-IP-ADDRESS, DHCP-IP-ADDRESS, AUTOIP/DHCP-IP-ADDRESS<br/>
            /// DHCPV4  DHCPv4 - Dynamic Host Configuration Protocol for IPv4
            ///AUTOIP  AUTOIP - Automatic IP (LINKLOCAL in IPv4)
            ///FIXED   Fixed
            ///AUTOIP/DHCPV4   Automatic IP/DHCPv4 (LINKLOCAL|DHCPv4 in IPv4)
            /// </remarks>
            private const string IPV4_ADDRESS_SOURCE_TYPE__DHCPV4 = "DHCPV4";
            private const string IPV4_ADDRESS_SOURCE_TYPE__AUTOIP = "AUTOIP";
            private const string IPV4_ADDRESS_SOURCE_TYPE__FIXED = "FIXED";
            private const string IPV4_ADDRESS_SOURCE_TYPE__AUTOIP_DHCPV4 = "AUTOIP/DHCPV4";

            #endregion

            #region Fields

            private readonly IConnector currentConnector;

            #endregion

            #region Constructor

            public Ipv4AddressSourceTypePopulator(IConnector currentConnector)
            {
                this.currentConnector = currentConnector;
            }

            #endregion

            /// <summary>
            /// Matching is exact and case-sensitive: "AUTOIP/DHCPV4" gives AutoIpDhcpv4 and
            /// "DHCPV4" gives Dhcpv4, while "dhcpv4" or any other text matches no branch and leaves
            /// the previous value untouched.
            /// </summary>
            public override string ElementValue
            {
                set
                {
                    //Dhcpv4,
                    if (value == Ipv4AddressSourceTypePopulator
                        .IPV4_ADDRESS_SOURCE_TYPE__DHCPV4)
                    {
                        this.currentConnector.SdMulticastIpv4AddressSource =
                            Ipv4AddressSourceType.Dhcpv4;
                    }

                    //AutoIp,
                    else if (value == Ipv4AddressSourceTypePopulator
                             .IPV4_ADDRESS_SOURCE_TYPE__AUTOIP)
                    {
                        this.currentConnector.SdMulticastIpv4AddressSource =
                            Ipv4AddressSourceType.AutoIp;
                    }
                    //Fixed,
                    else if (value == Ipv4AddressSourceTypePopulator
                             .IPV4_ADDRESS_SOURCE_TYPE__FIXED)
                    {
                        this.currentConnector.SdMulticastIpv4AddressSource =
                            Ipv4AddressSourceType.Fixed;
                    }
                    //AutoIpDhcpv4
                    else if (value == Ipv4AddressSourceTypePopulator
                             .IPV4_ADDRESS_SOURCE_TYPE__AUTOIP_DHCPV4)
                    {
                        this.currentConnector.SdMulticastIpv4AddressSource =
                            Ipv4AddressSourceType.AutoIpDhcpv4;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same scheme as the IPv4 class but writes SdMulticastIpv6AddressSource; "FIXED"
        /// appears in both classes and maps to the enumeration of the respective address family.
        /// </summary>
        private class Ipv6AddressSourceTypePopulator : PropertyPopulator
        {
            #region Constants

            /// <summary>
            /// Available option for an arbitration of an ip address.
            /// </summary>
            /// <remarks>
            /// STATIC-IP-ADDRESS, DYNAMIC-IP-ADDRESS, DHCP-IP-ADDRESS, AUTOIP/DHCP-IP-ADDRESS<br/>
            ///DHCPV6  DHCPv6 - Dynamic Host Configuration Protocol for IPv6
            ///LINKLOCAL   LINKLOCAL - Link-Local (LINKLOCAL in IPv6)
            ///FIXED   Fixed
            ///ROUTERADVERTISEMENT Router Advertisement (RA in IPv6)
            /// </remarks>
            private const string IPV6_ADDRESS_SOURCE_TYPE__DHCPV6 = "DHCPV6";
            private const string IPV6_ADDRESS_SOURCE_TYPE__LINKLOCAL = "LINKLOCAL";
            private const string IPV6_ADDRESS_SOURCE_TYPE__FIXED = "FIXED";
            private const string IPV6_ADDRESS_SOURCE_TYPE__ROUTERADVERTISEMENT = "ROUTERADVERTISEMENT";

            #endregion

            #region Fields

            private readonly IConnector currentConnector;

            #endregion

            #region Constructor

            public Ipv6AddressSourceTypePopulator(IConnector currentConnector)
            {
                this.currentConnector = currentConnector;
            }

            #endregion

            /// <summary>
            /// Text outside the four literals, for example "DHCPV4" here, is ignored and the
            /// property keeps its prior value.
            /// </summary>
            public override string ElementValue
            {
                set
                {
                    //Dhcpv6,
                    if (value == Ipv6AddressSourceTypePopulator
                        .IPV6_ADDRESS_SOURCE_TYPE__DHCPV6)
                    {
                        this.currentConnector.SdMulticastIpv6AddressSource =
                            Ipv6AddressSourceType.Dhcpv6;
                    }

                    //LinkLocal,
                    else if (value == Ipv6AddressSourceTypePopulator
                             .IPV6_ADDRESS_SOURCE_TYPE__LINKLOCAL)
                    {
                        this.currentConnector.SdMulticastIpv6AddressSource =
                            Ipv6AddressSourceType.LinkLocal;
                    }
                    //Fixed,
                    else if (value == Ipv6AddressSourceTypePopulator
                             .IPV6_ADDRESS_SOURCE_TYPE__FIXED)
                    {
                        this.currentConnector.SdMulticastIpv6AddressSource =
                            Ipv6AddressSourceType.Fixed;
                    }
                    //RouterAdvertisement
                    else if (value == Ipv6AddressSourceTypePopulator
                             .IPV6_ADDRESS_SOURCE_TYPE__ROUTERADVERTISEMENT)
                    {
                        this.currentConnector.SdMulticastIpv6AddressSource =
                            Ipv6AddressSourceType.RouterAdvertisement;
                    }
                }
            }
        }
    }
}
