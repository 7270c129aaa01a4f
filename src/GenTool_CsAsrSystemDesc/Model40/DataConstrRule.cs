/*
 * Holds one constraint rule as a pair of limits in either the physical domain (double) or the
 * internal domain (long). The constructor overload picks the domain and gives the lower and upper
 * limit the same interval type; the other domain stays null. Physical limits are read-only after
 * construction. Internal limits, their interval types and their text forms can be changed later.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class DataConstrRule : ArObject, IDataConstrRule
    {
        private IntervalType? physConstrsLowerLimitIntervalType = null;
        private double? physConstrsLowerLimit = null;
        private IntervalType? physConstrsUpperLimitIntervalType = null;
        private double? physConstrsUpperLimit = null;
        private IntervalType? internalConstrsLowerLimitIntervalType = null;
        private long? internalConstrsLowerLimit = null;
        private IntervalType? internalConstrsUpperLimitIntervalType = null;
        private long? internalConstrsUpperLimit = null;
        /// <summary>
        /// The text forms are separate from the numeric internal limits. Neither constructor sets
        /// them; they change only through their setters.
        /// </summary>
        private string internalConstrsLowerLimitText = "";
        private string internalConstrsUpperLimitText = "";

	/// <summary>
	/// Physical-domain overload. Integer arguments bind to the long overload instead, because long?
	/// is the better conversion target, so callers must pass double values to reach this one.
	/// </summary>
	public DataConstrRule(IntervalType intervalType, double? lowerLimit, double? upperLimit)
        {
            this.physConstrsLowerLimitIntervalType = intervalType;
            this.physConstrsLowerLimit = lowerLimit;
            this.physConstrsUpperLimitIntervalType = intervalType;
            this.physConstrsUpperLimit = upperLimit;
        }

        /// <summary>
        /// Internal-domain overload. A null limit leaves that side without a value, but its
        /// interval type is still stored.
        /// </summary>
        public DataConstrRule(IntervalType intervalType, long? lowerLimit, long? upperLimit)
        {
            this.internalConstrsLowerLimitIntervalType = intervalType;
            this.internalConstrsLowerLimit = lowerLimit;
            this.internalConstrsUpperLimitIntervalType = intervalType;
            this.internalConstrsUpperLimit = upperLimit;
        }

        /// <summary>
        /// The physical getters have no setters, so these values can change only by building a new
        /// rule.
        /// </summary>
        public IntervalType? PhysConstrsLowerLimitIntervalType
        {
            get
            {
                return this.physConstrsLowerLimitIntervalType;
            }
        }

        public double? PhysConstrsLowerLimit
        {
            get
            {
                return this.physConstrsLowerLimit;
            }
        }

        public IntervalType? PhysConstrsUpperLimitIntervalType
        {
            get
            {
                return this.physConstrsUpperLimitIntervalType;
            }
        }

        public double? PhysConstrsUpperLimit
        {
            get
            {
                return this.physConstrsUpperLimit;
            }
        }

        /// <summary>
        /// The internal side is settable field by field, so its lower and upper interval types can
        /// differ after construction even though both constructors set them equal.
        /// </summary>
        public IntervalType? InternalConstrsLowerLimitIntervalType
        {
            get
            {
                return this.internalConstrsLowerLimitIntervalType;
            }
            set
            {
                this.internalConstrsLowerLimitIntervalType = value;
            }
        }

        public long? InternalConstrsLowerLimit
        {
            get
            {
                return this.internalConstrsLowerLimit;
            }
            set
            {
                this.internalConstrsLowerLimit = value;
            }
        }

        public string InternalConstrsLowerLimitText
        {
            get
            {
                return this.internalConstrsLowerLimitText;
            }
            set
            {
                this.internalConstrsLowerLimitText = value;
            }
        }

        public IntervalType? InternalConstrsUpperLimitIntervalType
        {
            get
            {
                return this.internalConstrsUpperLimitIntervalType;
            }
            set
            {
                this.internalConstrsUpperLimitIntervalType = value;
            }
        }

        public long? InternalConstrsUpperLimit
        {
            get
            {
                return this.internalConstrsUpperLimit;
            }
            set
            {
                this.internalConstrsUpperLimit = value;
            }
        }

        public string InternalConstrsUpperLimitText
        {
            get
            {
                return this.internalConstrsUpperLimitText;
            }
            set
            {
                this.internalConstrsUpperLimitText = value;
            }
        }
    }
}
