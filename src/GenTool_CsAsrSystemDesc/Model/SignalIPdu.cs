/*
 * I-SIGNAL-I-PDU that carries I-signals placed at start positions, with optional processing and
 * timeout settings, an optional transmit N-PDU and its own I-PDU timing object.
 * CreateISignalToIPduMapping stores each mapping under a numeric key built from its start position
 * plus offsets for proxy signals and signal groups. It moves upward until it finds a free key, so
 * several mappings may share a start position. Lookups go by short name through a scan or by key
 * through the dictionary, and the list property returns mappings in key order.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// I-SIGNAL-I-PDU
    ///  - type -
    /// </summary>
    internal class SignalIPdu : IPdu_, ISignalIPdu
    {
        public SignalIPdu(
                String package,
                String shortName,
                String suffix,
                String desc,
                long length,
                bool multiplexed
            )
            : base(package, shortName, suffix, desc, length)
        {
            this.multiplexed = multiplexed;
            // The timing object is created here with this PDU as its owner. It cannot be replaced,
            // because the property has no setter.
            this.iPduTimingSpecification = new IPduTiming(this);
        }

        public bool Multiplexed
        {
            get
            {
                return this.multiplexed;
            }
        }

        /// <summary>
        /// Signal processing
        /// </summary>
        public SignalProcessing? Processing
        {
            get
            {
                return this.processing;
            }
            set
            {
                this.processing = value;
            }
        }

        /// <summary>
        /// ROUTE-DLC
        /// </summary>
        public bool? RouteDlc
        {
            get
            {
                return this.routeDlc;
            }
            set
            {
                this.routeDlc = value;
            }
        }

        /// <summary>
        /// I-PDU-GROUP-STATE-INDEPENDENT-TIMEOUT
        /// </summary>
        public bool? IPduGroupStateIndependentTimeout
        {
            get
            {
                return this.iPduGroupStateIndependentTimeout;
            }
            set
            {
                this.iPduGroupStateIndependentTimeout = value;
            }
        }

        /// <summary>
        /// TX-EVENT-DL-MON-TIMEOUT-FACTOR
        /// </summary>
        public long? TxEventDlMonTimeoutFactor
        {
            get
            {
                return this.txEventDlMonTimeoutFactor;
            }
            set
            {
                this.txEventDlMonTimeoutFactor = value;
            }
        }

        /// <summary>
        /// J1939-TP-PG
        /// </summary>
        public bool? J1939TpPg
        {
            get
            {
                return this.j1939TpPg;
            }
            set
            {
                this.j1939TpPg = value;
            }
        }

        /// <summary>
        /// J1939-TP-PG-DYN-LENGTH
        /// </summary>
        public bool? J1939TpPgDynLength
        {
            get
            {
                return this.j1939TpPgDynLength;
            }
            set
            {
                this.j1939TpPgDynLength = value;
            }
        }

        public INPdu TransmitPdu
        {
            get
            {
                return this.transmitPdu;
            }
            set
            {
                // Any N-PDU or null may be assigned; the setter does not link the N-PDU back to
                // this PDU.
                this.transmitPdu = value;
            }
        }

        public IIPduTiming IPduTimingSpecification
        {
            get
            {
                return this.iPduTimingSpecification;
            }
        }

        public IISignalToIPduMapping CreateISignalToIPduMapping(
                String shortName,
                String desc,
                ByteOrder packingByteOrder,
                IISignal iSignal,
                long startPosition,
                long? updateIndicationBitPosition
            )
        {
            // How the key is derived: a plain signal at start position 8 gets key 8, and a proxy
            // signal adds 0x010000, giving 65544. A signal whose system signal is a group adds
            // 0x020000, and a proxy group adds both, giving 0x030000 plus 8.
            long idx = startPosition;
            if (iSignal.IsProxySignal)
            {
                idx += 0x010000;
            }
            if (iSignal.SystemSignal is ISystemSignalGroup)
            {
                idx += 0x020000;
            }
            // If key 8 is taken, the mapping moves to 9, then 10, and so on, so a clash never
            // overwrites or rejects a mapping. A later mapping at start 9 may then land on 10.
            while (this.allISignalToIPduMappings.ContainsKey(idx))
            {
                idx += 1;
            }
            // --- --- ---
            ISignalToIPduMapping result =
                new ISignalToIPduMapping(
                        this,
                        this.Package,
                        shortName,
                        desc,
                        packingByteOrder,
                        iSignal,
                        startPosition,
                        updateIndicationBitPosition
                    );
            // The mapping's Signal gets the raw start position without the offsets; the offsets
            // affect only the dictionary key.
            result.Signal.StartPosition = startPosition;
            // Add cannot hit a duplicate here, because the loop above found a free key.
            this.allISignalToIPduMappings.Add(idx, result);
            return result;
        }

        public IISignalToIPduMapping GetISignalToIPduMapping(
                String shortName
            )
        {
            // If short names repeat, the first match in key order wins; names are never checked
            // for duplicates.
            foreach (KeyValuePair<long, ISignalToIPduMapping> entry in
                this.allISignalToIPduMappings)
            {
                if (entry.Value.ShortName == shortName)
                {
                    return entry.Value;
                }
            }
            return null;
        }

        public IISignalToIPduMapping GetISignalToIPduMapping(
                long startPosition
            )
        {
            // The dictionary is looked up by key, so this matches the derived key rather than the
            // start position. With two plain mappings at 8, keyed 8 and 9, passing 9 returns the
            // second one, and a proxy signal at 8 is found only with 65544.
            ISignalToIPduMapping result;
            this.allISignalToIPduMappings.TryGetValue(
                    startPosition,
                    out result
                );
            return result;
        }

        public List<IISignalToIPduMapping> ISignalToIPduMappings
        {
            get
            {
                // A new list in ascending key order. While start positions stay below 0x010000,
                // this gives plain signals first, then proxy signals, then groups, then proxy
                // groups, each sorted by start position.
                List<IISignalToIPduMapping> result =
                    new List<IISignalToIPduMapping>();
                foreach (KeyValuePair<long, ISignalToIPduMapping> entry in
                    this.allISignalToIPduMappings)
                {
                    result.Add(entry.Value);
                }
                return result;
            }
        }

        private readonly bool multiplexed;
        /// <summary>
        /// Optional settings that stay null until set through their properties.
        /// </summary>
        private SignalProcessing? processing = null;
        private bool? routeDlc = null;
        private bool? iPduGroupStateIndependentTimeout = null;
        private long? txEventDlMonTimeoutFactor = null;
        private bool? j1939TpPg = null;
        private bool? j1939TpPgDynLength = null;
        private INPdu transmitPdu = null;
        private readonly IPduTiming iPduTimingSpecification;

        /// <summary>
        /// Keyed by the derived key, not by short name, so two mappings may share a short name.
        /// </summary>
        private readonly SortedDictionary<long, ISignalToIPduMapping> allISignalToIPduMappings =
            new SortedDictionary<long, ISignalToIPduMapping>();
    }
}
