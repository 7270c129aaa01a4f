/*
 * A populator with no members of its own, so all its behaviour comes from DataPopulator.
 */
namespace GenTool_CsAsrSystemDesc.DbExtension
{
    class UnknownElementPopulator : DataPopulator
    {    
        #region --- publics ---

        public UnknownElementPopulator(){}
                
        #endregion
    }
}
