using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinCommunicationConnector

#pragma warning disable CA1040 // Avoid empty interfaces

    public interface ILinCommunicationConnector : ICommunicationConnector
#pragma warning restore CA1040 // Avoid empty interfaces
    {
        /// <summary>
        /// Null means no initial NAD is given. Zero is a distinct, set value.
        /// </summary>
        Int64? InitialNAD { get; }
    }

    #endregion ILinCommunicationConnector
}
