/*
 * One scale of a compu method. Label, symbol, mask and numeric limits are read-only, while
 * descriptions, text limits and interval types stay settable. Desc is a SortedDictionary, so its
 * keys enumerate in sorted order.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface ICompuScale
    {
        #region Properties
        string ShortLabel { get; }
        string Symbol{ get; }
        SortedDictionary<string, string> Desc { get; set; }
        long? Mask { get; }
        long? LowerLimit { get; }
        long? UpperLimit { get; }
        string LowerLimitText { get; set; }
        string UpperLimitText { get; set; }
        IntervalType? LowerLimitIntervalType { get; set; }
        IntervalType? UpperLimitIntervalType { get; set; }

        #endregion
    }
}
