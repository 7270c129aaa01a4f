/*
 * Models a frame with its bus flags, diagnostic request and response flags, lengths and tester
 * addresses. It also holds the PDU instances, signal instances, multiplexers and ECUs attached to
 * it. PDU and signal instances are fetched from the shared SystemManager on first request, linked
 * back through ParentFrame and cached by id. Multiplexers are created here and appended, and
 * source and target ECUs are simply appended. Diagnostic and Bidirectional are derived on each
 * read from the flags and from the PDUs currently held.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class Frame : NamedElement, IFrame
    {
        private readonly SystemManager systemManager;
        bool can;
        bool flexRay;
        bool funcReq;
        bool physReq;
        bool physRsp;
        bool replicated;
        
        long? byteLength                          = null;
        FrameType? frameType                      = null;
        long? testerAddress                       = null;
        long? maxFrameLength                      = null;
        string sourceECUName                      = "";

        /// <summary>
        /// Returned directly by TesterAddresses, so callers add to this list in place.
        /// TesterAddress is a separate single value.
        /// </summary>
        List<long>                                   testerAddresses        = new List<long>();
        Dictionary<string, IPduInstance>             allPduInstances        = new Dictionary<string, IPduInstance>();
        Dictionary<string, ISignalInstance>          allSignalInstances     = new Dictionary<string, ISignalInstance>();
        /// <summary>
        /// A plain list: every CreateMultiplexer call adds a new entry, with no id to deduplicate
        /// by.
        /// </summary>
        List<Multiplexer>                            allMultiplexers        = new List<Multiplexer>();
        /// <summary>
        /// Exposed directly rather than copied, so callers see and can change the live lists.
        /// Duplicates are not filtered.
        /// </summary>
        private readonly List<IECU>                  allSourceECUs          = new List<IECU>();
        private readonly List<IECU>                  allTargetECUs          = new List<IECU>();

        public Frame(SystemManager systemManager, string id) : base(id) 
        {
            this.systemManager = systemManager;
        }

        public long? ByteLength
        {
            get { return byteLength; }
            set { byteLength = value; }
        }

        public FrameType? FrameType
        {
            get { return frameType; }
            set { frameType = value; }
        }

        public bool CAN
        {
            get { return can; }
            set { can = value; }
        }

        public bool FlexRay
        {
            get { return flexRay; }
            set { flexRay = value; }
        }

        public bool FuncReq
        {
            get { return funcReq; }
            set { funcReq = value; }
        }

        public bool PhysReq
        {
            get { return physReq; }
            set { physReq = value; }
        }

        public bool PhysRsp
        {
            get { return physRsp; }
            set { physRsp = value; }
        }

        public long? TesterAddress
        {
            get 
            { 
                return testerAddress; 
            }
            set 
            { 
                testerAddress = value;
            }
        }

        /// <summary>
        /// Has no setter; the list itself is the shared store, unlike the copying list properties
        /// further down.
        /// </summary>
        public List<long> TesterAddresses
        {
            get
            {
                return testerAddresses;
            }
        }

        public long? MaxFrameLength
        {
            get { return maxFrameLength; }
            set { maxFrameLength = value; }
        }

        public bool Replicated
        {
            get { return replicated; }
            set { replicated = value; }
        }

        public string SourceECUName
        {
            get { return sourceECUName; }
            set { sourceECUName = value; }
        }

        /// <summary>
        /// True when any of the three diagnostic flags is set; for example, only PhysRsp being true
        /// gives true.
        /// </summary>
        public bool Diagnostic
        {
            get { return funcReq || physReq || physRsp; }
        }

        /// <summary>
        /// Scans the cached PDU instances and returns true at the first one whose PDU is present
        /// and bidirectional. It returns false when there are no instances or none has such a PDU.
        /// </summary>
        public bool Bidirectional
        {
            get 
            {
                foreach (KeyValuePair<string, IPduInstance> elem in allPduInstances)
                {
                    if (elem.Value.Pdu != null && elem.Value.Pdu.Bidirectional) {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Lookup-or-register: a miss takes the instance from SystemManager, sets its ParentFrame
        /// to this frame and caches it. A hit leaves ParentFrame as it is.
        /// </summary>
        public IPduInstance GetPduInstance(string id)
        {
            IPduInstance pduInstance;
            if (allPduInstances.TryGetValue(id, out pduInstance))
            {
                return pduInstance;
            }
            pduInstance = systemManager.GetPduInstance(id);
            pduInstance.ParentFrame = this; 
            allPduInstances.Add(id, pduInstance);
            return pduInstance;
        }

        public List<IPduInstance> PduInstances
        {
            get
            {
                List<IPduInstance> theList = new List<IPduInstance>();
                foreach (KeyValuePair<string, IPduInstance> elem in allPduInstances)
                {
                    theList.Add(elem.Value);
                }
                return theList;
            }
        }

        /// <summary>
        /// Same pattern as GetPduInstance, applied to signal instances.
        /// </summary>
        public ISignalInstance GetSignalInstance(string id)
        {
            ISignalInstance signalInstance;
            if (allSignalInstances.TryGetValue(id, out signalInstance))
            {
                return signalInstance;
            }
            signalInstance = systemManager.GetSignalInstance(id);
            signalInstance.ParentFrame = this;
            allSignalInstances.Add(id, signalInstance);
            return signalInstance;
        }

        public List<ISignalInstance> SignalInstances
        {
            get
            {
                List<ISignalInstance> theList = new List<ISignalInstance>();
                foreach (KeyValuePair<string, ISignalInstance> elem in allSignalInstances)
                {
                    theList.Add(elem.Value);
                }
                return theList;
            }
        }

        /// <summary>
        /// Empties only this frame's cache and leaves each instance's ParentFrame unchanged. A
        /// later GetSignalInstance fetches from SystemManager again and re-links.
        /// </summary>
        public void ClearSignalInstances()
        {
            allSignalInstances.Clear();
        }

        /// <summary>
        /// Each call makes a new multiplexer bound to this frame, even if one already exists.
        /// </summary>
        public IMultiplexer CreateMultiplexer()
        {
            Multiplexer multiplexer = new Multiplexer(this);
            allMultiplexers.Add(multiplexer);
            return multiplexer;
        }

        public List<IMultiplexer> Multiplexers
        {
            get
            {
                List<IMultiplexer> theList = new List<IMultiplexer>();
                foreach (Multiplexer multiplexer in allMultiplexers)
                {
                    theList.Add(multiplexer);
                }
                return theList;
            }
        }

        /// <summary>
        /// Delegates straight to SystemManager without caching or setting Parent;
        /// MultiplexerData.GetSubFrame does the linking.
        /// </summary>
        public ISubFrame GetSubFrame(string id)
        {
            return systemManager.GetSubFrame(id);
        }

        public void AddSourceECU(IECU ecu)
        {
            allSourceECUs.Add(ecu);
        }

        /// <summary>
        /// Returns the live list, so changes made by the caller change this frame.
        /// </summary>
        public List<IECU> SourceECUs
        {
            get
            {
                return allSourceECUs;
            }
        }

        public void AddTargetECU(IECU ecu)
        {
            allTargetECUs.Add(ecu);
        }

        public List<IECU> TargetECUs
        {
            get
            {
                return allTargetECUs;
            }
        }
    }
}
