/*
 * Lists the floating-point encodings a real type can declare.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public enum RealTypeEncoding
	{
		Single,
		Double,
		ISO_60559,
	}
}
