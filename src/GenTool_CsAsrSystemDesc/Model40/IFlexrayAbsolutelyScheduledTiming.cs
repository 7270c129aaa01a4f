/*
 * An absolute FlexRay schedule entry with base cycle, cycle repetition and slot ID, all read-only.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IFlexrayAbsolutelyScheduledTiming
    {
        #region Properties

        long BaseCycle { get; }
        CycleRepetitionType CycleRepetition { get; }
        long SlotID { get; }

        #endregion
    }
}
