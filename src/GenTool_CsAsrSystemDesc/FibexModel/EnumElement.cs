/*
 * Holds one enumeration entry: a numeric value that stays null until set, paired with a synonym
 * string that defaults to empty.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class EnumElement : IEnumElement
    {
        long?  value_  = null;
        string synonym = "";

        public EnumElement() { }

        public long? Value
        {
            get { return value_; }
            set { value_ = value; }
        }

        public string Synonym
        {
            get { return synonym; }
            set { synonym = value; }
        }
    }
}
