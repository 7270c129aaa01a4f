/*
 * Holds the objects placed on one physical channel of a communication cluster: frame, PDU and
 * signal triggerings, TP addresses, CAN, LIN and FlexRay TP connection channels, and TP nodes.
 * Each kind is kept in its own SortedDictionary. Create methods build an object and store it under
 * a key, and when that key is already taken they return null and keep the first object. Most keys
 * are short names, but TP connection channels and FlexRay ISO-TP connections use composite keys
 * built from the names of the objects they link, and the matching Get methods rebuild the same
 * key. List properties copy the values into new lists in key order, and ECU registration is handed
 * to an Extractable helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GenTool_CsAsrSystemDesc.Model
{
    internal class PhysicalChannel : Identifiable, IPhysicalChannel
    {
        //
        // IPhysicalChannel attributes
        //

        private readonly Extractable extractable;

        /// <summary>
        /// Stored as the concrete cluster type but exposed through Parent only as
        /// ICommunicationCluster.
        /// </summary>
        private readonly CommunicationCluster parent;

        /// <summary>
        /// Two indexes over the same CAN frame triggerings, one by short name and one by
        /// identifier. CreateCanFrameTriggering adds an object to both or to neither, so the two
        /// always hold the same set of objects.
        /// </summary>
        private readonly SortedDictionary<string, ICanFrameTriggering> allCanFrameTriggerings = new SortedDictionary<string, ICanFrameTriggering>();
        private readonly SortedDictionary<long, ICanFrameTriggering> allCanFrameTriggeringsByID = new SortedDictionary<long, ICanFrameTriggering>();

        private readonly SortedDictionary<string, ILinFrameTriggering> allLinFrameTriggerings = new SortedDictionary<string, ILinFrameTriggering>();

        private readonly SortedDictionary<string, IFlexRayFrameTriggering> allFlexRayFrameTriggerings = new SortedDictionary<string, IFlexRayFrameTriggering>();

        private readonly SortedDictionary<string, IIPduTriggering> allIPduTriggerings = new SortedDictionary<string, IIPduTriggering>();

        private readonly SortedDictionary<string, IISignalTriggering> allISignalTriggerings = new SortedDictionary<string, IISignalTriggering>();

        /// <summary>
        /// Keyed by short name only. The numeric address held by each entry is not part of the key.
        /// </summary>
        private readonly SortedDictionary<string, ITpAddress> allTpAddresss = new SortedDictionary<string, ITpAddress>();

        /// <summary>
        /// Keyed by a composite string built from the multicast flag and linked object names, not
        /// by the channel's short name, so a lookup by short name must scan every entry.
        /// </summary>
        private readonly SortedDictionary<string, ICanTpConnectionChannel> allCanTpConnectionChannels = new SortedDictionary<string, ICanTpConnectionChannel>();

        /// <summary>
        /// Keyed by the direct SDU name plus the tx and rx pool names, as built in
        /// CreateFlexRayIsoTpConnection.
        /// </summary>
        private readonly SortedDictionary<string, IFlexRayIsoTpConnection> allFlexRayIsoTpConnections = new SortedDictionary<string, IFlexRayIsoTpConnection>();

        /// <summary>
        /// Keyed by the short name, or by a hex counter when the short name is empty.
        /// </summary>
        private readonly SortedDictionary<string, IFlexRayTpChannel> allFlexRayTpChannels = new SortedDictionary<string, IFlexRayTpChannel>();

        /// <summary>
        /// Keyed by a composite string built from the multicast address and the node and SDU names,
        /// as built in CreateLinTpChannel.
        /// </summary>
        private readonly SortedDictionary<string, ILinTpChannel> allLinTpChannels = new SortedDictionary<string, ILinTpChannel>();

        private readonly SortedDictionary<string, ICanTpNode> allCanTpNodes = new SortedDictionary<string, ICanTpNode>();

        private readonly SortedDictionary<string, IFlexRayTpNode> allFlexRayTpNodes = new SortedDictionary<string, IFlexRayTpNode>();

        private readonly SortedDictionary<string, IFlexRayIsoTpNode> allFlexRayIsoTpNodes = new SortedDictionary<string, IFlexRayIsoTpNode>();

        private readonly SortedDictionary<string, ILinTpNode> allLinTpNodes = new SortedDictionary<string, ILinTpNode>();

        public PhysicalChannel(
            CommunicationCluster parent,
            string package,
            string shortName,
            string desc)
            : base(package, shortName, desc)
        {
            // Each channel owns its own Extractable, so ECUs registered here are not shared with
            // other channels.
            this.extractable = new Extractable();
            this.parent = parent;
        }

        //
        // IExtractable methods
        //

        /// <summary>
        /// Registers the ECU
        /// </summary>
        /// <param name="ecuInstance"></param>
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            // Passes the call straight to the owned Extractable. This class does not check for
            // null or duplicate ECUs.
            this.extractable.RegisterEcu(ecuInstance);
        }

        /// <summary>
        /// Registered ECUs
        /// </summary>
        public List<IEcuInstance> RegisteredEcus
        {
            // Returns whatever the Extractable reports for its registered ECUs.
            get { return this.extractable.RegisteredEcus; }
        }

        //
        // IPhysicalChannel
        //

        public ICommunicationCluster Parent
        {
            get { return this.parent; }
        }

        /// <summary>
        /// Both the name and the identifier must be free. For example, if "FT1" with identifier
        /// 0x123 exists, creating "FT2" with 0x123 returns null, and so does creating "FT1" with
        /// 0x124.
        /// </summary>
        public ICanFrameTriggering CreateCanFrameTriggering(
            string shortName,
            string desc,
            IFrame frame, // c
            CanAddressingMode addressingMode, // c
            long identifier) // c
        {
            ICanFrameTriggering ft;
            if (this.allCanFrameTriggerings.TryGetValue(shortName, out ft))
            {
                return null;
            }
            // Both checks run before either Add, so a rejected call leaves both dictionaries
            // untouched and keeps them in step.
            if (this.allCanFrameTriggeringsByID.TryGetValue(identifier, out ft))
            {
                return null;
            }
            ft = new CanFrameTriggering(this, this.Package, shortName, desc, frame, addressingMode, identifier);
            this.allCanFrameTriggerings.Add(shortName, ft);
            this.allCanFrameTriggeringsByID.Add(identifier, ft);
            return ft;
        }

        public ICanFrameTriggering GetCanFrameTriggering(string shortName)
        {
            ICanFrameTriggering ft;
            this.allCanFrameTriggerings.TryGetValue(shortName, out ft);
            return ft;
        }

        /// <summary>
        /// Looks the triggering up by its CAN identifier through the second index, and returns null
        /// if no triggering uses it.
        /// </summary>
        public ICanFrameTriggering GetCanFrameTriggering(long identifier)
        {
            ICanFrameTriggering ft;
            this.allCanFrameTriggeringsByID.TryGetValue(identifier, out ft);
            return ft;
        }

        public List<ICanFrameTriggering> CanFrameTriggerings
        {
            get
            {
                // Reads only the name index, so the list is sorted by short name, not by
                // identifier.
                List<ICanFrameTriggering> rtn = new List<ICanFrameTriggering>();
                foreach (KeyValuePair<string, ICanFrameTriggering> kvp in this.allCanFrameTriggerings)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }

        public ILinFrameTriggering CreateLinFrameTriggering(
            string shortName,
            string desc,
            IFrame frame, // o
            LinChecksumType? checksumType,
            long identifier) // o*
        {
            // Only shortName is checked here. Two LIN triggerings may carry the same identifier,
            // unlike the CAN version.
            ILinFrameTriggering ft;
            if (this.allLinFrameTriggerings.TryGetValue(shortName, out ft))
            {
                return null;
            }
            ft = new LinFrameTriggering(this, this.Package, shortName, desc, frame, checksumType, identifier);
            this.allLinFrameTriggerings.Add(shortName, ft);
            return ft;
        }

        public ILinFrameTriggering GetLinFrameTriggering(string shortName)
        {
            ILinFrameTriggering ft;
            this.allLinFrameTriggerings.TryGetValue(shortName, out ft);
            return ft;
        }

        public List<ILinFrameTriggering> LinFrameTriggerings
        {
            get
            {
                List<ILinFrameTriggering> rtn = new List<ILinFrameTriggering>();
                foreach (KeyValuePair<string, ILinFrameTriggering> kvp in this.allLinFrameTriggerings)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }

        public IFlexRayFrameTriggering CreateFlexRayFrameTriggering(
            string shortName,
            string desc,
            IFrame frame) // o
        {
            // Only the short name must be unique. The same frame may be placed in several FlexRay
            // triggerings.
            IFlexRayFrameTriggering ft;
            if (this.allFlexRayFrameTriggerings.TryGetValue(shortName, out ft))
            {
                return null;
            }
            ft = new FlexRayFrameTriggering(this, this.Package, shortName, desc, frame);
            this.allFlexRayFrameTriggerings.Add(shortName, ft);
            return ft;
        }

        public IFlexRayFrameTriggering GetFlexRayFrameTriggering(string shortName)
        {
            IFlexRayFrameTriggering ft;
            this.allFlexRayFrameTriggerings.TryGetValue(shortName, out ft);
            return ft;
        }

        public List<IFlexRayFrameTriggering> FlexRayFrameTriggerings
        {
            get
            {
                List<IFlexRayFrameTriggering> rtn = new List<IFlexRayFrameTriggering>();
                foreach (KeyValuePair<string, IFlexRayFrameTriggering> kvp in this.allFlexRayFrameTriggerings)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }

        public IIPduTriggering CreateIPduTriggering(
            string shortName,
            string desc,
            IPdu iPdu) // o
        {
            // Only the short name is checked. The PDU is stored as passed, and the same PDU may
            // appear in several triggerings.
            IIPduTriggering pt;
            if (this.allIPduTriggerings.TryGetValue(shortName, out pt))
            {
                return null;
            }
            pt = new IPduTriggering(this, this.Package, shortName, desc, iPdu);
            this.allIPduTriggerings.Add(shortName, pt);
            return pt;
        }

        public IIPduTriggering GetIPduTriggering(string shortName)
        {
            IIPduTriggering pt;
            this.allIPduTriggerings.TryGetValue(shortName, out pt);
            return pt;
        }

        public List<IIPduTriggering> IPduTriggerings
        {
            get
            {
                List<IIPduTriggering> rtn = new List<IIPduTriggering>();
                foreach (KeyValuePair<string, IIPduTriggering> kvp in this.allIPduTriggerings)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }

        public IISignalTriggering CreateISignalTriggering(
            string shortName,
            string desc,
            IISignal iSignal) // o
        {
            // Uniqueness is by short name only. The signal reference is passed to the new
            // triggering unchanged.
            IISignalTriggering st;
            if (this.allISignalTriggerings.TryGetValue(shortName, out st))
            {
                return null;
            }
            st = new ISignalTriggering(this, this.Package, shortName, desc, iSignal);
            this.allISignalTriggerings.Add(shortName, st);
            return st;
        }

        public IISignalTriggering GetISignalTriggering(string shortName)
        {
            IISignalTriggering st;
            this.allISignalTriggerings.TryGetValue(shortName, out st);
            return st;
        }

        public List<IISignalTriggering> ISignalTriggerings
        {
            get
            {
                List<IISignalTriggering> rtn = new List<IISignalTriggering>();
                foreach (KeyValuePair<string, IISignalTriggering> kvp in this.allISignalTriggerings)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }

        public ITpAddress CreateTpAddress(
            string shortName,
            string desc,
            long tpAddress)
        {
            // Two addresses with different names but the same numeric tpAddress are both accepted,
            // because only the name is checked.
            ITpAddress ta;
            if (this.allTpAddresss.TryGetValue(shortName, out ta))
            {
                return null;
            }
            // Built with this channel as parent and its package, like the other name-keyed
            // objects.
            ta = new TpAddress_(this, this.Package, shortName, desc, tpAddress);
            this.allTpAddresss.Add(shortName, ta);
            return ta;
        }

        public ITpAddress GetTpAddress(string shortName)
        {
            ITpAddress ta;
            this.allTpAddresss.TryGetValue(shortName, out ta);
            return ta;
        }

        public List<ITpAddress> TpAddresss
        {
            get
            {
                List<ITpAddress> rtn = new List<ITpAddress>();
                foreach (KeyValuePair<string, ITpAddress> kvp in this.allTpAddresss)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }

        public ICanTpConnectionChannel CreateCanTpConnectionChannel(
            CanTpAddressingFormat addressingFormat, // c
            long? blockSize, // o
            INPdu dataPdu, // o*
            INPdu flowControlPdu, // c
            double? minimumSeparationTime, // o
            bool multicastAddressing, // c
            bool? paddingActivation, // o
            ICommunicationConnector source, // o*
            ICommunicationConnector target, // o*
            IIPdu tpSdu) // c
        {
            // The key starts with "F" for multicast and "P" otherwise, and each non-null part is
            // appended after "__". For example, a non-multicast channel from a connector of "EcuA"
            // to one of "EcuB" carrying "Sdu1" gets the key "P__EcuA__EcuB__Sdu1". If a connector
            // is given, its Parent must be non-null, or reading Parent.ShortName throws
            // NullReferenceException.
            string hashKey = multicastAddressing ? "F" : "P";
            if (source != null) { hashKey += "__" + source.Parent.ShortName; }
            if (target != null) { hashKey += "__" + target.Parent.ShortName; }
            if (tpSdu != null) { hashKey += "__" + tpSdu.ShortName; }
            ICanTpConnectionChannel cc;
            // This overload and the node-based overload write into the same dictionary. A key
            // built here from connector parent names therefore blocks a node-based channel whose
            // node names match.
            if (this.allCanTpConnectionChannels.TryGetValue(hashKey, out cc))
            {
                return null;
            }
            // This overload passes no short name to the new channel.
            cc = new CanTpConnectionChannel(this, addressingFormat, blockSize, dataPdu, flowControlPdu, minimumSeparationTime, multicastAddressing, paddingActivation, source, target, tpSdu);
            this.allCanTpConnectionChannels.Add(hashKey, cc);
            return cc;
        }

        public ICanTpConnectionChannel CreateCanTpConnectionChannel(
            string shortName, // o
            CanTpAddressingFormat addressingFormat, // c
            long? blockSize, // o
            INPdu dataPdu, // c
            INPdu flowControlPdu, // c
            double? minimumSeparationTime, // o
            bool multicastAddressing, // c
            ITpAddress multicast, // o*
            bool? paddingActivation, // o
            ICanTpNode sourceTpNode, // o*
            NetworkTargetAddressType? taType, // o
            ICanTpNode targetTpNode, // o*
            IIPdu tpSdu) // o
        {
            // The key uses the TP node short names instead of connector parents. For example,
            // multicast with source node "N1", no target and SDU "S" gives "F__N1__S". The
            // shortName argument is not part of the key, so two calls that differ only in
            // shortName make the second return null.
            string hashKey = multicastAddressing ? "F" : "P";
            if (sourceTpNode != null) { hashKey += "__" + sourceTpNode.ShortName; }
            if (targetTpNode != null) { hashKey += "__" + targetTpNode.ShortName; }
            if (tpSdu != null) { hashKey += "__" + tpSdu.ShortName; }
            ICanTpConnectionChannel cc;
            if (this.allCanTpConnectionChannels.TryGetValue(hashKey, out cc))
            {
                return null;
            }
            cc = new CanTpConnectionChannel(this, shortName, addressingFormat, blockSize, dataPdu, flowControlPdu, minimumSeparationTime, multicastAddressing, multicast, paddingActivation, sourceTpNode, taType, targetTpNode, tpSdu);
            this.allCanTpConnectionChannels.Add(hashKey, cc);
            return cc;
        }

        public ICanTpConnectionChannel GetCanTpConnectionChannel(
            bool multicastAddressing,
            ICanTpNode sourceTpNode,
            ICanTpNode targetTpNode,
            IIPdu tpSdu)
        {
            // Rebuilds the key exactly as the node-based Create overload does. A channel from the
            // connector overload is found here only if its connector parent names equal these node
            // names.
            string hashKey = multicastAddressing ? "F" : "P";
            if (sourceTpNode != null) { hashKey += "__" + sourceTpNode.ShortName; }
            if (targetTpNode != null) { hashKey += "__" + targetTpNode.ShortName; }
            if (tpSdu != null) { hashKey += "__" + tpSdu.ShortName; }
            ICanTpConnectionChannel cc;
            this.allCanTpConnectionChannels.TryGetValue(hashKey, out cc);
            return cc;
        }

        /// <summary>
        /// Gets the Can TP Connection Channels that have the specified short name
        /// </summary>
        /// <param name="shortName">The short name</param>
        /// <returns></returns>
        public List<ICanTpConnectionChannel> GetCanTpConnectionChannels(string shortName)
        {
            // Because channels are keyed by a composite string, finding them by short name means
            // scanning every entry and comparing with ==. The result may hold several channels, or
            // none, in which case the list is empty.
            List<ICanTpConnectionChannel> rtn = new List<ICanTpConnectionChannel>();
            foreach (KeyValuePair<string, ICanTpConnectionChannel> kvp in this.allCanTpConnectionChannels)
            {
                if (kvp.Value.ShortName == shortName)
                {
                    rtn.Add(kvp.Value);
                }
            }
            return rtn;
        }

        public List<ICanTpConnectionChannel> CanTpConnectionChannels
        {
            get
            {
                // The order follows the composite keys, so all "F__" multicast channels come
                // before the "P__" ones.
                List<ICanTpConnectionChannel> rtn = new List<ICanTpConnectionChannel>();
                foreach (KeyValuePair<string, ICanTpConnectionChannel> kvp in this.allCanTpConnectionChannels)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }

        public IFlexRayIsoTpConnection CreateFlexRayIsoTpConnection(
            bool? bandwidthLimitation, // o
            IIPdu directTpSdu, // m
            ITpAddress multicast, // o
            IIPdu reversedTpSdu, // o
            IFlexRayIsoTpPduPool rxPduPool, // o*
            IFlexRayIsoTpConnectionControl tpConnectionControl, // o*
            IFlexRayIsoTpNode transmitter, // m
            IFlexRayIsoTpPduPool txPduPool) // o*
        {
            // A null directTpSdu returns null at once, because its name is the start of the key.
            if (directTpSdu == null) { return null; }
            string hashKey = directTpSdu.ShortName;
            // The "tx:" and "rx:" labels keep the roles apart. With SDU "Sdu1", tx pool "PoolA"
            // and rx pool "PoolB", the key is "Sdu1__tx:PoolA__rx:PoolB", while "PoolA" used only
            // as the rx pool gives "Sdu1__rx:PoolA". The transmitter, multicast, reversed SDU,
            // control and bandwidth setting are not part of the key.
            if (txPduPool != null) { hashKey += "__tx:" + txPduPool.ShortName; }
            if (rxPduPool != null) { hashKey += "__rx:" + rxPduPool.ShortName; }
            IFlexRayIsoTpConnection cn;
            if (this.allFlexRayIsoTpConnections.TryGetValue(hashKey, out cn))
            {
                return null;
            }
            // The connection is built without this channel as parent and without a package.
            cn = new FlexRayIsoTpConnection(bandwidthLimitation, directTpSdu, multicast, reversedTpSdu, rxPduPool, tpConnectionControl, transmitter, txPduPool);
            this.allFlexRayIsoTpConnections.Add(hashKey, cn);
            return cn;
        }

        public List<IFlexRayIsoTpConnection> FlexRayIsoTpConnections
        {
            get
            {
                // The list is ordered by the SDU-and-pool key.
                List<IFlexRayIsoTpConnection> rtn = new List<IFlexRayIsoTpConnection>();
                foreach (KeyValuePair<string, IFlexRayIsoTpConnection> kvp in this.allFlexRayIsoTpConnections)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }

        public IFlexRayTpChannel CreateFlexRayTpChannel(
            string shortName, // o
            TpAckType? ackType, // o
            bool? extendedAddressing, // o
            long? maxBs, // o
            long? maxRetries, // o
            TpMaximumMessageLengthType? maximumMessageLength, // o
            double? minimumSeparationTime, // o
            bool? multicastSegmentation, // o
            double? timeCs, // o
            double? timeoutBs, // o
            double? timeoutCr, // o
            bool? transmitCancellation) // o
        {
            // An empty shortName is replaced by the current entry count as uppercase hex with at
            // least two digits. With 0 entries the key is "00", with 10 entries "0A", and with 256
            // entries "100". Named channels count toward this number too. A null shortName is not
            // empty, so it becomes a null key, and the SortedDictionary throws
            // ArgumentNullException.
            string hashKey = (shortName == "") ? (this.allFlexRayTpChannels.Count().ToString("X2")) : (shortName);
            IFlexRayTpChannel fc;
            if (this.allFlexRayTpChannels.TryGetValue(hashKey, out fc))
            {
                return null;
            }
            // The channel receives the original shortName, which may be empty even though it is
            // stored under a hex key.
            fc = new FlexRayTpChannel(this, shortName, ackType, extendedAddressing, maxBs, maxRetries, maximumMessageLength, minimumSeparationTime, multicastSegmentation, timeCs, timeoutBs, timeoutCr, transmitCancellation);
            this.allFlexRayTpChannels.Add(hashKey, fc);
            return fc;
        }

        public List<IFlexRayTpChannel> FlexRayTpChannels
        {
            get
            {
                // Hex-keyed unnamed channels sort among the named ones by their key string.
                List<IFlexRayTpChannel> rtn = new List<IFlexRayTpChannel>();
                foreach (KeyValuePair<string, IFlexRayTpChannel> kvp in this.allFlexRayTpChannels)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }

        public ILinTpChannel CreateLinTpChannel(
            string shortName, // o
            INPdu dataPdu, // o
            bool? dropNotRequestedNad, // o
            INPdu flowControlPdu, // c
            IIPdu linTpNSdu, // o
            ITpAddress multicast, // o
            ILinTpNode sourceTpNode, // o*
            ILinTpNode targetTpNode) // o
        {
            // The key starts with "F" when a multicast address is given and "P" otherwise,
            // followed by the source, target, multicast and SDU names in that order, with null
            // parts skipped. For example, source "Master", target "Slave1", no multicast and SDU
            // "Req" gives "P__Master__Slave1__Req". The shortName, PDUs and dropNotRequestedNad do
            // not take part in the key.
            string hashKey = (multicast != null) ? ("F") : ("P");
            if (sourceTpNode != null) { hashKey += "__" + sourceTpNode.ShortName; }
            if (targetTpNode != null) { hashKey += "__" + targetTpNode.ShortName; }
            if (multicast != null) { hashKey += "__" + multicast.ShortName; }
            if (linTpNSdu != null) { hashKey += "__" + linTpNSdu.ShortName; }
            ILinTpChannel fc;
            if (this.allLinTpChannels.TryGetValue(hashKey, out fc))
            {
                return null;
            }
            fc = new LinTpChannel(this, shortName, dataPdu, dropNotRequestedNad, flowControlPdu, linTpNSdu, multicast, sourceTpNode, targetTpNode);
            this.allLinTpChannels.Add(hashKey, fc);
            return fc;
        }

        public ILinTpChannel GetLinTpChannel(
            ITpAddress multicast,
            ILinTpNode sourceTpNode,
            ILinTpNode targetTpNode,
            IIPdu linTpNSdu)
        {
            // Must build the key in the same order as CreateLinTpChannel, so the same four
            // objects, or objects with the same names, find the channel.
            string hashKey = (multicast != null) ? ("F") : ("P");
            if (sourceTpNode != null) { hashKey += "__" + sourceTpNode.ShortName; }
            if (targetTpNode != null) { hashKey += "__" + targetTpNode.ShortName; }
            if (multicast != null) { hashKey += "__" + multicast.ShortName; }
            if (linTpNSdu != null) { hashKey += "__" + linTpNSdu.ShortName; }
            ILinTpChannel fc;
            this.allLinTpChannels.TryGetValue(hashKey, out fc);
            return fc;
        }

        public List<ILinTpChannel> GetLinTpChannels(string shortName)
        {
            // A linear scan, as for CAN channels, because the key is not the short name. It
            // returns an empty list when nothing matches.
            List<ILinTpChannel> rtn = new List<ILinTpChannel>();
            foreach (KeyValuePair<string, ILinTpChannel> kvp in this.allLinTpChannels)
            {
                if (kvp.Value.ShortName == shortName)
                {
                    rtn.Add(kvp.Value);
                }
            }
            return rtn;
        }

        public List<ILinTpChannel> LinTpChannels
        {
            get
            {
                List<ILinTpChannel> rtn = new List<ILinTpChannel>();
                foreach (KeyValuePair<string, ILinTpChannel> kvp in this.allLinTpChannels)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }

        public ICanTpNode CreateCanTpNode(
            string shortName,
            string desc,
            ITpAddress tpAddress, // o
            ITpAddress tpAddressFunc) // o
        {
            ICanTpNode rtn;
            // Only the node name is checked. The physical and functional addresses are stored as
            // passed.
            if (this.allCanTpNodes.TryGetValue(shortName, out rtn))
            {
                return null;
            }
            rtn = new CanTpNode(this, this.Package, shortName, desc, tpAddress, tpAddressFunc);
            this.allCanTpNodes.Add(shortName, rtn);
            return rtn;
        }

        public ICanTpNode GetCanTpNode(string shortName)
        {
            ICanTpNode rtn;
            this.allCanTpNodes.TryGetValue(shortName, out rtn);
            return rtn;
        }

        public List<ICanTpNode> CanTpNodes
        {
            get
            {
                List<ICanTpNode> rtn = new List<ICanTpNode>();
                foreach (KeyValuePair<string, ICanTpNode> kvp in this.allCanTpNodes)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }

        public IFlexRayTpNode CreateFlexRayTpNode(
            string shortName,
            string desc,
            ITpAddress tpAddress, // c
            ITpAddress tpAddressFunc) // c
        {
            IFlexRayTpNode rtn;
            // A duplicate name returns null, and the existing node and its addresses stay
            // unchanged.
            if (this.allFlexRayTpNodes.TryGetValue(shortName, out rtn))
            {
                return null;
            }
            rtn = new FlexRayTpNode(this, this.Package, shortName, desc, tpAddress, tpAddressFunc);
            this.allFlexRayTpNodes.Add(shortName, rtn);
            return rtn;
        }

        public IFlexRayTpNode GetFlexRayTpNode(string shortName)
        {
            IFlexRayTpNode rtn;
            this.allFlexRayTpNodes.TryGetValue(shortName, out rtn);
            return rtn;
        }

        public List<IFlexRayTpNode> FlexRayTpNodes
        {
            get
            {
                List<IFlexRayTpNode> rtn = new List<IFlexRayTpNode>();
                foreach (KeyValuePair<string, IFlexRayTpNode> kvp in this.allFlexRayTpNodes)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }

        public IFlexRayIsoTpNode CreateFlexRayIsoTpNode(
            string shortName,
            string desc,
            ITpAddress tpAddress) // o
        {
            // Nodes are unique by short name. The single address is stored as given.
            IFlexRayIsoTpNode rtn;
            if (this.allFlexRayIsoTpNodes.TryGetValue(shortName, out rtn))
            {
                return null;
            }
            rtn = new FlexRayIsoTpNode(this, this.Package, shortName, desc, tpAddress);
            this.allFlexRayIsoTpNodes.Add(shortName, rtn);
            return rtn;
        }

        public IFlexRayIsoTpNode GetFlexRayIsoTpNode(string shortName)
        {
            IFlexRayIsoTpNode rtn;
            this.allFlexRayIsoTpNodes.TryGetValue(shortName, out rtn);
            return rtn;
        }

        public List<IFlexRayIsoTpNode> FlexRayIsoTpNodes
        {
            get
            {
                List<IFlexRayIsoTpNode> rtn = new List<IFlexRayIsoTpNode>();
                foreach (KeyValuePair<string, IFlexRayIsoTpNode> kvp in this.allFlexRayIsoTpNodes)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }

        public ILinTpNode CreateLinTpNode(
            string shortName,
            string desc,
            ITpAddress tpAddress) // m
        {
            ILinTpNode rtn;
            // Same name-keyed rule as the other node kinds. A second node with an existing name
            // returns null.
            if (this.allLinTpNodes.TryGetValue(shortName, out rtn))
            {
                return null;
            }
            rtn = new LinTpNode(this, this.Package, shortName, desc, tpAddress);
            this.allLinTpNodes.Add(shortName, rtn);
            return rtn;
        }

        public ILinTpNode GetLinTpNode(string shortName)
        {
            ILinTpNode rtn;
            this.allLinTpNodes.TryGetValue(shortName, out rtn);
            return rtn;
        }

        public List<ILinTpNode> LinTpNodes
        {
            get
            {
                List<ILinTpNode> rtn = new List<ILinTpNode>();
                foreach (KeyValuePair<string, ILinTpNode> kvp in this.allLinTpNodes)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }
    }

    /// <summary>
    /// A plain holder of four public nullable values that stay null until a caller sets them.
    /// </summary>
    public class SlaveData
    {
        public long? InitialNAD = null;
        public long? SupplierID = null;
        public long? FunctionID = null;
        public long? MessageID = null;

        public SlaveData()
        {
        }
    }
}
