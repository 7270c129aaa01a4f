/*
 * Base for connectors that attach a communication controller to a bus, owned either by an ECU
 * instance or by a machine. It keeps optional network-management and transport-address settings,
 * plus three registries of frame, I-PDU and I-signal ports keyed by short name. All three port
 * kinds follow the same pattern. A Create method adds a new port and returns null for a duplicate
 * name, a Get method looks a port up, and a list property returns a fresh snapshot in sorted name
 * order. Each port is created with this connector as its parent and with the connector's own
 * package.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Abstract entity connecting a controller on a bus.
    /// See corresponding specs for more details.
    /// </summary>
    internal abstract class CommunicationConnector : Identifiable, ICommunicationConnector
    {
        /// <summary>
        /// Which of parent and parentMachine is set depends on the constructor that ran, and the
        /// other stays null. So Parent returns null for a machine-owned connector, and
        /// ParentMachine returns null for an ECU-owned one.
        /// </summary>
        private readonly EcuInstance parent;
        private readonly Machine parentMachine;
        private readonly ICommunicationController commController;
        private NmNodeType? nmNodeType = null;
        private NmEcuType? nmEcuType = null;
        private Int64? tpAddress = null;
        private Int64? sigTpAddress = null;
        private Int64? functionalTpAddress = null;
        private PncGatewayType? pncGatewayType = null;
        /// <summary>
        /// Sorted by short name, so the port lists come out in the same order on every run whatever
        /// the creation order. For example, creating ports "B" then "A" lists "A" first.
        /// </summary>
        private readonly SortedDictionary<String, FramePort> allFramePorts = new SortedDictionary<String, FramePort>();
        private readonly SortedDictionary<String, IPduPort> allIPduPorts = new SortedDictionary<String, IPduPort>();
        private readonly SortedDictionary<String, ISignalPort> allISignalPorts = new SortedDictionary<String, ISignalPort>();

        protected CommunicationConnector(EcuInstance parent, String package, string shortName, string desc, ICommunicationController commController)
            : base(package, shortName, desc)
        {
            this.parent = parent;
            this.commController = commController;
        }

        protected CommunicationConnector(Machine parent, String package, string shortName, string desc, ICommunicationController commController)
            : base(package, shortName, desc)
        {
            this.parentMachine = parent;
            this.commController = commController;
        }

        #region ICommunicationConnector Members

        public IEcuInstance Parent
        {
            get
            {
                return this.parent;
            }
        }

        public IMachine ParentMachine
        {
            get
            {
                return this.parentMachine;
            }
        }
        
        public ICommunicationController CommController
        {
            get
            {
                return this.commController;
            }
        }

        public NmNodeType? NmNodeType
        {
            get
            {
                return this.nmNodeType;
            }
            set
            {
                this.nmNodeType = value;
            }
        }

        public NmEcuType? NmEcuType
        {
            get
            {
                return this.nmEcuType;
            }
            set
            {
                this.nmEcuType = value;
            }
        }

        public Int64? TpAddress
        {
            get
            {
                return this.tpAddress;
            }
            set
            {
                this.tpAddress = value;
            }
        }

        public Int64? SigTpAddress
        {
            get
            {
                return this.sigTpAddress;
            }
            set
            {
                this.sigTpAddress = value;
            }
        }

        public Int64? FunctionalTpAddress
        {
            get
            {
                return this.functionalTpAddress;
            }
            set
            {
                this.functionalTpAddress = value;
            }
        }

        public PncGatewayType? PncGatewayType
        {
            get
            {
                return this.pncGatewayType;
            }
            set
            {
                this.pncGatewayType = value;
            }
        }

	    public IFramePort CreateFramePort(string shortName, string desc, CommunicationDirection direction)
	    {
            // If the short name already exists, this returns null and leaves the stored port
            // untouched, even when desc or direction differ. Callers must check for null or use
            // GetFramePort to fetch the existing port. A null shortName makes the dictionary throw
            // ArgumentNullException.
            if (this.allFramePorts.TryGetValue(shortName, out FramePort retrievedFramePort))
	        {
	            return null; // already exists
	        }
	        else
	        {
	            // The new port takes this connector as its parent and inherits the connector's
	            // package.
	            FramePort framePort = new FramePort(this, this.Package, shortName, desc, direction);
	            this.allFramePorts.Add(shortName, framePort);
	            return framePort;
	        }
	    }

	    public IFramePort GetFramePort(string shortName)
	    {
            FramePort framePort;
            // TryGetValue leaves framePort null when the name is unknown, so a missing port gives
            // null rather than an exception.
            this.allFramePorts.TryGetValue(shortName, out framePort);
            return framePort;
	    }

        public List<IFramePort> FramePorts
        {
            get
            {
                // Builds a new list on each read. Changes to the returned list do not affect the
                // registry, and ports created later do not appear in an earlier snapshot.
                List<IFramePort> result = new List<IFramePort>();
                foreach (KeyValuePair<String, FramePort> pair in this.allFramePorts)
                {
                    result.Add(pair.Value);
                }
                return result;
            }
        }

	    public IIPduPort CreateIPduPort(string shortName, string desc, CommunicationDirection direction)
	    {
            // Same duplicate rule as CreateFramePort: an existing short name gives null.
            if (this.allIPduPorts.TryGetValue(shortName, out IPduPort retrievedIPduPort))
	        {
	            return null; // already exists
	        }
	        else
	        {
	            IPduPort iPduPort = new IPduPort(this, this.Package, shortName, desc, direction);
	            this.allIPduPorts.Add(shortName, iPduPort);
	            return iPduPort;
	        }
	    }

        public IIPduPort GetIPduPort(string shortName)
	    {
            IPduPort iPduPort;
            this.allIPduPorts.TryGetValue(shortName, out iPduPort);
            return iPduPort;
	    }

        public List<IIPduPort> IPduPorts
        {
            get
            {
                List<IIPduPort> result = new List<IIPduPort>();
                foreach (KeyValuePair<String, IPduPort> pair in this.allIPduPorts)
                {
                    result.Add(pair.Value);
                }
                return result;
            }
        }

        public IISignalPort CreateISignalPort(string shortName, string desc, CommunicationDirection direction)
	    {
            // Same duplicate rule: an existing short name gives null, and the first port stays
            // registered.
            if (this.allISignalPorts.TryGetValue(shortName, out ISignalPort retrievedISignalPort))
	        {
	            return null; // already exists
	        }
	        else
	        {
	            ISignalPort iSignalPort = new ISignalPort(this, this.Package, shortName, desc, direction);
	            this.allISignalPorts.Add(shortName, iSignalPort);
	            return iSignalPort;
	        }
	    }

        public IISignalPort GetISignalPort(string shortName)
	    {
            ISignalPort iSignalPort;
            this.allISignalPorts.TryGetValue(shortName, out iSignalPort);
            return iSignalPort;
	    }

        public List<IISignalPort> ISignalPorts
        {
            get
            {
                // Fresh snapshot in short-name order, as for FramePorts and IPduPorts.
                List<IISignalPort> result = new List<IISignalPort>();
                foreach (KeyValuePair<String, ISignalPort> pair in this.allISignalPorts)
                {
                    result.Add(pair.Value);
                }
                return result;
            }
        }
    
        #endregion
    }
}
