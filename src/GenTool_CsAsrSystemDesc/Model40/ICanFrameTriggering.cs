/*
 * Describes a CAN frame triggering. Addressing mode and identifier are read-only, while FD
 * support, rx and tx behaviour and the two masks are nullable settable values that may carry no
 * value.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICanFrameTriggering : IFrameTriggering, IExtractable
    {

        #region Properties

        CanAddressingMode AddressingMode { get; }
        bool? CanFDFrameSupport { get; set; }
        CanFrameRxBehavior? CanFrameRxBehavior { get; set; }
        CanFrameTxBehavior? CanFrameTxBehavior { get; set; }
        long Identifier { get; }
        long? RxMask { get; set; }
        long? TxMask { get; set; }

        #endregion
    }
}
