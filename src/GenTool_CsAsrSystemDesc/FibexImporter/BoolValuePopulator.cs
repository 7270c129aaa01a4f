/*
 * Parses an element's text as a boolean and writes it through reflection to one property of the
 * target object. The property is left untouched when no property was given or the text does not
 * parse.
 */
using System.Reflection;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class BoolValuePopulator : PropertyPopulator
    {
        private readonly object currentObject;

        private readonly PropertyInfo currentProperty;

        #region BoolValuePopulator

        public BoolValuePopulator(object currentObject, PropertyInfo currentProperty)
        {
            this.currentObject = currentObject;
            this.currentProperty = currentProperty;
        }

        public override string ElementValue
        {
            set
            {
                if (currentProperty == null)
                {
                    return;
                }
                bool newValue;
                // bool.TryParse accepts only "true" or "false", in any letter case, so "TRUE" sets
                // true while "1" or "yes" is ignored.
                if (!bool.TryParse(value, out newValue))
                {
                    return;
                }
                currentProperty.SetValue(currentObject, newValue, null);
            }
        }

        #endregion
    }
}
