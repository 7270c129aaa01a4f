/*
 * Builds one compu scale inside a compu method and routes the scale's child elements to populators
 * that fill it. The constructor creates the scale on the method it is given. GetDataPopulator then
 * hands out value populators bound to the scale itself, to its CompuConst or to its
 * CompuRationalCoeffs. The property handles used by the reflective setters are held in static
 * fields that all instances share.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;
    using System.Reflection;

    using FibexModel;

    internal class CompuScalePopulator : ElementPopulator
    {
        private const String COMPU_CONST = "COMPU-CONST";
        private const String COMPU_DENOMINATOR = "COMPU-DENOMINATOR";
        private const String COMPU_NUMERATOR = "COMPU-NUMERATOR";
        private const String COMPU_RATIONAL_COEFFS = "COMPU-RATIONAL-COEFFS";
        private const String DESC = "DESC";
        private const String LOWER_LIMIT = "LOWER-LIMIT";
        private const String MASK = "MASK";
        private const String SHORT_LABEL = "SHORT-LABEL";
        private const String UPPER_LIMIT = "UPPER-LIMIT";
        private const String V = "V";
        private const String VT = "VT";

        /// <summary>
        /// These are resolved once by reflection and passed to the generic string, double and
        /// interval populators, which set a named property without knowing the concrete scale type.
        /// </summary>
        private static PropertyInfo PROP_SHORT_LABEL;
        private static PropertyInfo PROP_LOWER_LIMIT;
        private static PropertyInfo PROP_LOWER_LIMIT_INTERVAL_TYPE;
        private static PropertyInfo PROP_UPPER_LIMIT;
        private static PropertyInfo PROP_UPPER_LIMIT_INTERVAL_TYPE;
        private static PropertyInfo PROP_V;
        private static PropertyInfo PROP_VT;

        private readonly ICompuScale currentCompuScale;

        public CompuScalePopulator(ICompuMethod currentCompuMethod)
        {
            this.currentCompuScale = currentCompuMethod.CreateCompuScale();
            // Only the first construction does the lookups, because the test is on
            // PROP_SHORT_LABEL being null. Later instances reuse properties taken from the first
            // scale's runtime type. GetProperty returns null for a name that type lacks.
            if (PROP_SHORT_LABEL == null)
            {
                PROP_SHORT_LABEL = this.currentCompuScale.GetType().GetProperty("ShortLabel");
                PROP_LOWER_LIMIT = this.currentCompuScale.GetType().GetProperty("LowerLimit");
                PROP_LOWER_LIMIT_INTERVAL_TYPE = this.currentCompuScale.GetType().GetProperty("LowerLimitIntervalType");
                PROP_UPPER_LIMIT = this.currentCompuScale.GetType().GetProperty("UpperLimit");
                PROP_UPPER_LIMIT_INTERVAL_TYPE = this.currentCompuScale.GetType().GetProperty("UpperLimitIntervalType");
                PROP_V = this.currentCompuScale.GetType().GetProperty("V");
                PROP_VT = this.currentCompuScale.GetType().GetProperty(VT);
            }
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            // If CreateCompuScale gave null, no child element gets a populator and every call
            // yields null.
            if (this.currentCompuScale == null)
            {
                return null;
            }
            if (element == SHORT_LABEL)
            {
                return new StringValuePopulator(this.currentCompuScale, PROP_SHORT_LABEL);
            }
            else if (element == DESC)
            {
                return new CompuScaleDescPopulator(this.currentCompuScale);
            }
            else if (element == MASK)
            {
                return new MaskPopulator(this.currentCompuScale);
            }
            else if (element == LOWER_LIMIT)
            {
                // Lower and upper limits both use IntervalTypePopulator. Each is paired with its
                // own value property and its own interval-type property, so the limit and its
                // interval type are written together.
                return new IntervalTypePopulator(this.currentCompuScale, PROP_LOWER_LIMIT, PROP_LOWER_LIMIT_INTERVAL_TYPE);
            }
            else if (element == UPPER_LIMIT)
            {
                return new IntervalTypePopulator(this.currentCompuScale, PROP_UPPER_LIMIT, PROP_UPPER_LIMIT_INTERVAL_TYPE);
            }
            else if (element == COMPU_CONST)
            {
                // COMPU-CONST and COMPU-RATIONAL-COEFFS act as containers. Returning this sends
                // their children (V, VT, COMPU-NUMERATOR, COMPU-DENOMINATOR) back to this method.
                return this;
            }
            else if (element == "V")
            {
                // V and VT write into the scale's CompuConst object rather than into the scale. V
                // is parsed through the double populator and VT through the string one.
                return new DoubleValuePopulator(this.currentCompuScale.CompuConst, PROP_V);
            }
            else if (element == VT)
            {
                return new StringValuePopulator(this.currentCompuScale.CompuConst, PROP_VT);
            }
            else if (element == COMPU_RATIONAL_COEFFS)
            {
                return this;
            }
            else if (element == COMPU_NUMERATOR)
            {
                // The numerator and denominator populators both fill the same CompuRationalCoeffs
                // object of the scale.
                return new CompuNumeratorPopulator(this.currentCompuScale.CompuRationalCoeffs);
            }
            else if (element == COMPU_DENOMINATOR)
            {
                return new CompuDenominatorPopulator(this.currentCompuScale.CompuRationalCoeffs);
            }
            else
            {
                // Any unmatched element name is left to the ElementPopulator base.
                return base.GetDataPopulator(element);
            }
        }
    }
}
