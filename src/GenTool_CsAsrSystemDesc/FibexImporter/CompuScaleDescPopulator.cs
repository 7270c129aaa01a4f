/*
 * Collects the description text of a compu scale. The lang and TYPE attributes are stored first,
 * and the element text that follows is routed by TYPE: a standard or missing type adds a
 * per-language entry to the scale's Desc dictionary, and the code type replaces DescCode.
 */
using System.Collections.Generic;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    /// <summary>
    /// IDesc populator for CompuScale objects.
    /// </summary>
    class CompuScaleDescPopulator : PropertyPopulator
    {
        private const string LANG = "lang";
        private const string TYPE = "TYPE";
        private const string TYPE__STANDARD = "Standard";
        private const string TYPE__CODE = "code";
        private readonly ICompuScale currentCompuScale;
        /// <summary>
        /// lang and type keep the last attribute value this instance has seen, and stay empty when
        /// the attribute never arrives.
        /// </summary>
        private string lang = "";
        private string type = "";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="currentCompuScale">current CompuScale</param>
        public CompuScaleDescPopulator(ICompuScale currentCompuScale)
        {
            this.currentCompuScale = currentCompuScale;
        }

        /// <see cref="DataPopulator.AttributeValue"/>
        public override string AttributeValue
        {
            set
            {
                if (attribute == LANG)
                {
                    lang = value;
                }
                else if (attribute == TYPE)
                {
                    type = value;
                }
                else
                {
                    base.AttributeValue = value;
                }
            }
        }

        /// <see cref="DataPopulator.ElementValue"/>
        public override string ElementValue
        {
            set
            {
                // An empty type means no TYPE attribute arrived and is treated like Standard; any
                // TYPE other than Standard or code drops the text.
                if (type == "" || type == TYPE__STANDARD)
                {
                    // Desc is created on the first description. After that only the first text per
                    // language is kept: a repeated lang returns here instead of reaching Add,
                    // which throws for a duplicate key.
                    if (currentCompuScale.Desc == null)
                    {
                        currentCompuScale.Desc = new SortedDictionary<string, string>();
                    }
                    else if (currentCompuScale.Desc.ContainsKey(lang))
                    {
                        return;
                    }

                    currentCompuScale.Desc.Add(lang, value);
                }
                else if (type == TYPE__CODE)
                {
                    currentCompuScale.DescCode = value;
                }
            }
        }
    }
}
