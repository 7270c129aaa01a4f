namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class PortPrototypeBlueprintInitValue
	/// <summary>
	/// Implementation of interface <see cref="IPortPrototypeBlueprintInitValue"/>
	/// </summary>
	internal class PortPrototypeBlueprintInitValue : ArObject, IPortPrototypeBlueprintInitValue
	{
		#region fields

		#region references 
		/// <summary>
		/// This is fixed at construction and not checked for null.
		/// </summary>
		private readonly IAutosarDataPrototype dataPrototype;
		#endregion 

		#region values 
		/// <summary>
		/// This is a plain double, so there is no unset state. A value of 0 is a real initial
		/// value.
		/// </summary>
		private readonly double value;
		#endregion 
		#endregion fields

		#region constructor

		/// <summary>
		/// Constructor of class <see cref="PortPrototypeBlueprintInitValue"/>.
		/// </summary>
		public PortPrototypeBlueprintInitValue(IAutosarDataPrototype dataPrototype, double value)
		: base()
		{
			this.dataPrototype = dataPrototype;

			this.value = value;
		}
		#endregion constructor

		#region IPortPrototypeBlueprintInitValue implementation
		#region IPortPrototypeBlueprintInitValue readonly

		/// <summary>
		/// Reference to a AutosarDataPrototype that is aggregated by a PortPrototypeBlueprint.
		/// </summary>
		public IAutosarDataPrototype DataPrototype
		{
			get { return this.dataPrototype; }
		}

		/// <summary>
		/// A simple value that represents the initial value of a data element. 
		/// </summary>
		public double Value
		{
			get { return this.value; }
		}
		#endregion IPortPrototypeBlueprintInitValue readonly

		#endregion IPortPrototypeBlueprintInitValue implementation
	}
	#endregion class PortPrototypeBlueprintInitValue
}
