/*
 * Immutable integer primitive type. It adds an optional invalid value and lower and upper limits
 * to what the primitive-type base holds.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// INTEGER-TYPE
    ///  - type -
    /// </summary>
    internal class IntegerType : PrimitiveType, IIntegerType
    {
        public IntegerType(
                String package,
                String shortName,
                String desc,
                ICompuMethod compuMethod,
                long? invalidValue,
                long lowerLimit,
                long upperLimit
            )
            : base(package, shortName, desc, compuMethod)
        {
            // Each value is stored as given with no checks. A lower limit above the upper limit,
            // or an invalid value inside or outside the range, is accepted unchanged.
            this.invalidValue = invalidValue;
            this.lowerLimit = lowerLimit;
            this.upperLimit = upperLimit;
        }

        public long? InvalidValue
        {
            get
            {
                return this.invalidValue;
            }
        }

        public long LowerLimit
        {
            get
            {
                return this.lowerLimit;
            }
        }

        public long UpperLimit
        {
            get
            {
                return this.upperLimit;
            }
        }

        /// <summary>
        /// Null means no invalid value is defined. The two limits, being non-nullable, always hold
        /// a value.
        /// </summary>
        private readonly long? invalidValue = null;
        private readonly long lowerLimit;
        private readonly long upperLimit;
    }
}
