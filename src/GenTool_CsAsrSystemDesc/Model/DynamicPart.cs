/*
 * Holds the alternatives of a multiplexed I-PDU's dynamic part, keyed by selector field code in a
 * sorted dictionary. CreateDynamicPartAlternative adds at most one alternative per code. The
 * lookups find an alternative by code, by the short name of its I-PDU, or by its initial flag. The
 * list property returns the alternatives in ascending code order.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// I-SIGNAL-I-PDU.SIGNAL-I-PDU.DYNAMIC-PART
    ///  - type -
    /// </summary>
    internal class DynamicPart : MultiplexedPart, IDynamicPart
    {
        public DynamicPart()
        {
        }

        public IDynamicPartAlternative CreateDynamicPartAlternative(
                ISignalIPdu iPdu,
                bool initialDynamicPart,
                long selectorFieldCode
            )
        {
            DynamicPartAlternative result = null;
            // A code already in use returns null and leaves the stored alternative unchanged. For
            // example, creating code 3 twice keeps the first one, reachable only through
            // GetDynamicPartAlternative(3).
            if (this.allDynamicPartAlternatives.TryGetValue(
                    selectorFieldCode, out result
                ))
            {
                return null;
            }
            result = new DynamicPartAlternative(
                    iPdu,
                    initialDynamicPart,
                    selectorFieldCode
                );
            this.allDynamicPartAlternatives.Add(selectorFieldCode, result);
            return result;
        }

        public IDynamicPartAlternative GetDynamicPartAlternative(
                long selectorFieldCode
            )
        {
            DynamicPartAlternative result = null;
            // An unknown code leaves result null, which is returned.
            this.allDynamicPartAlternatives.TryGetValue(
                    selectorFieldCode, out result
            );
            return result;
        }

        /// <summary>
        /// Instead of long selectorFieldCode to
        /// getDynamicPartAlternative(int selectorFieldCode), String
        /// ipduName is used in order to achieve better readability.
        /// </summary>
        /// <param name="ipduShortName">shortName of I-PDU to which the 
        /// requested DynamicPartAlternative belongs to.</param>
        /// <returns>
        /// requested DynamicPartAlternative or null if not found.
        /// </returns>
        public IDynamicPartAlternative GetDynamicPartAlternative(
                string ipduShortName
            )
        {
            // A linear scan in ascending code order that skips alternatives without an I-PDU. If
            // two alternatives share an I-PDU short name, the one with the lower code is returned;
            // if none match, null is returned.
            foreach (KeyValuePair<long, DynamicPartAlternative> entry in
                this.allDynamicPartAlternatives)
            {
                if ((entry.Value.IPdu != null) && (entry.Value.IPdu.ShortName ==
                    ipduShortName))
                {
                    return entry.Value;
                }
            }
            return null;
        }

        public IDynamicPartAlternative InitialDynamicPartAlternative
        {
            get
            {
                // If several alternatives are flagged initial, the one with the lowest selector
                // code is returned; if none is flagged, the result is null.
                foreach (KeyValuePair<long, DynamicPartAlternative> entry in
                    this.allDynamicPartAlternatives)
                {
                    if (entry.Value.InitialDynamicPart)
                    {
                        return entry.Value;
                    }
                }
                return null;
            }
        }

        public List<IDynamicPartAlternative> DynamicPartAlternatives
        {
            get
            {
                // A new list on every read, ordered by selector code; changing it does not change
                // the stored alternatives.
                List<IDynamicPartAlternative> result =
                        new List<IDynamicPartAlternative>();
                foreach (KeyValuePair<long, DynamicPartAlternative> entry in
                    this.allDynamicPartAlternatives)
                {
                    result.Add(entry.Value);
                }
                return result;
            }
        }

        private readonly SortedDictionary<long, DynamicPartAlternative>
            allDynamicPartAlternatives =
                new SortedDictionary<long, DynamicPartAlternative>();
    }
}
