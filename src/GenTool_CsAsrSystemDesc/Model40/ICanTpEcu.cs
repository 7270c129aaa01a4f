/*
 * Per-ECU CAN Tp entry pairing an ECU instance with an optional main-function cycle time.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICanTpEcu : IArObject, IExtractable
    {
        #region Properties

        double? CycleTimeMainFunction { get; }
        IEcuInstance EcuInstance { get; }

        #endregion
    }
}
