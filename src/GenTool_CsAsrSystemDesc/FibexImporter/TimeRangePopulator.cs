/*
 * Fills a TimeRangeType through reflection on its public fields. VALUE, MIN-VALUE and MAX-VALUE
 * are stored as strings, and RELATIVE is stored as a long. TOLERANCE returns this populator
 * itself, so its nested RELATIVE, MIN-VALUE and MAX-VALUE children come back through the same
 * method and land in the tolerance fields. Elements are matched by name alone, without checking
 * whether they sit inside TOLERANCE.
 */
namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    using System;
    using System.Reflection;

    using FibexModel;

    internal class TimeRangePopulator : ElementPopulator
    {
        private const String MAX_VALUE = "MAX-VALUE";
        private const String MIN_VALUE = "MIN-VALUE";
        private const String RELATIVE = "RELATIVE";
        private const String TOLERANCE = "TOLERANCE";
        private const String VALUE = "VALUE";

        /// <summary>
        /// These are fields, not properties, and they are resolved once per type load. GetField
        /// returns null for any name TimeRangeType does not declare as a public field.
        /// </summary>
        private static readonly FieldInfo FIELD_VALUE = typeof(TimeRangeType).GetField("Value");
        private static readonly FieldInfo FIELD_TOLERANCE_RELATIVE = typeof(TimeRangeType).GetField("ToleranceRelative");
        private static readonly FieldInfo FIELD_TOLERANCE_MIN_VALUE = typeof(TimeRangeType).GetField("ToleranceMinValue");
        private static readonly FieldInfo FIELD_TOLERANCE_MAX_VALUE = typeof(TimeRangeType).GetField("ToleranceMaxValue");

        private readonly TimeRangeType currentTimeRange;

        public TimeRangePopulator(TimeRangeType currentTimeRange)
        {
            this.currentTimeRange = currentTimeRange;
        }

        public override DataPopulator GetDataPopulator(String element)
        {
            // A null time range yields no populator, so its children are skipped.
            if (this.currentTimeRange == null)
            {
                return null;
            }
            if (element == VALUE)
            {
                return new StringValuePopulator(this.currentTimeRange, FIELD_VALUE);
            }
            else if (element == TOLERANCE)
            {
                // Handing back this populator lets the tolerance's children be dispatched by this
                // same method.
                return this;
            }
            else if (element == RELATIVE)
            {
                return new LongValuePopulator(this.currentTimeRange, FIELD_TOLERANCE_RELATIVE);
            }
            else if (element == MIN_VALUE)
            {
                return new StringValuePopulator(this.currentTimeRange, FIELD_TOLERANCE_MIN_VALUE);
            }
            else if (element == MAX_VALUE)
            {
                return new StringValuePopulator(this.currentTimeRange, FIELD_TOLERANCE_MAX_VALUE);
            }
            else
            {
                return base.GetDataPopulator(element);
            }
        }
    }
}
