/*
 * Describes a floating-point primitive type: the compu method goes to the base, and the optional
 * invalid value, the lower and upper limits and the encoding are fixed at construction.
 */
namespace GenTool_CsAsrSystemDesc.Model {
    internal class RealType : PrimitiveType, IRealType {
        private readonly RealTypeEncoding encoding;
        /// <summary>
        /// Null means no invalid value was supplied; the limits, by contrast, are always present.
        /// </summary>
        private readonly double? invalidValue = null;
        /// <summary>
        /// Stored as given; nothing here checks lowerLimit against upperLimit, or the invalid value
        /// against either limit.
        /// </summary>
        private readonly double lowerLimit;
        private readonly double upperLimit;

        public RealType(string package, string shortName, string desc, ICompuMethod compuMethod, double? invalidValue,
            double lowerLimit, double upperLimit, RealTypeEncoding encoding)
            : base(package, shortName, desc, compuMethod) {
            this.invalidValue = invalidValue;
            this.lowerLimit = lowerLimit;
            this.upperLimit = upperLimit;
            this.encoding = encoding;
        }

        public double? InvalidValue {
            get { return invalidValue; }
        }

        public double LowerLimit {
            get { return lowerLimit; }
        }

        public double UpperLimit {
            get { return upperLimit; }
        }

        public RealTypeEncoding Encoding {
            get { return encoding; }
        }
    }
}
