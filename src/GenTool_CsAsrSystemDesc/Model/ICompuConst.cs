namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Conversion > CompuMethod > CompuConst
	/// </summary>
	public interface ICompuConst : ICompuScale
	{
		/// <summary>
		/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Conversion > CompuMethod > CompuConst > TEXT-CONST
		/// </summary>
		string TextContent { get; }
	}
}
