/*
 * Immutable boolean primitive type. It adds an optional invalid value to the package, name,
 * description and compu method held by the primitive-type base.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// BOOLEAN-TYPE
    ///  - type -
    /// </summary>
    internal class BooleanType : PrimitiveType, IBooleanType
    {
        public BooleanType(
                String package,
                String shortName,
                String desc,
                ICompuMethod compuMethod,
                bool? invalidValue
            )
            : base(package, shortName, desc, compuMethod)
        {
            this.invalidValue = invalidValue;
        }

        public bool? InvalidValue
        {
            get
            {
                return this.invalidValue;
            }
        }

        /// <summary>
        /// Null means no invalid value is defined. The initializer is overwritten by the
        /// constructor, so the field stays null only when null is passed.
        /// </summary>
        private readonly bool? invalidValue = null;
    }
}
