/*
 * Creates a segment position in a static or dynamic part and fills its bit position, bit length
 * and byte-order flag from the BIT-POSITION, BIT-LENGTH and IS-HIGH-LOW-BYTE-ORDER children. The
 * segment position is created in the constructor, so it exists before any child arrives. Reflected
 * property handles are cached in static fields on the first construction and passed to the generic
 * long and bool value populators, which write through them.
 */
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class SegmentPositionPopulator : ElementPopulator
    {
        #region Constants

        private const string BIT_LENGTH = "BIT-LENGTH";

        private const string BIT_POSITION = "BIT-POSITION";

        private const string IS_HIGH_LOW_BYTE_ORDER = "IS-HIGH-LOW-BYTE-ORDER";

        #endregion

        #region PropertyInfo

        /// <summary>
        /// Shared by every instance and by both constructors; they are taken from the runtime type
        /// of the first segment position created and reused for all later ones.
        /// </summary>
        private static PropertyInfo PROP_BIT_LENGTH = null;

        private static PropertyInfo PROP_BIT_POSITION = null;

        private static PropertyInfo PROP_IS_HIGH_LOW_BYTE_ORDER = null;

        #endregion

        #region Fields

        private readonly ISegmentPosition currentSegmentPosition;

        #endregion

        #region Constructor

        /// <summary>
        /// used by DYNAMIC-PARTs
        /// </summary>
        /// <param name="currentDynamicPart"></param>
        public SegmentPositionPopulator(IDynamicPart currentDynamicPart)
        {
            this.currentSegmentPosition = currentDynamicPart.CreateSegmentPosition();

            // PROP_BIT_LENGTH marks the whole cache, so all three handles are set together; if
            // "BitLength" is not found, the lookup repeats on the next construction.
            if (PROP_BIT_LENGTH == null)
            {
                PROP_BIT_LENGTH = currentSegmentPosition.GetType()
                    .GetProperty("BitLength");

                PROP_BIT_POSITION = currentSegmentPosition.GetType()
                    .GetProperty("BitPosition");

                PROP_IS_HIGH_LOW_BYTE_ORDER = currentSegmentPosition.GetType()
                    .GetProperty("IsHighLowByteOrder");
            }

        }

        /// <summary>
        /// used by STATIC-PARTs
        /// </summary>
        /// <param name="currentStaticPart"></param>
        public SegmentPositionPopulator(IStaticPart currentStaticPart)
        {
            this.currentSegmentPosition = currentStaticPart.CreateSegmentPosition();

            if (PROP_BIT_LENGTH == null)
            {
                PROP_BIT_LENGTH = currentSegmentPosition.GetType()
                    .GetProperty("BitLength");

                PROP_BIT_POSITION = currentSegmentPosition.GetType()
                    .GetProperty("BitPosition");

                PROP_IS_HIGH_LOW_BYTE_ORDER = currentSegmentPosition.GetType()
                    .GetProperty("IsHighLowByteOrder");
            }

        }

        #endregion

        public override DataPopulator GetDataPopulator(string element)
        {
            // The field is readonly and assigned from CreateSegmentPosition, so this check only
            // triggers when that call returned null.
            if (currentSegmentPosition == null)
            {
                return null;
            }

            if (element == BIT_POSITION)
            {
                return new LongValuePopulator(currentSegmentPosition,
                    SegmentPositionPopulator.PROP_BIT_POSITION);
            }

            // The byte-order flag is parsed as a bool, while both bit values are parsed as long.
            if (element == IS_HIGH_LOW_BYTE_ORDER)
            {
                return new BoolValuePopulator(currentSegmentPosition,
                    SegmentPositionPopulator.PROP_IS_HIGH_LOW_BYTE_ORDER);
            }

            if (element == BIT_LENGTH)
            {
                return new LongValuePopulator(currentSegmentPosition,
                    SegmentPositionPopulator.PROP_BIT_LENGTH);
            }

            return base.GetDataPopulator(element);
        }

        public override string AttributeValue
        {
            set
            {
                if (currentSegmentPosition == null)
                { }
                else
                {
                    base.AttributeValue = value;
                }
            }
        }
    }
}
