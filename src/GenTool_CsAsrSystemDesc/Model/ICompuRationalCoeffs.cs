namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Conversion > CompuMethod > CompuRationalCofficients
	/// </summary>
	public interface ICompuRationalCoeffs : ICompuScale
	{
		/// <summary>
		/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Conversion > CompuMethod > CompuRationalCofficients > COMPU-NUMERATOR
		/// </summary>
		double[] Numerator { get; }
		/// <summary>
		/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Conversion > CompuMethod > CompuRationalCofficients > COMPU-DENOMINATOR
		/// </summary>
		double[] Denominator { get; }
	}
}
