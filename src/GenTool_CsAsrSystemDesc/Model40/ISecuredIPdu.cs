/*
 * Declares a secured I-PDU that refers to its payload through a PDU triggering. It holds optional,
 * settable authentication and freshness lengths and IDs, plus a freshness algorithm string.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region ISecuredIPdu

    public interface ISecuredIPdu : IIPdu
    {
        IPduTriggering Payload { get; set; }

        Int64? AuthInfoTxLength { get; set; }
        Int64? DataId { get; set; }
        Int64? FreshnessCounterSyncAttempts { get; set; }
        Int64? FreshnessValueId { get; set; }
        Int64? FreshnessValueLength { get; set; }
        Int64? FreshnessValueTxLength { get; set; }

        String FreshnessAlgorithm { get; set; }
    }

    #endregion ISecuredIPdu
}
