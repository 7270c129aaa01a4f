/*
 * FlexRay cycle repetition values; each member's name carries the repetition count, from 1 to 64.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
	public enum CycleRepetitionType
	{
		CycleRepetition1,
		CycleRepetition2,
		CycleRepetition4,
		CycleRepetition5,
		CycleRepetition8,
		CycleRepetition10,
		CycleRepetition16,
		CycleRepetition20,
		CycleRepetition32,
		CycleRepetition40,
		CycleRepetition50,
		CycleRepetition64,
	}
}
