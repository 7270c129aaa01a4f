/*
 * Base for schedule-table entries: a Double delay and an Int64 position in the table.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IScheduleTableEntry

    public interface IScheduleTableEntry : IArObject
    {
        Double Delay { get; }
        Int64 PositionInTable { get; }
    }

    #endregion IScheduleTableEntry
}
