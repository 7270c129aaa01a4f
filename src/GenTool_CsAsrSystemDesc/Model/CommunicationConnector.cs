/*
 * Models the link between an ECU instance and one physical channel through a communication
 * controller, and owns the frame, I-PDU and signal ports created on that link. Each port kind
 * lives in its own dictionary sorted by short name. A Create method adds a new port that takes
 * this connector as parent and inherits its package, and the matching Get method looks a port up
 * by name. The list properties copy a dictionary into a fresh list in key order. The
 * network-management, transport and gateway values are optional and can be set at any time.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// Abstraction of <c>COMMUNICATION-CONNECTOR</c> element of NOTM
    /// </summary>
    internal class CommunicationConnector : Identifiable, ICommunicationConnector
    {
        public CommunicationConnector(
            EcuInstance parent,
            String package, String shortName, String desc,
            IPhysicalChannel channel, ICommunicationController commController)
            : base(package, shortName, desc)
        {
            // The parent is kept as the concrete EcuInstance but exposed through Parent only as
            // IEcuInstance. None of these three arguments is checked for null.
            this.parent = parent;
            this.channel = channel;
            this.commController = commController;
        }

        public IEcuInstance Parent
        {
            get
            {
                return this.parent;
            }
        }

        public IPhysicalChannel Channel
        {
            get
            {
                return this.channel;
            }
        }

        public ICommunicationController CommController
        {
            get
            {
                return this.commController;
            }
        }

        /// <summary>
        /// NM-NODE-TYPE
        /// </summary>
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

        /// <summary>
        /// NM-ADDRESS
        /// </summary>
        public long? NmAddress
        {
            get
            {
                return this.nmAddress;
            }
            set
            {
                this.nmAddress = value;
            }
        }

        /// <summary>
        /// TP-ADDRESS
        /// </summary>
        public long? TpAddress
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

        /// <summary>
        /// FUNCTIONAL-TP-ADDRESS
        /// </summary>
        public long? FunctionalTpAddress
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

        /// <summary>
        /// PNC-GATEWAY-TYPE
        /// </summary>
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

        public IFramePort CreateFramePort(
                string shortName, string desc, CommunicationDirection direction
            )
        {
            FramePort result = null;
            // A short name that is already used returns null instead of the existing port, and
            // nothing is replaced. Callers must treat null as meaning the port already exists and
            // call GetFramePort to reach it. A null shortName throws here, because the sorted
            // dictionary rejects null keys.
            if (this.allFramePorts.TryGetValue(shortName, out result))
            {
                return null;
            }
            // The new port uses this connector's package, not one chosen by the caller, so all
            // ports of a connector share its package.
            result = new FramePort(
                this, this.Package, shortName, desc, direction
            );
            this.allFramePorts.Add(shortName, result);
            return result;
        }

        /// <summary>
        /// Get FramePort from this ComunicationConnector by FramePort's
        /// short name.
        /// </summary>
        /// <param name="shortName">Short name of FramePort to be found. 
        /// </param>
        /// <returns>requested FramePort or null.</returns>
        public IFramePort GetFramePort(string shortName)
        {
            FramePort result = null;
            // For an unknown name TryGetValue leaves result null, and that null is returned.
            this.allFramePorts.TryGetValue(shortName, out result);
            return result;
        }

        /// <summary>
        /// FramePorts of COMMUNICATION-CONNECTOR
        /// </summary>
        public List<IFramePort> FramePorts
        {
            get
            {
                // A new list is built on every read. It holds the same port objects, so changes to
                // a port show through, but adding or removing list items does not affect the
                // connector. For example, creating ports "b" then "a" gives the list a, b.
                List<IFramePort> result = new List<IFramePort>();
                foreach (KeyValuePair<string, FramePort> entry in
                    this.allFramePorts)
                {
                    result.Add(entry.Value);
                }
                return result;
            }
        }

        public IIPduPort CreateIPduPort(
            string shortName, string desc, CommunicationDirection direction
        )
        {
            IPduPort result = null;
            // Same duplicate rule as CreateFramePort: an I-PDU port name already present yields
            // null and leaves the stored port in place.
            if (this.allIPduPorts.TryGetValue(shortName, out result))
            {
                return null;
            }
            result = new IPduPort(
                this, this.Package, shortName, desc, direction
            );
            this.allIPduPorts.Add(shortName, result);
            return result;
        }

        /// <summary>
        /// Get IPduPort from this ComunicationConnector by IPduPort's
        /// short name.
        /// </summary>
        /// <param name="shortName">Short name of IPduPort to be found. 
        /// </param>
        /// <returns>requested IPduPort or null.</returns>
        public IIPduPort GetIPduPort(string shortName)
        {
            IPduPort result = null;
            // Exact short-name lookup; a miss returns null.
            allIPduPorts.TryGetValue(shortName, out result);
            return result;
        }

        /// <summary>
        /// IPduPorts of COMMUNICATION-CONNECTOR
        /// </summary>
        public List<IIPduPort> IPduPorts
        {
            get
            {
                // A fresh copy in short-name order, like FramePorts.
                List<IIPduPort> result = new List<IIPduPort>();
                foreach (KeyValuePair<string, IPduPort> entry in
                    this.allIPduPorts)
                {
                    result.Add(entry.Value);
                }
                return result;
            }
        }

        public ISignalPort CreateSignalPort(
            string shortName, string desc, CommunicationDirection direction
        )
        {
            SignalPort result = null;
            // Signal port names are checked only against other signal ports, so a frame port, an
            // I-PDU port and a signal port may all share one short name on the same connector.
            if (this.allSignalPorts.TryGetValue(shortName, out result))
            {
                return null;
            }
            result = new SignalPort(
                this, this.Package, shortName, desc, direction
            );
            this.allSignalPorts.Add(shortName, result);
            return result;
        }

        /// <summary>
        /// Get SignalPort from this ComunicationConnector by SignalPort's
        /// short name.
        /// </summary>
        /// <param name="shortName">Short name of SignalPort to be found.
        /// </param>
        /// <returns>requested SignalPort or null.</returns>
        public ISignalPort GetSignalPort(string shortName)
        {
            SignalPort result = null;
            // An unknown name returns null.
            this.allSignalPorts.TryGetValue(shortName, out result);
            return result;
        }

        /// <summary>
        /// SignalPorts of COMMUNICATION-CONNECTOR
        /// </summary>
        public List<ISignalPort> SignalPorts
        {
            get
            {
                // A fresh copy in short-name order; editing it does not add or remove ports.
                List<ISignalPort> result = new List<ISignalPort>();
                foreach (KeyValuePair<string, SignalPort> entry in
                    this.allSignalPorts)
                {
                    result.Add(entry.Value);
                }
                return result;
            }
        }

        /// <summary>
        /// Optional attributes that start null, meaning not given, and are set only through their
        /// properties after construction.
        /// </summary>
        private NmNodeType? nmNodeType;
        private long? nmAddress;
        private long? tpAddress;
        private long? functionalTpAddress;
        private PncGatewayType? pncGatewayType;
        private readonly EcuInstance parent;
        private readonly IPhysicalChannel channel;
        private readonly ICommunicationController commController;
        
        /// <summary>
        /// Each dictionary is keyed by short name. Sorting gives the list properties a stable name
        /// order whatever the creation order, and the unique keys enforce one port per name within
        /// each kind.
        /// </summary>
        private readonly
            SortedDictionary<string, FramePort> allFramePorts =
            new SortedDictionary<string, FramePort>();

        private readonly
            SortedDictionary<string, IPduPort> allIPduPorts =
            new SortedDictionary<string, IPduPort>();

        private readonly
            SortedDictionary<string, SignalPort> allSignalPorts =
            new SortedDictionary<string, SignalPort>();
    }
}
