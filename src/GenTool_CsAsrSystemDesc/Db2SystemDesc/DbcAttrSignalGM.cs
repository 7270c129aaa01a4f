/*
 * Holds the VNSig dictionary, which maps string keys to Boolean flags and starts as null rather
 * than empty.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    class DbcAttrSignalGM
    {
        #region Public Members

        public Dictionary<String, Boolean> VNSig = null;

        #endregion
    }
}
