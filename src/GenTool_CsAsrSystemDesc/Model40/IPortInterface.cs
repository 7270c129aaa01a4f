/*
 * Base port interface with an optional, read-only IsService flag and a settable Length.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IPortInterface

    public interface IPortInterface : IIdentifiable, IReferrable, IArObject, IExtractable
    {
        Boolean? IsService { get; }

        Int64 Length { get; set; }
    }

    #endregion IPortInterface
}
