/*
 * Holds the alternatives of a multiplexed PDU's dynamic part, keyed by selector field code in a
 * sorted dictionary, so every listing comes out in ascending code order. Alternatives are created
 * here and can be looked up either by code or by the short name of their I-PDU. One of them is
 * expected to carry the initial flag.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    using global::System;
    using global::System.Collections.Generic;
    
    internal class DynamicPart : MultiplexedPart, IDynamicPart
    {
        private readonly SortedDictionary<long, DynamicPartAlternative> allDynamicPartAlternatives = new SortedDictionary<long, DynamicPartAlternative>();

        public DynamicPart()
        {
        }

        /// <summary>
        /// When the code is already taken, this returns null rather than replacing the entry. For
        /// example, creating code 3 twice yields the alternative the first time and null the
        /// second. Nothing prevents several alternatives from being flagged as initial.
        /// </summary>
        public IDynamicPartAlternative CreateDynamicPartAlternative(IISignalIPdu iPdu, bool initialDynamicPart, long selectorFieldCode)
        {
            DynamicPartAlternative result;

            // The selector field code is the key. We do not allow a
            // "replacement" of some value if the same selector field code
            // is provided for another DynamicPartAlternative!
            if (allDynamicPartAlternatives.TryGetValue(selectorFieldCode, out result))
            {
                return null;  // same selector field code already exists for another alternative
            }

            result = new DynamicPartAlternative(iPdu, initialDynamicPart, selectorFieldCode);
            allDynamicPartAlternatives.Add(selectorFieldCode, result);

            return result;
        }

        public IDynamicPartAlternative GetDynamicPartAlternative(long selectorFieldCode)
        {
            DynamicPartAlternative result;
            // TryGetValue leaves result null when the code is absent, so an unknown code gives
            // null.
            allDynamicPartAlternatives.TryGetValue(selectorFieldCode, out result);
            return result;
        }

        /// <summary>
        /// This is a linear scan in ascending code order. Alternatives without an I-PDU are
        /// skipped. If two share a short name, the one with the lower selector code is returned.
        /// </summary>
        public IDynamicPartAlternative GetDynamicPartAlternative(String ipduShortName)
        {
            foreach (KeyValuePair<long, DynamicPartAlternative> kvp in allDynamicPartAlternatives)
            {
                if (kvp.Value.IPdu != null && kvp.Value.IPdu.ShortName == ipduShortName)
                {
                    return kvp.Value;
                }
            }
            return null;
        }

        public IDynamicPartAlternative InitialDynamicPartAlternative
        {
            // Returns the first flagged alternative in code order, or null if none is flagged.
            get
            {
                foreach (KeyValuePair<long, DynamicPartAlternative> kvp in allDynamicPartAlternatives)
                {
                    if (kvp.Value.InitialDynamicPart)
                    {
                        return kvp.Value;
                    }
                }
                return null;  // should never happen
            }
        }

        /// <summary>
        /// Builds a fresh list on each call, sorted by selector field code.
        /// </summary>
        public List<IDynamicPartAlternative> DynamicPartAlternatives
        {
            get
            {
                List<IDynamicPartAlternative> result = new List<IDynamicPartAlternative>();
                foreach (KeyValuePair<long, DynamicPartAlternative> kvp in allDynamicPartAlternatives)
                {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }
    }
}
