/*
 * Writes an element's text to the ShortName of a named element after removing underscores from
 * both ends. For example, "__Rx_Msg_" becomes "Rx_Msg", and inner underscores are kept.
 */
using GenTool_CsAsrSystemDesc.FibexModel;

namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    internal class ShortNamePopulator : PropertyPopulator
    {
        private readonly INamedElement currentObject;

        #region ShortNamePopulator

        public ShortNamePopulator(INamedElement currentObject)
        {
            this.currentObject = currentObject;
        }

        public override string ElementValue
        {
            set
            {
                currentObject.ShortName = value.Trim(new char[] {'_'});
            }
        }

        #endregion
    }
}
