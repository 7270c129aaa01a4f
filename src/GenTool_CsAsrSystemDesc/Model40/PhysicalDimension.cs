/*
 * Describes a physical dimension as optional exponents of seven base quantities: length, mass,
 * time, current, temperature, molar amount and luminous intensity. All exponents are fixed at
 * construction and exposed read-only. ECU usage is tracked by an Extractable built with no
 * arguments. A null exponent means none was given; it is not turned into zero here.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    internal class PhysicalDimension : Identifiable, IPhysicalDimension
    {
        /// <summary>
        /// RegisterEcu and RegisteredEcus only forward to this object.
        /// </summary>
        private readonly Extractable extractable;

        /// <summary>
        /// Doubles allow fractional exponents. A velocity, for example, would pass lengthExp 1 and
        /// timeExp -1 and leave the others null or zero.
        /// </summary>
        private readonly double? lengthExp = null;

        private readonly double? massExp = null;

        private readonly double? timeExp = null;

        private readonly double? currentExp = null;

        private readonly double? temperatureExp = null;

        private readonly double? molarAmountExp = null;

        private readonly double? luminousIntensityExp = null;

        /// <summary>
        /// There are no checks: each exponent is stored as passed, in parameter order, so swapping
        /// two arguments silently swaps the quantities.
        /// </summary>
        public PhysicalDimension(string package, string shortName, string desc,
            double? lengthExp, double? massExp, double? timeExp, double? currentExp, double? temperatureExp,
            double? molarAmountExp, double? luminousIntensityExp)
            : base(package, shortName, desc)
        {
            extractable = new Extractable();

            this.lengthExp = lengthExp;

            this.massExp = massExp;

            this.timeExp = timeExp;

            this.currentExp = currentExp;

            this.temperatureExp = temperatureExp;

            this.molarAmountExp = molarAmountExp;

            this.luminousIntensityExp = luminousIntensityExp;
        }

        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return extractable.RegisteredEcus;
            }
        }

        public double? LengthExp
        {
            get
            {
                return lengthExp;
            }
        }

        public double? MassExp
        {
            get
            {
                return massExp;
            }
        }

        public double? TimeExp
        {
            get
            {
                return timeExp;
            }
        }

        public double? CurrentExp
        {
            get
            {
                return currentExp;
            }
        }

        public double? TemperatureExp
        {
            get
            {
                return temperatureExp;
            }
        }

        public double? MolarAmountExp
        {
            get
            {
                return molarAmountExp;
            }
        }

        public double? LuminousIntensityExp
        {
            get
            {
                return luminousIntensityExp;
            }
        }
    }
}
