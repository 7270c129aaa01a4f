/*
 * A unit with a display name, an optional SI factor and offset, and its physical dimension.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IUnit : IIdentifiable, IExtractable
	{
		string DisplayName { get; }
		Nullable<double> FactorSiToUnit { get; }
		Nullable<double> OffsetSiToUnit { get; }
		IPhysicalDimension PhysicalDimension { get; }
	}
}
