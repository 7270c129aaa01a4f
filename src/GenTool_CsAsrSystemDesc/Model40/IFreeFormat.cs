namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FreeFormat
     * 
     * Specializations of:
     *   FreeFormatEntry
     * 
     * Super Classes:
     *   FreeFormatEntry, ScheduleTableEntry, ArObject
     */
    public interface IFreeFormat :
        IFreeFormatEntry, IScheduleTableEntry, IArObject
    {
        /// <summary>
        /// Each byte value is stored as a long. The type itself does not limit entries to the range
        /// 0 to 255.
        /// </summary>
        long[] ByteValues { get; }
    }
}
