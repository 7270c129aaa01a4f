/*
 * A LIN configuration entry naming the frame triggering to assign.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public interface IAssignFrameID : ILinConfigurationEntry, IScheduleTableEntry, IArObject
	{
		ILinFrameTriggering AssignedFrameTriggering { get; }
	}
}
