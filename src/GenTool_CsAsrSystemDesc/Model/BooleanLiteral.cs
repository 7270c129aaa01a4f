/*
 * Immutable boolean value specification. Package, short name, description and its boolean type go
 * to the value-specification base, and only the bool itself is kept here and read back through
 * Value.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// BOOLEAN-LITERAL
    ///  - type -
    /// </summary>
    internal class BooleanLiteral : ValueSpecification, IBooleanLiteral
    {
        public BooleanLiteral(
                String package,
                String shortName,
                String desc,
                IBooleanType booleanType,
                bool value
            )
            : base(package, shortName, desc, booleanType)
        {
            this.value = value;
        }

        public bool Value
        {
            get
            {
                return this.value;
            }
        }

        private readonly bool value;
    }
}
