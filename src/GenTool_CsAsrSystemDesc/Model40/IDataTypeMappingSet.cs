/*
 * CreateDataTypeMap takes an application and implementation type pair and returns a map, and
 * DataTypeMaps exposes a list of maps.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IDataTypeMappingSet : IIdentifiable, IExtractable
    {
        #region Operations

        IDataTypeMap CreateDataTypeMap(
            IApplicationDataType applicationDataType,
            IImplementationDataType implementationDataType);
        #endregion
        #region Properties

        List<IDataTypeMap> DataTypeMaps { get; }

        #endregion
    }
}
