/*
 * Extends the generic controller content with the LIN protocol version string, which both LIN
 * master content and LIN slave content inherit.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinCommunicationControllerContent

    public interface ILinCommunicationControllerContent : ICommunicationControllerContent
    {
        String ProtocolVersion { get; }
    }

    #endregion ILinCommunicationControllerContent
}
