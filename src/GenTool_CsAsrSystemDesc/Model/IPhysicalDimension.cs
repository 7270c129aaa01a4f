/*
 * Expresses a physical dimension as seven optional exponents, one for each SI base quantity:
 * length, mass, time, current, temperature, amount and luminous intensity.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IPhysicalDimension : IIdentifiable, IExtractable
	{
		Nullable<Int64> LengthExp { get; }
		Nullable<Int64> MassExp { get; }
		Nullable<Int64> TimeExp { get; }
		Nullable<Int64> CurrentExp { get; }
		Nullable<Int64> TemperatureExp { get; }
		Nullable<Int64> MolarAmountExp { get; }
		Nullable<Int64> LuminousIntensityExp { get; }
	}
}
