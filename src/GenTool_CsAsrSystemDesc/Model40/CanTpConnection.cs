/*
 * Models one CAN transport-protocol connection. The constructor fixes the identity of the
 * connection: its channel, the data and flow-control N-PDUs, the carried I-PDU, the transmitter
 * and the addressing choices. The timing, block-size, padding and cancellation values are nullable
 * and stay unset until a caller assigns them through the setters. Receivers are collected one at a
 * time through AddReceiver, which de-duplicates them by short name. Receivers can then be read
 * back as a freshly built list. ECU registration is inherited from TpConnection and works through
 * the Extractable that this constructor creates.
 */
using System;
using System.Collections.Generic;
namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// CAN-TP-CONNECTION (CAN)
    /// </summary>
    internal class CanTpConnection : TpConnection, ICanTpConnection
    {
        //
        // fields
        //
        CanTpConfig parent;
        /// <summary>
        /// The Standard default is always replaced by the constructor argument, so this can end up
        /// null when the caller passes null.
        /// </summary>
        CanTpAddressingFormat? addressingFormat = CanTpAddressingFormat.Standard;
        ICanTpChannel canTpChannel;
        INPdu dataPdu;
        INPdu flowControlPdu;
        /// <summary>
        /// These optional values start as null, meaning not set, and change only when a caller uses
        /// the matching property setter.
        /// </summary>
        Nullable<Int64> maxBlockSize = null;
        ICanTpAddress multicast;
        Nullable<bool> paddingActivation = null;
        NetworkTargetAddressType taType = NetworkTargetAddressType.Physical;
        Nullable<Double> timeoutBr = null;
        Nullable<Double> timeoutBs = null;
        Nullable<Double> timeoutCr = null;
        Nullable<Double> timeoutCs = null;
        IIPdu tpSdu;
        Nullable<bool> transmitCancellation = null;
        ICanTpNode transmitter;

        /// <summary>
        /// Key = ShortName
        /// STRING is not a good trimmer, because DEV writes ecuC names with more than 60 characters.
        /// </summary>
        SortedDictionary<string, ICanTpNode> allReceivers = new SortedDictionary<string, ICanTpNode>();

        //
        // constructors
        //
        public CanTpConnection(CanTpConfig parent, String shortName, CanTpAddressingFormat? addressingFormat, ICanTpChannel canTpChannel, INPdu dataPdu, INPdu flowControlPdu, ICanTpAddress multicast, NetworkTargetAddressType taType, IIPdu tpSdu, ICanTpNode transmitter)
            : base(shortName)
        {   // parameters can be NULL - pass them to the Extractable object
            // TpConnection declares this protected field but never assigns it. This line must
            // therefore run before RegisterEcu or RegisteredEcus are used, or those calls would
            // dereference null. Only the channel and the multicast address are passed in; the
            // PDUs, the transmitter and tpSdu are not.
            extractable = new Extractable(canTpChannel, multicast);

            this.parent = parent;
            this.addressingFormat = addressingFormat;
            this.canTpChannel = canTpChannel;
            this.dataPdu = dataPdu;
            this.flowControlPdu = flowControlPdu;
            this.multicast = multicast;
            this.taType = taType;
            this.tpSdu = tpSdu;
            this.transmitter = transmitter;
        }

        //
        // interface methods
        //
        public ICanTpConfig Parent
        {
            get { return parent; }
        }

        public CanTpAddressingFormat? AddressingFormat
        {
            get { return addressingFormat; }
        }

        public ICanTpChannel CanTpChannel
        {
            get { return canTpChannel; }
        }

        public INPdu DataPdu
        {
            get { return dataPdu; }
        }

        public INPdu FlowControlPdu
        {
            get { return flowControlPdu; }
        }
        
        public Nullable<Int64> MaxBlockSize
        {
            get { return maxBlockSize; }
            set { maxBlockSize = value; }
        }

        public ICanTpAddress Multicast
        {
            get { return multicast; }
            set { multicast = value; }
        }

        public Nullable<bool> PaddingActivation
        {
            get { return paddingActivation; }
            set { paddingActivation = value; }
        }

        public NetworkTargetAddressType TaType
        {
            get { return taType; }
        }

        public Nullable<Double> TimeoutBr
        {
            get { return timeoutBr; }
            set { timeoutBr = value; }
        }

        public Nullable<Double> TimeoutBs
        {
            get { return timeoutBs; }
            set { timeoutBs = value; }
        }

        public Nullable<Double> TimeoutCr
        {
            get { return timeoutCr; }
            set { timeoutCr = value; }
        }

        public Nullable<Double> TimeoutCs
        {
            get { return timeoutCs; }
            set { timeoutCs = value; }
        }

        public IIPdu TpSdu
        {
            get { return tpSdu; }
        }

        public Nullable<bool> TransmitCancellation
        {
            get { return transmitCancellation; }
            set { transmitCancellation = value; }
        }

        public ICanTpNode Transmitter
        {
            get { return transmitter; }
        }

        /// <summary>
        /// Null receivers are dropped without error.
        /// </summary>
        public void AddReceiver(ICanTpNode receiver)
        {
            if (receiver == null)
            {
                return;
            }
            // A second receiver with a short name that is already present is ignored, so the first
            // one added wins.
            if (allReceivers.ContainsKey(receiver.ShortName))
            {
                return;
            }
            allReceivers.Add(receiver.ShortName, receiver);
        }

        /// <summary>
        /// A new list is built on every call, so a caller changing it does not change the stored
        /// receivers. Because the entries come from a SortedDictionary, they appear in short-name
        /// order.
        /// </summary>
        public List<ICanTpNode> Receivers
        {
            get
            {
                // turn map into an unsorted list
                List<ICanTpNode> receivers = new List<ICanTpNode>();

                foreach (KeyValuePair<string, ICanTpNode> entry in allReceivers)
                {
                    receivers.Add(entry.Value);
                }
                return receivers;
            }
        }
    }
}
