namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Reference to a DataPrototype, defined within a CompositionSwComponentType.
    /// See corresponding specs for more details.
    /// Current limitations: None, fully compatible.
    /// </summary>
    internal class CompositionDataPrototypeRef : ArObject, ICompositionDataPrototypeRef
    {
        private readonly IDataPrototype targetDataPrototype;

        /// <summary>
        /// Holds only the target prototype, stored as given, null included, and read-only after
        /// construction.
        /// </summary>
        public CompositionDataPrototypeRef(IDataPrototype targetDataPrototype)
        {
            this.targetDataPrototype = targetDataPrototype;
        }

        public IDataPrototype TargetDataPrototype
        {
            get 
            {
                return this.targetDataPrototype; 
            }
        }
    }
}
