/*
 * Holds one scale constraint: a lower and an upper limit, each with its own interval type, and a
 * validity value. The limits and interval types are nullable and start null. Validity is a plain
 * enum field, so when never set it reads as the enum's zero value.
 */
using GenTool_CsAsrSystemDesc;

namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class ScaleConstr : IScaleConstr
    {
        /// <summary>
        /// Unlike the limits, this is not nullable, so an unset constraint cannot be told apart
        /// from one set to the zero-valued validity.
        /// </summary>
        private ScaleConstrValidity validity;
        private double? lowerLimit = null;
        private IntervalType? lowerLimitIntervalType = null;
        private double? upperLimit = null;
        private IntervalType? upperLimitIntervalType = null;

        public ScaleConstr()
        {
        }

        /// <summary>
        /// The setters store values as given, so a lower limit above the upper one is accepted.
        /// </summary>
        public double? LowerLimit
        {
            get
            {
                return lowerLimit;
            }
            set
            {
                lowerLimit = value;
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

        public double? UpperLimit
        {
            get
            {
                return upperLimit;
            }
            set
            {
                upperLimit = value;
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

        public ScaleConstrValidity Validity
        {
            get
            {
                return validity;
            }
            set
            {
                validity = value;
            }
        }
    }
}
