/*
 * Models a network-management PDU with a fixed length, four optional settable NM fields, user-data
 * entries keyed by type, and signal-to-I-PDU mappings. Mappings are stored in a sorted dictionary
 * under a numeric key derived from their start position and signal kind, and that key sets their
 * listing order. Lookups by short name or by start position scan in that order and return the
 * first match.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    internal class NmPdu : Pdu, INmPdu
    {
        #region -- Attributes --
        private readonly long length;
        /// <summary>
        /// The four NM properties are null until assigned and can be changed freely; nothing here
        /// checks them against Length.
        /// </summary>
        private long? nmCbvPosition = ( null );
        private long? nmNidPosition = ( null );
        private long? nmUserDataLength = ( null );
        private long? nmAddress = ( null );
        /// <summary>
        /// One entry per type string; the first entry created for a type is kept.
        /// </summary>
        private readonly SortedDictionary<string, NmUserData> allNmUserDatas = new SortedDictionary<string, NmUserData>();
        private readonly SortedDictionary<long, ISignalToIPduMapping> allISignalToIPduMappings = new SortedDictionary<long, ISignalToIPduMapping>();

        #endregion
        #region -- Constructors --
        public NmPdu(string package, string shortName, string suffix, string desc, long length)
            : base(package, shortName, suffix, desc)
        {
            this.length = ( length );
        }
        #endregion
        #region -- IPdu interface methods --
        public long Length
        {
            get
            {
                return ( length );
            }
        }
        #endregion
        #region -- INmPdu interface methods --
        public long? NmCbvPosition
        {
            get
            {
                return ( nmCbvPosition );
            }
            set
            {
                this.nmCbvPosition = ( value );
            }
        }

        public long? NmNidPosition
        {
            get
            {
                return ( nmNidPosition );
            }
            set
            {
                this.nmNidPosition = ( value );
            }
        }

        public long? NmUserDataLength
        {
            get
            {
                return ( nmUserDataLength );
            }
            set
            {
                this.nmUserDataLength = ( value );
            }
        }

        public long? NmAddress
        {
            get
            {
                return ( nmAddress );
            }
            set
            {
                this.nmAddress = ( value );
            }
        }

        /// <summary>
        /// Returns null and creates nothing when an entry for this type already exists.
        /// </summary>
        public INmUserData CreateNmUserData(string type,
                                  ISignalIPdu data,
                                  bool repeated)
        {
            NmUserData nmUserData;
            if (allNmUserDatas.TryGetValue(type, out nmUserData)) {
                return ( null );
            }

            nmUserData = new NmUserData(type, data, repeated);
            allNmUserDatas.Add(type, nmUserData);
            return ( nmUserData );
        }

        public List<INmUserData> NmUserDatas
        {
            get
            {
                List<INmUserData> result = new List<INmUserData>();
                foreach (KeyValuePair<string, NmUserData> entry in allNmUserDatas) {
                    result.Add(entry.Value);
                }
                return ( result );
            }
        }

        /// <summary>
        /// iSignal is read before anything is stored, so it must not be null.
        /// </summary>
        public IISignalToIPduMapping CreateISignalToIPduMapping(string shortName,
                                                          string desc,
                                                          ByteOrder packingByteOrder,
                                                          IISignal iSignal,
                                                          long startPosition,
                                                          long? updateIndicationBitPosition)
        {
            // The key is the start position, plus 65536 (1 << 16) for a proxy signal and 131072 (1
            // << 17) for a signal group. As long as start positions stay below 65536, plain
            // signals list before proxies and proxies before groups. E.g. a proxy at bit 8 gets
            // key 65544.
            long key = startPosition;
            if (iSignal.IsProxySignal) {
                key += 1L << 16;
            }
            if (iSignal.SystemSignal is ISystemSignalGroup) {
                key += 1L << 17;
            }

            ISignalToIPduMapping existingIPduSignal;
            // Collisions never overwrite: the key is bumped by one until it is free, so two plain
            // signals at bit 8 get keys 8 and 9, and a later signal starting at bit 9 is pushed to
            // key 10.
            while (allISignalToIPduMappings.TryGetValue(key, out existingIPduSignal)) {
                key++;
            }

            ISignalToIPduMapping result = new ISignalToIPduMapping(this, Package, shortName, desc, packingByteOrder,
                                        iSignal, startPosition, updateIndicationBitPosition);
            // GetISignalToIPduMapping(long) matches on Signal.StartPosition, so it depends on this
            // assignment rather than on the dictionary key.
            result.Signal.StartPosition = ( startPosition );

            allISignalToIPduMappings.Add(key, result);
            return ( result );
        }

        /// <summary>
        /// Linear scan in key order; if short names repeat, the first mapping with that name wins.
        /// </summary>
        public IISignalToIPduMapping GetISignalToIPduMapping(string shortName)
        {
            foreach (KeyValuePair<long, ISignalToIPduMapping> item in allISignalToIPduMappings)
            {
                if (item.Value.ShortName == shortName)
                {
                    return ( item.Value );
                }
            }
            return ( null );
        }

        /// <summary>
        /// Compares the stored start position, not the key, so proxies and groups are found too;
        /// among mappings with the same start, the one with the lowest key is returned.
        /// </summary>
        public IISignalToIPduMapping GetISignalToIPduMapping(long startPosition)
        {
            foreach (KeyValuePair<long, ISignalToIPduMapping> item in allISignalToIPduMappings)
            {
                if (item.Value.Signal.StartPosition == startPosition)
                {
                    return ( item.Value );
                }
            }
            return ( null );
        }

        public List<IISignalToIPduMapping> ISignalToIPduMappings
        {
            get
            {
                List<IISignalToIPduMapping> result = new List<IISignalToIPduMapping>();
                foreach (KeyValuePair<long, ISignalToIPduMapping> entry in allISignalToIPduMappings) {
                    result.Add(entry.Value);
                }
                return ( result );
            }
        }
        #endregion
    }
}                               // end of namespace GenTool_CsAsrSystemDesc.Model
