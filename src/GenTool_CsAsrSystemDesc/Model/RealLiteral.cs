/*
 * Immutable real value specification. The base holds package, short name, description and real
 * type, and this class holds the double returned by Value.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// REAL-LITERAL
    ///  - type -
    /// </summary>
    internal class RealLiteral : ValueSpecification, IRealLiteral
    {
        public RealLiteral(
                String package,
                String shortName,
                String desc,
                IRealType realType,
                double value
            )
            : base(package, shortName, desc, realType)
        {
            this.value = value;
        }

        public double Value
        {
            get
            {
                return this.value;
            }
        }

        /// <summary>
        /// Stored as given; no range check is made against the real type.
        /// </summary>
        private readonly double value;
    }
}
