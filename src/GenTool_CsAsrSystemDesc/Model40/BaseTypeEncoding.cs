/*
 * Encodings a base type can declare, covering integers, BCD, floating point, text and boolean.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum BaseTypeEncoding
	{
		OneC,
		TwoC,
		BCD_P,
		BCD_UP,
		DSP_Fractional,
		SM,
		IEEE754,
		ISO_8859_1,
		ISO_8859_2,
		Windows_1252,
		UTF_8,
		UCS_2,
		None,
		Void,
		Boolean,
	}
}
