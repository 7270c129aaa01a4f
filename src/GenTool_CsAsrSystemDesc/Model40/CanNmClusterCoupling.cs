/*
 * Couples CAN NM clusters. It holds two optional flags that stay null until set, and a set of
 * clusters keyed by makeKey over each cluster's short name. Clusters come back in sorted key
 * order, not in the order they were added.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class CanNmClusterCoupling : ArObject, ICanNmClusterCoupling
    {
        private bool? nmBusloadReductionEnabled = null;
        private bool? nmImmediateRestartEnabled = null;
        private readonly SortedDictionary<string, ICanNmCluster> allCoupledClusters = new SortedDictionary<string, ICanNmCluster>();

        public CanNmClusterCoupling()
        {
        }

        public bool? NmBusloadReductionEnabled
        {
            get
            {
                return this.nmBusloadReductionEnabled;
            }
            set
            {
                this.nmBusloadReductionEnabled = value;
            }
        }

        public bool? NmImmediateRestartEnabled
        {
            get
            {
                return this.nmImmediateRestartEnabled;
            }
            set
            {
                this.nmImmediateRestartEnabled = value;
            }
        }

        /// <summary>
        /// A null cluster is ignored without error. A cluster whose key is already present is
        /// ignored too, so the first cluster added under a key is the one kept.
        /// </summary>
        public void AddCoupledCluster(ICanNmCluster canNmCluster)
        {
            if (canNmCluster == null)
                return;

            string key = ArObject.makeKey(canNmCluster.ShortName);
            if (this.allCoupledClusters.ContainsKey(key))
                return;
            this.allCoupledClusters.Add(key, canNmCluster);
        }

        /// <summary>
        /// Copies the values into a new list on every read, so changing the list does not change
        /// the coupling.
        /// </summary>
        public List<ICanNmCluster> CoupledClusters
        {
            get
            {
                List<ICanNmCluster> outList = new List<ICanNmCluster>();
                foreach (var item in this.allCoupledClusters)
                    outList.Add(item.Value);
                return outList;
            }
        }
    }
}
