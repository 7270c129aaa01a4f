/*
 * Relatively scheduled timing that names the controller an assignment targets.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IAssignmentTimingType : IRelativelyScheduledTiming
	{
		ICommunicationController AssignedController
		{
			get;
		}
    }
}
