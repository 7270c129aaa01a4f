/*
 * A diagnostic I-PDU. PDU type and Tp communication type are read-only, while connection data,
 * protocol, transmit N-PDU, source and target Tp addresses and the flags are settable.
 * ReceiveTpAddresses is a get-only list, so entries are changed through the list itself rather
 * than by replacing it.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IDcmIPdu : IIPdu, IExtractable
    {
        #region Properties
        DiagPduType PduType { get; }
        TpCommunicationType CommunicationType { get; }
        bool ConnectionUnique { get; set; }
        long? ConnectionID { get; set; }
        string ConnectionName { get; set; }
        DcmProtocolType? ProtocolType { get; set; }
        INPdu TransmitPdu { get; set; }
        List<long> ReceiveTpAddresses { get;  }
        bool MulticastAddressing { get; set; }
        long? SourceTpAddress { get; set; }
        long? TargetTpAddress { get; set; }
        bool RemoteTarget { get; set; }
        #endregion
    }
}
