/*
 * Holds one TP low-level routing. It keeps the ECU instance it belongs to, a source and a target
 * cluster that can each be given as J1939 or CAN, and the N-PDU mappings it owns. Mappings can
 * only be added through CreateNPduMapping.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.DbExtension 
{
    class TpLowLevelRouting:ITpLowLevelRouting
    {
        private readonly List<NPduMapping> allNPduMappings = new List<NPduMapping>();

        private IEcuInstance ecuInstance;
        private IJ1939Cluster sourceJ1939Cluster;
        private ICanCluster sourceCanCluster;
        private IJ1939Cluster target1939Cluster;
        /// <summary>
        /// Each of the four cluster fields is set separately, and setting a J1939 cluster does not
        /// clear the CAN cluster on the same side.
        /// </summary>
        private ICanCluster targetCanCluster;

        // --- Constructors ---

        public TpLowLevelRouting()
        {
        }

        // --- Properties ---

        public IEcuInstance EcuInstance
        {
            get { return this.ecuInstance; }
            set { this.ecuInstance = value; }
        }

        public IJ1939Cluster SourceJ1939Cluster
        {
            get { return this.sourceJ1939Cluster; }
            set { this.sourceJ1939Cluster = value; }
        }

        public ICanCluster SourceCanCluster
        {
            get { return this.sourceCanCluster; }
            set { this.sourceCanCluster = value; }
        }

        public IJ1939Cluster TargetJ1939Cluster
        {
            get { return this.target1939Cluster; }
            set { this.target1939Cluster = value; }
        }

        public ICanCluster TargetCanCluster
        {
            get { return this.targetCanCluster; }
            set { this.targetCanCluster = value; }
        }

        /// <summary>
        /// The mapping is added to the list before it is returned, so the caller fills in an object
        /// this routing already holds.
        /// </summary>
        public INPduMapping CreateNPduMapping()
        {
            NPduMapping result = new NPduMapping();

            this.allNPduMappings.Add(result);

            return result;
        }

        /// <summary>
        /// Builds a new list on each call, in creation order. Adding to or removing from it leaves
        /// this routing's own list unchanged.
        /// </summary>
        public List<INPduMapping> NPduMappings
        {
            get
            {
                List<INPduMapping> result = new List<INPduMapping>();

                foreach (NPduMapping source in this.allNPduMappings)
                {
                    result.Add(source);
                }

                return result;
            }
        }
    }
}
