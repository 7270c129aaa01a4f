using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	/// <summary>
	/// Has the name Implementation Data Type in v4.1.1 and Autosar Data Type in v4.2.2
	/// </summary>
	public interface IAutosarDataType : IIdentifiable, IReferrable, IArObject, IExtractable
	{
		/// <summary>
		/// CompuMethod and DataConstr sit beside BaseType. SwCalibrationAccess is null when it is
		/// not given.
		/// </summary>
		ISwBaseType BaseType { get; }
		Nullable<SwCalibrationAccess> SwCalibrationAccess { get; }
		ICompuMethod CompuMethod { get; }
		IDataConstr DataConstr { get; }
		IImplementationDataType ImplementationDataType { get; }
	}
}
