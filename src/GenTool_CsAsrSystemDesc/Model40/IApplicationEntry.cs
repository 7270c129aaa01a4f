/*
 * A schedule table entry that refers to one LIN frame triggering.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public interface IApplicationEntry : IScheduleTableEntry, IArObject
	{
		ILinFrameTriggering FrameTriggering { get; }
	}
}
