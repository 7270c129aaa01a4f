/*
 * Pairs a user-data type string with the signal I-PDU that carries the data.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region INmUserData

    public interface INmUserData
    {
        String Type { get; }

        IISignalIPdu Data { get; }
    }

    #endregion INmUserData
}
