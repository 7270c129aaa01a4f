/*
 * Watches company data for the manufacturer role. When the short name equals one of two recognized
 * names, it sets the matching flag on the SystemManager. The ROLE attribute is stored first. The
 * SHORT-NAME element, which is routed back to this same populator, then tests it; any other child
 * element gets null.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class CompanyDataPopulator : DataPopulator
    {
        private const string SHORT_NAME = "SHORT-NAME";

        private const string SHORT_NAME__IXVIVAN = "IXVIVAN_Group";

        private const string SHORT_NAME__TELBEVO = "TELBEVO";

        private const string ROLE = "ROLE";

        private const string ROLE__MANUFACTURER = "MANUFACTURER";

        private readonly SystemManager systemManager;

        /// <summary>
        /// Starts empty, so a short name seen before any ROLE attribute sets no flag.
        /// </summary>
        private string role = "";

        #region CompanyDataPopulator

        public CompanyDataPopulator(SystemManager systemManager)
        {
            this.systemManager = systemManager;
        }

        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == SHORT_NAME)
            {
                return this;
            }
            return null;
        }

        public override string AttributeValue
        {
            set
            {
                if (attribute == ID)
                {
                    return;
                }
                else if (attribute == ROLE)
                {
                    role = value;
                }
                else
                {
                    base.AttributeValue = value;
                }
            }
        }

        public override string ElementValue
        {
            set
            {
                // The two checks are independent, and this code never clears a flag once it is
                // set.
                if (role == ROLE__MANUFACTURER)
                {
                    if (value == SHORT_NAME__IXVIVAN)
                    {
                        systemManager.IXVIVAN = true;
                    }
                    if (value == SHORT_NAME__TELBEVO)
                    {
                        systemManager.TELBEVO = true;
                    }
                }
            }
        }

        #endregion
    }
}
