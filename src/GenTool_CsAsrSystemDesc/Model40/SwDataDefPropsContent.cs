namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class SwDataDefPropsContent
	/// <summary>
	/// Implementation of interface <see cref="ISwDataDefPropsContent"/>
	/// </summary>
	internal abstract class SwDataDefPropsContent : ArObject, ISwDataDefPropsContent
	{
		#region variables

		#region references
		/// <summary>
		/// All references are set once and may be null. The constructor checks none of them.
		/// </summary>
		private readonly ISwBaseType baseType;
		private readonly ICompuMethod compuMethod;
		private readonly IDataConstr dataConstr;
		private readonly IUnit unit;
		#endregion references

		#region values

		/// <summary>
		/// Null means no invalid value is defined, which is not the same as 0.
		/// </summary>
		private readonly double? invalidValue = null;
		#endregion values
		#endregion variables

		#region constructor
		/// <summary>
		/// Constructor of class <see cref="SwDataDefPropsContent"/>.
		/// </summary>
		protected SwDataDefPropsContent(ISwBaseType baseType, ICompuMethod compuMethod, IDataConstr dataConstr,
		double? invalidValue, IUnit unit)
		: base()
		{
			// In the parameter list invalidValue comes before unit, unlike the field order. Keep
			// this in mind when changing arguments.
			this.baseType = baseType;
			this.compuMethod = compuMethod;
			this.dataConstr = dataConstr;
			this.invalidValue = invalidValue;
			this.unit = unit;
		}
		#endregion constructor

		#region ISwDataDefPropsContent implementation

		#region ISwDataDefPropsContent readonly

		/// <summary>
		/// BaseType of the port interface element. It is used as the base for type computations resulting in the implementation type of an AUTOSAR data type. 
		/// </summary>
		public ISwBaseType BaseType
		{
			get { return this.baseType; }
		}

		/// <summary>
		/// CompuMethod used to convert between physical and the internal representation.
		/// </summary>
		public ICompuMethod CompuMethod
		{
			get { return this.compuMethod; }
		}

		/// <summary>
		/// Reference to the most specific data constraint in the data constraint hierarchy. If non are specified, all values are valid.
		/// </summary>
		public IDataConstr DataConstr
		{
			get { return this.dataConstr; }
		}

		/// <summary>
		/// InvalidValue, can be used to represent uninitialized parameters. 
		/// </summary>
		public double? InvalidValue
		{
			// A null value means there is no invalid value, not that the value is invalid.
			get { return this.invalidValue; }
		}

		/// <summary>
		/// Unit of the application data.
		/// </summary>
		public IUnit Unit
		{
			get { return this.unit; }
		}
		#endregion ISwDataDefPropsContent readonly

		#endregion ISwDataDefPropsContent implementation
	}
	#endregion class SwDataDefPropsContent
}
