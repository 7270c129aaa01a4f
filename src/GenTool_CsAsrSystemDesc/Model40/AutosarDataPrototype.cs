using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Superclass for DataElements within a port interface.
    /// See corresponding specs for more details.
    /// Current limitations: None, fully compatible.
    /// </summary>
    internal abstract class AutosarDataPrototype : DataPrototype, IAutosarDataPrototype
    {
        private readonly IAutosarDataType type;

        /// <summary>
        /// Every argument but type goes unchanged to DataPrototype. type is stored as given, with
        /// no null check, and cannot change after construction.
        /// </summary>
        protected AutosarDataPrototype(Identifiable parent, String package, String shortName, String desc, SwCalibrationAccess? swCalibrationAccess, IDataConstr dataConstr, SwImplPolicy? swImplPolicy, IAutosarDataType type)
            : base(parent, package, shortName, desc, swCalibrationAccess, dataConstr, swImplPolicy)
        {
            this.type = type;
        }

        public IAutosarDataType Type
        {
            get
            {
                return this.type;
            }
        }

    }
}
