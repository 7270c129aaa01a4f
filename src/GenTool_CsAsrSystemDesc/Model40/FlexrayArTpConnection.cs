/*
 * Models a FlexrayArTp connection owned by a FlexrayArTpChannel, holding the source node,
 * multicast address and direct and reversed SDUs as settable references, plus target nodes and
 * transmit PDUs collected through Add methods. Both Add methods ignore null and any item whose key
 * is already present, so the first item under a key wins. Targets and TransmitPdus copy the values
 * into a new list in sorted key order.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class FlexrayArTpConnection : TpConnection, IFlexrayArTpConnection
    {
        private readonly FlexrayArTpChannel parent;
        private IIPdu directTpSdu = null;
        private ITpAddress multicast = null;
        private IIPdu reversedTpSdu = null;
        private IFlexrayArTpNode source = null;
        /// <summary>
        /// Keyed by the target's raw ShortName, so two nodes with equal short names count as one
        /// and only the first one added is kept.
        /// </summary>
        private readonly SortedDictionary<string, IFlexrayArTpNode> allTargets = new SortedDictionary<string, IFlexrayArTpNode>();
        /// <summary>
        /// Keyed through ArObject.makeKey on the PDU short name, unlike targets, which use the raw
        /// short name.
        /// </summary>
        private readonly SortedDictionary<string, INPdu> allTransmitPdus = new SortedDictionary<string, INPdu>();
        public FlexrayArTpConnection(FlexrayArTpChannel parent, string shortName)
            : base(shortName)
        {
            // The extractable field is inherited; this constructor gives it a fresh Extractable
            // with no arguments.
            this.extractable = new Extractable();
            this.parent = parent;
        }
        public IFlexrayArTpChannel Parent
        {
            get { return this.parent; }
        }
        public IIPdu DirectTpSdu
        {
            get { return this.directTpSdu; }
            set { this.directTpSdu = value; }
        }
        public ITpAddress Multicast
        {
            get { return this.multicast; }
            set { this.multicast = value; }
        }
        public IIPdu ReversedTpSdu
        {
            get { return this.reversedTpSdu; }
            set { this.reversedTpSdu = value; }
        }
        public IFlexrayArTpNode Source
        {
            get { return this.source; }
            set { this.source = value; }
        }
        public void AddTarget(IFlexrayArTpNode target)
        {
            if (target == null)
            {
                return;
            }
            if (allTargets.ContainsKey(target.ShortName))
            {
                return;
            }
            allTargets.Add(target.ShortName, target);
        }
        public List<IFlexrayArTpNode> Targets
        {
            get
            {
                List<IFlexrayArTpNode> all = new List<IFlexrayArTpNode>();
                foreach(KeyValuePair<string, IFlexrayArTpNode> kvp in allTargets)
                {
                    all.Add(kvp.Value);
                }
                return all;
            }
        }
        public void AddTransmitPdu(INPdu transmitPdu)
        {
            if (transmitPdu == null)
            {
                return;
            }
            string key = ArObject.makeKey(transmitPdu.ShortName);
            if (allTransmitPdus.ContainsKey(key))
            {
                return;
            }
            allTransmitPdus.Add(key, transmitPdu);
        }
        public List<INPdu> TransmitPdus
        {
            get
            {
                List<INPdu> all = new List<INPdu>();
                foreach(KeyValuePair<string, INPdu> kvp in allTransmitPdus)
                {
                    all.Add(kvp.Value);
                }
                return all;
            }
        }
    }
}
