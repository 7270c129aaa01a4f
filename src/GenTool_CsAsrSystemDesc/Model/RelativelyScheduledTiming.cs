/*
 * Immutable timing entry of a LIN schedule table: a delay, a position within the table and the
 * table itself, all given to the constructor. DataTiming extends it with free-format data.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
    internal class RelativelyScheduledTiming : IRelativelyScheduledTiming
    {
        #region -- Attributes --
        private readonly double delay;
        /// <summary>
        /// Stored as given; no range check against the table is made here.
        /// </summary>
        private readonly long positionInTable;
        /// <summary>
        /// Only a reference is held; constructing the entry does not add it to the table.
        /// </summary>
        private readonly ILinScheduleTable scheduleTable;

        #endregion
        #region -- Constructors --
        public RelativelyScheduledTiming(double delay, long positionInTable, ILinScheduleTable scheduleTable)
        {
            this.delay = ( delay );
            this.positionInTable = ( positionInTable );
            this.scheduleTable = ( scheduleTable );
        }
        #endregion
        #region -- IRelativelyScheduledTiming interface methods --
        public double Delay
        {
            get
            {
                return ( delay );
            }
        }

        public long PositionInTable
        {
            get
            {
                return ( positionInTable );
            }
        }

        public ILinScheduleTable ScheduleTable
        {
            get
            {
                return ( scheduleTable );
            }
        }
        #endregion
    }
}                               // end of namespace GenTool_CsAsrSystemDesc.Model
