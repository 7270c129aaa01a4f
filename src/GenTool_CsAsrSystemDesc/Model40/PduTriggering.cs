/*
 * Models one PDU triggered on a physical channel, together with its IPdu ports and conditional
 * references to signal triggerings. Adding a port also updates the PDU's receive or transmit
 * connectors. For routed PDUs it additionally registers this triggering with the parent of the
 * port's connector, so AddIPduPort has side effects beyond this object. Ports and references are
 * kept in sorted dictionaries keyed by chains of short names.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	internal class PduTriggering : Identifiable, IPduTriggering
	{
		private readonly Extractable extractable;
		private readonly PhysicalChannel parent;
		private readonly IPdu		 iPdu;
		private bool canFD;
		private readonly SortedDictionary<string,IIPduPort> allIPduPorts = new SortedDictionary<string,IIPduPort>();
		private readonly SortedDictionary<string,ISignalTriggeringRefConditional> allISignalTriggeringRefConditionals = new SortedDictionary<string,ISignalTriggeringRefConditional>();
		

		public PduTriggering(PhysicalChannel  parent,
			string  package,
			string  shortName,
			string  desc,
			IPdu  iPdu)
			: base( package, 
				shortName,
				desc)
		{
			extractable = new Extractable(new IExtractable[] { iPdu });
			this.parent = parent;
			this.iPdu = iPdu;
		}

        public void RegisterEcu(IEcuInstance ecuInstance) => extractable.RegisterEcu(ecuInstance);
        public List<IEcuInstance> RegisteredEcus => extractable.RegisteredEcus;

        public IPhysicalChannel Parent => parent;
        public IPdu IPdu => iPdu;
		public bool CanFD { get => canFD; set => canFD = value; }

        public void AddIPduPort(IIPduPort iPduPort)
        {
            if (iPduPort == null)
                return;
            // The key joins the short names of the port's grandparent, its parent and the port
            // itself. A repeated port returns here, before any connector update, so one port never
            // adds a connector twice through this triggering.
            var key = makeKey(iPduPort.Parent.Parent.ShortName,
                              iPduPort.Parent.ShortName,
                              iPduPort.ShortName);
            if (allIPduPorts.ContainsKey(key))
                return;

            allIPduPorts.Add(key, iPduPort);

			// Only In ports take this branch. Any other direction goes to the else branch, where
			// the connector is always added as a transmitter.
			if (iPduPort.Direction == CommunicationDirection.In) { 
				iPdu.AddRxCommunicationConnector(iPduPort.Parent);
				// The triggering is registered for reception on the connector's parent only when
				// the PDU has a non-empty routing signature and its routing direction is not
				// Target. For example, a routed PDU with direction Source is registered, and one
				// with direction Target is not.
				if (iPdu.RoutingSignature != "" &&
					iPdu.RoutingDirection != RoutingDirection.Target)
					iPduPort.Parent.Parent.AddRxPduTriggering(this);
			} else { 
				iPdu.AddTxCommunicationConnector(iPduPort.Parent);
				// Mirror rule for transmission: the PDU needs a routing signature, the port must
				// be exactly Out, and the routing direction must not be Source. A non-In, non-Out
				// port therefore adds a transmit connector but no transmit triggering.
				if (iPdu.RoutingSignature != "" &&
					iPduPort.Direction == CommunicationDirection.Out &&
					iPdu.RoutingDirection != RoutingDirection.Source)
					iPduPort.Parent.Parent.AddTxPduTriggering(this);
			}
		}
        public List<IIPduPort> IPduPorts
        {
            get {
                // Builds a new list on every read, in key order, so callers cannot change the
                // stored ports through it.
                var allI = new List<IIPduPort>();
                foreach (var item in allIPduPorts)
                {
                    allI.Add(item.Value);
                }
                return allI;
        } }
        /// <summary>
        /// Returns null for a null input or for a key that is already present, so the first
        /// reference created for a triggering stays.
        /// </summary>
        public IISignalTriggeringRefConditional CreateISignalTriggeringRefConditional(IISignalTriggering iSignalTriggering)
		{
			if (iSignalTriggering == null) return null;

			// Uses the same three-level short-name chain as Get below. The two methods must build
			// identical keys, or lookups miss entries that Create stored.
			var key= makeKey(iSignalTriggering.Parent.Parent.Parent.ShortName,
				iSignalTriggering.Parent.ShortName,
				iSignalTriggering.ShortName);
			if (allISignalTriggeringRefConditionals.TryGetValue(key, out ISignalTriggeringRefConditional iSignalTriggeringRefConditional)) return null;
			iSignalTriggeringRefConditional = new ISignalTriggeringRefConditional(iSignalTriggering);
			allISignalTriggeringRefConditionals.Add(key, iSignalTriggeringRefConditional);
			return iSignalTriggeringRefConditional;
		}


		public IISignalTriggeringRefConditional GetISignalTriggeringRefConditional(IISignalTriggering iSignalTriggering)
		{
			if (iSignalTriggering == null) return null;

			var key = makeKey(iSignalTriggering.Parent.Parent.Parent.ShortName,
				iSignalTriggering.Parent.ShortName,
				iSignalTriggering.ShortName);
			// A missing key leaves the out variable null, which is what the method returns.
			allISignalTriggeringRefConditionals.TryGetValue(key, out ISignalTriggeringRefConditional iSignalTriggeringRefConditional);
			return iSignalTriggeringRefConditional;
		}
		public List<IISignalTriggeringRefConditional> ISignalTriggeringRefConditionals
		{
			get
			{
				var allI = new List<IISignalTriggeringRefConditional>();
				foreach (var item in allISignalTriggeringRefConditionals)
				{
					allI.Add(item.Value);
				}
				return allI;
			}
		}
	}
}
