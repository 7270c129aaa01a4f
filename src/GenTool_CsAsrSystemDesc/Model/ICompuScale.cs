using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
	/// <summary>
	/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Conversion > CompuMethod > CompuScales (Sets of CompuConst and CompuRationalFormula)
	/// </summary>
	public interface ICompuScale
	{
		/// <summary>
		/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Conversion > CompuMethod > CompuScales (Sets of CompuConst and CompuRationalFormula) > desc "Usage" to "Toute valeur hors de l'intervalle"
		/// </summary>
		SortedDictionary<string, string> Desc { get; set; }
		/// <summary>
		/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Conversion > CompuMethod > CompuRationalCofficients (Sets of CompuConst and CompuRationalFormula) > LOWER-LIMIT
		/// </summary>
		Nullable<long> LowerLimit { get; }
		/// <summary>
		/// INTRODUCTION > SW COMPONENT TEMPLATE > Software Component Description > Conversion > CompuMethod > CompuRationalCofficients (Sets of CompuConst and CompuRationalFormula) > UPPER-LIMIT
		/// </summary>
		Nullable<long> UpperLimit { get; }
	}
}
