/*
 * Describes a signal-carrying I-PDU with many settable transmit and routing options. It also holds
 * the signal-to-PDU mappings that place signals or signal groups in it, and its timing
 * specifications. Mappings for single signals take a byte order and a start position, while
 * mappings for groups take neither. Mappings can be looked up by short name or by start position.
 */
using System.Collections.Generic;

namespace GenTool_CsAsrSystemDesc.Model40
{
    /**
     * Direct Sub-classes:
     *   ISignalIPdu
     * 
     * Specializations of:
     *   IPdu
     * 
     * Super Classes:
     *   IPdu
     */
    public interface IISignalIPdu: IIPdu, IPdu, IIdentifiable, IReferrable, IArObject, IExtractable
    {
        long UnusedBitPattern { get; }
        bool? ChecksumEnable { get; set; }
        long? J2602ResponseTolerance { get; set; }
        double? GwRoutingTimeout { get; set; }
        bool? PduRRoutingPathIgnore { get; set; }
        /// <summary>
        /// NmMasterPdu and the TxCondition flags are plain bool, so unlike the nullable options
        /// around them they have no unset state.
        /// </summary>
        bool NmMasterPdu { get; set; }
        bool? NmMonitoredPdu { get; set; }
        bool TxConditionPlusBOn { get; set; }
        bool TxConditionPlusBAOn { get; set; }
        bool TxConditionAccOn { get; set; }
        bool TxConditionIg1On { get; set; }
        bool TxConditionIg2On { get; set; }
        bool TxConditionIgROn { get; set; }
        bool TxConditionIgPOn { get; set; }
        bool TxConditionSpecialOn { get; set; }
        string RxIPduGroup { get; set; }
        string TxIPduGroup { get; set; }
        INPdu TransmitPdu { get; set; }
        IUserDefinedIPdu MultiplexedIPdu { get; set; }
        string Challenge { get; set; }
        string Counter { get; set; }
        bool? ResetCounter { get; set; }
        string Response { get; set; }
        bool? TripCounter { get; set; }

        IISignalToIPduMapping CreateISignalToIPduMapping(
            string shortName,
            string desc,
            IISignal iSignal,
            ByteOrder packingByteOrder,
            long startPosition,
            long? updateIndicationBitPosition);
        /// <summary>
        /// The signal group overload takes no byte order and no start position, only the optional
        /// update indication bit position.
        /// </summary>
        IISignalToIPduMapping CreateISignalToIPduMapping(
            string shortName,
            string desc,
            IISignalGroup iSignalGroup,
            long? updateIndicationBitPosition);
        IISignalToIPduMapping GetISignalToIPduMapping(
            string shortName);
        IISignalToIPduMapping GetISignalToIPduMapping(
            long startPosition);
        List<IISignalToIPduMapping> ISignalToIPduMappings
        {
            get;
        }

        /// <summary>
        /// Takes no arguments; all settings go on the returned IIPduTiming.
        /// </summary>
        IIPduTiming CreateIPduTimingSpecification();
        List<IIPduTiming> IPduTimingSpecifications
        {
            get;
        }
    }
}
