/*
 * Parses element text as a double and writes it through reflection to the given property of the
 * given object.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;
    using System.Reflection;

    internal class DoubleValuePopulator : PropertyPopulator
    {
        private readonly Object currentObject;
        private readonly PropertyInfo currentProperty;

        public DoubleValuePopulator(Object currentObject, PropertyInfo currentProperty)
        {
            this.currentObject = currentObject;
            this.currentProperty = currentProperty;
        }

        public override String ElementValue
        {
            set
            {
                if (this.currentProperty == null)
                {
                    return;
                }
                Double parsedDouble;

                // Parsing uses the invariant culture with NumberStyles.Float, so "1.5" and "2e3"
                // become 1.5 and 2000. Text such as "1,5" fails to parse and leaves the property
                // untouched. A null property skips everything.
                if (!Double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out parsedDouble))
                {
                    return;
                }

                this.currentProperty.SetValue(this.currentObject, parsedDouble, null);
            }
        }
    }
}
