/*
 * Declares a LIN schedule table owned by a LIN channel. Every Create method takes a delay and a
 * positionInTable, and GetTableEntry looks entries up by that same position value.
 * Configuration-style entries also name the LIN slave they address, while application and
 * free-format entries do not.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinScheduleTable

    public interface ILinScheduleTable : IIdentifiable, IReferrable, IArObject
    {
        ILinPhysicalChannel Parent { get; }

        RunMode RunMode { get; }

        /// <summary>
        /// Keyed by Int64 in a SortedDictionary, so enumerating it yields slave data in ascending
        /// key order.
        /// </summary>
        SortedDictionary<Int64, SlaveData> SlaveData { get; }

        IApplicationEntry CreateApplicationEntry(Double delay, Int64 positionInTable, ILinFrameTriggering frameTriggering);

        IAssignFrameID CreateAssignFrameID(Double delay, Int64 positionInTable, ILinSlave assignedController, ILinFrameTriggering assignedFrameTriggering);

        /// <summary>
        /// Takes an array of frame PIDs plus a start index, where CreateAssignFrameID takes a
        /// single frame triggering.
        /// </summary>
        IAssignFrameIDRange CreateAssignFrameIDRange(Double delay, Int64 positionInTable, ILinSlave assignedController, Int64[] framePIDs, Int64 startIndex);

        IAssignNAD CreateAssignNAD(Double delay, Int64 positionInTable, ILinSlave assignedController, Int64 newNAD);

        /// <summary>
        /// byte_ carries a trailing underscore because byte is a C# keyword and cannot be a plain
        /// parameter name.
        /// </summary>
        IConditionalChangeNAD CreateConditionalChangeNAD(Double delay, Int64 positionInTable, ILinSlave assignedController, Int64 byte_, Int64 id, Int64 invert, Int64 mask, Int64 newNAD);

        IDataDumpEntry CreateDataDumpEntry(Double delay, Int64 positionInTable, ILinSlave assignedController, Int64[] byteValues);

        /// <summary>
        /// Free-format entries name no slave and take only raw byte values.
        /// </summary>
        IFreeFormat CreateFreeFormat(Double delay, Int64 positionInTable, Int64[] byteValues);

        ISaveConfigurationEntry CreateSaveConfigurationEntry(Double delay, Int64 positionInTable, ILinSlave assignedController);

        IUnassignFrameID CreateUnassignFrameID(Double delay, Int64 positionInTable, ILinSlave assignedController, ILinFrameTriggering unassignedFrameTriggering);

        IScheduleTableEntry GetTableEntry(Int64 positionInTable);

        List<IScheduleTableEntry> TableEntrys { get; }
    }

    #endregion ILinScheduleTable
}
