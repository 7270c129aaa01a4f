/*
 * Extends INmNode with optional CAN message timing doubles and lower and upper CAN ID longs.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICanNmNode : INmNode
    {
        #region Properties

        double? NmMsgCycleOffset { get; set; }
        double? NmMsgReducedTime { get; set; }
        long? LowerCanID { get; set; }
        long? UpperCanID { get; set; }

        #endregion
    }
}
