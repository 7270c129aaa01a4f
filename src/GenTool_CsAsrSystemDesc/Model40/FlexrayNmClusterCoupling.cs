/*
 * Describes a coupling of FlexRay NM clusters. It has two optional settings that stay null until
 * set, and a set of coupled clusters keyed by ArObject.makeKey of each cluster's short name.
 */
namespace GenTool_CsAsrSystemDesc.Model40 {
    using global::System;
    using global::System.Collections.Generic;
    
    internal class FlexrayNmClusterCoupling : ArObject, IFlexrayNmClusterCoupling {
        
        private bool? nmControlBitVectorEnabled = null;
        
        private FlexrayNmScheduleVariant? nmScheduleVariant = null;
        
        private readonly SortedDictionary<string, IFlexrayNmCluster> allCoupledClusters = new SortedDictionary<string, IFlexrayNmCluster>();
        
        public FlexrayNmClusterCoupling() {
        }
        
        public bool? NmControlBitVectorEnabled {
            get { return nmControlBitVectorEnabled; }
            set { nmControlBitVectorEnabled = value; }
        }
        
        public FlexrayNmScheduleVariant? NmScheduleVariant {
            get { return nmScheduleVariant; }
            set { nmScheduleVariant = value; }
        }
        
        /// <summary>
        /// A null cluster is ignored. A later cluster whose key matches an existing one is dropped
        /// without notice, so the first one added stays.
        /// </summary>
        public void AddCoupledCluster(IFlexrayNmCluster flexrayNmCluster) {
            if (flexrayNmCluster == null) {
                return;
            }
            String key = ArObject.makeKey(flexrayNmCluster.ShortName);
            if (allCoupledClusters.ContainsKey(key)) {
                return;
            }
            allCoupledClusters.Add(key, flexrayNmCluster);
        }
        
        /// <summary>
        /// Copies the clusters into a new list in sorted key order, not in the order they were
        /// added.
        /// </summary>
        public List<IFlexrayNmCluster> CoupledClusters {
            get {
                List<IFlexrayNmCluster> result = new List<IFlexrayNmCluster>();
                foreach (KeyValuePair<String, IFlexrayNmCluster> kvp in allCoupledClusters) {
                    result.Add(kvp.Value);
                }
                return result;
            }
        }
    }
}
