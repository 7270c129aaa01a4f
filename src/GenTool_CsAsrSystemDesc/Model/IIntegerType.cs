/*
 * Describes an integer primitive type by lower and upper limits and an optional invalid marker
 * value.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IIntegerType : IPrimitiveType, IIdentifiable, IExtractable
	{
		Nullable<Int64> InvalidValue { get; }
		Int64 LowerLimit { get; }
		Int64 UpperLimit { get; }
	}
}
