/*
 * A computation scale whose constant result is a text value; it adds a read-only text content to
 * the base scale's label, symbol, mask and limits.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class CompuScaleConstantContents : CompuScale, ICompuScaleConstantContents
    {
        private readonly string textContent;

        public CompuScaleConstantContents(string shortLabel, string symbol, string desc, long? mask, long? lowerLimit, long? upperLimit, string textContent)
            : base(shortLabel, symbol, desc, mask, lowerLimit, upperLimit)
        {
            this.textContent = textContent;
        }

        public string TextContent
        {
            get
            {
                return textContent;
            }
        }
    }
}
