/*
 * A named unit with a display name, optional factor and offset relating it to SI, and its physical
 * dimension.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
	public interface IUnit : INamedElement
	{
		string DisplayName
		{
			get;
			set;
		}

		System.Nullable<Double> FactorSiToUnit
		{
			get;
			set;
		}

		System.Nullable<Double> OffsetSiToUnit
		{
			get;
			set;
		}

		IPhysicalDimension PhysicalDimension
		{
			get;
			set;
		}
	}
}
