/*
 * Holds the VNECU dictionary, which maps string keys to VNTypeGM values and starts as null rather
 * than empty.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    class DbcAttrCanNodeGM
    {
        #region Public Members

        public Dictionary<String, VNTypeGM> VNECU = null;

        #endregion
    }
}
