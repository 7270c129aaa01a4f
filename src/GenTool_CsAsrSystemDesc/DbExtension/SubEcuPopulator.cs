/*
 * Creates a sub-ECU in the given sub-cluster at construction and fills its short name and TP
 * address from child elements, using two nested populators. The nested ShortNamePopulator is
 * private to this class and differs from the top-level one: it writes the name directly and never
 * switches objects.
 */
using System;

namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class SubEcuPopulator : DataPopulator 
    {
        private const string SHORT_NAME = "SHORT-NAME";
        private const string TP_ADDRESS = "TP-ADDRESS";
        private readonly ISubEcu currentSubEcu;
        public SubEcuPopulator(ISubCluster currentSubCluster)
        {
            // Each populator instance adds one sub-ECU to the sub-cluster, even if no children
            // follow.
            currentSubEcu = currentSubCluster.CreateSubEcu();
        }
        public override DataPopulator GetDataPopulator(String element)
        {
            if (element == SHORT_NAME) {
                return new SubEcuPopulator.ShortNamePopulator(currentSubEcu);
            }
            if (element == TP_ADDRESS) {
                return new SubEcuPopulator.TpAddressPopulator(currentSubEcu);
            }
            return base.GetDataPopulator(element);
        }
        #region --- ShortNamePopulator ---
        /// <summary>
        /// Stores the text as given, with no trimming or lookup, and replaces any earlier name.
        /// </summary>
        private class ShortNamePopulator : DataPopulator 
        {
            private readonly ISubEcu currentSubEcu;
            public ShortNamePopulator(ISubEcu currentSubEcu)
            {
                this.currentSubEcu = currentSubEcu;
            }
            public override String ElementValue
            {set{
                        currentSubEcu.ShortName = value;
                    }
            }
        }
        #endregion
        #region --- TpAddressPopulator ---
        /// <summary>
        /// Parses with long.TryParse under the default integer style. For example, "18" sets 18,
        /// but hex text such as "0x12" fails and leaves TpAddress unchanged without an error.
        /// </summary>
        private class TpAddressPopulator : DataPopulator 
        {
            private readonly ISubEcu currentSubEcu;
            public TpAddressPopulator(ISubEcu currentSubEcu)
            {
                this.currentSubEcu = currentSubEcu;
            }
            public override String ElementValue
            {set{
                        long val;
                        if (long.TryParse(value, out val)) {
                            currentSubEcu.TpAddress = val;
                        }
                    }
            }
        }
        #endregion
    }
}
