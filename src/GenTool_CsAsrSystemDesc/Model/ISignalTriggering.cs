/*
 * Links one signal to a physical channel and records the signal ports that use it. Adding a port
 * also tells the port's grandparent element to list this triggering as received or transmitted.
 * ECU registration is forwarded to the signal through an inner Extractable.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	internal class ISignalTriggering : Identifiable, IISignalTriggering
	{
		public ISignalTriggering( PhysicalChannel parent, String package, String shortName, String desc, IISignal iSignal )
		    : base( package, shortName, desc )
		{
			extractable = new Extractable( iSignal );
			this.parent = parent;
			this.iSignal = iSignal;
		}

		public void RegisterEcu( IEcuInstance ecuInstance )
		{
			extractable.RegisterEcu( ecuInstance );
		}

		public List<IEcuInstance> RegisteredEcus
		{
			get { return extractable.RegisteredEcus; }
		}

		public IPhysicalChannel Parent
		{
			get { return parent; }
		}

		public IISignal ISignal
		{
			get { return iSignal; }
		}

		public void AddSignalPort( ISignalPort signalPort )
		{
			if ( signalPort == null )
				return;

			// The key combines the grandparent, parent and port short names, so the same port name
			// under a different parent counts as a separate port.
			String key = makeKey( signalPort.Parent.Parent.ShortName, signalPort.Parent.ShortName, signalPort.ShortName );

			if ( allSignalPorts.ContainsKey( key ) )
				return; // already added

			allSignalPorts.Add( key, signalPort );

			// The grandparent is notified only on the first add of a key. Direction In means
			// receive; every other direction means transmit.
			if ( signalPort.Direction == CommunicationDirection.In )
				signalPort.Parent.Parent.AddRxISignalTriggering( this );
			else
				signalPort.Parent.Parent.AddTxISignalTriggering( this );
		}

		public List<ISignalPort> SignalPorts
		{
			get
			{
				// Copies the ports in key order on each read.
				List<ISignalPort> outSignalPorts = new List<ISignalPort>();

				foreach ( KeyValuePair<String, ISignalPort> item in allSignalPorts )
				{
					outSignalPorts.Add( item.Value );
				}
				return outSignalPorts;
			}
		}

		// not null
		private readonly Extractable extractable;
		// not null
		private readonly PhysicalChannel parent;
		// not null
		private readonly IISignal iSignal;

		// this is set by method AddSignalPort
		private readonly SortedDictionary<String, ISignalPort> allSignalPorts = new SortedDictionary<String, ISignalPort>();
	}
}
