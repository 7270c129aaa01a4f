/*
 * Holds a FlexrayTp connection whose settings are all fixed at construction: bandwidth limitation
 * flag, direct and reversed SDUs, multicast address, rx and tx PDU pools, connection control and
 * transmitter. Only the receiver set grows afterwards, through AddReceiver, which drops null and
 * repeated short names. ECU registration goes to a private Extractable built from four of the
 * constructor arguments. Unlike FlexrayArTpConnection it derives from no base class.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class FlexrayTpConnection : IFlexrayTpConnection
    {
        private readonly Extractable extractable;
        /// <summary>
        /// The null initializer is always replaced in the constructor, and a caller may pass null
        /// there to leave the flag unset.
        /// </summary>
        private readonly Nullable<bool> bandwidthLimitation = null;
        private readonly IIPdu directTpSdu;
        private readonly ITpAddress multicast;
        private readonly IIPdu reversedTpSdu;
        private readonly IFlexrayTpPduPool rxPduPool;
        private readonly IFlexrayTpConnectionControl tpConnectionControl;
        private readonly IFlexrayTpNode transmitter;
        private readonly IFlexrayTpPduPool txPduPool;
        private readonly SortedDictionary<string, IFlexrayTpNode> allReceivers = new SortedDictionary<string, IFlexrayTpNode>();
        public FlexrayTpConnection(Nullable<bool> bandwidthLimitation, IIPdu directTpSdu, ITpAddress multicast, IIPdu reversedTpSdu, IFlexrayTpPduPool rxPduPool, IFlexrayTpConnectionControl tpConnectionControl, IFlexrayTpNode transmitter, IFlexrayTpPduPool txPduPool)
        {
            // Only multicast, connection control and the two PDU pools go to the Extractable; the
            // direct and reversed SDUs and the transmitter are stored but not passed in.
            this.extractable = new Extractable(multicast, tpConnectionControl, rxPduPool, txPduPool);
            this.bandwidthLimitation = bandwidthLimitation;
            this.directTpSdu = directTpSdu;
            this.multicast = multicast;
            this.reversedTpSdu = reversedTpSdu;
            this.rxPduPool = rxPduPool;
            this.tpConnectionControl = tpConnectionControl;
            this.transmitter = transmitter;
            this.txPduPool = txPduPool;
        }
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }
        public List<IEcuInstance> RegisteredEcus
        {
            get { return this.extractable.RegisteredEcus; }
        }
        public Nullable<bool> BandwidthLimitation
        {
            get { return this.bandwidthLimitation; }
        }
        public IIPdu DirectTpSdu
        {
            get { return this.directTpSdu; }
        }
        public ITpAddress Multicast
        {
            get { return this.multicast; }
        }
        public IIPdu ReversedTpSdu
        {
            get { return this.reversedTpSdu; }
        }
        public IFlexrayTpPduPool RxPduPool
        {
            get { return this.rxPduPool; }
        }
        public IFlexrayTpConnectionControl TpConnectionControl
        {
            get { return this.tpConnectionControl; }
        }
        public IFlexrayTpNode Transmitter
        {
            get { return this.transmitter; }
        }
        public IFlexrayTpPduPool TxPduPool
        {
            get { return this.txPduPool; }
        }
        public void AddReceiver(IFlexrayTpNode receiver)
        {
            if (receiver == null)
            {
                return;
            }
            // Matching is on the raw ShortName, so a second node with an equal short name is
            // ignored even if it is a different object.
            if (this.allReceivers.ContainsKey(receiver.ShortName))
            {
                return;
            }
            this.allReceivers.Add(receiver.ShortName, receiver);
        }
        public List<IFlexrayTpNode> Receivers
        {
            get
            {
                // Copied into a new list in sorted short-name order on every read.
                List<IFlexrayTpNode> all = new List<IFlexrayTpNode>();
                foreach(KeyValuePair<string, IFlexrayTpNode> kvp in allReceivers)
                {
                    all.Add(kvp.Value);
                }
                return all;
            }
        }
    }
}
