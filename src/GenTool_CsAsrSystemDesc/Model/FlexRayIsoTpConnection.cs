/*
 * Holds one FlexRay ISO-TP connection: its transmitter, the direct and reversed TP SDUs, an
 * optional multicast address, connection control, the receive and transmit PDU pools, and a set of
 * receivers added later. ECU registration goes through an inner Extractable that forwards only to
 * the multicast address, the connection control and the two PDU pools. The SDUs, the transmitter
 * and the receivers are not reached by it. Receivers are deduplicated and kept ordered by short
 * name.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	internal class FlexRayIsoTpConnection : IFlexRayIsoTpConnection
	{
		public FlexRayIsoTpConnection( Boolean? bandwidthLimitation, IIPdu directTpSdu, ITpAddress multicast, IIPdu reversedTpSdu, IFlexRayIsoTpPduPool rxPduPool, IFlexRayIsoTpConnectionControl tpConnectionControl, IFlexRayIsoTpNode transmitter, IFlexRayIsoTpPduPool txPduPool )
		{
			// Any of these four that is null is skipped by Extractable, so a missing multicast
			// address simply adds no dependency.
			extractable = new Extractable( multicast, tpConnectionControl, rxPduPool, txPduPool );
			this.bandwidthLimitation = bandwidthLimitation;
			this.directTpSdu = directTpSdu;
			this.multicast = multicast;
			this.reversedTpSdu = reversedTpSdu;
			this.rxPduPool = rxPduPool;
			this.tpConnectionControl = tpConnectionControl;
			this.transmitter = transmitter;
			this.txPduPool = txPduPool;
		}

		public void RegisterEcu( IEcuInstance ecuInstance )
		{
			extractable.RegisterEcu( ecuInstance );
		}

		public List<IEcuInstance> RegisteredEcus
		{
			get { return extractable.RegisteredEcus; }
		}

		public Boolean? BandwidthLimitation
		{
			get { return bandwidthLimitation; }
		}

		public IIPdu DirectTpSdu
		{
			get { return directTpSdu; }
		}

		public ITpAddress Multicast
		{
			get { return multicast; }
		}

		public IIPdu ReversedTpSdu
		{
			get { return reversedTpSdu; }
		}

		public IFlexRayIsoTpPduPool RxPduPool
		{
			get { return rxPduPool; }
		}

		public IFlexRayIsoTpConnectionControl TpConnectionControl
		{
			get { return tpConnectionControl; }
		}

		public IFlexRayIsoTpNode Transmitter
		{
			get { return transmitter; }
		}

		public IFlexRayIsoTpPduPool TxPduPool
		{
			get { return txPduPool; }
		}

		public void AddReceiver( IFlexRayIsoTpNode receiver )
		{
			if ( receiver == null )
				return;

			// Receivers are identified by ShortName alone, so a second node with the same short
			// name is ignored even when it is a different object.
			if ( allReceivers.ContainsKey( receiver.ShortName ) )
				return; // already added

			allReceivers.Add( receiver.ShortName, receiver );
		}

		public List<IFlexRayIsoTpNode> Receivers
		{
			get
			{
				// Each read builds a new list in dictionary order, which is sorted by short name
				// with the default string comparer. Changing the returned list does not change the
				// connection.
				List<IFlexRayIsoTpNode> allIFlexRayIsoTpNodes = new List<IFlexRayIsoTpNode>();

				foreach ( KeyValuePair<String, IFlexRayIsoTpNode> item in allReceivers )
				{
					allIFlexRayIsoTpNodes.Add( item.Value );
				}

				return allIFlexRayIsoTpNodes;
			}
		}

		// not null
		private readonly Extractable extractable;
        // can be null
		private readonly Boolean? bandwidthLimitation;
        // not null
		private readonly IIPdu directTpSdu;
        // can be null
		private readonly ITpAddress multicast;
        // not null
		private readonly IIPdu reversedTpSdu;
        // not null
		private readonly IFlexRayIsoTpPduPool rxPduPool;
        // not null
		private readonly IFlexRayIsoTpConnectionControl tpConnectionControl;
        // not null
		private readonly IFlexRayIsoTpNode transmitter;
        // not null
		private readonly IFlexRayIsoTpPduPool txPduPool;

		// this is set by method AddReceiver
		private readonly SortedDictionary<String, IFlexRayIsoTpNode> allReceivers = new SortedDictionary<String, IFlexRayIsoTpNode>();
	}
}
