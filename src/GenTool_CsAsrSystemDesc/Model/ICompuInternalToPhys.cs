using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Conversion > CompuMethod > CompuInternalToPhys
	/// This is a translation method that derives the value of the output parameter (named ‘phys’) according to internal parameters
	/// of the ‘ApplicationDataType’ ‘elemInterarePaiment’. It uses a table with fulfil the formal (mathematical) description of
	/// the conversion. These constants are passed to the table in the ‘CompuInternalPhys’ as alternatives of ‘CompuConst’:
	/// 1, 2,3, 5.1, 5.2, 5.3, 8, 30000, 65535.
	/// </summary>
	public interface ICompuInternalToPhys : ICompuMethod, IIdentifiable, IExtractable
	{
		/// <summary>
		/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Conversion > CompuMethod > CompuInternalToPhys > COMPU-CONST
		/// </summary>
		ICompuConst CreateCompuConst(string desc, Nullable<long> lowerLimit, Nullable<long> upperLimit, string textContent);
		/// <summary>
		/// The lookup key is the lower limit alone. Two constants that share a lower limit cannot
		/// be told apart through this method.
		/// </summary>
		ICompuConst GetCompuConst(Nullable<long> lowerLimit);
		/// <summary>
		/// Constants and rational formulas are kept in separate lists, and each carries its own
		/// lower and upper limit.
		/// </summary>
		List<ICompuConst> CompuConsts { get; }
		/// <summary>
		/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Conversion > CompuMethod > CompuInternalToPhys > COMPU-RATIONAL-COEFFS
		/// The conversion formula is defined as: f(x)=(C3*x^2+C2*x+C1*x)/(C3*x^2+C2*x+C0)
		/// It engenders: y = (0,0*x^2+0,0*x+82,92*x)/(0,0*x^2+0,0*x+1,0)
		/// A simpler formula, for instance f(x) = (x+c0)*ccc or f(x) = (x+c0)/ccc,
		/// could be handled without using the more complex formalism of the fraction of polynoms described here.
		/// </summary>
		ICompuRationalCoeffs CreateCompuRationalFormula(string desc, Nullable<long> lowerLimit, Nullable<long> upperLimit, double[] compuNumerator, double[] compuDenominator);
		/// <summary>
		/// No Get method is declared for formulas, so they are found by scanning this list. Under
		/// the AUTOSAR rational form, coefficients run in ascending powers of x. For example,
		/// numerator {0, 82.92} and denominator {1} give y = 82.92·x, so x = 2 maps to 165.84.
		/// </summary>
		List<ICompuRationalCoeffs> CompuRationalFormulas { get; }
	}
}
