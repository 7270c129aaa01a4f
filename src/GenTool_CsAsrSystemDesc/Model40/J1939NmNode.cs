using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class J1939NmNode
	/// <summary>
	/// Implementation of interface <see cref="IJ1939NmNode"/>
	/// </summary>
	internal class J1939NmNode : NmNode, IJ1939NmNode
	{
		#region variables

		/// <summary>
		/// This stays null until CreateNodeName is called. At most one node name is ever created
		/// per node.
		/// </summary>
		private J1939NodeName nodeName;		

		// AR4.2
		private bool? acceptsCommandedName = null;

		#endregion variables

		#region constructor

		/// <summary>
		/// Constructor of class <see cref="J1939NmNode"/>.
		/// </summary>
		public J1939NmNode(NmCluster parent, string package, string shortName, string desc, ICommunicationController controller, INmEcu nmIfEcu)
			: base(parent, package, shortName, desc, controller, nmIfEcu)
		{
		}

		#endregion constructor

		#region AR4.2
		/// <summary> 
		/// Defines if this node accepts a commanded node name.
		/// </summary>
		public bool? AcceptsCommandedName
		{
			// Null means the attribute is not configured.
			get { return this.acceptsCommandedName; }
			set { this.acceptsCommandedName = value; }
		}
		#endregion AR4.2
		#region factory 

		/// <summary>
		/// Create the unique instance of 
		/// <see cref="IJ1939NodeName"/>.
		/// </summary>
		public IJ1939NodeName CreateNodeName()
		{
			// A second call returns null, not the existing instance, so read the existing one
			// through NodeName.
			if (this.nodeName != null)
			{	// error: Object already exists!
				return null;
			}

			this.nodeName = new J1939NodeName();
			return this.nodeName;
		}

		#endregion factory 

		#region IJ1939NmNode implementation 

		/// <summary>
		/// Returns the unique instance of 
		/// <see cref="IJ1939NodeName"/>.
		/// </summary>
		public IJ1939NodeName NodeName
		{
			// This is null until CreateNodeName has been called.
			get { return this.nodeName; }
		}

		#endregion IJ1939NmNode implementation 
	}
	#endregion class J1939NmNode
}
