/*
 * A data filter parameterised only by a bit mask.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IMaskedNewDiffersMaskedOld : IDataFilter
	{
		Int64 Mask { get; }
	}
}
