/*
 * Declares an NM coordinator with an optional, settable index and a list of NM nodes added one at
 * a time.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region INmCoordinator

    public interface INmCoordinator : IArObject
    {
        Int64? Index { get; set; }

        void AddNmNode(INmNode nmNode);

        List<INmNode> NmNodes { get; }
    }

    #endregion INmCoordinator
}
