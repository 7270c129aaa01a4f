/*
 * A transport-protocol address element whose numeric value is optional.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface ITpAddress : IElement
	{
		System.Nullable<Int64> Value
		{
			get;
			set;
		}

	}
}
