/*
 * Models a connector that ties an ECU to a channel and a controller, and owns its ports and
 * endpoints. Input ports, output ports and application endpoints are created here on first request
 * by id and cached. Network endpoints are obtained from the shared SystemManager and claimed by
 * setting their Parent. Further state holds the local address, the wake-up flag and the service
 * discovery multicast addressing for IPv4 and IPv6. Output ports can be deleted, and they are
 * queried to find whether the connector sends a given frame and which slot ids its triggerings
 * use.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class Connector : Element, IConnector
    {
        /// <summary>
        /// Shared registry used to resolve network endpoints; it is also passed on to each
        /// application endpoint created here.
        /// </summary>
        private readonly SystemManager systemManager;
        IECU parent                                = null;
        IChannel channel                           = null;
        IController controller                     = null;
        /// <summary>
        /// Nullable settings stay null until assigned, so callers can tell an absent value from
        /// zero or false. The string settings default to empty instead.
        /// </summary>
        long? localAddress                         = null;
        bool? wakeUpChannel                        = null;
        IApplicationEndpoint sdMulticastApplicationEndpoint = null;
        string sdMulticastIpAddress                = "";
        Ipv4AddressSourceType? sdMulticastIpv4AddressSource = null;
        string sdMulticastNetworkmask              = "";
        string sdMulticastIpv6Address              = "";
        long? sdMulticastIpAddressPrefixLength     = null;
        Ipv6AddressSourceType? sdMulticastIpv6AddressSource = null;

        /// <summary>
        /// Input and output ports are kept in separate maps, so the same id may exist once in each
        /// without clashing.
        /// </summary>
        Dictionary<string, ECUPort> allInputPorts  = new Dictionary<string, ECUPort>();
        Dictionary<string, ECUPort> allOutputPorts = new Dictionary<string, ECUPort>();

        Dictionary<string, INetworkEndpoint>   allNetworkEndpoints    = new Dictionary<string, INetworkEndpoint>();
        Dictionary<string, ApplicationEndpoint> allApplicationEndpoints = new Dictionary<string, ApplicationEndpoint>();

        public Connector(SystemManager systemManager, string id) : base(id) 
        {
            this.systemManager = systemManager;
        }

        public IECU Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public IChannel Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        public IController Controller
        {
            get { return controller; }
            set { controller = value; }
        }

        public long? LocalAddress
        {
            get { return localAddress; }
            set { localAddress = value; }
        }

        public bool? WakeUpChannel
        {
            get { return wakeUpChannel; }
            set { wakeUpChannel = value; }
        }

        public IApplicationEndpoint SdMulticastApplicationEndpoint
        {
            get { return sdMulticastApplicationEndpoint; }
            set { sdMulticastApplicationEndpoint = value; }
        }

        public string SdMulticastIpAddress
        {
            get { return sdMulticastIpAddress; }
            set { sdMulticastIpAddress = value; }
        }

        public Ipv4AddressSourceType? SdMulticastIpv4AddressSource
        {
            get { return sdMulticastIpv4AddressSource; }
            set { sdMulticastIpv4AddressSource = value; }
        }

        public string SdMulticastNetworkmask
        {
            get { return sdMulticastNetworkmask; }
            set { sdMulticastNetworkmask = value; }
        }

        public string SdMulticastIpv6Address
        {
            get { return sdMulticastIpv6Address; }
            set { sdMulticastIpv6Address = value; }
        }

        public long? SdMulticastIpAddressPrefixLength
        {
            get { return sdMulticastIpAddressPrefixLength; }
            set { sdMulticastIpAddressPrefixLength = value; }
        }

        public Ipv6AddressSourceType? SdMulticastIpv6AddressSource
        {
            get { return sdMulticastIpv6AddressSource; }
            set { sdMulticastIpv6AddressSource = value; }
        }

        /// <summary>
        /// Get-or-create: the first call for an id builds an ECUPort owned by this connector, and
        /// later calls return that same instance.
        /// </summary>
        public IECUPort GetInputPort(string id)
        {
            ECUPort ecuPort;
            if (allInputPorts.TryGetValue(id, out ecuPort))
            {
                return ecuPort;
            }
            ecuPort = new ECUPort(this, id);
            allInputPorts.Add(id, ecuPort);
            return ecuPort;
        }

        /// <summary>
        /// Each read returns a new snapshot list of the cached ports; changing it does not affect
        /// the connector.
        /// </summary>
        public List<IECUPort> InputPorts
        {
            get
            {
                List<IECUPort> theList = new List<IECUPort>();
                foreach (KeyValuePair<string, ECUPort> elem in allInputPorts)
                {
                    theList.Add(elem.Value);
                }
                return theList;
            }
        }

        /// <summary>
        /// Same get-or-create pattern as GetInputPort, but stored in the output map, which the
        /// frame and slot queries below read.
        /// </summary>
        public IECUPort GetOutputPort(string id)
        {
            ECUPort ecuPort;
            if (allOutputPorts.TryGetValue(id, out ecuPort))
            {
                return ecuPort;
            }
            ecuPort = new ECUPort(this, id);
            allOutputPorts.Add(id, ecuPort);
            return ecuPort;
        }

        /// <summary>
        /// An unknown id is ignored, so deleting twice is harmless. A removed port disappears from
        /// OutputPorts, HasOutputPorts and OutputSlotIDs.
        /// </summary>
        public void DeleteOutputPort(string id)
        {
            if (allOutputPorts.ContainsKey(id))
            {
                allOutputPorts.Remove(id);
            }
        }

        /// <summary>
        /// Reports whether any output port's frame triggering carries the frame. It matches either
        /// directly through Frame or through a SubFrame whose Parent is that frame, comparing by
        /// reference. It returns at the first match, and returns false when there are no output
        /// ports.
        /// </summary>
        public Boolean HasOutputPorts(IFrame frame)
        {
            foreach (KeyValuePair<string, ECUPort> elem in allOutputPorts)
            {
                if (elem.Value.FrameTriggering.Frame != null && elem.Value.FrameTriggering.Frame == frame)
                {
                    return true;
                }

                if (elem.Value.FrameTriggering.SubFrame != null && elem.Value.FrameTriggering.SubFrame.Parent == frame)
                {
                    return true;
                }
            }
            return false;
        }

        public List<IECUPort> OutputPorts
        {
            get
            {
                List<IECUPort> theList = new List<IECUPort>();
                foreach (KeyValuePair<string, ECUPort> elem in allOutputPorts)
                {
                    theList.Add(elem.Value);
                }
                return theList;
            }
        }

        /// <summary>
        /// Collects the distinct, non-null slot ids from the absolutely scheduled timings of every
        /// output port whose triggering references the frame itself. Triggerings that reach the
        /// frame only through a subframe are not counted here. For example, timings with slots 7,
        /// 3, null and 7 yield [3, 7]. The result is sorted ascending and is empty when nothing
        /// matches.
        /// </summary>
        public List<Int64> OutputSlotIDs(IFrame frame)
        {
            List<Int64> thelist = new List<Int64>();

            foreach (KeyValuePair<string, ECUPort> elem in allOutputPorts)
            {
                if (elem.Value.FrameTriggering != null  &&  elem.Value.FrameTriggering.Frame == frame)
                {
                    foreach (IAbsolutelyScheduledTiming entry in elem.Value.FrameTriggering.AbsolutelyScheduledTimings)
                    {
                        if (entry.SlotID != null)
                        {
                            // The Contains check keeps each slot once, even when several ports or
                            // timings repeat it.
                            if (!thelist.Contains((long)(entry.SlotID)))
                            {
                                thelist.Add((long)(entry.SlotID));
                            }
                        }
                    }
                }
            }
            thelist.Sort();
            return thelist;
        }

        /// <summary>
        /// Same collection as the frame overload, but it matches ports whose triggering's SubFrame
        /// is the given subframe.
        /// </summary>
        public List<Int64> OutputSlotIDs(ISubFrame subFrame)
        {
            List<Int64> thelist = new List<Int64>();

            foreach (KeyValuePair<string, ECUPort> elem in allOutputPorts)
            {
                if (elem.Value.FrameTriggering != null &&  elem.Value.FrameTriggering.SubFrame == subFrame)
                {
                    foreach (IAbsolutelyScheduledTiming entry in elem.Value.FrameTriggering.AbsolutelyScheduledTimings)
                    {
                        if (entry.SlotID != null)
                        {
                            if (!thelist.Contains((long)(entry.SlotID)))
                            {
                                thelist.Add((long)(entry.SlotID));
                            }
                        }
                    }
                }
            }
            thelist.Sort();
            return thelist;
        }

        /// <summary>
        /// On a miss the endpoint comes from SystemManager, gets this connector as Parent and is
        /// cached. A hit returns the cached instance unchanged.
        /// </summary>
        public INetworkEndpoint GetNetworkEndpoint(string id)
        {
            INetworkEndpoint networkEndpoint;
            if (allNetworkEndpoints.TryGetValue(id, out networkEndpoint))
            {
                return networkEndpoint;
            }
            networkEndpoint = systemManager.GetNetworkEndpoint(id);
            networkEndpoint.Parent = this;
            allNetworkEndpoints.Add(id, networkEndpoint);
            return networkEndpoint;
        }

        public List<INetworkEndpoint> NetworkEndpoints
        {
            get
            {
                List<INetworkEndpoint> theList = new List<INetworkEndpoint>();
                foreach (KeyValuePair<string, INetworkEndpoint> elem in allNetworkEndpoints)
                {
                    theList.Add(elem.Value);
                }
                return theList;
            }
        }

        /// <summary>
        /// On a miss a new ApplicationEndpoint is built with the shared SystemManager and this
        /// connector as owner, then cached by id.
        /// </summary>
        public IApplicationEndpoint GetApplicationEndpoint(string id)
        {
            ApplicationEndpoint applicationEndpoint;
            if (allApplicationEndpoints.TryGetValue(id, out applicationEndpoint))
            {
                return applicationEndpoint;
            }
            applicationEndpoint = new ApplicationEndpoint(this.systemManager, this, id);
            allApplicationEndpoints.Add(id, applicationEndpoint);
            return applicationEndpoint;
        }

        public List<IApplicationEndpoint> ApplicationEndpoints
        {
            get
            {
                List<IApplicationEndpoint> theList = new List<IApplicationEndpoint>();
                foreach (KeyValuePair<string, ApplicationEndpoint> elem in allApplicationEndpoints)
                {
                    theList.Add(elem.Value);
                }
                return theList;
            }
        }
    }
}
