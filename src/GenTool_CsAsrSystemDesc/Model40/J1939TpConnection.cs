/*
 * Describes one transport connection with a transmitting node. It holds a data PDU, a direct PDU
 * and up to two flow-control PDUs, plus two flags, all fixed at construction. Receivers and
 * transported I-PDUs are added later, each deduplicated by short name, while parameter groups are
 * created through the connection and keyed by PGN. All three collections are sorted dictionaries,
 * so the list properties return fresh copies in key order. ECU registration goes to an Extractable
 * built with an empty child array.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    class J1939TpConnection : IJ1939TpConnection
    {
        private readonly Extractable extractable;

        private readonly bool broadcast;
        private readonly bool diagnostic;
        private readonly INPdu dataPdu;
        private readonly INPdu directPdu;
        /// <summary>
        /// Holds only the non-null flow-control PDUs passed to the constructor, in argument order,
        /// so it has zero, one or two entries.
        /// </summary>
        private readonly List<INPdu> flowControlPdus = new List<INPdu>();
        private readonly IJ1939TpNode transmitter;
        /// <summary>
        /// Keyed by ShortName, so two distinct receivers that share a short name count as one, and
        /// the first one added is kept.
        /// </summary>
        private readonly SortedDictionary<string, IJ1939TpNode> allReceivers = new SortedDictionary<string, IJ1939TpNode>();
        /// <summary>
        /// Keyed by PGN and holding the concrete J1939TpPg objects created by CreateJ1939TpPg,
        /// which are handed out as IJ1939TpPg.
        /// </summary>
        private readonly SortedDictionary<long, J1939TpPg> allJ1939TpPgs = new SortedDictionary<long, J1939TpPg>();
        private readonly SortedDictionary<string, IIPdu> allTpSdus = new SortedDictionary<string, IIPdu>();

        public J1939TpConnection(
            bool broadcast,
            bool diagnostic,
            INPdu dataPdu,
            INPdu directPdu,
            INPdu flowControlPdu0,
            INPdu flowControlPdu1,
            IJ1939TpNode transmitter)
        {
            this.extractable = new Extractable(new IExtractable[] { });
            this.broadcast = broadcast;
            this.diagnostic = diagnostic;
            this.dataPdu = dataPdu;
            this.directPdu = directPdu;
            // Example: passing null for flowControlPdu0 and P for flowControlPdu1 gives
            // FlowControlPdus = [P]; passing both as null gives an empty list.
            if (flowControlPdu0 != null)
            {
                this.flowControlPdus.Add(flowControlPdu0);
            }
            if (flowControlPdu1 != null)
            {
                this.flowControlPdus.Add(flowControlPdu1);
            }
            this.transmitter = transmitter;
        }

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return this.extractable.RegisteredEcus;
            }
        }

        public bool Broadcast
        {
            get { return this.broadcast; }
        }
        public bool Diagnostic
        {
            get { return this.diagnostic; }
        }
        public INPdu DataPdu
        {
            get { return this.dataPdu; }
        }
        public INPdu DirectPdu
        {
            get { return this.directPdu; }
        }
        public List<INPdu> FlowControlPdus
        {
            // Returns the internal list itself rather than a copy, so anything a caller adds to it
            // changes this connection.
            get { return this.flowControlPdus; }
        }
        public IJ1939TpNode Transmitter
        {
            get { return this.transmitter; }
        }

        /// <summary>
        /// Null receivers and repeated short names are dropped without an error, so adding the same
        /// node twice leaves one entry.
        /// </summary>
        public void AddReceiver(IJ1939TpNode receiver)
        {
            if (receiver == null)
            {
                return;
            }
            if (this.allReceivers.ContainsKey(receiver.ShortName))
            {
                return;
            }
            this.allReceivers.Add(receiver.ShortName, receiver);
        }

        public bool ContainsReceiver(IJ1939TpNode receiver)
        {
            if (receiver == null)
            {
                return false;
            }
            // Matches by short name only, so a different node object with the same ShortName also
            // reports true.
            return this.allReceivers.ContainsKey(receiver.ShortName);
        }

        public List<IJ1939TpNode> Receivers
        {
            get
            {
                // Builds a new list on every call, ordered by short name; changing that list does
                // not change the connection.
                List<IJ1939TpNode> l = new List<IJ1939TpNode>();
                foreach (KeyValuePair<string, IJ1939TpNode> pair in this.allReceivers)
                {
                    l.Add(pair.Value);
                }
                return l;
            }
        }

        public IJ1939TpPg CreateJ1939TpPg(
            INPdu directPdu,
            long pgn,
            IIPdu tpSdu)
        {
            J1939TpPg s0;
            // An existing PGN makes this return null rather than the existing group, which
            // GetJ1939TpPg fetches instead. Example: creating PGN 100 twice returns a new group
            // first, then null.
            if (this.allJ1939TpPgs.TryGetValue(pgn, out s0))
            {
                return null;
            }
            // The directPdu here is the method parameter, which belongs to the new group, not the
            // connection's directPdu field.
            s0 = new J1939TpPg(directPdu, pgn, tpSdu);
            this.allJ1939TpPgs.Add(pgn, s0);
            return s0;
        }

        public IJ1939TpPg GetJ1939TpPg(long pgn)
        {
            J1939TpPg obj;
            // TryGetValue leaves obj null when the PGN is absent, so an unknown PGN returns null.
            this.allJ1939TpPgs.TryGetValue(pgn, out obj);
            return obj;
        }

        public List<IJ1939TpPg> J1939TpPgs
        {
            get
            {
                List<IJ1939TpPg> l = new List<IJ1939TpPg>();
                // Ordered by ascending PGN, because the dictionary is sorted by its long key.
                foreach (KeyValuePair<long, J1939TpPg> pair in this.allJ1939TpPgs)
                {
                    l.Add(pair.Value);
                }
                return l;
            }
        }

        /// <summary>
        /// Uses the same rules as AddReceiver: a null is ignored, and for a duplicate short name
        /// the first I-PDU is kept.
        /// </summary>
        public void AddTpSdu(IIPdu tpSdu)
        {
            if (tpSdu == null)
            {
                return;
            }
            if (this.allTpSdus.ContainsKey(tpSdu.ShortName))
            {
                return;
            }
            this.allTpSdus.Add(tpSdu.ShortName, tpSdu);
        }

        public bool ContainsTpSdu(IIPdu tpSdu)
        {
            if (tpSdu == null)
            {
                return false;
            }
            return this.allTpSdus.ContainsKey(tpSdu.ShortName);
        }

        public List<IIPdu> TpSdus
        {
            get
            {
                List<IIPdu> l = new List<IIPdu>();
                // Ordered by short name; as with Receivers, the list is a new copy on every call.
                foreach (KeyValuePair<string, IIPdu> pair in this.allTpSdus)
                {
                    l.Add(pair.Value);
                }
                return l;
            }
        }
    }
}
