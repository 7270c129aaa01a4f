/*
 * A relatively scheduled LIN timing that names the frame triggering to unassign.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IUnassignFrameIdTiming : IAssignmentTimingType, IRelativelyScheduledTiming
	{
		ILinFrameTriggering UnassignedFrameTriggering { get; }
	}
}
