/*
 * Declares a user-defined I-PDU with OVTP settings. Its connection, protocol, application and
 * address fields are nullable and settable, its PDU and communication types are read-only, and
 * TransmitPdu links it to an N-PDU.
 */
using System;

namespace GenTool_CsAsrSystemDesc.Model40
{
    #region IOvTpIPdu

    public interface IOvTpIPdu : IUserDefinedIPdu
    {
        Int64? ConnectionID { get; set; }
        DcmProtocolType? ProtocolType { get; set; }

        DiagPduType PduType { get; }
        TpCommunicationType CommunicationType { get; }

        Boolean? OvtpPushApplication { get; set; }
        Int64? OvtpApplicationId { get; set; }
        Int64? OvtpSourceAddress { get; set; }
        Int64? OvtpSourceAddressShort { get; set; }
        Int64? OvtpTargetAddress { get; set; }
        Int64? OvtpTargetAddressShort { get; set; }

        INPdu TransmitPdu { get; set; }
        /// <summary>
        /// Non-nullable, unlike the other flags here, so it always holds true or false.
        /// </summary>
        Boolean IsInternal { get; set; }
    }

    #endregion IOvTpIPdu
}
