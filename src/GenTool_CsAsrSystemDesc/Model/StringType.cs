/*
 * Immutable string data type that adds an invalid value, a character encoding and a maximum
 * character count to the primitive-type data and compu method passed to its base.
 */
using System.Text;

namespace GenTool_CsAsrSystemDesc.Model
{
    class StringType : PrimitiveType, IStringType
    {
        private readonly string invalidValue;
        private readonly CharacterEncoding encoding;
        private readonly long maxNumberOfChars;

        public StringType(string package, string shortName, string desc, ICompuMethod compuMethod,
            string invalidValue, CharacterEncoding encoding,
            long maxNumberOfChars)
            : base(package, shortName, desc, compuMethod)
        {
            this.invalidValue = invalidValue;
            this.encoding = encoding;
            this.maxNumberOfChars = maxNumberOfChars;
        }

        public string InvalidValue { get { return invalidValue; } }
        /// <summary>
        /// This property is named Encoding but returns the model's CharacterEncoding, not a
        /// System.Text.Encoding.
        /// </summary>
        public CharacterEncoding Encoding { get { return encoding; } }
        public long MaxNumberOfChars { get { return maxNumberOfChars; } }
    }
}
