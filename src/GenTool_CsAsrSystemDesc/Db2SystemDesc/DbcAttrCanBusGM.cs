/*
 * Holds two string-keyed dictionaries, VN with long values and VNInitAct with Boolean flags, both
 * starting as null.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace GenTool_CsAsrSystemDesc.Db2SystemDesc
{
    class DbcAttrCanBusGM
    {
        #region Public Members

        public Dictionary<String, long> VN = null;
        public Dictionary<String, Boolean> VNInitAct = null;

        #endregion
    }
}
