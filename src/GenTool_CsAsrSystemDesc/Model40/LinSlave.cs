using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class LinSlave
	/// <summary>
	/// Implementation of interface <see cref="ILinSlave"/>
	/// </summary>
	internal class LinSlave : CommunicationController, ILinSlave
	{
		#region fields

		#region identity 

		// As collections are referenced directly nowhere keys are not used.
		// All objects stored in collections via key are anchored also in lists and dictionaries.
		private readonly List<LinSlaveConditional> allLinSlaveVariants = new List<LinSlaveConditional>();
		#endregion 
		#endregion fields

		#region constructor
		/// <summary>
		/// Constructor of class <see cref="LinSlave"/>.
		/// </summary>
		public LinSlave(EcuInstance parent, string package, string shortName, string desc)
			: base(parent, package, shortName, desc) 
		{
		}
		#endregion constructor

		#region ILinSlave implementation

		#region ILinSlave readonly
		
		#region writable properties

		#endregion writable 
		#region collections
		/// <summary>
		/// Create an instance of <see cref="ILinSlaveConditional"/>.
		/// </summary>
		public ILinSlaveConditional CreateLinSlaveVariant(string protocolVersion, long configuredNAD, long functionID, long supplierID, long variantID)
		{
			// There is no duplicate check. Every call adds a new variant, even with identical
			// arguments.
			LinSlaveConditional linSlaveVariant = new LinSlaveConditional(protocolVersion, configuredNAD, functionID, supplierID, variantID);

			// add to data structure
			allLinSlaveVariants.Add(linSlaveVariant);

			return linSlaveVariant;
		}



		/// <summary>
		/// ReadOnly access to list of all existing <see cref="ILinSlaveConditional"/>.
		/// </summary>
		public List<ILinSlaveConditional> LinSlaveVariants
		{
			get
			{
				// This is a fresh copy in creation order. Changing it does not change the slave.
				var res = new List<ILinSlaveConditional>();
				foreach (var item in this.allLinSlaveVariants)
				{
					res.Add (item);
				}
				return res;
			}
		}
		#endregion 
		#endregion ILinSlave readonly

		#endregion ILinSlave implementation
	}
	#endregion class LinSlave
}
