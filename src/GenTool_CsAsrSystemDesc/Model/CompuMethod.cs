using System.Collections.Generic;


namespace GenTool_CsAsrSystemDesc.Model
{
    #pragma warning disable 0693

    /// <summary>
    /// Class which represents a CompuMethod element.
    /// </summary>
    internal class CompuMethod : Identifiable, ICompuMethod
    {
        /// <summary>
        /// The unit is the only object handed to Extractable. Subclasses such as
        /// CompuInternalToPhys reach this constructor too, so their constants and formulas are not
        /// added here.
        /// </summary>
        private readonly Extractable extractable;
        #region Private Data


        private readonly IUnit unit;
        #endregion
        #region Constructors

        /// <summary>
        /// Method constructor.
        /// </summary>
        public CompuMethod(
            string package, string shortName, string desc,
            IUnit unit)
            : base(package, shortName, desc)
        {
            // The unit goes into the array without a null check.
            IExtractable[] extractables = {unit};
            this.extractable = new Extractable(extractables);
            this.unit = unit;
        }

        #endregion

        #region ICompuMethod Interface Members

        /// <summary>
		/// Registers an ECU instance (which is the transitive consumer of this object).
        /// </summary>
        /// <param name="ecuInstance">ECU instance to register for.</param>
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            this.extractable.RegisterEcu(ecuInstance);
        }

        /// <summary>
        /// List of all registered ECU instances.
        /// </summary>
        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return this.extractable.RegisteredEcus;
            }
        }

        /// <summary>
        /// Gets unit.
        /// </summary>
        public IUnit Unit
        {
            get
            {
                return unit;
            }
        }

        #endregion
    }
}
