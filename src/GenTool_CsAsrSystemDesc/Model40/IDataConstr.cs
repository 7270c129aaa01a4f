/*
 * A data constraint holding a unit and a list of rules. The two create overloads differ in taking
 * double or long limits, which matches the double physical and long internal limit types of
 * IDataConstrRule.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IDataConstr : IIdentifiable, IExtractable
    {

        #region Operations

        /// <summary>
        /// A call that passes bare null for both limits fits both overloads, so C# reports it as
        /// ambiguous unless one limit is cast.
        /// </summary>
        IDataConstrRule CreateDataConstrRule(
            IntervalType intervalType,
            double? lowerLimit,
            double? upperLimit);
        IDataConstrRule CreateDataConstrRule(
            IntervalType intervalType,
            long? lowerLimit,
            long? upperLimit);

        #endregion
        #region Properties

        List<IDataConstrRule> DataConstrRules { get; }
        IUnit Unit { get; }

        #endregion
    }
}
