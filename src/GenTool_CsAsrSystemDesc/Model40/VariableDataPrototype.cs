using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /// <summary>
    /// Variable DataElements within a port interface.
    /// See corresponding specs for more details.
    /// Current limitations: None, fully compatible.
    /// </summary>
    internal class VariableDataPrototype : AutosarDataPrototype, IVariableDataPrototype
    {
        /// <summary>
        /// Narrows the parent to PortInterface; every other argument passes unchanged to
        /// AutosarDataPrototype.
        /// </summary>
        public VariableDataPrototype(PortInterface parent, String package, String shortName, String desc, SwCalibrationAccess? swCalibrationAccess, IDataConstr dataConstr, SwImplPolicy? swImplPolicy, IAutosarDataType type)
            : base(parent, package, shortName, desc, swCalibrationAccess, dataConstr, swImplPolicy, type)
        {
        }
    }
}
