/*
 * Adds the master's time base and time-base jitter, both non-nullable doubles, to the LIN
 * controller content.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinMasterContent

    public interface ILinMasterContent : ILinCommunicationControllerContent
    {
        Double TimeBase { get; }
        Double TimeBaseJitter { get; }
    }

    #endregion ILinMasterContent
}
