/*
 * Declares a schedule-table entry that, besides the delay and position from its base, names the
 * LIN slave it is assigned to.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinConfigurationEntry

#pragma warning disable CA1040 // Avoid empty interfaces

    public interface ILinConfigurationEntry : IScheduleTableEntry
#pragma warning restore CA1040 // Avoid empty interfaces
    {
        ILinSlave AssignedController { get; }
    }

    #endregion ILinConfigurationEntry
}
