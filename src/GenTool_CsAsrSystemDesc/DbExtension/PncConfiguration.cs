/*
 * Stores PNC configuration values read from the extension file. These are three optional scalars,
 * a string-keyed map of number/string pairs, and the PNC clusters made through CreatePncCluster,
 * kept in creation order.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    /// <summary>
    /// Concrete implementation of IPncConfiguration interface.
    /// </summary>
    internal class PncConfiguration : IPncConfiguration
    {
        private long? pncVectorLength = null;
        private long? pncVectorOffset = null;
        private bool? adjustPncIdentifiers = null;

        /// <summary>
        /// Pncs hands out this dictionary itself, so callers add entries to it directly. Its
        /// enumeration order is not defined.
        /// </summary>
        private readonly Dictionary<String, KeyValuePair<long, String>> pncs = new Dictionary<string, KeyValuePair<long, string>>();
        private readonly List<PncCluster> allPncClusters = new List<PncCluster>();

        /// <summary>
        /// Empty default constructor.
        /// </summary>
        public PncConfiguration()
        {
        }

        #region IPncConfiguration Members

        public long? PncVectorLength
        {
            get { return pncVectorLength; }
            set { pncVectorLength = value; }
        }

        public long? PncVectorOffset
        {
            get { return pncVectorOffset; }
            set { pncVectorOffset = value; }
        }

        public bool? AdjustPncIdentifiers
        {
            get { return adjustPncIdentifiers; }
            set { adjustPncIdentifiers = value; }
        }

        public Dictionary<string, KeyValuePair<long, string>> Pncs
        {
            get { return pncs; }
        }

        /// <summary>
        /// The only way to add a cluster. The new object is recorded before it is returned, so it
        /// appears in PncClusters even if the caller never fills it.
        /// </summary>
        public IPncCluster CreatePncCluster()
        {
            PncCluster newPncCluster = new PncCluster();

            allPncClusters.Add(newPncCluster);

            return newPncCluster;
        }

        public List<IPncCluster> PncClusters
        {
            get
            {
                // Copies into a new list of the interface type, so callers cannot add or remove
                // stored clusters through it.
                List<IPncCluster> list = new List<IPncCluster>();

                foreach (PncCluster pncCluster in this.allPncClusters)
                {
                    list.Add(pncCluster);
                }

                return list;
            }
        }

        #endregion
    }
}
