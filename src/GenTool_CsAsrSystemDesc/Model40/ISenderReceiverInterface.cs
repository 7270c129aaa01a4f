/*
 * Declares a sender-receiver port interface with data elements, created with calibration access, a
 * constraint, an implementation policy and a type, and found by short name. It also holds
 * invalidation policies, each tying one data element to a HandleInvalid setting.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ISenderReceiverInterface

    public interface ISenderReceiverInterface : IPortInterface
    {
        /// <summary>
        /// Calibration access and implementation policy are nullable enums and may be passed as
        /// null.
        /// </summary>
        IVariableDataPrototype CreateDataElement(String shortName, String desc, SwCalibrationAccess? swCalibrationAccess, IDataConstr dataConstr, SwImplPolicy? swImplPolicy, IAutosarDataType type);
        IVariableDataPrototype GetDataElement(String shortName);
        List<IVariableDataPrototype> DataElements { get; }

        IInvalidationPolicy CreateInvalidationPolicy(IVariableDataPrototype dataElement, HandleInvalid handleInvalid);
        List<IInvalidationPolicy> InvalidationPolicys { get; }
    }

    #endregion ISenderReceiverInterface
}
