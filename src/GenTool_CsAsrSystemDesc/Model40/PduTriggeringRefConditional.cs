using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class PduTriggeringRefConditional
	/// <summary>
	/// Implementation of interface <see cref="IPduTriggeringRefConditional"/>
	/// </summary>
	internal class PduTriggeringRefConditional : ArObject, IPduTriggeringRefConditional
	{
		#region variables

		private readonly Extractable extractable;
		#region references
		/// <summary>
		/// This is fixed for the object's lifetime and not checked for null.
		/// </summary>
		private readonly IPduTriggering pduTriggering;
		#endregion references

		#endregion variables

		#region constructor
		/// <summary>
		/// Constructor of class <see cref="PduTriggeringRefConditional"/>.
		/// </summary>
		public PduTriggeringRefConditional(IPduTriggering pduTriggering)
		: base()
		{
			// The same triggering object is handed to Extractable and kept here.
			this.extractable = new Extractable(pduTriggering);

			this.pduTriggering = pduTriggering;
		}
		#endregion constructor

		#region IExtractable implementation 
		/// <summary>
		/// Register the ECU instance defined by input parameter.
		/// </summary>
		/// <param name="ecuInstance">instance to be registered</param>
		public void RegisterEcu(IEcuInstance ecuInstance)
		{
			// Registration is delegated to Extractable, which decides how duplicates are handled.
			this.extractable.RegisterEcu(ecuInstance);
		}

		/// <summary> 
		/// A list of ECU instances of type <see cref="IEcuInstance"/>.
		/// </summary>
		public List<IEcuInstance> RegisteredEcus
		{
			get { return this.extractable.RegisteredEcus; }
		}
		#endregion IExtractable implementation 
		#region IPduTriggeringRefConditional implementation

		#region IPduTriggeringRefConditional readonly

		/// <summary>
		/// PduTriggering belongig to Frame.
		/// </summary>
		public IPduTriggering PduTriggering
		{
			get { return this.pduTriggering; }
		}
		#endregion IPduTriggeringRefConditional readonly

		#endregion IPduTriggeringRefConditional implementation
	}
	#endregion class PduTriggeringRefConditional
}
