/*
 * Cycle repetition in powers of two; declared order gives ints 0 to 6, so CycleRepetition8 is 3,
 * not 8.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public enum CycleRepetitionType
	{
		CycleRepetition1,
		CycleRepetition2,
		CycleRepetition4,
		CycleRepetition8,
		CycleRepetition16,
		CycleRepetition32,
		CycleRepetition64,
	}
}
