/*
 * Stores a time value with optional tolerance bounds, all of which start as blank.
 */
using System;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    public class TimeRangeType
    {
        public string Value = "";
        /// <summary>
        /// Null means no relative tolerance was given.
        /// </summary>
        public Int64? ToleranceRelative = null;
        public string ToleranceMinValue = "";
        public string ToleranceMaxValue = "";
    }
}
