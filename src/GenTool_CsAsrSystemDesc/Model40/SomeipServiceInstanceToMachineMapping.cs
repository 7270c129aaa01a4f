
/*
 * SOME/IP mapping of a service instance to a machine, adding IPv4 and IPv6 multicast address
 * strings and TCP and UDP port numbers to the base mapping.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    class SomeipServiceInstanceToMachineMapping : ServiceInstanceToMachineMapping, ISomeipServiceInstanceToMachineMapping
    {
        /// <summary>
        /// Addresses start as empty strings and ports as null; the setters store any value, without
        /// checking address format or port range.
        /// </summary>
        private string ipv4MulticastIpAddress = "";
        private string ipv6MulticastIpAddress = "";
        private long? tcpPortNumber = null;
        private long? udpPortNumber = null;

        /// <summary>
        /// Only forwards to the base constructor; the four settings are assigned afterwards through
        /// their setters.
        /// </summary>
        public SomeipServiceInstanceToMachineMapping(string package, string shortName, string desc,
            ICommunicationConnector communicationConnector, IAdaptivePlatformServiceInstance serviceInstance)
            : base(package, shortName, desc, communicationConnector, serviceInstance)
        {

        }

        public string Ipv4MulticastIpAddress
        {
            get { return ipv4MulticastIpAddress; }
            set { ipv4MulticastIpAddress = value; }
        }
        public string Ipv6MulticastIpAddress
        {
            get { return ipv6MulticastIpAddress; }
            set { ipv6MulticastIpAddress = value; }
        }
        public long? TcpPortNumber
        {
            get { return tcpPortNumber; }
            set { tcpPortNumber = value; }
        }
        public long? UdpPortNumber
        {
            get { return udpPortNumber; }
            set { udpPortNumber = value; }
        }
    }
}
