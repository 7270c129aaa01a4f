/*
 * Adds three registries of FlexRay ISO-TP items to a physical channel: PDU pools and connection
 * controls keyed by their short name, and ECU entries keyed by the short name of their ECU
 * instance. Each Create method refuses a key that is already taken by returning null, and the
 * stored object stays in place. Each Get method returns null for a missing key. Each list property
 * copies the current values into a new list in sorted key order. Pools and connection controls are
 * built with this channel as parent and with its package.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    internal class FlexRayPhysicalChannel : PhysicalChannel, IFlexRayPhysicalChannel
    {
        /// <summary>
        /// Set only by the constructor and never changed afterwards, so ChannelName always returns
        /// the value the channel was created with.
        /// </summary>
        private readonly FlexRayChannelName channelName;

        /// <summary>
        /// The SortedDictionary keeps the short names in sorted order, so FlexRayIsoTpPduPools
        /// returns "PoolA" before "PoolB" whatever order they were created in.
        /// </summary>
        private readonly SortedDictionary<string, IFlexRayIsoTpPduPool> allFlexRayIsoTpPduPools = new SortedDictionary<string, IFlexRayIsoTpPduPool>();

        private readonly SortedDictionary<string, IFlexRayIsoTpConnectionControl> allFlexRayIsoTpConnectionControls = new SortedDictionary<string, IFlexRayIsoTpConnectionControl>();

        /// <summary>
        /// Keyed by the ECU instance's short name, not by any name of the entry itself, so this
        /// channel holds at most one entry per ECU short name.
        /// </summary>
        private readonly SortedDictionary<string, IFlexRayIsoTpEcu> allFlexRayIsoTpEcus = new SortedDictionary<string, IFlexRayIsoTpEcu>();

        public FlexRayPhysicalChannel(
            CommunicationCluster parent,
            string package,
            string shortName,
            string desc,
            FlexRayChannelName channelName)
            : base(parent, package, shortName, desc)
        {
            this.channelName = channelName;
        }

        /// <summary>
        /// The channel name
        /// </summary>
        public FlexRayChannelName ChannelName
        {
            get { return this.channelName; }
        }

        /// <summary>
        /// A second call with the same shortName returns null and does not replace the first pool.
        /// A null shortName reaches the SortedDictionary as a null key, which throws
        /// ArgumentNullException.
        /// </summary>
        public IFlexRayIsoTpPduPool CreateFlexRayIsoTpPduPool(string shortName, string desc)
        {
            IFlexRayIsoTpPduPool rtn;
            // The check must come before Add, because SortedDictionary.Add throws
            // ArgumentException on a duplicate key instead of overwriting.
            if (this.allFlexRayIsoTpPduPools.TryGetValue(shortName, out rtn))
            {
                return null;
            }
            rtn = new FlexRayIsoTpPduPool(this, this.Package, shortName, desc);
            this.allFlexRayIsoTpPduPools.Add(shortName, rtn);
            return rtn;
        }

        public IFlexRayIsoTpPduPool GetFlexRayIsoTpPduPool(string shortName)
        {
            IFlexRayIsoTpPduPool rtn;
            // TryGetValue sets rtn to null when the key is absent, so a missing name returns null
            // rather than throwing.
            this.allFlexRayIsoTpPduPools.TryGetValue(shortName, out rtn);
            return rtn;
        }

        public List<IFlexRayIsoTpPduPool> FlexRayIsoTpPduPools
        {
            get
            {
                // A new list is built on each read, so callers that add to or remove from it do
                // not change the registry.
                List<IFlexRayIsoTpPduPool> rtn = new List<IFlexRayIsoTpPduPool>();
                foreach (KeyValuePair<string, IFlexRayIsoTpPduPool> kvp in this.allFlexRayIsoTpPduPools)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }

        public IFlexRayIsoTpConnectionControl CreateFlexRayIsoTpConnectionControl(
            string shortName,
            string desc,
            TpAckType? ackType, // c
            long? maxAr, // o
            long? maxAs, // o
            long? maxBufferSize, // o
            long? maxFcWait, // o
            long? maxFrIf, // o
            long? maxNumberOfNPduPerCycle, // o
            long? maxRetries, // o
            long? separationCycleExponent, // o
            double? timeBr, // o
            double? timeBuffer, // o
            double? timeFrIf, // o
            double? timeoutAr, // o
            double? timeoutAs, // o
            double? timeoutBs, // o
            double? timeoutCr) // o
        {
            // Only shortName decides whether this is a duplicate. All the optional settings are
            // passed to the new object unchanged, and none of them is checked here.
            IFlexRayIsoTpConnectionControl rtn;
            if (this.allFlexRayIsoTpConnectionControls.TryGetValue(shortName, out rtn))
            {
                return null;
            }
            rtn = new FlexRayIsoTpConnectionControl(this, this.Package, shortName, desc, ackType, maxAr, maxAs, maxBufferSize, maxFcWait, maxFrIf, maxNumberOfNPduPerCycle, maxRetries, separationCycleExponent, timeBr, timeBuffer, timeFrIf, timeoutAr, timeoutAs, timeoutBs, timeoutCr);
            this.allFlexRayIsoTpConnectionControls.Add(shortName, rtn);
            return rtn;
        }

        public IFlexRayIsoTpConnectionControl GetFlexRayIsoTpConnectionControl(string shortName)
        {
            IFlexRayIsoTpConnectionControl rtn;
            this.allFlexRayIsoTpConnectionControls.TryGetValue(shortName, out rtn);
            return rtn;
        }

        public List<IFlexRayIsoTpConnectionControl> FlexRayIsoTpConnectionControls
        {
            get
            {
                List<IFlexRayIsoTpConnectionControl> rtn = new List<IFlexRayIsoTpConnectionControl>();
                foreach (KeyValuePair<string, IFlexRayIsoTpConnectionControl> kvp in this.allFlexRayIsoTpConnectionControls)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }

        public IFlexRayIsoTpEcu CreateFlexRayIsoTpEcu(double? cycleTimeMainFunction, IEcuInstance ecuInstance, bool? fullDuplexEnabled)
        {
            // A null ECU returns null before any key is built, so nothing is stored for it.
            if (ecuInstance == null) { return null; }
            string hashKey = ecuInstance.ShortName;
            IFlexRayIsoTpEcu rtn;
            // Two different ECU instance objects that share a short name count as the same key, so
            // the second call returns null.
            if (this.allFlexRayIsoTpEcus.TryGetValue(hashKey, out rtn))
            {
                return null;
            }
            // Unlike pools and controls, the entry is built without this channel or its package.
            rtn = new FlexRayIsoTpEcu(cycleTimeMainFunction, ecuInstance, fullDuplexEnabled);
            this.allFlexRayIsoTpEcus.Add(hashKey, rtn);
            return rtn;
        }

        public IFlexRayIsoTpEcu GetFlexRayIsoTpEcu(IEcuInstance ecuInstance)
        {
            // Builds the same key as CreateFlexRayIsoTpEcu, so any ECU instance with a matching
            // short name finds the entry.
            if (ecuInstance == null) { return null; }
            string hashKey = ecuInstance.ShortName;
            IFlexRayIsoTpEcu rtn;
            this.allFlexRayIsoTpEcus.TryGetValue(hashKey, out rtn);
            return rtn;
        }

        public List<IFlexRayIsoTpEcu> FlexRayIsoTpEcus
        {
            get
            {
                // The entries come out in the sorted order of the ECU short names.
                List<IFlexRayIsoTpEcu> rtn = new List<IFlexRayIsoTpEcu>();
                foreach (KeyValuePair<string, IFlexRayIsoTpEcu> kvp in this.allFlexRayIsoTpEcus)
                {
                    rtn.Add(kvp.Value);
                }
                return rtn;
            }
        }
    }
}
