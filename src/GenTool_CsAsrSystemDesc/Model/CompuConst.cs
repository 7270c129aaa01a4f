/*
 * A computation-scale entry carrying a text value: description and optional limits go to the base
 * scale, and the text is kept read-only.
 */
namespace GenTool_CsAsrSystemDesc.Model {
    internal class CompuConst : CompuScale, ICompuConst {
        private readonly string textContent;

        public CompuConst(string desc, long? lowerLimit, long? upperLimit, string textContent)
            : base(desc, lowerLimit, upperLimit) {
            this.textContent = textContent;
        }

        public string TextContent {
            get { return textContent; }
        }
    }
}
