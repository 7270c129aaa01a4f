/*
 * Declares a LIN channel that owns schedule tables, each created with a short name, a description
 * and a run mode and looked up later by that short name.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinPhysicalChannel

    public interface ILinPhysicalChannel : IPhysicalChannel
    {
        ILinScheduleTable CreateLinScheduleTable(String shortName, String desc, RunMode runMode);

        ILinScheduleTable GetLinScheduleTable(String shortName);

        List<ILinScheduleTable> LinScheduleTables { get; }
    }

    #endregion ILinPhysicalChannel
}
