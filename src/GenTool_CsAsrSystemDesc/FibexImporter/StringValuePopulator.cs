/*
 * Writes element text unchanged, with no trimming or conversion, through reflection to either a
 * property or a field of the given object.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;
    using System.Reflection;

    internal class StringValuePopulator : PropertyPopulator
    {
        private readonly Object currentObject;
        private readonly PropertyInfo currentProperty;
        /// <summary>
        /// Each constructor sets only one of currentProperty and currentField, so the other stays
        /// null.
        /// </summary>
        private readonly FieldInfo currentField;

        public StringValuePopulator(Object currentObject, PropertyInfo currentProperty)
        {
            this.currentObject = currentObject;
            this.currentProperty = currentProperty;
        }

        public StringValuePopulator(Object currentObject, FieldInfo currentField)
        {
            this.currentObject = currentObject;
            this.currentField = currentField;
        }

        public override String ElementValue
        {
            set
            {
                // Both checks run independently. With one target set, exactly one write happens;
                // with neither set, the text is discarded.
                if (this.currentProperty != null)
                {
                    this.currentProperty.SetValue(this.currentObject, value, null);
                }
                if (this.currentField != null)
                {
                    this.currentField.SetValue(this.currentObject, value);
                }

            }
        }
    }
}
