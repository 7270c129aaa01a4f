/*
 * A value entry of an enumeration: an optional integer value, where null means no value, and its
 * synonym text.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IEnumElement
	{
		System.Nullable<Int64> Value
		{
			get;
			set;
		}

		string Synonym
		{
			get;
			set;
		}
	}
}
