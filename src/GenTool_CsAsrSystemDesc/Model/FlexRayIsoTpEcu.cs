/*
 * Holds per-ECU FlexRay transport settings: an optional main-function cycle time, an optional
 * full-duplex flag and the ECU instance they apply to. It also keeps a separate list of registered
 * ECUs through a private Extractable helper. All settings are fixed at construction.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model
{
    internal class FlexRayIsoTpEcu : IFlexRayIsoTpEcu
    {
        #region -- Attributes --
        private readonly Extractable extractable;
        /// <summary>
        /// Null means no cycle time was given; the constructor always overwrites this initializer,
        /// so it only shows the default.
        /// </summary>
        private readonly double? cycleTimeMainFunction = ( null );
        private readonly IEcuInstance ecuInstance;
        private readonly bool? fullDuplexEnabled = ( null );

        #endregion
        #region -- Constructors --
        public FlexRayIsoTpEcu(double? cycleTimeMainFunction,
                               IEcuInstance ecuInstance,
                               bool? fullDuplexEnabled)
        {
            this.extractable = new Extractable();
            this.cycleTimeMainFunction = ( cycleTimeMainFunction );
            // Storing the ECU here does not register it; RegisterEcu must be called separately for
            // it to appear in RegisteredEcus.
            this.ecuInstance = ( ecuInstance );
            this.fullDuplexEnabled = ( fullDuplexEnabled );
        }
        #endregion
        #region -- IExtractable interface methods --
        public void RegisterEcu(IEcuInstance ecuInstance)
        {
            extractable.RegisterEcu(ecuInstance);
        }

        public List<IEcuInstance> RegisteredEcus
        {
            get
            {
                return extractable.RegisteredEcus;
            }
        }
        #endregion
        #region -- IFlexRayIsoTpEcu interface methods --
        public double? CycleTimeMainFunction
        {
            get
            {
                return ( cycleTimeMainFunction );
            }
        }

        public IEcuInstance EcuInstance
        {
            get
            {
                return ( ecuInstance );
            }
        }

        public bool? FullDuplexEnabled
        {
            get
            {
                return ( fullDuplexEnabled );
            }
        }
        #endregion
    }
}                               // end of namespace GenTool_CsAsrSystemDesc.Model
