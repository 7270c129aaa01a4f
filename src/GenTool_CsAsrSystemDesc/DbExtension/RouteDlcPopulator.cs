/*
 * Sets the route-DLC flag of an I-PDU mapping from element text parsed as a boolean, and text that
 * is not "true" or "false" in some letter case leaves the flag unchanged.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    internal class RouteDlcPopulator : DataPopulator
    {
        private readonly IIPduMapping currentIPduMapping;

        public RouteDlcPopulator(IIPduMapping currentIPduMapping)
        {
            this.currentIPduMapping = currentIPduMapping;
        }

        public override string ElementValue
        {
            set
            {
                bool parsedValue;

                if (!bool.TryParse(value, out parsedValue))
                {
                    return;
                }

                currentIPduMapping.RouteDlc = parsedValue;
            }
        }
    }
}
