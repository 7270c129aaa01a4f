
/*
 * Schedule table entry carrying raw byte values. The caller's array is stored by reference, so
 * later changes to it show through ByteValues.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    class FreeFormat : ScheduleTableEntry, IFreeFormat
    {
        private readonly long[] byteValues;
        public FreeFormat(double delay, long positionInTable, long[] byteValues)
            : base(delay, positionInTable)
        {
            this.byteValues = byteValues;
        }

        public long[] ByteValues
        {
            get { return this.byteValues; }
        }
    }
}
