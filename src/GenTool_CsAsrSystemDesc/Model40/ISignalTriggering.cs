/*
 * Models an I-SIGNAL triggering on a physical channel that refers either to a single signal or to
 * a signal group, depending on which constructor is used, and collects the signal ports attached
 * to it. Adding a port tells the referenced signal or group about receiving connectors. For a
 * signal with a routing signature, it also registers this triggering as receive or transmit with
 * the parent of the port's connector. ECU registration goes through an Extractable built from the
 * referenced signal or group.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>An I-SIGNAL triggering.</summary>
	internal class ISignalTriggering : Identifiable, IExtractable, IISignalTriggering
	{
		private readonly Extractable extractable;
		private readonly PhysicalChannel parent;

		private readonly IISignal iSignal;
		/// <summary>
		/// Each constructor sets only one of iSignal and iSignalGroup and leaves the other null,
		/// which is why AddISignalPort checks both.
		/// </summary>
		private readonly IISignalGroup iSignalGroup;

		private readonly SortedDictionary<string, IISignalPort> allISignalPorts = new SortedDictionary<string, IISignalPort>();

		public ISignalTriggering(PhysicalChannel parent, string package, string shortName, 
		                         string desc, IISignal iSignal) : base(package, shortName, desc)
		{
			this.extractable = new Extractable(iSignal);
			this.parent      = parent;
			this.iSignal     = iSignal;
		}

		public ISignalTriggering(PhysicalChannel parent, string package, string shortName, 
		                         string desc, IISignalGroup iSignalGroup) : base(package, shortName, desc)
		{
			this.extractable      = new Extractable(iSignalGroup);
			this.parent           = parent;
			this.iSignalGroup     = iSignalGroup;
		}

		public void RegisterEcu(IEcuInstance ecuInstance)
		{
			this.extractable.RegisterEcu(ecuInstance);
		}

		public List<IEcuInstance> RegisteredEcus { get { return extractable.RegisteredEcus; } }
		public IPhysicalChannel Parent { get { return this.parent; } }
		public IISignal ISignal { get { return this.iSignal; } }
		public IISignalGroup ISignalGroup { get { return this.iSignalGroup; } }

		/// <summary>Add an I-SIGNAL port.</summary>
		public void AddISignalPort(IISignalPort iSignalPort)
		{
			if (iSignalPort == null)
				return;
			// The key joins three short names, those of the connector's parent, the connector and
			// the port, so ports with equal names on different connectors stay distinct. A
			// repeated key returns early, so the side effects below run once per port.
			string key = ArObject.makeKey(iSignalPort.Parent.Parent.ShortName, iSignalPort.Parent.ShortName, iSignalPort.ShortName);
			if (allISignalPorts.ContainsKey(key))
				return;

			allISignalPorts.Add(key, iSignalPort);

			// Only receiving ports mark their connector as an Rx connector of the signal or group,
			// and outgoing ports are just stored.
			if (iSignalPort.Direction == CommunicationDirection.In)
			{
				if (iSignal != null)
					iSignal.AddRxCommunicationConnector(iSignalPort.Parent);

				if (iSignalGroup != null)
					iSignalGroup.AddRxCommunicationConnector(iSignalPort.Parent);
			}

			// Group-based triggerings never reach this branch, because iSignal is null for them.
			if (this.iSignal != null && this.iSignal.RoutingSignature != "")
			{ // Rx CAN-based ISignalTriggering
			  // used by DBC to figure out CAN-ID and Rx ECU
				if (iSignalPort.Direction == CommunicationDirection.In)
				{
					iSignalPort.Parent.Parent.AddRxISignalTriggering(this);
				}
				else
					iSignalPort.Parent.Parent.AddTxISignalTriggering(this);
			}
		}


		/// <summary>Returns a list of all IISignalPorts.</summary>
		public List<IISignalPort> ISignalPorts
		{
			get
			{
				var iList = new List<IISignalPort>();

				foreach(var pair in allISignalPorts)
					iList.Add(pair.Value);
				return iList;
			}
		}
	}
#pragma warning restore 1591
}
