using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{

	/// <summary>
	/// NmCoordinator specifies the coordinator parameter for one cluster.
	///
	/// Network3.0 Model
	/// </summary>

	internal class
	NmCoordinator : ArObject, INmCoordinator
	{
		/// <summary>Zero-based index of this NM Cluster Coupling for the respective Coordinator</summary>
		private long? index = null;

		/// <summary>collects the individual Network Management Nodes for the cluster, key: ShortName</summary>
		readonly global::System.Collections.Generic.SortedDictionary<string, INmNode> allNmNodes = new global::System.Collections.Generic.SortedDictionary<string, INmNode>();


		/// <summary>
		/// Create a NmCoordinator.
		/// </summary>
		public NmCoordinator() : base()
		{
		} // ctor


		/// <summary>
		/// Get/set the index of this NM Cluster Coupling for the respective Coordinator
		/// </summary>
		public long? Index
		{
			get { return this.index; }
			set { this.index = value; }
		} // Index


		/// <summary>Adds a NmNode to the list of NmNodes.</summary>
		public void AddNmNode(INmNode nmNode)
		{
			if (nmNode == null)
			{
				return;
			}

			// The key is built from the ShortName alone, so two different node objects with equal
			// ShortNames collide.
			string key = ArObject.makeKey(nmNode.ShortName);

			// A duplicate is dropped silently: the node added first stays, and the caller gets no
			// signal.
			if (this.allNmNodes.ContainsKey(key))
			{
				return; // avoid double element shortNames
			}

			this.allNmNodes.Add(key, nmNode);
		} // AddNmNode


		/// <summary>Returns a List of NmNodes, sorted by name.</summary>
		public List<INmNode> NmNodes
		{
			get
			{
				List<INmNode> tmp = new List<INmNode>();

				// Entries come out in the key order of the sorted dictionary. Each call builds a
				// new list, so editing it leaves the coordinator unchanged.
				foreach (KeyValuePair<string, INmNode> node in this.allNmNodes)
				{
					tmp.Add(node.Value);
				}

				return tmp;
			}
		} // NmNodes
	} // NmCoordinator
} // namespace
