/*
 * A data filter parameterised by a bit mask and a comparison value X.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IMaskedNewDiffersX : IDataFilter
	{
		Int64 Mask { get; }
		Int64 X { get; }
	}
}
