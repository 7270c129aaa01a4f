/*
 * Immutable integer value specification. The base keeps package, short name, description and the
 * integer type, and this class keeps the 64-bit value returned by Value.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// INTEGER-LITERAL
    ///  - type -
    /// </summary>
    internal class IntegerLiteral : ValueSpecification, IIntegerLiteral
    {
        public IntegerLiteral(
                String package,
                String shortName,
                String desc,
                IIntegerType integerType,
                long value
            )
            : base(package, shortName, desc, integerType)
        {
            // The value is stored as given, with no check against the integer type's limits.
            this.value = value;
        }

        public long Value
        {
            get
            {
                return this.value;
            }
        }

        private readonly long value;
    }
}
