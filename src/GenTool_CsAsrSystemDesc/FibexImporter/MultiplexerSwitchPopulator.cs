/*
 * Fills the switch of a multiplexer; the constructor receives either an IMultiplexer or an
 * IMultiplexer30. The ID attribute fetches the switch from whichever one is set and caches the
 * property handles for bit position, bit length and byte order. Those three child elements then go
 * to long or bool value populators bound to the switch. Before the ID, children get null and
 * attributes are dropped.
 */
using GenTool_CsAsrSystemDesc.FibexModel;
using System.Reflection;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class MultiplexerSwitchPopulator : ObjectPopulator
    {
        private const string BIT_LENGTH = "BIT-LENGTH";

        private const string BIT_POSITION = "BIT-POSITION";

        private const string IS_HIGH_LOW_BYTE_ORDER = "IS-HIGH-LOW-BYTE-ORDER";

        /// <summary>
        /// Static handles shared by populators of both multiplexer kinds, looked up from the
        /// runtime type of the first switch resolved.
        /// </summary>
        private static PropertyInfo PROP_BIT_LENGTH;

        private static PropertyInfo PROP_BIT_POSITION;

        private static PropertyInfo PROP_IS_HIGH_LOW_BYTE_ORDER;

        private readonly IMultiplexer currentMultiplexer;

        private readonly IMultiplexer30 currentMultiplexer30;

        private IMultiplexerSwitch currentSwitch;

        #region MultiplexerSwitchPopulator

        protected override INamedElement CurrentObject
        {
            get
            {
                return currentSwitch;
            }
        }

        /// <summary>
        /// Each constructor sets only one multiplexer field; the other stays null.
        /// </summary>
        public MultiplexerSwitchPopulator(IMultiplexer currentMultiplexer)
        {
            this.currentMultiplexer = currentMultiplexer;
        }

        public MultiplexerSwitchPopulator(IMultiplexer30 currentMultiplexer)
        {
            currentMultiplexer30 = currentMultiplexer;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (currentSwitch == null)
            {
                return null;
            }
            else if (element == BIT_POSITION)
            {
                return new LongValuePopulator(currentSwitch, PROP_BIT_POSITION);
            }
            else if (element == IS_HIGH_LOW_BYTE_ORDER)
            {
                return new BoolValuePopulator(currentSwitch, PROP_IS_HIGH_LOW_BYTE_ORDER);
            }
            else if (element == BIT_LENGTH)
            {
                return new LongValuePopulator(currentSwitch, PROP_BIT_LENGTH);
            }
            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                if (attribute == ID)
                {
                    // The IMultiplexer is used when it is non-null, otherwise the IMultiplexer30,
                    // so one of the two must have been given.
                    currentSwitch = currentMultiplexer != null ? currentMultiplexer.GetSwitch(value) : currentMultiplexer30.GetSwitch(value);
                    currentSwitch.SetResolved();
                    // Only BitLength is tested. If it resolves, all three handles are kept from
                    // this first pass; otherwise all three are looked up again on the next ID.
                    if (PROP_BIT_LENGTH == null)
                    {
                        PROP_BIT_LENGTH = currentSwitch.GetType().GetProperty("BitLength");
                        PROP_BIT_POSITION = currentSwitch.GetType().GetProperty("BitPosition");
                        PROP_IS_HIGH_LOW_BYTE_ORDER = currentSwitch.GetType().GetProperty("IsHighLowByteOrder");
                    }
                }
                else
                {
                    if (currentSwitch == null)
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
