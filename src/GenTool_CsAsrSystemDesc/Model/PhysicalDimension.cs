/*
 * Stores seven nullable exponents, one for each named base quantity, that together describe a
 * physical dimension. They are fixed in the constructor and read back unchanged. ECU registration
 * goes to an Extractable helper that is given no nested extractables.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    class PhysicalDimension : Identifiable, IPhysicalDimension
    {
        private readonly Extractable extractable;
        /// <summary>
        /// A null exponent is kept as null rather than turned into 0, so readers must handle both
        /// null and zero.
        /// </summary>
        private readonly long? lengthExp = null;
        private readonly long? massExp = null;
        private readonly long? timeExp = null;
        private readonly long? currentExp = null;
        private readonly long? temperatureExp = null;
        private readonly long? molarAmountExp = null;
        private readonly long? luminousIntensityExp = null;

        /// <summary>
        /// The seven long? parameters are positional, so their order must match the fields. A
        /// mix-up compiles without any warning.
        /// </summary>
        public PhysicalDimension(string package, string shortName, string desc,
            long? lengthExp, long? massExp, long? timeExp, long? currentExp,
            long? temperatureExp, long? molarAmountExp, long? luminousIntensityExp) :
            base(package, shortName, desc)
        {
            extractable = new Extractable(new IExtractable[0]);
            this.lengthExp = lengthExp;
            this.massExp = massExp;
            this.timeExp = timeExp;
            this.currentExp = currentExp;
            this.temperatureExp = temperatureExp;
            this.molarAmountExp = molarAmountExp;
            this.luminousIntensityExp = luminousIntensityExp;
        }

        // IExtractable
        public void RegisterEcu(IEcuInstance ecuInstance) => extractable.RegisterEcu(ecuInstance);
        public List<IEcuInstance> RegisteredEcus => extractable.RegisteredEcus;

        //IPhysicalDimension
        public long? LengthExp => lengthExp;
        public long? MassExp => massExp;
        public long? TimeExp => timeExp;
        public long? CurrentExp => currentExp;
        public long? TemperatureExp => temperatureExp;
        public long? MolarAmountExp => molarAmountExp;
        public long? LuminousIntensityExp => luminousIntensityExp;
    }
}
