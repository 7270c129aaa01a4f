/*
 * Wraps one char fixed at construction, and hands the char type to the base value specification
 * along with the identity strings.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    class CharLiteral : ValueSpecification, ICharLiteral
    {
        private readonly char value;

        public CharLiteral(string package, string shortName, string desc,
            ICharType charType, char value) : 
            base(package, shortName, desc, charType)
        {
            this.value = value;
        }

        //ICharLiteral
        public char Value => value;
    }
}
