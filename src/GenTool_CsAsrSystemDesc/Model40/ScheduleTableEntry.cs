/*
 * Base for schedule table entries, holding a delay and a position in the table; both are fixed by
 * the constructor and only readable afterwards.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Abstract superclass for schedule table entries.
    /// See corresponding specs for more details.
    /// </summary>
    internal abstract class ScheduleTableEntry : ArObject, IScheduleTableEntry
    {
        private readonly double delay;
        /// <summary>
        /// Stored as Int64 and exposed as long, which is the same type. No ordering or uniqueness
        /// among entries is checked here.
        /// </summary>
        private readonly Int64 positionInTable;

        protected ScheduleTableEntry(Double delay, Int64 positionInTable)
        {
            this.delay = delay;
            this.positionInTable = positionInTable;
        }

        #region IScheduleTableEntry Members

        public double Delay
        {
            get
            {
                return this.delay;
            }
        }

        public long PositionInTable
        {
            get
            {
                return this.positionInTable;
            }
        }

        #endregion
    }
}
