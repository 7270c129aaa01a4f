/*
 * A typed parameter: datatype, optional byte order, and optional sizes of its length, type and
 * array-length fields, bit alignment and position.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IParameterType : INamedElement
	{
		IDatatype Datatype
		{
			get;
			set;
		}

		System.Nullable<bool> IsHighLowByteOrder
		{
			get;
			set;
		}

		/// <summary>
		/// All sizes are nullable, so null means not given, which differs from a size of zero.
		/// </summary>
		System.Nullable<Int64> LengthFieldSize
		{
			get;
			set;
		}

		System.Nullable<Int64> TypeFieldSize
		{
			get;
			set;
		}

		System.Nullable<Int64> ArrayLengthFieldSize
		{
			get;
			set;
		}

		System.Nullable<Int64> BitAlignment
		{
			get;
			set;
		}

		System.Nullable<Int64> Position
		{
			get;
			set;
		}
	}
}
