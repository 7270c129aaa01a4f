using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// Adds a Type to IDataPrototype.
	/// </summary>
	public interface IAutosarDataPrototype : IDataPrototype, IIdentifiable, IReferrable, IArObject
	{
		/// <summary>
		/// This Type has the name Implementation Data Type in v4.1.1 and Autosar Data Type in v4.2.2
		/// </summary>
		IAutosarDataType Type { get; }
	}
}
