/*
 * Parses each element's text as an invariant-culture floating-point number and appends it to the
 * numerator or denominator list of the given rational coefficients. The flag fixed at construction
 * chooses the list. Text that fails to parse is skipped, so the list holds only valid values, in
 * the order they arrive.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;

    using FibexModel;

    internal class VPopulator : PropertyPopulator
    {
        private readonly ICompuRationalCoeffs currentCompuRationalCoeffs;
        private readonly bool numerator;

        public VPopulator(ICompuRationalCoeffs currentCompuRationalCoeffs, bool numerator)
        {
            this.currentCompuRationalCoeffs = currentCompuRationalCoeffs;
            this.numerator = numerator;
        }

        public override String ElementValue
        {
            set
            {
                Double parsedDouble;

                // NumberStyles.Float allows a sign, a decimal point and an exponent but no
                // thousands separators. For example, "1.5e3" gives 1500, while "1,500" is
                // rejected.
                if (!Double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out parsedDouble))
                {
                    return;
                }

                if (this.numerator)
                {
                    this.currentCompuRationalCoeffs.CompuNumerator.Add(parsedDouble);
                }
                else
                {
                    this.currentCompuRationalCoeffs.CompuDenominator.Add(parsedDouble);
                }
            }
        }
    }
}
