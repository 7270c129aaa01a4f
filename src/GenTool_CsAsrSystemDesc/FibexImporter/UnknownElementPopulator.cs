namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    /// <summary>
    /// The populator which is used to traverse over nodes, which have no special meaning.
    /// </summary>
    internal class UnknownElementPopulator : DataPopulator
    {

        #region .ctor

        /// <summary>
        /// Inherits every no-op setter, so any content below it is discarded.
        /// </summary>
        public UnknownElementPopulator()
        {
        }

        #endregion
    }
}
