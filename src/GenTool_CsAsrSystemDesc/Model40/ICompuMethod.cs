/*
 * Builds internal-to-physical scales through three overloads of one create call. The overloads
 * produce a plain scale, a scale with text content, and a scale with rational formula
 * coefficients. C# picks the overload from the trailing arguments, and each overload returns a
 * more specific ICompuScale type. The lookup takes a mask and a lower limit and returns the
 * text-content type, not the base scale.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICompuMethod : IIdentifiable, IExtractable
    {

        #region Operations

        ICompuScale CreateCompuInternalToPhysScale(
            string shortLabel,
            string symbol,
            string desc,
            long? mask,
            long? lowerLimit,
            long? upperLimit);
        ICompuScaleConstantContents CreateCompuInternalToPhysScale(
            string shortLabel,
            string symbol,
            string desc,
            long? mask,
            long? lowerLimit,
            long? upperLimit,
            string textContent);
        ICompuScaleRationalFormula CreateCompuInternalToPhysScale(
            string shortLabel,
            string symbol,
            string desc,
            long? mask,
            long? lowerLimit,
            long? upperLimit,
            double[] numerator,
            double[] denominator);
        ICompuScaleConstantContents GetCompuInternalToPhysScale(long? mask, long? lowerLimit);

        #endregion
        #region Properties

        IUnit Unit { get; }
        bool? ToBeRemovedMarker { get; set;}
        List<ICompuScale> CompuInternalToPhysScales { get; }

        #endregion
    }
}
