/*
 * Fills a physical dimension from its element. The ID attribute fetches the dimension from the
 * system manager, marks it resolved and, on first use, caches reflection handles for its seven
 * exponent properties in static fields shared by all instances. Each exponent child element then
 * gets a DoubleValuePopulator that writes through one of those handles, and other names fall back
 * to RootObjectPopulator. The ID must arrive before any child, because until then children and
 * other attributes are ignored.
 */
using System.Reflection;
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    /// <summary>
    /// IPhysicalDimension populator.
    /// </summary>
    class PhysicalDimensionPopulator : RootObjectPopulator
    {
        private const string LENGTH_EXP = "LENGTH-EXP";
        private const string MASS_EXP = "MASS-EXP";
        private const string TIME_EXP = "TIME-EXP";
        private const string CURRENT_EXP = "CURRENT-EXP";
        private const string TEMPERATURE_EXP = "TEMPERATURE-EXP";
        private const string MOLAR_AMOUNT_EXP = "MOLAR-AMOUNT-EXP";
        private const string LUMINOUS_INTENSITY_EXP = "LUMINOUS-INTENSITY-EXP";

        /// <summary>
        /// Static handles for LengthExp through LuminousIntensityExp. They stay null until the
        /// first ID, then come from that first dimension's runtime type and are reused for every
        /// later dimension.
        /// </summary>
        private static PropertyInfo PROP_LENGTH_EXP = null;
        private static PropertyInfo PROP_MASS_EXP = null;
        private static PropertyInfo PROP_TIME_EXP = null;
        private static PropertyInfo PROP_CURRENT_EXP = null;
        private static PropertyInfo PROP_TEMPERATURE_EXP = null;
        private static PropertyInfo PROP_MOLAR_AMOUNT_EXP = null;
        private static PropertyInfo PROP_LUMINOUS_INTENSITY_EXP = null;
        /// <summary>
        /// Dimension chosen by the latest ID attribute; it is null before one arrives.
        /// </summary>
        private IPhysicalDimension currentPhysicalDimension;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="systemManager">System manager</param>
        public PhysicalDimensionPopulator(SystemManager systemManager) :
            base(systemManager)
        {

        }

        /// <see cref="ObjectPopulator.CurrentObject"/>
        protected override INamedElement CurrentObject
        {
            get { return currentPhysicalDimension; }
        }

        /// <see cref="DataPopulator.GetDataPopulator(
        /// System.String)"/>
        public override DataPopulator GetDataPopulator(string element)
        {
            // Null tells DataPopulatorManager to skip this child's whole subtree.
            if (currentPhysicalDimension == null)
            {
                return null;
            }
            // All seven exponents, LENGTH-EXP through LUMINOUS-INTENSITY-EXP, go through double
            // populators.
            if (element == LENGTH_EXP)
            {
                return new DoubleValuePopulator(currentPhysicalDimension,
                    PROP_LENGTH_EXP);
            }
            if (element == MASS_EXP)
            {
                return new DoubleValuePopulator(currentPhysicalDimension,
                    PROP_MASS_EXP);
            }
            if (element == TIME_EXP)
            {
                return new DoubleValuePopulator(currentPhysicalDimension,
                    PROP_TIME_EXP);
            }
            if (element == CURRENT_EXP)
            {
                return new DoubleValuePopulator(currentPhysicalDimension,
                    PROP_CURRENT_EXP);
            }
            if (element == TEMPERATURE_EXP)
            {
                return new DoubleValuePopulator(currentPhysicalDimension,
                    PROP_TEMPERATURE_EXP);
            }
            if (element == MOLAR_AMOUNT_EXP)
            {
                return new DoubleValuePopulator(currentPhysicalDimension,
                    PROP_MOLAR_AMOUNT_EXP);
            }
            if (element == LUMINOUS_INTENSITY_EXP)
            {
                return new DoubleValuePopulator(currentPhysicalDimension,
                    PROP_LUMINOUS_INTENSITY_EXP);
            }
            // Other names go to RootObjectPopulator, which they reach only after a dimension has
            // been selected.
            return base.GetDataPopulator(element);
        }

        /// <see cref="DataPopulator.AttributeValue"/>
        public override string AttributeValue
        {
            set
            {
                if (attribute == ID)
                {
                    // The lookup is by ID through the system manager; a later ID on the same
                    // instance replaces the current dimension.
                    currentPhysicalDimension = systemManager.
                        GetPhysicalDimension(value);
                    currentPhysicalDimension.SetResolved();
                    // A null PROP_LENGTH_EXP means the cache is unfilled. The block assigns all
                    // seven handles at once, and GetProperty yields null for any name the runtime
                    // type lacks.
                    if (PROP_LENGTH_EXP == null)
                    {
                        PROP_LENGTH_EXP = currentPhysicalDimension.GetType().
                            GetProperty("LengthExp");
                        PROP_MASS_EXP = currentPhysicalDimension.GetType().
                            GetProperty("MassExp");
                        PROP_TIME_EXP = currentPhysicalDimension.GetType().
                            GetProperty("TimeExp");
                        PROP_CURRENT_EXP = currentPhysicalDimension.GetType().
                            GetProperty("CurrentExp");
                        PROP_TEMPERATURE_EXP = currentPhysicalDimension.GetType().
                            GetProperty("TemperatureExp");
                        PROP_MOLAR_AMOUNT_EXP = currentPhysicalDimension.GetType().
                            GetProperty("MolarAmountExp");
                        PROP_LUMINOUS_INTENSITY_EXP = currentPhysicalDimension.GetType().
                            GetProperty("LuminousIntensityExp");
                    }
                }
                else
                {
                    // Non-ID attributes that arrive before an ID are dropped instead of reaching
                    // the base with no object.
                    if (currentPhysicalDimension == null)
                    {
                        return;
                    }
                    base.AttributeValue = value;
                }
            }
        }
    }
}
