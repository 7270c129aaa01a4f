/*
 * Describes a named set of FlexRay transport connection limits. It points to an owning
 * IFlexrayTpConfig through Parent and exposes each value as a read-only getter matching a
 * parameter of CreateFlexrayTpConnectionControl.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   FlexrayTpConnectionControl
     * 
     * Indirect Sub-classes:
     *   FlexrayTpConnectionControlConditional
     * 
     * Super Classes:
     *   Identifiable
     */
    public interface IFlexrayTpConnectionControl:
        IIdentifiable, IReferrable, IArObject, IExtractable
    {
        IFlexrayTpConfig Parent { get; }
        /// <summary>
        /// Every value getter is nullable, so null means the value was not given. The time and
        /// timeout values are double?, and the Max values and SeparationCycleExponent are long?.
        /// </summary>
        TpAckType? AckType { get; }
        long? MaxAr { get; }
        long? MaxAs { get; }
        long? MaxBufferSize { get; }
        long? MaxFcWait { get; }
        long? MaxFrIf { get; }
        long? MaxNumberOfNPduPerCycle { get; }
        long? MaxRetries { get; }
        long? SeparationCycleExponent { get; }
        double? TimeBr { get; }
        double? TimeBuffer { get; }
        double? TimeFrIf { get; }
        double? TimeoutAr { get; }
        double? TimeoutAs { get; }
        double? TimeoutBs { get; }
        double? TimeoutCr { get; }
    }
}
