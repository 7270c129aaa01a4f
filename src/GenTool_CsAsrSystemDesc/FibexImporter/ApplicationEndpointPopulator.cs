/*
 * Fills one application endpoint of a connector from its FIBEX element. The ID attribute must come
 * first: it fetches the endpoint from the connector, marks it resolved and, on the first call
 * ever, caches the reflection handles for the port-number properties. Child elements are then
 * dispatched by name. Wrapper elements return this same populator so that their children are
 * dispatched here too. Leaf elements get dedicated populators for port numbers, the
 * network-endpoint reference, and provided or consumed service instances.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System.Reflection;

    using GenTool_CsAsrSystemDesc.FibexModel;

    internal class ApplicationEndpointPopulator : ElementPopulator
    {
        private const string CONSUMED_SERVICE_INSTANCE = "CONSUMED-SERVICE-INSTANCE";
        private const string CONSUMED_SERVICE_INSTANCES = "CONSUMED-SERVICE-INSTANCES";
        private const string IT_TRANSPORT_PROTOCOL_CONFIGURATION = "IT-TRANSPORT-PROTOCOL-CONFIGURATION";
        private const string NETWORK_ENDPOINT_REF = "NETWORK-ENDPOINT-REF";
        private const string PORT_NUMBER = "PORT-NUMBER";
        private const string PROVIDED_SERVICE_INSTANCE = "PROVIDED-SERVICE-INSTANCE";
        private const string PROVIDED_SERVICE_INSTANCES = "PROVIDED-SERVICE-INSTANCES";
        private const string TCP_PORT = "TCP-PORT";
        private const string TCP_TP = "TCP-TP";
        private const string UDP_PORT = "UDP-PORT";
        private const string UDP_TP = "UDP-TP";

        /// <summary>
        /// Reflection handles shared by all instances; they are looked up once from the runtime
        /// type of the first endpoint seen and reused for every later endpoint.
        /// </summary>
        private static PropertyInfo PROP_TCP_PORT_NUMBER;
        private static PropertyInfo PROP_UDP_PORT_NUMBER;

        private readonly IConnector currentConnector;
        private IApplicationEndpoint currentApplicationEndpoint;
        private readonly SystemManager systemManager;

        /// <summary>
        /// Records whether the latest port wrapper was TCP-PORT or UDP-PORT, so that a following
        /// PORT-NUMBER knows which property to write. It starts as false, so a PORT-NUMBER with no
        /// preceding wrapper goes to the UDP property.
        /// </summary>
        private bool isTcpPort;

        public ApplicationEndpointPopulator(IConnector currentConnector, SystemManager systemManager)
        {
            this.currentConnector = currentConnector;
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            // Until the ID attribute has selected an endpoint, no child element gets a populator.
            if (currentApplicationEndpoint == null)
            {
                return null;
            }

            if (element == IT_TRANSPORT_PROTOCOL_CONFIGURATION)
            {
                return this;
            }
            else if (element == TCP_TP)
            {
                return this;
            }
            else if (element == TCP_PORT)
            {
                // The flag stays set after the TCP-PORT element ends and changes only at the next
                // TCP-PORT or UDP-PORT.
                isTcpPort = true;

                return this;
            }
            else if (element == UDP_TP)
            {
                return this;
            }
            else if (element == UDP_PORT)
            {
                isTcpPort = false;

                return this;
            }
            else if (element == PORT_NUMBER)
            {
                // The flag is read at the moment PORT-NUMBER is reached: inside TCP-PORT the value
                // goes to TcpPortNumber, and inside UDP-PORT it goes to UdpPortNumber.
                return new LongValuePopulator(currentApplicationEndpoint, isTcpPort ? PROP_TCP_PORT_NUMBER : PROP_UDP_PORT_NUMBER);
            }
            else if (element == NETWORK_ENDPOINT_REF)
            {
                return new NetworkEndpointRefPopulator(currentApplicationEndpoint, systemManager);
            }
            else if (element == PROVIDED_SERVICE_INSTANCES)
            {
                return this;
            }
            else if (element == PROVIDED_SERVICE_INSTANCE)
            {
                return new ProvidedServiceInstancePopulator(currentApplicationEndpoint, systemManager);
            }
            else if (element == CONSUMED_SERVICE_INSTANCES)
            {
                return this;
            }
            else if (element == CONSUMED_SERVICE_INSTANCE)
            {
                return new ConsumedServiceInstancePopulator(currentApplicationEndpoint, systemManager);
            }

            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {

                // The ID attribute selects the endpoint and then returns early, so it is never
                // passed to the base class.
                if (attribute == ID)
                {
                    this.currentApplicationEndpoint = this.currentConnector.GetApplicationEndpoint(value);
                    this.currentApplicationEndpoint.SetResolved();

                    // Both handles are assigned together, so checking one of them is enough.
                    if (PROP_TCP_PORT_NUMBER == null)
                    {
                        PROP_TCP_PORT_NUMBER = this.currentApplicationEndpoint.GetType().GetProperty("TcpPortNumber");
                        PROP_UDP_PORT_NUMBER = this.currentApplicationEndpoint.GetType().GetProperty("UdpPortNumber");
                    }

                    return;
                }                
                
                // Other attributes that arrive before ID have no endpoint to apply to and are
                // dropped.
                if (this.currentApplicationEndpoint == null)
                {
                    return;
                }
                base.AttributeValue = value;
            }
        }

        /// <summary>
        /// Resolves the ID-REF attribute of a NETWORK-ENDPOINT-REF element through the system
        /// manager and stores the result on the endpoint. Any other attribute goes to the base
        /// class.
        /// </summary>
        private class NetworkEndpointRefPopulator : PropertyPopulator
        {
            private readonly IApplicationEndpoint currentApplicationEndpoint;
            private readonly SystemManager systemManager;

            public NetworkEndpointRefPopulator(IApplicationEndpoint currentApplicationEndpoint, SystemManager systemManager)
            {
                this.currentApplicationEndpoint = currentApplicationEndpoint;
                this.systemManager = systemManager;
            }

            public override string AttributeValue
            {
                set
                {
                    if (attribute == ID_REF)
                    {
                        this.currentApplicationEndpoint.NetworkEndpoint = this.systemManager.GetNetworkEndpoint(value);
                    }
                    else
                    {
                        base.AttributeValue = value;
                    }
                }
            }
        }
    }
}
