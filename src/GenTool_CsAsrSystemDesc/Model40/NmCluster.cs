/*
 * Base for network-management clusters. It ties a cluster to its NmConfig parent and to the
 * communication cluster it manages, holds optional channel settings that stay null until set, and
 * owns the CAN, J1939 and FlexRay NM nodes created through it. Each node kind has its own
 * dictionary keyed by the raw short name, so the same name can appear once per kind. New nodes get
 * this cluster as their parent and share its Package.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal abstract class NmCluster : Identifiable, INmCluster
    {
        private readonly NmConfig parent;
        private readonly ICommunicationCluster communicationCluster;
        private long? nmChannelID = null;
        private bool? nmChannelSleepMaster = null;
        private bool? nmSynchronizingNetwork = null;
        /// <summary>
        /// The dictionaries sort by the default string comparer, which fixes the order of the node
        /// list properties. As with any SortedDictionary, a null short name makes the lookups
        /// throw.
        /// </summary>
        private readonly SortedDictionary<string, CanNmNode> allCanNmNodes = new SortedDictionary<string, CanNmNode>();
        private readonly SortedDictionary<string, J1939NmNode> allJ1939NmNodes = new SortedDictionary<string, J1939NmNode>();
        private readonly SortedDictionary<string, FlexrayNmNode> allFlexrayNmNodes = new SortedDictionary<string, FlexrayNmNode>();

        protected NmCluster(NmConfig parent, string package, string shortName, string desc, ICommunicationCluster communicationCluster)
            : base(package, shortName, desc)
        {
            this.parent = parent;
            this.communicationCluster = communicationCluster;
        }

        public INmConfig Parent
        {
            get
            {
                return this.parent;
            }
        }

        public ICommunicationCluster CommunicationCluster
        {
            get
            {
                return this.communicationCluster;
            }
        }

        public long? NmChannelID
        {
            get
            {
                return this.nmChannelID;
            }
            set
            {
                this.nmChannelID = value;
            }
        }

        public bool? NmChannelSleepMaster
        {
            get
            {
                return this.nmChannelSleepMaster;
            }
            set
            {
                this.nmChannelSleepMaster = value;
            }
        }

        public bool? NmSynchronizingNetwork
        {
            get
            {
                return this.nmSynchronizingNetwork;
            }
            set
            {
                this.nmSynchronizingNetwork = value;
            }
        }

	/// <summary>
	/// Returns null without replacing anything when the short name is already used by a CAN NM
	/// node. Otherwise it builds the node under this cluster's package, stores it and returns it.
	/// </summary>
	public ICanNmNode CreateCanNmNode(string shortName, string desc, ICommunicationController controller, INmEcu nmIfEcu)
        {
            if (this.allCanNmNodes.TryGetValue(shortName, out CanNmNode item))
                return null;

            item = new CanNmNode(this, this.Package, shortName, desc, controller, nmIfEcu);
            this.allCanNmNodes.Add(shortName, item);
            return item;
        }

        /// <summary>
        /// TryGetValue leaves item null on a miss, so an unknown name returns null.
        /// </summary>
        public ICanNmNode GetCanNmNode(string shortName)
        {
            this.allCanNmNodes.TryGetValue(shortName, out CanNmNode item);
            return item;
        }

        /// <summary>
        /// Builds a new list on each read, so adding or removing entries in it does not change the
        /// cluster's nodes.
        /// </summary>
        public List<ICanNmNode> CanNmNodes
        {
            get
            {
                List<ICanNmNode> outList = new List<ICanNmNode>();
                foreach (var item in this.allCanNmNodes)
                    outList.Add(item.Value);
                return outList;
            }
        }

	/// <summary>
	/// Same duplicate rule as CreateCanNmNode, but checked only against J1939 nodes.
	/// </summary>
	public IJ1939NmNode CreateJ1939NmNode(string shortName, string desc, ICommunicationController controller, INmEcu nmIfEcu)
        {
            if (this.allJ1939NmNodes.TryGetValue(shortName, out J1939NmNode item))
                return null;

            item = new J1939NmNode(this, this.Package, shortName, desc, controller, nmIfEcu);
            this.allJ1939NmNodes.Add(shortName, item);
            return item;
        }

        public IJ1939NmNode GetJ1939NmNode(string shortName)
        {
            this.allJ1939NmNodes.TryGetValue(shortName, out J1939NmNode item);
            return item;
        }

        public List<IJ1939NmNode> J1939NmNodes
        {
            get
            {
                List<IJ1939NmNode> outList = new List<IJ1939NmNode>();
                foreach (var item in this.allJ1939NmNodes)
                    outList.Add(item.Value);
                return outList;
            }
        }

	/// <summary>
	/// Same rule for FlexRay nodes. A name already taken by a CAN or J1939 node is still accepted
	/// here.
	/// </summary>
	public IFlexrayNmNode CreateFlexrayNmNode(string shortName, string desc, ICommunicationController controller, INmEcu nmIfEcu)
        {
            if (this.allFlexrayNmNodes.TryGetValue(shortName, out FlexrayNmNode item))
                return null;

            item = new FlexrayNmNode(this, this.Package, shortName, desc, controller, nmIfEcu);
            this.allFlexrayNmNodes.Add(shortName, item);
            return item;
        }

        public IFlexrayNmNode GetFlexrayNmNode(string shortName)
        {
            this.allFlexrayNmNodes.TryGetValue(shortName, out FlexrayNmNode item);
            return item;
        }

        public List<IFlexrayNmNode> FlexrayNmNodes
        {
            get
            {
                List<IFlexrayNmNode> outList = new List<IFlexrayNmNode>();
                foreach (var item in this.allFlexrayNmNodes)
                    outList.Add(item.Value);
                return outList;
            }
        }
    }
}
