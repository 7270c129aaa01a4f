/*
 * One constraint rule. Its physical limits are read-only doubles, its internal limits are settable
 * longs, and each limit has its own optional interval type.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IDataConstrRule
    {
        #region Properties
        IntervalType? PhysConstrsLowerLimitIntervalType { get; }
        double? PhysConstrsLowerLimit { get; }
        IntervalType? PhysConstrsUpperLimitIntervalType { get; }
        double? PhysConstrsUpperLimit { get; }

        IntervalType? InternalConstrsLowerLimitIntervalType { get; set; }
        long? InternalConstrsLowerLimit { get; set; }
        IntervalType? InternalConstrsUpperLimitIntervalType { get; set; }
        long? InternalConstrsUpperLimit { get; set; }
        /// <summary>
        /// Text forms of the internal limits, settable next to the numeric long limits.
        /// </summary>
        string InternalConstrsLowerLimitText { get; set; }
        string InternalConstrsUpperLimitText { get; set; }
        #endregion
    }
}
