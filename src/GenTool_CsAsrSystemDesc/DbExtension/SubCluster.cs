/*
 * Holds one sub-cluster: the ECU instance it belongs to and the sub-ECUs it owns, which can only
 * be added through CreateSubEcu.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class SubCluster:ISubCluster
    {
        private IEcuInstance ecuInstance;
        private readonly List<SubEcu> allSubEcus = new List<SubEcu>();

        // --- Constructors ---

        public SubCluster()
        {
        }

        // --- Properties ---

        public IEcuInstance EcuInstance
        {
            get { return this.ecuInstance; }
            set { this.ecuInstance = value; }
        }

        public ISubEcu CreateSubEcu()
        {
            SubEcu result = new SubEcu();

            this.allSubEcus.Add(result);

            return result;
        }

        /// <summary>
        /// Builds a new list on each call, in creation order. Changing the returned list does not
        /// alter the sub-cluster's own list.
        /// </summary>
        public List<ISubEcu> SubEcus
        {
            get
            {
                List<ISubEcu> result = new List<ISubEcu>();

                foreach (SubEcu source in this.allSubEcus)
                {
                    result.Add(source);
                }

                return result;
            }
        }
    }
}
