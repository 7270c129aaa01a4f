/*
 * Keeps a configuration's TP addresses, channels, nodes and ECUs, each in a dictionary keyed by id
 * with get-or-create access. Channels and nodes are built here, addresses come from the system
 * manager, and ECUs are built from their id alone. Filter narrows channels and nodes to those tied
 * to a given set of channels and replaces both dictionaries, so a later GetTpChannel or GetTpNode
 * on a removed id creates a new object. Filter does not touch addresses or ECUs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class TpConfig : NamedElement, ITpConfig
    {
        private readonly Dictionary<string, ITpAddress> allTpAddresses = new Dictionary<string, ITpAddress>();
        /// <summary>
        /// Not readonly, because Filter swaps in new dictionaries.
        /// </summary>
        private Dictionary<string, TpChannel> allTpChannels = new Dictionary<string, TpChannel>();
        private Dictionary<string, TpNode> allTpNodes = new Dictionary<string, TpNode>();
        private readonly Dictionary<string, TpEcu> allTpEcus = new Dictionary<string, TpEcu>();

        readonly SystemManager systemManager;

        public TpConfig(SystemManager systemManager, string id)
            : base(id)
        {
            this.systemManager = systemManager;
        }

        public void Filter(List<IChannel> channels)
        {
            Dictionary<string, TpChannel> tpChannels = new Dictionary<string, TpChannel>();
            Dictionary<string, TpNode> tpNodes = new Dictionary<string, TpNode>();
            // A node is kept if any of its connectors lies on one of the given channels. The break
            // stops at the first hit, so the node is added once, which avoids a duplicate-key
            // exception from Add. For example, with node A on C1 and node B on C2, Filter([C1])
            // keeps only A.
            foreach (KeyValuePair<string, TpNode> tpNodeKeyValuePair in allTpNodes)
            {
                foreach (IConnector connector in tpNodeKeyValuePair.Value.Connectors)
                {
                    // A linear search over the given channels for every connector.
                    if (channels.Contains(connector.Channel))
                    {
                        tpNodes.Add(tpNodeKeyValuePair.Key, tpNodeKeyValuePair.Value);
                        break;
                    }
                }
            }
            // A channel is kept if any node in TpNodeTxs of any of its connections has a connector
            // on a given channel. Other nodes of a connection are not examined.
            foreach (KeyValuePair<string, TpChannel> tpChannelKeyValuePair in allTpChannels)
            {
                bool hit = false;
                foreach (ITpConnection tpConnection in tpChannelKeyValuePair.Value.TpConnections)
                {
                    foreach (ITpNode tpNode in tpConnection.TpNodeTxs)
                    {
                        foreach (IConnector connector in tpNode.Connectors)
                        {
                            if (channels.Contains(connector.Channel))
                            {
                                // There is no break here, so the loops keep running after a hit;
                                // the result is the same either way.
                                hit = true;
                            }
                        }
                    }
                }
                if (hit)
                {
                    tpChannels.Add(tpChannelKeyValuePair.Key, tpChannelKeyValuePair.Value);
                }
            }
            // The kept objects survive the clear because the new dictionaries already reference
            // them.
            allTpChannels.Clear();
            allTpNodes.Clear();
            allTpChannels = tpChannels;
            allTpNodes = tpNodes;
        }

        public ITpAddress GetTpAddress(string id)
        {
            ITpAddress tpAddress;
            if (allTpAddresses.TryGetValue(id, out tpAddress))
            {
                return tpAddress;
            }
            // Addresses are fetched from the system manager rather than built, then cached here
            // under the same id.
            tpAddress = systemManager.GetTpAddress(id);
            allTpAddresses.Add(id, tpAddress);
            return tpAddress;
        }

        public List<ITpAddress> TpAddresses
        {
            get
            {
                List<ITpAddress> tpAddresses = new List<ITpAddress>();
                foreach (KeyValuePair<string, ITpAddress> keyValuePair in allTpAddresses)
                {
                    tpAddresses.Add(keyValuePair.Value);
                }
                return tpAddresses;
            }
        }

        public ITpChannel GetTpChannel(string id)
        {
            TpChannel tpChannel;
            if (allTpChannels.TryGetValue(id, out tpChannel))
            {
                return tpChannel;
            }
            tpChannel = new TpChannel(this, id);
            allTpChannels.Add(id, tpChannel);
            return tpChannel;
        }

        public List<ITpChannel> TpChannels
        {
            get
            {
                List<ITpChannel> tpChannels = new List<ITpChannel>();
                foreach (KeyValuePair<string, TpChannel> keyValuePair in allTpChannels)
                {
                    tpChannels.Add(keyValuePair.Value);
                }
                return tpChannels;
            }
        }

        public ITpNode GetTpNode(string id)
        {
            TpNode tpNode;
            if (allTpNodes.TryGetValue(id, out tpNode))
            {
                return tpNode;
            }
            // Nodes are built from their id alone, unlike channels, which receive this
            // configuration as their parent.
            tpNode = new TpNode(id);
            allTpNodes.Add(id, tpNode);
            return tpNode;
        }

        public List<ITpNode> TpNodes
        {
            get
            {
                List<ITpNode> tpNodes = new List<ITpNode>();
                foreach (KeyValuePair<string, TpNode> keyValuePair in allTpNodes)
                {
                    tpNodes.Add(keyValuePair.Value);
                }
                return tpNodes;
            }
        }

        public ITpEcu GetTpEcu(string id)
        {
            TpEcu tpEcu;
            if (allTpEcus.TryGetValue(id, out tpEcu))
            {
                return tpEcu;
            }
            tpEcu = new TpEcu(id);
            allTpEcus.Add(id, tpEcu);
            return tpEcu;
        }

        public List<ITpEcu> TpEcus
        {
            get
            {
                List<ITpEcu> tpEcus = new List<ITpEcu>();
                foreach (KeyValuePair<string, TpEcu> keyValuePair in allTpEcus)
                {
                    tpEcus.Add(keyValuePair.Value);
                }
                return tpEcus;
            }
        }
    }
}
