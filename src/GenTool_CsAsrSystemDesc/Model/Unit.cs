/*
 * Describes a unit by a display name, a factor, an offset and the physical dimension it belongs
 * to, all fixed at construction. Its ECU registration goes to an Extractable helper that, unlike
 * PhysicalDimension's, is given that dimension as a nested extractable.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    class Unit : Identifiable, IUnit
    {
        private readonly Extractable extractable;
        private readonly string displayName;
        /// <summary>
        /// Factor and offset are only stored, either may be null, and this class computes no
        /// conversion from them.
        /// </summary>
        private readonly double? factorSiToUnit = null;
        private readonly double? offsetSiToUnit = null;
        private readonly IPhysicalDimension physicalDimension;

        public Unit(string package, string shortName, string desc, string displayName,
            double? factorSiToUnit, double? offsetSiToUnit, IPhysicalDimension physicalDimension) :
            base(package, shortName, desc)
        {
            // The same dimension instance is both the helper's only nested extractable and the
            // value that PhysicalDimension returns.
            extractable = new Extractable(new IExtractable[] { physicalDimension });
            this.displayName = displayName;
            this.factorSiToUnit = factorSiToUnit;
            this.offsetSiToUnit = offsetSiToUnit;
            this.physicalDimension = physicalDimension;
        }

        // IExtractable
        public void RegisterEcu(IEcuInstance ecuInstance) => extractable.RegisterEcu(ecuInstance);
        public List<IEcuInstance> RegisteredEcus => extractable.RegisteredEcus;

        //IUnit
        public string DisplayName => displayName;
        public double? FactorSiToUnit => factorSiToUnit;
        public double? OffsetSiToUnit => offsetSiToUnit;
        public IPhysicalDimension PhysicalDimension => physicalDimension;
    }
}
