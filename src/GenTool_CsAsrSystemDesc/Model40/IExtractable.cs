/*
 * Mixin contract for model elements that take ECU instances one at a time through RegisterEcu and
 * expose them as RegisteredEcus.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IExtractable
    {
        #region Operations

        void RegisterEcu(IEcuInstance ecuInstance);

        #endregion
        #region Properties

        List<IEcuInstance> RegisteredEcus { get; }

        #endregion
    }
}
