/*
 * Holds the multicast endpoint and optional port for service discovery, both fixed at construction
 * with no setters; a null port means none was given.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class SomeipServiceDiscovery : ArObject, ISomeipServiceDiscovery
    {
        private readonly INetworkEndpoint multicastSdIpAddress;
        private readonly Nullable<long> someipServiceDiscoveryPort = null;
        /// <summary>
        /// Either argument may be null; nothing is validated here.
        /// </summary>
        public SomeipServiceDiscovery(INetworkEndpoint multicastSdIpAddress, Nullable<long> someipServiceDiscoveryPort)
        {
            this.multicastSdIpAddress = multicastSdIpAddress;
            this.someipServiceDiscoveryPort = someipServiceDiscoveryPort;
        }
        public INetworkEndpoint MulticastSdIpAddress
        {
            get { return this.multicastSdIpAddress; }
        }
        public Nullable<long> SomeipServiceDiscoveryPort
        {
            get { return this.someipServiceDiscoveryPort; }
        }
    }
}
