/*
 * An assignment timing entry carrying a new NAD value as a required long.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IAssignNadTiming : IAssignmentTimingType, IRelativelyScheduledTiming
	{
		long NewNad
		{
			get;
		}
    }
}
