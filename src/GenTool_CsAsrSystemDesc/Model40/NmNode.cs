/*
 * Base for a network-management node in an NM cluster. The parent cluster, communication
 * controller and NM ECU are fixed at construction. The node also holds optional generic and J1939
 * attributes and the NM PDUs it receives and sends. Received and sent PDUs live in two separate
 * sorted maps keyed by short name, so one PDU can appear in both while each map holds a given name
 * once. Every optional attribute starts as null, meaning unset, and the setters do no range
 * checks.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal abstract class NmNode : Identifiable, INmNode
    {
        /// <summary>
        /// The owning cluster, exposed only through the INmCluster interface.
        /// </summary>
        private readonly NmCluster parent;
        private readonly ICommunicationController controller;
        private readonly INmEcu nmIfEcu;
        #region NmNode attributes

        /// <summary>
        /// Null means the node ID is unset; any long value is accepted.
        /// </summary>
        private long? nmNodeID = null;
        private bool? nmPassiveModeEnabled = null;
        #endregion

        #region J1939NmNode attributes

        /// <summary>
        /// The J1939 attributes exist on every node type, including FlexrayNmNode, and stay null
        /// unless set.
        /// </summary>
        private bool? j1939NmArbitraryAddressCapable = null;

        private long? j1939NmECUInstance = null;

        private long? j1939NmFunction = null;

        private long? j1939NmFunctionInstance = null;

        private long? j1939NmIdentityNumber = null;

        private long? j1939NmIndustryGroup = null;

        private long? j1939NmManufacturerCode = null;

        private long? j1939NmVehicleSystem = null;

        private long? j1939NmVehicleSystemInstance = null;
        #endregion

        /// <summary>
        /// Keyed by ArObject.makeKey of the PDU short name alone, so a different PDU object with
        /// the same short name counts as already present.
        /// </summary>
        private SortedDictionary<string, INmPdu> allRxNmPdus = new SortedDictionary<string, INmPdu>();
        private SortedDictionary<string, INmPdu> allTxNmPdus = new SortedDictionary<string, INmPdu>();

        /// <summary>
        /// Protected, so only subclasses such as FlexrayNmNode create nodes; the three references
        /// are stored as given.
        /// </summary>
        protected NmNode(NmCluster parent, string package, string shortName, string desc, ICommunicationController controller, INmEcu nmIfEcu)
            : base(package, shortName, desc)
        {
            this.parent = parent;
            this.controller = controller;
            this.nmIfEcu = nmIfEcu;
        }

        public INmCluster Parent
        {
            get
            {
                return parent;
            }
        }

        public ICommunicationController Controller
        {
            get
            {
                return controller;
            }
        }

        public INmEcu NmIfEcu
        {
            get
            {
                return nmIfEcu;
            }
        }

        public long? NmNodeID
        {
            get
            {
                return nmNodeID;
            }
            set
            {
                nmNodeID = value;
            }
        }

        public bool? NmPassiveModeEnabled
        {
            get
            {
                return nmPassiveModeEnabled;
            }
            set
            {
                nmPassiveModeEnabled = value;
            }
        }

        public bool? J1939NmArbitraryAddressCapable
        {
            get
            {
                return j1939NmArbitraryAddressCapable;
            }
            set
            {
                j1939NmArbitraryAddressCapable = value;
            }
        }

        public long? J1939NmECUInstance
        {
            get
            {
                return j1939NmECUInstance;
            }
            set
            {
                j1939NmECUInstance = value;
            }
        }

        public long? J1939NmFunction
        {
            get
            {
                return j1939NmFunction;
            }
            set
            {
                j1939NmFunction = value;
            }
        }

        public long? J1939NmFunctionInstance
        {
            get
            {
                return j1939NmFunctionInstance;
            }
            set
            {
                j1939NmFunctionInstance = value;
            }
        }

        public long? J1939NmIdentityNumber
        {
            get
            {
                return j1939NmIdentityNumber;
            }
            set
            {
                j1939NmIdentityNumber = value;
            }
        }

        public long? J1939NmIndustryGroup
        {
            get
            {
                return j1939NmIndustryGroup;
            }
            set
            {
                j1939NmIndustryGroup = value;
            }
        }

        public long? J1939NmManufacturerCode
        {
            get
            {
                return j1939NmManufacturerCode;
            }
            set
            {
                j1939NmManufacturerCode = value;
            }
        }

        public long? J1939NmVehicleSystem
        {
            get
            {
                return j1939NmVehicleSystem;
            }
            set
            {
                j1939NmVehicleSystem = value;
            }
        }

        public long? J1939NmVehicleSystemInstance
        {
            get
            {
                return j1939NmVehicleSystemInstance;
            }
            set
            {
                j1939NmVehicleSystemInstance = value;
            }
        }

        /// <summary>
        /// Ignores null and any PDU whose short-name key is already in the receive map, so the
        /// first PDU added under a name wins.
        /// </summary>
        public void AddRxNmPdu(INmPdu rxNmPdu)
        {
            if (rxNmPdu == null)
            {
                return;
            }
            string key = ArObject.makeKey(rxNmPdu.ShortName);
            if (allRxNmPdus.ContainsKey(key))
            {
                return;
            }
            allRxNmPdus.Add(key, rxNmPdu);
        }

        /// <summary>
        /// Checks by short-name key, not by object identity, so a different PDU with the same short
        /// name reports true; null gives false.
        /// </summary>
        public bool ContainsRxNmPdu(INmPdu rxNmPdu)
        {
            if (rxNmPdu == null)
            {
                return false;
            }
            string key = ArObject.makeKey(rxNmPdu.ShortName);
            return allRxNmPdus.ContainsKey(key);
        }

        /// <summary>
        /// A snapshot in key order; changing the returned list does not change the node.
        /// </summary>
        public List<INmPdu> RxNmPdus
        {
            get
            {
                List<INmPdu> nmPdus = new List<INmPdu>();
                foreach (KeyValuePair<string, INmPdu> item in allRxNmPdus)
                {
                    nmPdus.Add(item.Value);
                }
                return nmPdus;
            }
        }

        /// <summary>
        /// Same rules as AddRxNmPdu, but on the send map. The two maps are independent, so adding a
        /// PDU here does not affect ContainsRxNmPdu.
        /// </summary>
        public void AddTxNmPdu(INmPdu txNmPdu)
        {
            if (txNmPdu == null)
            {
                return;
            }
            string key = ArObject.makeKey(txNmPdu.ShortName);
            if (allTxNmPdus.ContainsKey(key))
            {
                return;
            }
            allTxNmPdus.Add(key, txNmPdu);
        }

        /// <summary>
        /// Name-based check on the send map; null gives false.
        /// </summary>
        public bool ContainsTxNmPdu(INmPdu txNmPdu)
        {
            if (txNmPdu == null)
            {
                return false;
            }
            string key = ArObject.makeKey(txNmPdu.ShortName);
            return allTxNmPdus.ContainsKey(key);
        }

        public List<INmPdu> TxNmPdus
        {
            get
            {
                List<INmPdu> nmPdus = new List<INmPdu>();
                foreach (KeyValuePair<string, INmPdu> item in allTxNmPdus)
                {
                    nmPdus.Add(item.Value);
                }
                return nmPdus;
            }
        }
    }
}
