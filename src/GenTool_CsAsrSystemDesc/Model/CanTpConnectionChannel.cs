/*
 * Holds one CAN transport-protocol connection of a physical channel as a record of its settings.
 * There are two ways to build it. One constructor ties the connection to a source and a target
 * communication connector. The other gives it a short name and ties it to source and target
 * transport nodes plus a multicast address. After construction only the multicast address and the
 * source and target transport addresses can change. Target nodes collect in a map sorted by short
 * name, and ECU registrations are forwarded to an Extractable helper.
 */
using System;
using System.Collections.Generic;


using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.Model {
  
  
  
  

    internal class CanTpConnectionChannel : ICanTpConnectionChannel {
        
        
        private readonly Extractable extractable;
        
        
        private readonly PhysicalChannel parent;
        
        
        private readonly string shortName;
        
        
        private readonly CanTpAddressingFormat addressingFormat;
        
        
        private readonly INPdu dataPdu;
        
        
        private readonly INPdu flowControlPdu;
        
        
        private readonly bool multicastAddressing;
        
        
        /// <summary>
        /// Can be replaced through the Multicast setter. The node-based constructor also hands its
        /// initial value to the Extractable helper.
        /// </summary>
        private ITpAddress multicast;
        
        
        private readonly ICommunicationConnector source;
        
        
        private readonly ICanTpNode sourceTpNode;
        
        
        private readonly ICommunicationConnector target;
        
        
        private readonly IIPdu tpSdu;
        
        
        private readonly long? blockSize = null;
        
        
        private readonly double? minimumSeparationTime = null;
        
        
        private readonly bool? paddingActivation = false;
        
        
        /// <summary>
        /// Stays null until assigned through SourceTpAddress, because neither constructor sets it.
        /// TargetTpAddress below follows the same rule.
        /// </summary>
        private long? sourceTpAddress = null;
        
        
        private readonly NetworkTargetAddressType? taType = null;
        
        
        private long? targetTpAddress = null;
        
        /// <summary>
        /// Target transport nodes keyed by ShortName. Two nodes with the same short name count as
        /// one, the first one added is kept, and iteration follows sorted key order.
        /// </summary>
        private readonly SortedDictionary<String, ICanTpNode> allTargetTpNodes = new SortedDictionary<String, ICanTpNode>();
        
        public CanTpConnectionChannel(PhysicalChannel parent, CanTpAddressingFormat addressingFormat, long? blockSize, INPdu dataPdu, INPdu flowControlPdu, double? minimumSeparationTime, bool multicastAddressing, bool? paddingActivation, ICommunicationConnector source, ICommunicationConnector target, IIPdu tpSdu) {
            // Connector-based form with no child elements for the Extractable helper. The short
            // name, source node, target address type and target nodes stay at their defaults, so
            // ShortName returns null and TargetTpNodes is empty until AddTargetTpNode is called.
            this.extractable = new Extractable(new IExtractable[0]);
            this.parent = parent;
            this.addressingFormat = addressingFormat;
            this.blockSize = blockSize;
            this.dataPdu = dataPdu;
            this.flowControlPdu = flowControlPdu;
            this.minimumSeparationTime = minimumSeparationTime;
            this.multicastAddressing = multicastAddressing;
            this.paddingActivation = paddingActivation;
            this.source = source;
            this.target = target;
            this.tpSdu = tpSdu;
        }
        public CanTpConnectionChannel(PhysicalChannel parent, string shortName, CanTpAddressingFormat addressingFormat, long? blockSize, INPdu dataPdu, INPdu flowControlPdu, double? minimumSeparationTime, bool multicastAddressing, ITpAddress multicast, bool? paddingActivation, ICanTpNode sourceTpNode, NetworkTargetAddressType? taType, ICanTpNode targetTpNode, IIPdu tpSdu) {
            // Node-based form. The multicast address is the one child given to the Extractable
            // helper, and Source and Target stay null.
            this.extractable = new Extractable(new IExtractable[] { multicast });
            this.parent = parent;
            this.shortName = shortName;
            this.addressingFormat = addressingFormat;
            this.blockSize = blockSize;
            this.dataPdu = dataPdu;
            this.flowControlPdu = flowControlPdu;
            this.minimumSeparationTime = minimumSeparationTime;
            this.multicastAddressing = multicastAddressing;
            this.multicast = multicast;
            this.paddingActivation = paddingActivation;
            this.sourceTpNode = sourceTpNode;
            this.taType = taType;
            this.tpSdu = tpSdu;
            // A null target node leaves the map empty rather than storing a null entry.
            if ((targetTpNode != null)) {
                this.allTargetTpNodes.Add(targetTpNode.ShortName, targetTpNode);
            }
        }
        /// <summary>
        /// Hands the ECU to the Extractable helper built in the constructor, which in the
        /// node-based form also holds the multicast address.
        /// </summary>
        public void RegisterEcu(IEcuInstance ecuInstance) {
            this.extractable.RegisterEcu(ecuInstance);
        }
        
        public List<IEcuInstance> RegisteredEcus {
            get {
                return this.extractable.RegisteredEcus;
            }
        }

        public IPhysicalChannel Parent {
            get {
                return this.parent;
            }
        }
        
        public string ShortName {
            get {
                return this.shortName;
            }
        }
        
        public CanTpAddressingFormat AddressingFormat {
            get {
                return this.addressingFormat;
            }
        }
        
        public long? BlockSize {
            get {
                return this.blockSize;
            }
        }
        
        public INPdu DataPdu {
            get {
                return this.dataPdu;
            }
        }
        
        public INPdu FlowControlPdu {
            get {
                return this.flowControlPdu;
            }
        }
        
        public double? MinimumSeparationTime {
            get {
                return this.minimumSeparationTime;
            }
        }
        
        public bool MulticastAddressing {
            get {
                return this.multicastAddressing;
            }
        }
        
        public ITpAddress Multicast {
            get {
                return this.multicast;
            }
            set {
                this.multicast = value;
            }
        }
        
        public bool? PaddingActivation {
            get {
                return this.paddingActivation;
            }
        }
        
        public ICommunicationConnector Source {
            get {
                return this.source;
            }
        }
        
        public long? SourceTpAddress {
            get {
                return this.sourceTpAddress;
            }
            set {
                this.sourceTpAddress = value;
            }
        }
        
        public ICanTpNode SourceTpNode {
            get {
                return this.sourceTpNode;
            }
        }
        
        public NetworkTargetAddressType? TaType {
            get {
                return this.taType;
            }
        }
        
        public ICommunicationConnector Target {
            get {
                return this.target;
            }
        }
        
        public long? TargetTpAddress {
            get {
                return this.targetTpAddress;
            }
            set {
                this.targetTpAddress = value;
            }
        }
        
        public IIPdu TpSdu {
            get {
                return this.tpSdu;
            }
        }

        /// <summary>
        /// Ignores null and any node whose ShortName is already present, even when it is a
        /// different object, so repeated calls are harmless.
        /// </summary>
        public void AddTargetTpNode(ICanTpNode targetTpNode) {
            if ((targetTpNode == null)) {
                return;
            }
            if (this.allTargetTpNodes.ContainsKey(targetTpNode.ShortName)) {
                return;
            }
            this.allTargetTpNodes.Add(targetTpNode.ShortName, targetTpNode);
        }
        
        /// <summary>
        /// Compares by ShortName only, so a different node object with the same short name also
        /// reports true.
        /// </summary>
        public bool ContainsTargetTpNode(ICanTpNode targetTpNode) {
            if ((targetTpNode == null)) {
                return false;
            }
            return this.allTargetTpNodes.ContainsKey(targetTpNode.ShortName);
        }
        
        public List<ICanTpNode> TargetTpNodes {
            get {
                // Builds a new list on every call, ordered by ShortName, so callers can change it
                // without touching the channel.
                List<ICanTpNode> retVal = new List<ICanTpNode>();
                foreach (KeyValuePair<String, ICanTpNode> entry in this.allTargetTpNodes) {
                    retVal.Add(entry.Value);
                }
                return retVal;
            }
        }
    }
}
