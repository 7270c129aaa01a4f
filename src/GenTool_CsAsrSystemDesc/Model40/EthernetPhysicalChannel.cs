using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// ETHERNET-CHANNEL
    /// </summary>
    internal class EthernetPhysicalChannel : PhysicalChannel, IEthernetPhysicalChannel
    {
        //
        // fields
        //
        /// <summary>
        /// Key=ShortName, Value=NetworkEndpoint
        /// </summary>
        private readonly SortedDictionary<string, NetworkEndpoint> allNetworkEndpoints = new SortedDictionary<string, NetworkEndpoint>();

        //
        // constructors
        //
        public EthernetPhysicalChannel(CommunicationClusterContent parent, String package, String shortName, String desc)
            : base(parent, package, shortName, desc)
        {
        }

        /// <summary>
        /// This method is a kind of "factory" / constructor for contained INetworkEndpoint.
        /// This method guarantees that the child object gets registered.
        /// This method returns 'null' if the child object already existed.
        /// </summary>
        public INetworkEndpoint CreateNetworkEndpoint(string shortName, String desc)
        {
            // .. check if ShortName already exists
            NetworkEndpoint obj;
            // A duplicate short name returns null; the existing endpoint is neither returned nor
            // replaced.
            if (allNetworkEndpoints.TryGetValue(shortName, out obj))
            {
                return null;
            }

            // .. create new object and register it
            obj = new NetworkEndpoint(this, Package, shortName, desc);
            // Registration happens only after construction succeeds. A null shortName already
            // fails in TryGetValue with ArgumentNullException, so nothing is registered.
            allNetworkEndpoints.Add(shortName, obj);
            return obj;
        }

        /// <summary>
        /// Return 'null' if the shortName didn't exist.
        /// </summary>
        public INetworkEndpoint GetNetworkEndpoint(string shortName)
        {
            NetworkEndpoint obj;
            // Also throws ArgumentNullException for a null shortName, since SortedDictionary
            // rejects null keys.
            allNetworkEndpoints.TryGetValue(shortName, out obj);
            return obj;
        }

        /// <summary>
        /// Builds a new list on each call in short-name order; adding to or removing from it does
        /// not change the channel.
        /// </summary>
        public List<INetworkEndpoint> NetworkEndpoints
        {
            get
            {
                List<INetworkEndpoint> networkEndpoints = new List<INetworkEndpoint>();
                foreach (KeyValuePair<string, NetworkEndpoint> entry in allNetworkEndpoints)
                {
                    networkEndpoints.Add(entry.Value);
                }
                return networkEndpoints;
            }
        }
    }
}
