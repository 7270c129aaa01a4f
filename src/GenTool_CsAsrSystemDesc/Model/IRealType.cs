/*
 * A floating-point primitive type with limits, an encoding and an optional invalid value.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IRealType : IPrimitiveType, IIdentifiable, IExtractable
	{
		Nullable<double> InvalidValue { get; }
		double LowerLimit { get; }
		double UpperLimit { get; }
		RealTypeEncoding Encoding { get; }
	}
}
