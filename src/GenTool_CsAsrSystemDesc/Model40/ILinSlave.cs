/*
 * Declares a LIN slave controller whose identity is given per variant through
 * CreateLinSlaveVariant. That identity is the configured NAD plus the function, supplier and
 * variant IDs, and each variant also carries a protocol version.
 */
using System;
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ILinSlave

    public interface ILinSlave : ILinCommunicationController
    {
        ILinSlaveConditional CreateLinSlaveVariant(String protocolVersion, Int64 configuredNAD, Int64 functionID, Int64 supplierID, Int64 variantID);

        List<ILinSlaveConditional> LinSlaveVariants { get; }
    }

    #endregion ILinSlave
}
