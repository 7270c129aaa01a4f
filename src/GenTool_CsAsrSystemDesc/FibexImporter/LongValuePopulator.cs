/*
 * Parses element text as a 64-bit integer and writes it through reflection to one property or one
 * field of a target object. Text that does not parse leaves the target untouched.
 */
using System.Reflection;

using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
  /// <summary>
  /// Populator that represents a long primitive.
  /// </summary>
  internal class LongValuePopulator : PropertyPopulator
  {
    #region Members
    /// <summary>
    /// Only one of currentProperty and currentField is non-null, fixed by the constructor chosen,
    /// so at most one write happens.
    /// </summary>
    readonly object currentObject;
    readonly PropertyInfo currentProperty;
    readonly FieldInfo currentField;
    #endregion
    
    #region Constructors
    public LongValuePopulator(object currentObject, PropertyInfo currentProperty)
    {
      this.currentObject = currentObject;
      this.currentProperty = currentProperty;
    }

    public LongValuePopulator(object currentObject, FieldInfo currentField)
    {
      this.currentObject = currentObject;
      this.currentField = currentField;
    }
    #endregion
    
    public override string ElementValue
    {
      set
      {
        long currentValue;
        // TryParse accepts an optional sign and surrounding whitespace, so " -7 " yields -7.
        // Inputs such as "12.5", "0x10", an empty or null string, or a number beyond the long
        // range fail, and the setter returns without writing.
        if(!long.TryParse(value, out currentValue))
        {
          return;
        }
        if(currentProperty != null)
        {
          // The value is passed boxed as a long, so the target property or field must accept a
          // long, or reflection throws.
          currentProperty.SetValue(currentObject, currentValue, null);
        }
        if(currentField != null)
        {
          currentField.SetValue(currentObject, currentValue);
        }
      }
    }
  }
}
