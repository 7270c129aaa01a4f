/*
 * Immutable character primitive type. It adds an optional invalid character and a character
 * encoding to what the primitive-type base stores.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
    /// <summary>
    /// CHAR-TYPE
    ///  - type -
    /// </summary>
    internal class CharType : PrimitiveType, ICharType
    {
        public CharType(
                String package,
                String shortName,
                String desc,
                ICompuMethod compuMethod,
                char? invalidValue,
                CharacterEncoding encoding
            )
            : base(package, shortName, desc, compuMethod)
        {
            this.invalidValue = invalidValue;
            this.encoding = encoding;
        }

        public char? InvalidValue
        {
            get
            {
                return this.invalidValue;
            }
        }

        public CharacterEncoding Encoding
        {
            get
            {
                return this.encoding;
            }
        }

        /// <summary>
        /// Null means no invalid character is defined.
        /// </summary>
        private readonly char? invalidValue = null;
        /// <summary>
        /// The encoding is required even when no invalid value is given, and it can only come from
        /// the constructor because there is no setter.
        /// </summary>
        private readonly CharacterEncoding encoding;
    }
}
