/*
 * Handles the project element: COMPANIES-DATA is treated as a transparent wrapper, and each
 * COMPANY-DATA inside it gets its own CompanyDataPopulator.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    /// <summary>
    /// Project populator.
    /// </summary>
    class ProjectPopulator : DataPopulator
    {
        private const string COMPANIES_DATA = "COMPANIES-DATA";
        private const string COMPANY_DATA = "COMPANY-DATA";
        private readonly SystemManager systemManager;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="systemManager">System manager</param>
        public ProjectPopulator(SystemManager systemManager)
        {
            this.systemManager = systemManager;
        }

        /// <see cref="DataPopulator.GetDataPopulator(
        /// System.String)"/>
        public override DataPopulator GetDataPopulator(string element)
        {
            if (element == COMPANIES_DATA)
            {
                // Returning this lets the nested COMPANY-DATA elements reach this method.
                return this;
            }
            if (element == COMPANY_DATA)
            {
                return new CompanyDataPopulator(systemManager);
            }
            // Null makes the manager skip any other child without reporting it as unknown.
            return null;
        }

        /// <see cref="DataPopulator.AttributeValue"/>
        public override string AttributeValue
        {
            // Every attribute of this element and of COMPANIES-DATA is discarded; nothing is
            // passed to a base class.
            set
            {
            }
        }        
    }
}
