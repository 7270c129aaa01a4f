/*
 * Transport-protocol node on a physical channel, with a physical address, an optional functional
 * address and a set of communication connectors. ECU registration is forwarded only to the
 * physical address; the functional address and the connectors are not reached by it. Connectors
 * are identified by name, and adding and lookup build the same key.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	internal class TpNode : Identifiable, ITpNode
	{
		public TpNode( PhysicalChannel parent, String package, String shortName, String desc, ITpAddress tpAddress, ITpAddress tpAddressFunc )
		    : base( package, shortName, desc )
		{
			// tpAddressFunc is left out, so registering an ECU on this node does not pass it to
			// the functional address.
			extractable = new Extractable( tpAddress );
			this.parent = parent;
			this.tpAddress = tpAddress;
			this.tpAddressFunc = tpAddressFunc;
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

		public ITpAddress TpAddress
		{
			get { return tpAddress; }
		}

		public ITpAddress TpAddressFunc
		{
			get { return tpAddressFunc; }
		}

		public void AddConnector( ICommunicationConnector connector )
		{
			if ( connector == null )
				return;

			// Keyed by the connector's parent short name and its own short name, so two distinct
			// objects with matching names count as one.
			String key = makeKey( connector.Parent.ShortName, connector.ShortName );

			if ( allConnectors.ContainsKey( key ) )
				return; // already added

			allConnectors.Add( key, connector );
		}

		public bool ContainsConnector( ICommunicationConnector connector )
		{
			if ( connector == null )
				return false;

			// Builds the same key as AddConnector, so the check matches by names rather than by
			// object reference; a null connector gives false.
			String key = makeKey( connector.Parent.ShortName, connector.ShortName );

			return allConnectors.ContainsKey( key );
		}

		public List<ICommunicationConnector> Connectors
		{
			get
			{
				List<ICommunicationConnector> allICommunicationConnectors = new List<ICommunicationConnector>();

				foreach ( KeyValuePair<String, ICommunicationConnector> item in allConnectors )
				{
					allICommunicationConnectors.Add( item.Value );
				}
				return allICommunicationConnectors;
			}
		}

		// not null
		private readonly Extractable extractable;
		// not null
		private readonly PhysicalChannel parent;
		// not null
		private readonly ITpAddress tpAddress;
		// can be null
		private readonly ITpAddress tpAddressFunc;

		// this is set by method AddConnector
		private readonly SortedDictionary<String, ICommunicationConnector> allConnectors = new SortedDictionary<String, ICommunicationConnector>();
	}
}
