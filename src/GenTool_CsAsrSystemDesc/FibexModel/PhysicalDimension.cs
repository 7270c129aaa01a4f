/*
 * Describes a physical dimension as seven exponents, one per base quantity: length, mass, time,
 * current, temperature, molar amount and luminous intensity. Each is a nullable double and stays
 * null until set. For example, setting length to 1 and time to -2 describes acceleration.
 */
namespace GenTool_CsAsrSystemDesc.FibexModel
{
    internal class PhysicalDimension : NamedElement, IPhysicalDimension
    {
        double? lengthExp;
        double? massExp;
        double? timeExp;
        double? currentExp;
        double? temperatureExp;
        double? molarAmountExp;
        double? luminousIntensityExp;

        public PhysicalDimension(string id) : base(id) {}

        public double? LengthExp
        {
            get { return lengthExp; }
            set { lengthExp = value; }
        }

        public double? MassExp
        {
            get { return massExp; }
            set { massExp = value; }
        }

        public double? TimeExp
        {
            get { return timeExp; }
            set { timeExp = value; }
        }

        public double? CurrentExp
        {
            get { return currentExp; }
            set { currentExp = value; }
        }

        public double? TemperatureExp
        {
            get { return temperatureExp; }
            set { temperatureExp = value; }
        }

        public double? MolarAmountExp
        {
            get { return molarAmountExp; }
            set { molarAmountExp = value; }
        }

        public double? LuminousIntensityExp
        {
            get { return luminousIntensityExp; }
            set { luminousIntensityExp = value; }
        }
    }
}
