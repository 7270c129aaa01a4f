/*
 * Maps the text of a BIT-COUNTING-POLICY element onto the BitCountingPolicy of the cluster given
 * at construction, and recognises only MONOTONE and SAWTOOTH.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    /// <summary>
    /// BIT-COUNTING-POLICY populator.
    /// </summary>
    class BitCountingPolicyPopulator : PropertyPopulator
    {
        private const string BIT_COUNTING_POLICY__MONOTONE = "MONOTONE";
        private const string BIT_COUNTING_POLICY__SAWTOOTH = "SAWTOOTH";

        /// <summary>
        /// Cluster that receives the policy; it is set once in the constructor.
        /// </summary>
        private readonly ICluster currentCluster;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="currentCluster">current Cluster</param>
        public BitCountingPolicyPopulator(ICluster currentCluster)
        {
            this.currentCluster = currentCluster;
        }

        /// <see cref="DataPopulator.ElementValue"/>
        public override string ElementValue
        {
            set
            {
                // The comparison is exact and case-sensitive, so any other text, including
                // "monotone", leaves the cluster's current policy unchanged.
                if (value == BIT_COUNTING_POLICY__MONOTONE)
                {
                    currentCluster.BitCountingPolicy =
                        BitCountingPolicy.Monotone;
                }
                else if (value == BIT_COUNTING_POLICY__SAWTOOTH)
                {
                    currentCluster.BitCountingPolicy =
                        BitCountingPolicy.Sawtooth;
                }
            }
        }
    }
}
