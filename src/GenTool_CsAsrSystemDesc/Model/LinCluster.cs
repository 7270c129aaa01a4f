/*
 * Extends CommunicationCluster for LIN by owning schedule tables keyed by short name.
 * CreateLinScheduleTable rejects a duplicate short name by returning null; otherwise it builds the
 * table with this cluster and the cluster's Package and stores it. GetLinScheduleTable and
 * LinScheduleTables read the same sorted dictionary, so lookups and listings see every table that
 * was created.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    class LinCluster : CommunicationCluster, ILinCluster
    {
        private readonly SortedDictionary<string, LinScheduleTable> allLinScheduleTables = new SortedDictionary<string, LinScheduleTable>();

        /// <summary>
        /// All arguments are forwarded unchanged to CommunicationCluster; no LIN-specific state is
        /// set at construction.
        /// </summary>
        public LinCluster(
            String package,
            String shortName,
            String desc,
            Int64? maxFrameLength,
            String protocolName,
            String protocolVersion,
            String toolName,
            String toolVersion,
            Int64? speed) : base(package, shortName, desc, maxFrameLength, protocolName, protocolVersion, toolName, toolVersion, speed)
        {
        }

        public ILinScheduleTable CreateLinScheduleTable(
            string shortName,
            string desc,
            Int64 priority,
            RunMode runMode)
        {
            LinScheduleTable s0;
            // A repeated short name returns null and leaves the existing table unchanged, even if
            // desc, priority or runMode differ.
            if (this.allLinScheduleTables.TryGetValue(shortName, out s0))
            {
                return null;
            }
            s0 = new LinScheduleTable(this, this.Package, shortName, desc, priority, runMode);
            this.allLinScheduleTables.Add(shortName, s0);
            return s0;
        }

        public ILinScheduleTable GetLinScheduleTable(string shortName)
        {
            LinScheduleTable obj;
            this.allLinScheduleTables.TryGetValue(shortName, out obj);
            return obj;
        }

        /// <summary>
        /// Returns a new list in sorted short-name order on each call; changing it does not change
        /// the cluster.
        /// </summary>
        public List<ILinScheduleTable> LinScheduleTables
        {
            get
            {
                List<ILinScheduleTable> l = new List<ILinScheduleTable>();
                foreach (KeyValuePair<string, LinScheduleTable> pair in this.allLinScheduleTables)
                {
                    l.Add(pair.Value);
                }
                return l;
            }
        }
    }
}
