/*
 * Extends a relatively scheduled LIN schedule-table timing with a free-format array, passing
 * delay, table position and table to the base class unchanged.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    internal class DataTiming : RelativelyScheduledTiming, IDataTiming
    {
        #region -- Attributes --
        private readonly long[] freeFormat;

        #endregion
        #region -- Constructors --
        public DataTiming(double delay,
                          long positionInTable,
                          ILinScheduleTable scheduleTable,
                          long[] freeFormat)
                          : base(delay, positionInTable, scheduleTable)
        {
            // The array reference is stored, not copied, so later changes made by the caller show
            // through FreeFormat.
            this.freeFormat = ( freeFormat );
        }
        #endregion
        #region -- IDataTiming interface methods --
        public long[] FreeFormat
        {
            get
            {
                return ( freeFormat );
            }
        }
        #endregion
    }
}                               // end of namespace GenTool_CsAsrSystemDesc.Model
