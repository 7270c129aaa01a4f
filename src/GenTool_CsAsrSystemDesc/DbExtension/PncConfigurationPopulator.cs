/*
 * Reads one PNC configuration section. The constructor asks the system manager to create the
 * configuration. GetDataPopulator then hands the vector length, vector offset and
 * adjust-identifiers flag to small nested populators, which parse the text into that
 * configuration. Each PNC-CLUSTER goes to a PncClusterPopulator. The PNC-CLUSTERS wrapper returns
 * this populator, so its cluster children are also dispatched here.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class PncConfigurationPopulator : DataPopulator 
    {
        private const string ADJUST_PNC_IDENTIFIERS = "ADJUST-PNC-IDENTIFIERS";
        private const string PNC_CLUSTER = "PNC-CLUSTER";
        private const string PNC_CLUSTERS = "PNC-CLUSTERS";
        private const string PNC_VECTOR_LENGTH = "PNC-VECTOR-LENGTH";
        private const string PNC_VECTOR_OFFSET = "PNC-VECTOR-OFFSET";
        private readonly IPncConfiguration currentPncConfiguration;
        private readonly ISystemManager systemManager;
        public PncConfigurationPopulator(ISystemManager systemManager)
        {
            // The configuration is created at construction, so each populator instance adds one
            // configuration to the system manager even if the section is empty.
            currentPncConfiguration = systemManager.CreatePncConfiguration();
            this.systemManager = systemManager;
        }
        /// <summary>
        /// Exact, case-sensitive name matching. The three scalar elements each get a new nested
        /// populator bound to the same configuration, and anything unrecognised falls to the base
        /// class.
        /// </summary>
        public override DataPopulator GetDataPopulator(String element)
        {
            if (element == PNC_VECTOR_LENGTH) {
                return new PncConfigurationPopulator.PncVectorLengthPopulator(currentPncConfiguration);
            }
            if (element == PNC_VECTOR_OFFSET) {
                return new PncConfigurationPopulator.PncVectorOffsetPopulator(currentPncConfiguration);
            }
            if (element == ADJUST_PNC_IDENTIFIERS) {
                return new PncConfigurationPopulator.AdjustPncIdentifiersPopulator(currentPncConfiguration);
            }
            // Returning this makes the wrapper transparent, so its PNC-CLUSTER children reach the
            // branch below.
            if (element == PNC_CLUSTERS) {
                return this;
            }
            if (element == PNC_CLUSTER) {
                return new PncClusterPopulator(currentPncConfiguration, systemManager);
            }
            return base.GetDataPopulator(element);
        }
        #region --- PncVectorLengthPopulator ---
        /// <summary>
        /// Parses the length with long.TryParse, which accepts surrounding white space and a
        /// leading sign. For example, " 64 " sets 64, while "64a" or a number beyond the long range
        /// leaves the length unchanged and throws nothing.
        /// </summary>
        private class PncVectorLengthPopulator : DataPopulator 
        {
            private readonly IPncConfiguration currentPncConfiguration;
            public PncVectorLengthPopulator(IPncConfiguration currentPncConfiguration)
            {
                this.currentPncConfiguration = currentPncConfiguration;
            }
            public override String ElementValue
            {set{
                        long val;
                        if (long.TryParse(value, out val)) {
                            currentPncConfiguration.PncVectorLength = val;
                        }
                    }
            }
        }
        #endregion
        #region --- PncVectorOffsetPopulator ---
        /// <summary>
        /// Same parsing rules as the length. For example, "-8" parses and is stored as -8, because
        /// no range check is made here.
        /// </summary>
        private class PncVectorOffsetPopulator : DataPopulator 
        {
            private readonly IPncConfiguration currentPncConfiguration;
            public PncVectorOffsetPopulator(IPncConfiguration currentPncConfiguration)
            {
                this.currentPncConfiguration = currentPncConfiguration;
            }
            public override String ElementValue
            {set{
                        long val;
                        if (long.TryParse(value, out val)) {
                            currentPncConfiguration.PncVectorOffset = val;
                        }
                    }
            }
        }
        #endregion
        #region --- AdjustPncIdentifiersPopulator ---
        /// <summary>
        /// Uses Boolean.TryParse, which accepts "true" or "false" in any letter case, with
        /// surrounding white space. "1" or "yes" fail, leaving the flag as it was.
        /// </summary>
        private class AdjustPncIdentifiersPopulator : DataPopulator 
        {
            private readonly IPncConfiguration currentPncConfiguration;
            public AdjustPncIdentifiersPopulator(IPncConfiguration currentPncConfiguration)
            {
                this.currentPncConfiguration = currentPncConfiguration;
            }
            public override String ElementValue
            {set{
                        bool val;
                        if (Boolean.TryParse(value, out val)) {
                            currentPncConfiguration.AdjustPncIdentifiers = val;
                        }
                    }
            }
        }
        #endregion
    }
}
