/*
 * Holds one PNC cluster. It keeps references to a CAN, J1939 or FlexRay cluster, each null until
 * set, and the PNC ECUs it owns, which can only be added through CreatePncEcu.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class PncCluster:IPncCluster
    {
        private ICanCluster canCluster = null;
        private IJ1939Cluster j1939Cluster = null;
        private IFlexrayCluster flexrayCluster = null;

        private readonly List<PncEcu> allPncEcus = new List<PncEcu>();

        // --- Constructors ---

        public PncCluster()
        {
        }

        // --- Properties ---

        public ICanCluster CanCluster
        {
            get { return this.canCluster; }
            set { this.canCluster = value; }
        }

        public IJ1939Cluster J1939Cluster
        {
            get { return this.j1939Cluster; }
            set { this.j1939Cluster = value; }
        }

        public IFlexrayCluster FlexrayCluster
        {
            get { return this.flexrayCluster; }
            set { this.flexrayCluster = value; }
        }

        /// <summary>
        /// The new ECU is added to the list before it is returned, so the caller fills in an object
        /// the cluster already contains.
        /// </summary>
        public IPncEcu CreatePncEcu()
        {
            PncEcu result = new PncEcu();

            this.allPncEcus.Add(result);

            return result;
        }

        /// <summary>
        /// Builds a new list on each call, in creation order. Adding to or removing from the
        /// returned list leaves the cluster's own list unchanged, although the ECU objects
        /// themselves are shared.
        /// </summary>
        public List<IPncEcu> PncEcus
        {
            get
            {
                List<IPncEcu> result = new List<IPncEcu>();

                foreach (PncEcu source in this.allPncEcus)
                {
                    result.Add(source);
                }

                return result;
            }
        }
    }
}
