/*
 * An assignment timing entry carrying the LIN frame triggering to be assigned.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IAssignFrameIdTiming : IAssignmentTimingType, IRelativelyScheduledTiming
	{
		ILinFrameTriggering AssignedFrameTriggering
		{
			get;
		}
    }
}
