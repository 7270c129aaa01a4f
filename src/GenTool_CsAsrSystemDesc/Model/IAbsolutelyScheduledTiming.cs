/*
 * Absolute schedule position: base cycle, cycle repetition and slot id, all required, read-only
 * values.
 */
namespace GenTool_CsAsrSystemDesc.Model
{
	public interface IAbsolutelyScheduledTiming
	{
		long BaseCycle
		{
			get;
		}

		CycleRepetitionType CycleRepetition
		{
			get;
		}

		long SlotID
		{
			get;
		}
	}
}
