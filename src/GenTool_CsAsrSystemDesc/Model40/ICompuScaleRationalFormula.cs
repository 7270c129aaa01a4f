/*
 * A scale carrying read-only numerator and denominator coefficient arrays of a rational formula.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICompuScaleRationalFormula : ICompuScale
    {
        #region Properties

        double[] Numerator { get; }
        double[] Denominator{ get; }

        #endregion
    }
}
