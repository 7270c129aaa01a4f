/*
 * Declares a physical dimension as seven nullable exponents, one per base quantity such as length,
 * mass and time. A null exponent means no value was given.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IPhysicalDimension

    public interface IPhysicalDimension : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        Double? LengthExp { get; }
        Double? MassExp { get; }
        Double? TimeExp { get; }
        Double? CurrentExp { get; }
        Double? TemperatureExp { get; }
        Double? MolarAmountExp { get; }
        Double? LuminousIntensityExp { get; }
    }

    #endregion IPhysicalDimension
}
