/*
 * A value specification holding a fixed string value, whose type is an IStringType passed to the
 * base class as its primitive type.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model
{
    internal class StringLiteral : ValueSpecification, IStringLiteral
    {
        #region -- Attributes --
        private readonly String value;

        #endregion
        #region -- Constructors --
        public StringLiteral(string package, string shortName, string desc, IStringType stringType, String value)
                             : base(package, shortName, desc, stringType)
        {
            // Stored as given, so a null value stays null.
            this.value = ( value );
        }
        #endregion
        #region -- IStringLiteral interface methods --
        public String Value
        {
            get
            {
                return ( value );
            }
        }
        #endregion
    }
}                               // end of namespace GenTool_CsAsrSystemDesc.Model
