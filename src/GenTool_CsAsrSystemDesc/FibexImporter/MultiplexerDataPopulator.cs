/*
 * Fills one data entry of the multiplexer given at construction from imported elements. An ID
 * attribute fetches the entry through GetData, marks it resolved and, on first use, caches
 * reflection properties for bit length, bit position and byte order. Those cached properties are
 * shared by all instances of this populator. GetDataPopulator then hands out value populators
 * bound to that entry. For SUB-FRAMES it returns itself, so the nested SUB-FRAME elements come
 * back here, and each SUB-FRAME gets a SubFramePopulator. Until an ID arrives, child elements get
 * no populator and other attributes are ignored.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using System.Reflection;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class MultiplexerDataPopulator : ObjectPopulator
    {
        private const string BIT_LENGTH = "BIT-LENGTH";

        private const string BIT_POSITION = "BIT-POSITION";

        private const string IS_HIGH_LOW_BYTE_ORDER = "IS-HIGH-LOW-BYTE-ORDER";

        private const string SUB_FRAME = "SUB-FRAME";

        private const string SUB_FRAMES = "SUB-FRAMES";

        /// <summary>
        /// These are resolved once, from the runtime type of the first entry seen, and every later
        /// entry reuses them through the populators handed out below.
        /// </summary>
        private static PropertyInfo PROP_BIT_LENGTH;

        private static PropertyInfo PROP_BIT_POSITION;

        private static PropertyInfo PROP_IS_HIGH_LOW_BYTE_ORDER;

        private readonly IMultiplexer currentMultiplexer;

        /// <summary>
        /// This stays null until an ID attribute is read, and it gates both child elements and the
        /// other attributes.
        /// </summary>
        private IMultiplexerData currentData;

        #region MultiplexerDataPopulator

        protected override INamedElement CurrentObject
        {
            get
            {
                return currentData;
            }
        }

        public MultiplexerDataPopulator(IMultiplexer currentMultiplexer)
        {
            this.currentMultiplexer = currentMultiplexer;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (currentData == null)
            {
                return null;
            }
            else if (element == BIT_POSITION)
            {
                return new LongValuePopulator(currentData, PROP_BIT_POSITION);
            }
            else if (element == IS_HIGH_LOW_BYTE_ORDER)
            {
                return new BoolValuePopulator(currentData, PROP_IS_HIGH_LOW_BYTE_ORDER);
            }
            else if (element == BIT_LENGTH)
            {
                return new LongValuePopulator(currentData, PROP_BIT_LENGTH);
            }
            else if (element == SUB_FRAMES)
            {
                // Returning this populator makes the SUB-FRAME children of the SUB-FRAMES wrapper
                // dispatch through this same method.
                return this;
            }
            else if (element == SUB_FRAME)
            {
                return new SubFramePopulator(currentData);
            }
            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                if (attribute == ID)
                {
                    currentData = currentMultiplexer.GetData(value);
                    currentData.SetResolved();
                    // Only BitLength is checked, because all three properties are filled together
                    // in this block.
                    if (PROP_BIT_LENGTH == null)
                    {
                        PROP_BIT_LENGTH = currentData.GetType().GetProperty("BitLength");
                        PROP_BIT_POSITION = currentData.GetType().GetProperty("BitPosition");
                        PROP_IS_HIGH_LOW_BYTE_ORDER = currentData.GetType().GetProperty("IsHighLowByteOrder");
                    }
                }
                else
                {
                    // Attributes that arrive before the ID have no entry to apply to, so they are
                    // discarded.
                    if (currentData == null)
                    {
                        return;
                    }
                    base.AttributeValue = value;
                }
            }
        }

        #endregion
    }
}
