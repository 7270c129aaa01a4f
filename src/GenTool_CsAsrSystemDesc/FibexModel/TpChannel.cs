/*
 * A transport channel under a config that stores optional protocol settings and owns three
 * id-keyed registries: connections, PDU usages and flow-control PDU usages. Each registry is
 * filled only through its Get method, which returns the existing entry for an id or creates and
 * stores a new one, so each id maps to exactly one object. The list properties copy the current
 * entries into new lists, so changing a returned list does not change the channel.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
    using System;
    using System.Collections.Generic;

    internal class TpChannel : NamedElement, ITpChannel
    {
        /// <summary>
        /// Fixed at construction and exposed through the read-only Parent property.
        /// </summary>
        private readonly TpConfig parent;
        private string timeoutBs;
        private string timeoutCr;

        /// <summary>
        /// The nullable settings below stay null until assigned, which lets callers tell an unset
        /// value from a real false or zero.
        /// </summary>
        private Int64? channelID = null;
        private bool? transmitCancellation = null;
        private FrtpAckType? ackType = null;
        private FrtpAddressingType? addressingType = null;
        private bool? groupSegmentation = null;
        private Int64? maxBlockSize = null;
        private Int64? maxRetries = null;
        private FrtpMaximumMessageLength? maximumMessageLength = null;

        /// <summary>
        /// Private storage behind the Get and list members. Nothing here removes entries, so any
        /// object that has been handed out stays registered.
        /// </summary>
        private readonly Dictionary<string, TpConnection> allTpConnections = new Dictionary<string, TpConnection>();
        private readonly Dictionary<string, TpPduUsage> allTpPduUsages = new Dictionary<string, TpPduUsage>();
        private readonly Dictionary<string, TpFcPduUsage> allTpFcPduUsages = new Dictionary<string, TpFcPduUsage>();

        public TpChannel(TpConfig parent, string id)
            : base(id)
        {
            this.parent = parent;
        }

        public ITpConfig Parent
        {
            get { return this.parent; }
        }

        public Int64? ChannelID
        {
            get { return this.channelID; }
            set { this.channelID = value; }
        }

        public string TimeoutBs
        {
            get { return this.timeoutBs; }
            set { this.timeoutBs = value; }
        }

        public string TimeoutCr
        {
            get { return this.timeoutCr; }
            set { this.timeoutCr = value; }
        }

        public bool? TransmitCancellation
        {
            get { return this.transmitCancellation; }
            set { this.transmitCancellation = value; }
        }

        public FrtpAckType? AckType
        {
            get { return this.ackType; }
            set { this.ackType = value; }
        }

        public FrtpAddressingType? AddressingType
        {
            get { return this.addressingType; }
            set { this.addressingType = value; }
        }

        public bool? GroupSegmentation
        {
            get { return this.groupSegmentation; }
            set { this.groupSegmentation = value; }
        }

        public Int64? MaxBlockSize
        {
            get { return this.maxBlockSize; }
            set { this.maxBlockSize = value; }
        }

        public Int64? MaxRetries
        {
            get { return this.maxRetries; }
            set { this.maxRetries = value; }
        }

        public FrtpMaximumMessageLength? MaximumMessageLength
        {
            get { return this.maximumMessageLength; }
            set { this.maximumMessageLength = value; }
        }

        /// <summary>
        /// Get-or-create: the first call with an id builds a connection and stores it, and any
        /// later call with that id returns the same object. A null id makes the dictionary lookup
        /// throw ArgumentNullException.
        /// </summary>
        public ITpConnection GetTpConnection(string id)
        {
            TpConnection tpConnectionIntern;

            if (this.allTpConnections.TryGetValue(id, out tpConnectionIntern) == true)
            {
                return tpConnectionIntern;
            }

            // Unlike the PDU usages, each connection gets this channel as its owner.
            tpConnectionIntern = new TpConnection(this, id);
            this.allTpConnections.Add(id, tpConnectionIntern);
            return tpConnectionIntern;
        }

        /// <summary>
        /// A new list on every read, in the dictionary's enumeration order; adding to it does not
        /// register a connection.
        /// </summary>
        public List<ITpConnection> TpConnections
        {
            get
            {
                List<ITpConnection> tpConnectionsExtern = new List<ITpConnection>();
                foreach (KeyValuePair<string,TpConnection> t in this.allTpConnections)
                {
                    tpConnectionsExtern.Add(t.Value);
                }
                return tpConnectionsExtern;
            }
        }

        /// <summary>
        /// Same lookup-then-create pattern as GetTpConnection, but the created usage is given only
        /// its id and not this channel.
        /// </summary>
        public ITpPduUsage GetTpPduUsage(string id)
        {
            TpPduUsage tpPduUsageIntern;

            if (this.allTpPduUsages.TryGetValue(id, out tpPduUsageIntern) == true)
            {
                return tpPduUsageIntern;
            }

            tpPduUsageIntern = new TpPduUsage(id);
            this.allTpPduUsages.Add(id, tpPduUsageIntern);
            return tpPduUsageIntern;
        }

        /// <summary>
        /// Copies the registry on each access, so repeated reads in a loop allocate every time.
        /// </summary>
        public List<ITpPduUsage> TpPduUsages
        {
            get
            {
                List<ITpPduUsage> tpPduUsagesExtern = new List<ITpPduUsage>();
                foreach (KeyValuePair<string, TpPduUsage> t in this.allTpPduUsages)
                {
                    tpPduUsagesExtern.Add(t.Value);
                }
                return tpPduUsagesExtern;
            }
        }

        /// <summary>
        /// Returns the existing flow-control usage for a known id, or otherwise creates and
        /// registers a new one.
        /// </summary>
        public ITpFcPduUsage GetTpFcPduUsage(string id)
        {
            TpFcPduUsage tpFcPduUsageIntern;

            if (this.allTpFcPduUsages.TryGetValue(id, out tpFcPduUsageIntern) == true)
            {
                return tpFcPduUsageIntern;
            }

            tpFcPduUsageIntern = new TpFcPduUsage(id);
            this.allTpFcPduUsages.Add(id, tpFcPduUsageIntern);
            return tpFcPduUsageIntern;
        }

        /// <summary>
        /// Returns a fresh snapshot; usages created after this read do not appear in it.
        /// </summary>
        public List<ITpFcPduUsage> TpFcPduUsages
        {
            get
            {
                List<ITpFcPduUsage> tpFcPduUsagesExtern = new List<ITpFcPduUsage>();
                foreach (KeyValuePair<string, TpFcPduUsage> t in this.allTpFcPduUsages)
                {
                    tpFcPduUsagesExtern.Add(t.Value);
                }
                return tpFcPduUsagesExtern;
            }
        }
    }
}
