namespace GenTool_CsAsrSystemDesc.FibexImporter
{
    /// <summary>
    /// Base class for the populators of elements.
    /// </summary>
    internal abstract class ElementPopulator:DataPopulator
    {

        #region .ctor

        /// <summary>
        /// Adds no behaviour of its own beyond DataPopulator.
        /// </summary>
        protected ElementPopulator()
        {
        }

        #endregion

    }
}
