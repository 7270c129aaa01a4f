/*
 * Routes each V element inside a numerator to a VPopulator bound to the rational-coefficients
 * object with the flag true, which is the only difference from the denominator populator. With no
 * coefficients object every child gets null; other names go to the base class.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class CompuNumeratorPopulator : PropertyPopulator
    {
        private const string V = "V";

        private readonly ICompuRationalCoeffs currentCompuRationalCoeffs;

        #region CompuNumeratorPopulator

        public CompuNumeratorPopulator(ICompuRationalCoeffs currentCompuRationalCoeffs)
        {
            this.currentCompuRationalCoeffs = currentCompuRationalCoeffs;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (currentCompuRationalCoeffs == null)
            {
                return null;
            }
            else if (element == V)
            {
                return new VPopulator(currentCompuRationalCoeffs, true);
            }
            return base.GetDataPopulator(element);
        }

        #endregion
    }
}
