using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{

	/// <summary>
	/// FlexrayNode - models a single Flexray node with a dedicate address used in Flexray Tp configuration.
	/// </summary>

	internal class
	FlexrayTpNode : Identifiable, IFlexrayTpNode
	{
		/// <summary>Holds all extractable characteristics</summary>
		private readonly Extractable extractable;

		/// <summary>Holds the FlexrayNode configuration parent.</summary>
		private readonly FlexrayTpConfig parent;

		/// <summary>Holds the node's unique tp address.</summary>
		private readonly ITpAddress tpAddress;


		/// <summary>holds all shared communication connectors with this ECU, key = ShortName, value = ICommunicationConnector</summary>
		private readonly SortedDictionary<string, ICommunicationConnector>
		allConnectors = new SortedDictionary<string, ICommunicationConnector>();


		/// <summary>Create a FlexrayNode using a package and the Flexray Node's parent.</summary>
		/// <param name="parent">The parent instance must never be null.</param>
		/// <param name="package">The model path must never be null.</param>
		/// <param name="shortName">The identifier of this Flexray node.</param>
		/// <param name="desc">An optional description of the Flexray node.</param>
		/// <param name="tpAddress">The unique tp address of the node.</param>
		public
		FlexrayTpNode
		(FlexrayTpConfig parent, string package, string shortName, string desc, ITpAddress tpAddress) :
		base(package, shortName, desc)
		{
			this.extractable = new Extractable(tpAddress);
			this.parent = parent;
			this.tpAddress = tpAddress;
		} // ctor


		/// <summary>
		/// Register an EcuInstance this object is assigned to.
		/// </summary>
		public void RegisterEcu(IEcuInstance ecuInstance)
		{
			this.extractable.RegisterEcu(ecuInstance);
		} // RegisterEcu


		/// <summary>Returns all registered ECU names, sorted by name.</summary>
		public List<IEcuInstance> RegisteredEcus
		{
			get { return this.extractable.RegisteredEcus; }
		} // RegisteredEcus


		/// <summary>Returns the FlexrayNode configuration parent.</summary>
		public IFlexrayTpConfig Parent
		{
			get { return this.parent; }
		} // Parent


		/// <summary>Returns the node's unique tp address.</summary>
		public ITpAddress TpAddress
		{
			get { return this.tpAddress; }
		} // TpAddress


		/// <summary>Adds a connector to the list of connectors.</summary>
		///
		/// <param name="connector">The connector to be added.</param>
		public void AddConnector(ICommunicationConnector connector)
		{
			if (connector == null)
			{
				return;
			}

			// The key combines the connector's parent short name with the connector's own short
			// name, so equally named connectors under different parents coexist. connector.Parent
			// must not be null, or this throws NullReferenceException.
			string key = ArObject.makeKey(connector.Parent.ShortName, connector.ShortName);

			// A second connector with the same key is ignored, keeping the first one.
			if (this.allConnectors.ContainsKey(key))
			{
				return; // avoid double element shortNames
			}

			this.allConnectors.Add(key, connector);
		} // AddConnector


		/// <summary>Checks whether this Flexray node contains a specific connector.</summary>
		public bool ContainsConnector(ICommunicationConnector connector)
		{
			if (connector == null)
			{
				return false;
			}

			// Must build the key exactly as AddConnector does, or lookups miss. A different
			// connector object with the same parent and short names counts as contained.
			string key = ArObject.makeKey(connector.Parent.ShortName, connector.ShortName);
			return this.allConnectors.ContainsKey(key);
		} // ContainsConnector


		/// <summary>Returns a List of connectors, sorted by ECU name, then connector name.</summary>
		public List<ICommunicationConnector> Connectors
		{
			// Builds a new list on each call in key order; changes to it are not stored in the
			// node.
			get
			{
				List<ICommunicationConnector> tmp = new List<ICommunicationConnector>();

				foreach (KeyValuePair<string, ICommunicationConnector> node in this.allConnectors)
				{
					tmp.Add(node.Value);
				}

				return tmp;
			}
		} // Connectors
	} // FlexrayTpNode
} // namespace
