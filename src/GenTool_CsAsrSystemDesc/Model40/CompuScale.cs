/*
 * Describes one scale of a computation method. The short label, symbol, optional mask and integer
 * lower and upper limits are fixed at construction. Text limits and interval types, used by text
 * and float interval scales, can be set later. The description is stored as a sorted map that is
 * only created when the given text is not blank, so Desc stays null for an empty description.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class CompuScale : ArObject, ICompuScale
    {
        /// <summary>
        /// Null means no description. The constructor stores a non-blank text under the
        /// empty-string key, and the setter can replace the whole map.
        /// </summary>
        private SortedDictionary<string, string> desc = null;

        #region CompuScale attributes

        private readonly string shortLabel = "";

        private readonly string symbol = "";

        /// <summary>
        /// Null when the scale has no mask; like both limits below, it cannot change after
        /// construction.
        /// </summary>
        private readonly long? mask = null;

        private readonly long? lowerLimit = null;

        private readonly long? upperLimit = null;
        #endregion

        #region TextScale attributes

        /// <summary>
        /// These start as empty strings rather than null, so a scale that never sets them reports
        /// empty text limits.
        /// </summary>
        private string lowerLimitText = "";
        private string upperLimitText = "";
        #endregion

        #region FloatIntervalScale attributes

        /// <summary>
        /// Null until set; only the setters below change these.
        /// </summary>
        private IntervalType? lowerLimitIntervalType = null;
        private IntervalType? upperLimitIntervalType = null;
        #endregion

        public CompuScale(string shortLabel, string symbol, string desc, long? mask, long? lowerLimit, long? upperLimit)
        {
            this.shortLabel = shortLabel;
            this.symbol = symbol;
            this.mask = mask;
            this.lowerLimit = lowerLimit;
            this.upperLimit = upperLimit;

            // A null desc throws NullReferenceException here. Whitespace-only text such as "  "
            // counts as blank and leaves Desc null, while non-blank text is stored untrimmed.
            if (desc.Trim() != "")
            {
                this.desc = new SortedDictionary<string, string>();
                this.desc.Add("", desc);
            }
        }

        public string ShortLabel
        {
            get
            {
                return shortLabel;
            }
        }

        public string Symbol
        {
            get
            {
                return symbol;
            }
        }

        public SortedDictionary<string, string> Desc
        {
            get
            {
                return desc;
            }
            set
            {
                desc = value;
            }
        }

        public long? Mask
        {
            get
            {
                return mask;
            }
        }

        public long? LowerLimit
        {
            get
            {
                return lowerLimit;
            }
        }

        public long? UpperLimit
        {
            get
            {
                return upperLimit;
            }
        }

        public string LowerLimitText
        {
            get
            {
                return lowerLimitText;
            }
            set
            {
                lowerLimitText = value;
            }
        }

        public string UpperLimitText
        {
            get
            {
                return upperLimitText;
            }
            set
            {
                upperLimitText = value;
            }
        }

        public IntervalType? LowerLimitIntervalType
        {
            get
            {
                return lowerLimitIntervalType;
            }
            set
            {
                lowerLimitIntervalType = value;
            }
        }

        public IntervalType? UpperLimitIntervalType
        {
            get
            {
                return upperLimitIntervalType;
            }
            set
            {
                upperLimitIntervalType = value;
            }
        }
    }
}
