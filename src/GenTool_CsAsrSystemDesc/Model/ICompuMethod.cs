namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Conversion > CompuMethod
	/// </summary>
	public interface ICompuMethod : IIdentifiable, IExtractable
	{
		/// <summary>
		/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Conversion > CompuMethod > phys-unit
		/// </summary>
		IUnit Unit { get; }
	}
}
