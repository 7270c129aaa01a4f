/*
 * A named member with a datatype and optional array dimension, minimum size and maximum size; null
 * means not set.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IMember : INamedElement
	{
		IDatatype Datatype
		{
			get;
			set;
		}

		System.Nullable<Int64> ArrayDimension
		{
			get;
			set;
		}

		System.Nullable<Int64> ArrayMinimumSize
		{
			get;
			set;
		}

		System.Nullable<Int64> ArrayMaximumSize
		{
			get;
			set;
		}

	}
}
