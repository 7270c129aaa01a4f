/*
 * Declares a LIN master controller whose protocol version, time base and time-base jitter are
 * given per variant through CreateLinMasterVariant and collected in LinMasterVariants.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinMaster

    public interface ILinMaster : ILinCommunicationController
    {
        ILinMasterConditional CreateLinMasterVariant(String protocolVersion, Double timeBase, Double timeBaseJitter);

        List<ILinMasterConditional> LinMasterVariants { get; }
    }

    #endregion ILinMaster
}
