namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    /// <summary>
    /// The main class for all populators who put data into MemberVariables.
    /// </summary>
    internal abstract class PropertyPopulator : DataPopulator
    {
        #region .ctor

        protected PropertyPopulator()
        {
        }

        #endregion
    }
}
