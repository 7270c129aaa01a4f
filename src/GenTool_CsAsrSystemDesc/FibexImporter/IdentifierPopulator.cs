/*
 * Writes a frame triggering's identifier and extended-addressing flag. IDENTIFIER-VALUE returns
 * this populator, so its text arrives in ElementValue and is parsed as Int64. The
 * EXTENDED-ADDRESSING attribute is parsed as Boolean. Values that fail to parse are ignored and
 * the properties keep their earlier values.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using System;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    class IdentifierPopulator : ElementPopulator
    {
        private const string IDENTIFIER_VALUE = "IDENTIFIER-VALUE";
        private const string EXTENDED_ADDRESSING = "EXTENDED-ADDRESSING";

        private readonly IFrameTriggering currentFrameTriggering;

        public IdentifierPopulator(IFrameTriggering currentFrameTriggering)
        {
            this.currentFrameTriggering = currentFrameTriggering;
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            if (element == IDENTIFIER_VALUE) return this;
            return base.GetDataPopulator(element);
        }

        public override String AttributeValue
        {
            set
            {
                if (attribute == EXTENDED_ADDRESSING)
                {
                    Boolean b;
                    // Boolean.TryParse accepts "true" or "False" in any case, but "1" fails and is
                    // ignored.
                    if (!Boolean.TryParse(value, out b)) return;
                    currentFrameTriggering.ExtendedAddressing = b;
                }
                else base.AttributeValue = value;
            }
        }

        public override String ElementValue
        {
            set
            {
                Int64 i;
                // "26" sets 26; "0x1A" fails the default integer parse and is ignored.
                if (!Int64.TryParse(value, out i)) return;
                currentFrameTriggering.Identifier = i;
            }
        }
    }
}
