/*
 * Adds no state or behavior to LinConfigurationEntry; its constructor only forwards delay, table
 * position and assigned slave.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class SaveConfigurationEntry : LinConfigurationEntry, ISaveConfigurationEntry
    {
        public SaveConfigurationEntry(double delay, long positionInTable, ILinSlave assignedController) : base(delay, positionInTable, assignedController)
        {
        }
    }
}
