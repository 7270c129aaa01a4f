/*
 * Describes an interaction-layer PDU extended with J1939 transport settings, every one of which is
 * settable.
 */
namespace GenTool_CsAsrSystemDesc.Model40
{
    public interface IIPdu: IPdu, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        bool? J1939Requestable { get; set; }
        bool? J1939TpPg { get; set; }
        long? J1939TpPgPGN { get; set; }
        bool? J1939TpPgDynLength { get; set; }
        bool? J1939TpBroadcast { get; set; }
        bool? J1939TpFpTp { get; set; }
        long? J1939TpSa { get; set; }
        long? J1939TpDa { get; set; }
        /// <summary>
        /// The four transport PDUs are INPdu references. The scalar J1939 settings above are
        /// nullable, so null leaves each of them unset.
        /// </summary>
        INPdu J1939TpDataPdu { get; set; }
        INPdu J1939TpFlowControlPdu { get; set; }
        INPdu J1939TpFlowControlRevPdu { get; set; }
        INPdu J1939TpDirectPdu { get; set; }
    }
}
