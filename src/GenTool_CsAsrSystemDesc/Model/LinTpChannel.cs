/*
 * Models a LIN transport-protocol channel on a physical channel. It records the PDUs, the
 * multicast address and the TP nodes that make up the channel, and tracks which ECU instances are
 * registered for it. ECU registration is passed on to an Extractable built from the multicast
 * address. The source node and the PDUs are fixed at construction. Target nodes collect in a
 * dictionary keyed by short name: the constructor may add the first one, AddTargetTpNode adds
 * more, and a node whose short name is already present is dropped.
 */
using System.Collections.Generic;


namespace GenTool_CsAsrSystemDesc.Model
{
    #pragma warning disable 0693

    /// <summary>
    /// Class which represents a LinTpChannel element.
    /// </summary>
    internal class LinTpChannel : ILinTpChannel
    {
        /// <summary>
        /// Created once in the constructor; RegisterEcu and RegisteredEcus both forward to it.
        /// </summary>
        private readonly Extractable extractable;
        #region Private Data

        /// <summary>
        /// Stored as the concrete PhysicalChannel but exposed only as IPhysicalChannel through
        /// Parent.
        /// </summary>
        private readonly PhysicalChannel parent;
        private readonly string shortName;
        private readonly INPdu dataPdu;
        private readonly bool? dropNotRequestedNad = null;
        private readonly INPdu flowControlPdu;
        private readonly IIPdu linTpNSdu;
        private readonly ITpAddress multicast;
        private readonly ILinTpNode sourceTpNode;
        /// <summary>
        /// Keyed by node short name, so two different node objects with the same short name count
        /// as one. Because the dictionary is sorted, TargetTpNodes lists the nodes in short-name
        /// order.
        /// </summary>
        private readonly SortedDictionary<string, ILinTpNode> allTargetTpNodes = new SortedDictionary<string, ILinTpNode>();
        #endregion
        #region Constructors

        public LinTpChannel(
            PhysicalChannel parent,
            string shortName,
            INPdu dataPdu,
            bool? dropNotRequestedNad,
            INPdu flowControlPdu,
            IIPdu linTpNSdu,
            ITpAddress multicast,
            ILinTpNode sourceTpNode,
            ILinTpNode targetTpNode)
        {
            // The array holds only multicast, added without a null check; none of the PDUs or TP
            // nodes are passed to the Extractable.
            IExtractable[] extractables = {multicast};
            this.extractable = new Extractable(extractables);
            this.parent = parent;
            this.shortName = shortName;
            this.dataPdu = dataPdu;
            this.dropNotRequestedNad = dropNotRequestedNad;
            this.flowControlPdu = flowControlPdu;
            this.linTpNSdu = linTpNSdu;
            this.multicast = multicast;
            this.sourceTpNode = sourceTpNode;
            // The target node is optional here: null leaves the set empty, and more nodes can be
            // added later with AddTargetTpNode. A non-null node's ShortName becomes the key, so a
            // null ShortName would make Add throw.
            if (targetTpNode != null)
            {
                allTargetTpNodes.Add(targetTpNode.ShortName, targetTpNode);
            }
        }

        #endregion

        #region ILinTpChannel Interface Members

        /// <summary>
		/// Registers an ECU instance (which is the transitive consumer of this object).
        /// </summary>
        /// <param name="ecuInstance">ECU instance to register for.</param>
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }

        /// <summary>
        /// List of all registered ECU instances.
        /// </summary>
        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return this.extractable.RegisteredEcus;
            }
        }

        /// <summary>
        /// Gets parent.
        /// </summary>
        public IPhysicalChannel Parent
        {
            get
            {
                return parent;
            }
        }

        /// <summary>
        /// Gets shortName.
        /// </summary>
        public string ShortName
        {
            get
            {
                return shortName;
            }
        }

        /// <summary>
        /// Gets dataPdu.
        /// </summary>
        public INPdu DataPdu
        {
            get
            {
                return dataPdu;
            }
        }

        /// <summary>
        /// Gets dropNotRequestedNad.
        /// </summary>
        public bool? DropNotRequestedNad
        {
            get
            {
                return dropNotRequestedNad;
            }
        }

        /// <summary>
        /// Gets flowControlPdu.
        /// </summary>
        public INPdu FlowControlPdu
        {
            get
            {
                return flowControlPdu;
            }
        }

        /// <summary>
        /// Gets linTpNSdu.
        /// </summary>
        public IIPdu LinTpNSdu
        {
            get
            {
                return linTpNSdu;
            }
        }

        /// <summary>
        /// Gets multicast.
        /// </summary>
        public ITpAddress Multicast
        {
            get
            {
                return multicast;
            }
        }

        /// <summary>
        /// Gets sourceTpNode.
        /// </summary>
        public ILinTpNode SourceTpNode
        {
            get
            {
                return sourceTpNode;
            }
        }

        /// <summary>
        /// Adds the assigned target TP node if not already added.
        /// </summary>
        public void AddTargetTpNode(ILinTpNode targetTpNode)
        {
            // Null is ignored silently instead of being added.
            if (targetTpNode == null)
            {
                return;
            }

            // Duplicates are found by short name only: a different node object whose short name
            // already exists is dropped, and the node added first stays. The check also keeps Add
            // from throwing on a duplicate key.
            if (allTargetTpNodes.ContainsKey(targetTpNode.ShortName))
            {
                return;
            }

            allTargetTpNodes.Add(targetTpNode.ShortName, targetTpNode);
        }

        /// <summary>
        /// Returns true if this LIN TP channel contains targetTpNode.
        /// </summary>
        public bool ContainsTargetTpNode(ILinTpNode targetTpNode)
        {
            // Matches by short name, not by reference, so any node with the same short name as a
            // stored node gives true.
            if (targetTpNode == null)
            {
                return false;
            }

            return allTargetTpNodes.ContainsKey(targetTpNode.ShortName);
        }

        /// <summary>
        /// Gets targetTpNodes.
        /// </summary>
        public List<ILinTpNode> TargetTpNodes
        {
            get
            {
                // Builds a new list on each call, so changing the returned list does not change
                // the channel's target nodes. For example, after nodes named B and then A are
                // added, the list is [A, B].
                List<ILinTpNode> allTargetTpNodeList = new List<ILinTpNode>();
                foreach (KeyValuePair<string, ILinTpNode> keyValue in allTargetTpNodes)
                {
                    allTargetTpNodeList.Add(keyValue.Value);
                }

                return allTargetTpNodeList;
            }
        }

        #endregion
    }
}
