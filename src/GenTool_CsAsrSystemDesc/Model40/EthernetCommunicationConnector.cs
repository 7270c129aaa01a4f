/*
 * Models an Ethernet communication connector on a Machine. The base connector is built with no
 * communication controller, and this class adds a settable unicast endpoint and a sorted set of
 * network endpoints. AddNetworkEndpoint ignores null and duplicate keys, and NetworkEndpoints
 * returns a fresh copy in key order.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
   internal class EthernetCommunicationConnector : CommunicationConnector, IEthernetCommunicationConnector
   {
	   private INetworkEndpoint unicastNetworkEndpoint;
	   private readonly SortedDictionary<string,INetworkEndpoint> allNetworkEndpoints = new SortedDictionary<string,INetworkEndpoint>();
	  

		public INetworkEndpoint UnicastNetworkEndpoint { get => unicastNetworkEndpoint; set => unicastNetworkEndpoint = value; }
		
        public EthernetCommunicationConnector(Machine parent,
			string  package,
			string  shortName,
			string  desc)
			: base( parent,
				package, 
				shortName,
				desc,
				(ICommunicationController)null)
        {
        }

        public void AddNetworkEndpoint(INetworkEndpoint networkEndpoint)
        {
            if (networkEndpoint == null)
                return;
            // The key joins three short names: the endpoint's Parent.Parent.Parent, its Parent and
            // the endpoint itself, so endpoints with equal names under different parents stay
            // distinct. Every link of that parent chain must be set.
            var key = makeKey(networkEndpoint.Parent.Parent.Parent.ShortName, networkEndpoint.Parent.ShortName, networkEndpoint.ShortName);
            if (allNetworkEndpoints.ContainsKey(key))
                return;

            allNetworkEndpoints.Add(key, networkEndpoint);

        }
        public List<INetworkEndpoint> NetworkEndpoints
        {
            get
            {
                var allI = new List<INetworkEndpoint>();
                foreach (var item in allNetworkEndpoints)
                {
                    allI.Add(item.Value);
                }
                return allI;
            }
        }
	}
}
