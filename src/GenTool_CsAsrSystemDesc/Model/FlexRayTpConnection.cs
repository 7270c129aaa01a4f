/*
 * Describes one FlexRay transport-protocol connection inside a FlexRay TP channel, with the SDUs
 * it carries, its flow-control PDU and its two ends. The first constructor names the ends by
 * communication connector and has no short name or multicast address. The second has a short name,
 * a multicast TP address and TP nodes as ends. ECU registration is delegated to an Extractable
 * built over the multicast address, or over nothing. Target TP nodes and transmit N-PDUs are added
 * later into dictionaries keyed by short name, which ignore nulls and repeated names.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// FLEXRAY-TP-CONNECTION
    ///  - type -
    /// </summary>
    internal class FlexRayTpConnection : IFlexRayTpConnection
    {
        public FlexRayTpConnection(
                FlexRayTpChannel parent,
                IIPdu directTpSdu,
                INPdu flowControlPdu,
                bool multicastAddressing,
                IIPdu reversedTpSdu,
                ICommunicationConnector source,
                ICommunicationConnector target
            )
        {
            // The empty array reflects that this form has no multicast address, so the extractable
            // gets no items.
            this.extractable = new Extractable(new IExtractable[0]);

            // shortName, multicast and sourceTpNode stay null in this form, so ShortName,
            // Multicast and SourceTpNode return null.
            this.parent = parent;
            this.directTpSdu = directTpSdu;
            this.flowControlPdu = flowControlPdu;
            this.multicastAddressing = multicastAddressing;
            this.reversedTpSdu = reversedTpSdu;
            this.source = source;
            this.target = target;
        }

        public FlexRayTpConnection(
                FlexRayTpChannel parent,
                string shortName,
                IIPdu directTpSdu,
                INPdu flowControlPdu,
                bool multicastAddressing,
                ITpAddress multicast,
                IIPdu reversedTpSdu,
                IFlexRayTpNode sourceTpNode,
                IFlexRayTpNode targetTpNode
            )
        {
            // The multicast address is wrapped even when it is null, so in that case the array
            // holds one null entry.
            this.extractable = new Extractable(new IExtractable[] { multicast });

            this.parent = parent;
            this.shortName = shortName;
            this.directTpSdu = directTpSdu;
            this.flowControlPdu = flowControlPdu;
            this.multicastAddressing = multicastAddressing;
            this.multicast = multicast;
            this.reversedTpSdu = reversedTpSdu;
            // source and target stay null in this form, so Source and Target return null.
            this.sourceTpNode = sourceTpNode;
            // A null target node is accepted and leaves the target set empty; more targets can be
            // added with AddTargetTpNode.
            if (targetTpNode != null)
            {
                this.allTargetTpNodes.Add(targetTpNode.ShortName, targetTpNode);
            }
        }

        // IExtractable interface

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            // Registration is forwarded to the shared extractable; this class keeps no ECU list of
            // its own.
            this.extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return this.extractable.RegisteredEcus;
            }
        }

        // IFlexRayTpConnection interface

        public IFlexRayTpChannel Parent
        {
            get
            {
                return this.parent;
            }
        }

        /// <summary>
        /// SHORT-NAME
        /// </summary>
        public string ShortName
        {
            get
            {
                return this.shortName;
            }
        }

        public IIPdu DirectTpSdu
        {
            get
            {
                return this.directTpSdu;
            }
        }

        public INPdu FlowControlPdu
        {
            get
            {
                return this.flowControlPdu;
            }
        }

        public bool MulticastAddressing
        {
            get
            {
                return this.multicastAddressing;
            }
        }

        public ITpAddress Multicast
        {
            get
            {
                return this.multicast;
            }
        }

        public IIPdu ReversedTpSdu
        {
            get
            {
                return this.reversedTpSdu;
            }
        }

        public ICommunicationConnector Source
        {
            get
            {
                return this.source;
            }
        }

        /// <summary>
        /// Settable after construction with either constructor; null means no address was given.
        /// </summary>
        public long? SourceTpAddress
        {
            get
            {
                return this.sourceTpAddress;
            }
            set
            {
                this.sourceTpAddress = value;
            }
        }

        public IFlexRayTpNode SourceTpNode
        {
            get
            {
                return this.sourceTpNode;
            }
        }

        public ICommunicationConnector Target
        {
            get
            {
                return this.target;
            }
        }

        /// <summary>
        /// Like SourceTpAddress, it starts null and is set independently of the target connector or
        /// target nodes.
        /// </summary>
        public long? TargetTpAddress
        {
            get
            {
                return this.targetTpAddress;
            }
            set
            {
                this.targetTpAddress = value;
            }
        }

        public void AddTargetTpNode(IFlexRayTpNode targetTpNode)
        {
            if (targetTpNode == null)
            {
                return;
            }
            // A node whose short name is already present is ignored even if it is a different
            // object, so the first node with a given name stays.
            if (this.allTargetTpNodes.ContainsKey(targetTpNode.ShortName))
            {
                return;
            }

            this.allTargetTpNodes.Add(targetTpNode.ShortName, targetTpNode);
        }

        public List<IFlexRayTpNode> TargetTpNodes
        {
            get
            {
                List<IFlexRayTpNode> result = new List<IFlexRayTpNode>();
                // Copied into a new list in short-name order.
                foreach (KeyValuePair<string, IFlexRayTpNode> node in this.allTargetTpNodes)
                {
                    result.Add(node.Value);
                }
                return result;
            }
        }

        public void AddTransmitPdu(INPdu nPdu)
        {
            if (nPdu == null)
            {
                return;
            }
            // Same rule as for target nodes: the first N-PDU with a given short name is kept, and
            // later ones are dropped without error.
            if (this.allTransmitPdus.ContainsKey(nPdu.ShortName))
            {
                return;
            }

            this.allTransmitPdus.Add(nPdu.ShortName, nPdu);
        }

        public List<INPdu> TransmitPdus
        {
            get
            {
                // A fresh list in short-name order; editing it does not change the connection.
                List<INPdu> result = new List<INPdu>();
                foreach (KeyValuePair<string, INPdu> pdu in this.allTransmitPdus)
                {
                    result.Add(pdu.Value);
                }
                return result;
            }
        }

        private readonly Extractable extractable;
        private readonly FlexRayTpChannel parent;
        private readonly String shortName;
        private readonly IIPdu directTpSdu;
        private readonly INPdu flowControlPdu;
        private readonly bool multicastAddressing;
        private readonly ITpAddress multicast;
        private readonly IIPdu reversedTpSdu;
        private readonly ICommunicationConnector source;
        private long? sourceTpAddress = null;
        private readonly IFlexRayTpNode sourceTpNode;
        private readonly ICommunicationConnector target;
        private long? targetTpAddress = null;

        /// <summary>
        /// Filled by the second constructor and AddTargetTpNode; the first constructor leaves it
        /// empty.
        /// </summary>
        private readonly SortedDictionary<string, IFlexRayTpNode> allTargetTpNodes =
            new SortedDictionary<string, IFlexRayTpNode>();

        private readonly SortedDictionary<string, INPdu> allTransmitPdus =
            new SortedDictionary<string, INPdu>();
    }
}
