// Small working replacement of the maker's Vector.COMdbLib, written from its callers in this project.
// LIN schedule tables and their slots, one class per kind of entry.

namespace Vector.COMdbLib
{
    class LINScheduleTable : ILINScheduleTable
    {
        public string Name { get; set; } = "";
        internal ObjectSet<ILINScheduleTableSlot> Entries { get; } = new ObjectSet<ILINScheduleTableSlot>();
        public ICOMdbLibObjectSet<ILINScheduleTableSlot> Slots { get { return Entries; } }
    }

    abstract class ScheduleTableSlot : ILINScheduleTableSlot
    {
        // delay in ms
        public double SlotDelay { get; set; }
        public ILINFrame LINFrame { get; set; }

        // the 8 data bytes sent in the frame of a command entry
        internal byte[] Data { get; } = new byte[8];

        public byte[] GetDataBytes()
        {
            return (byte[])Data.Clone();
        }
    }

    class UnconditionalFrameSlot : ScheduleTableSlot, IUnconditionalFrameSlot
    {
        public ILINUnconditionalFrame LINUnconditionalFrame { get; set; }
    }

    class DiagnosticFrameSlot : ScheduleTableSlot, IDiagnosticFrameSlot
    {
        public ILINFrame DiagnosticFrame { get { return LINFrame; } }
    }

    class EventTriggeredFrameSlot : ScheduleTableSlot, IEventTriggeredFrameSlot
    {
        public ILINEventTriggeredFrame LINEventTriggeredFrame { get; set; }
    }

    class SporadicFrameSlot : ScheduleTableSlot, ISporadicFrameSlot
    {
        public ILINSporadicFrame LINSporadicFrame { get; set; }
    }

    class AssignFrameIdSlot : ScheduleTableSlot, IAssignFrameIdSlot
    {
        public ILINSlaveNode LINSlaveNode { get; set; }
        public ILINFrame FrameToAssign { get; set; }
    }

    class UnassignFrameIdSlot : ScheduleTableSlot, IUnassignFrameIdSlot
    {
        public ILINSlaveNode LINSlaveNode { get; set; }
        public ILINFrame FrameToUnassign { get; set; }
    }

    class AssignNADSlot : ScheduleTableSlot, IAssignNADSlot
    {
        public ILINSlaveNode LINSlaveNode { get; set; }
    }

    class ConditionalChangeNADSlot : ScheduleTableSlot, IConditionalChangeNADSlot
    {
        public uint NAD { get; set; }
        public uint ID { get; set; }
        public uint ByteIndex { get; set; }
        public uint Mask { get; set; }
        public uint Invert { get; set; }
        public uint NewNAD { get; set; }
    }

    class FreeFormatSlot : ScheduleTableSlot, IFreeFormatSlot
    {
        public byte Data0 { get { return Data[0]; } }
        public byte Data1 { get { return Data[1]; } }
        public byte Data2 { get { return Data[2]; } }
        public byte Data3 { get { return Data[3]; } }
        public byte Data4 { get { return Data[4]; } }
        public byte Data5 { get { return Data[5]; } }
        public byte Data6 { get { return Data[6]; } }
        public byte Data7 { get { return Data[7]; } }
    }

    class DataDumpSlot : ScheduleTableSlot, IDataDumpSlot
    {
        public ILINSlaveNode LINSlaveNode { get; set; }
        public byte D1 { get { return Data[3]; } }
        public byte D2 { get { return Data[4]; } }
        public byte D3 { get { return Data[5]; } }
        public byte D4 { get { return Data[6]; } }
        public byte D5 { get { return Data[7]; } }
    }

    class AssignFrameIdRangeSlot : ScheduleTableSlot, IAssignFrameIdRangeSlot
    {
        public ILINSlaveNode LINSlaveNode { get; set; }
        public uint FrameIndex { get; set; }
        internal ushort[] PIDs { get; } = new ushort[4];

        public void GetFramePID1(ref ushort pid) { pid = PIDs[0]; }
        public void GetFramePID2(ref ushort pid) { pid = PIDs[1]; }
        public void GetFramePID3(ref ushort pid) { pid = PIDs[2]; }
        public void GetFramePID4(ref ushort pid) { pid = PIDs[3]; }
    }

    class SaveConfigurationSlot : ScheduleTableSlot, ISaveConfigurationSlot
    {
        public ILINSlaveNode LINSlaveNode { get; set; }
    }
}
