/*
 * Immutable rational-coefficient scale. It adds numerator and denominator coefficient arrays to
 * the description and optional lower and upper limits held by the compu-scale base.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// Abstraction of <c>COMPU-RATIONAL-COEFFS</c> element of NOTM
    /// </summary>
    internal class CompuRationalCoeffs : CompuScale, ICompuRationalCoeffs
    {
        public CompuRationalCoeffs(
                string desc,
                long? lowerLimit,
                long? upperLimit,
                double[] numerator,
                double[] denominator
            )
            : base(desc, lowerLimit, upperLimit)
        {
            // The arrays are stored by reference, not copied, and the getters hand out the same
            // arrays, so changing an element afterwards changes this object too.
            this.numerator = numerator;
            this.denominator = denominator;
        }

        public double[] Numerator
        {
            get
            {
                return this.numerator;
            }
        }

        public double[] Denominator
        {
            get
            {
                return this.denominator;
            }
        }

        private readonly double[] numerator;
        private readonly double[] denominator;
    }
}
