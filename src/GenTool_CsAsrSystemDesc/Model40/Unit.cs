using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
	#region class Unit
	/// <summary>
	/// Implementation of interface <see cref="IUnit"/>
	/// </summary>
	internal class Unit : Identifiable, IUnit
	{
		#region variables

		/// <summary>
		/// This holds the ECUs registered for this unit. It is filled only through RegisterEcu.
		/// </summary>
		private readonly Extractable extractable;

		private readonly string displayName;
		/// <summary>
		/// Null factor or offset means the value was not given, not that it is 1 or 0.
		/// </summary>
		private readonly double? factorSiToUnit = null;
		private readonly double? offsetSiToUnit = null;

		private readonly IPhysicalDimension physicalDimension;
		#endregion variables

		#region constructor
		/// <summary>
		/// Constructor of class <see cref="Unit"/>.
		/// </summary>
		public Unit(string package, string shortName, string desc, string displayName, double? factorSiToUnit, double? offsetSiToUnit, IPhysicalDimension physicalDimension)
		: base(package, shortName, desc)
		{
			// The physical dimension is handed to Extractable and is also kept in its own field.
			this.extractable = new Extractable(physicalDimension);

			// The display name is stored as given and may be null.
			this.displayName = displayName;
			this.factorSiToUnit = factorSiToUnit;
			this.offsetSiToUnit = offsetSiToUnit;
			this.physicalDimension = physicalDimension;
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
		/// A list of ECU instances of type <see cref="IEcuInstance"/>
		/// </summary>
		public List<IEcuInstance> RegisteredEcus
		{
			get { return this.extractable.RegisteredEcus; }
		}
		#endregion IExtractable implementation 
		#region IUnit implementation

		#region IUnit readonly

		/// <summary>
		/// String representation of physical unit, used by tools for presentation. For keeping space on bus we should use typically short UTF-8 symbol (like °C). Full text name (like degree Celsius) should be used for presentation in textual form.
		/// </summary>
		public string DisplayName
		{
			get { return this.displayName; }
		}

		/// <summary>
		/// FactorSiToUnit converts a physical value in SI unit into a value of this unit. 
		/// </summary>
		public double? FactorSiToUnit
		{
			get { return this.factorSiToUnit; }
		}

		/// <summary> 
		/// OffsetSiToUnit converts a physical value in SI unit into a value of this unit. </summary>
		public double? OffsetSiToUnit
		{
			get { return this.offsetSiToUnit; }
		}

		/// <summary>
		/// Physical dimension of this unit 
		/// </summary>
		public IPhysicalDimension PhysicalDimension
		{
			get { return this.physicalDimension; }
		}
		#endregion IUnit readonly

		#endregion IUnit implementation
	}
	#endregion class Unit
}
